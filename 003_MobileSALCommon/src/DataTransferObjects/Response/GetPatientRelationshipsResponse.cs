namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetPatientRelationshipsResponse : ServiceResponse
    {
    }
}
