namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientDetailsResponse : ServiceResponse
    {
    }
}
