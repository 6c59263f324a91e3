namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientContactInfoResponse : ServiceResponse
    {
    }
}
