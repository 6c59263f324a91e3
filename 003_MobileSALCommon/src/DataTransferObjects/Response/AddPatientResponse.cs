namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class AddPatientResponse : ServiceResponse
    {
    }
}
