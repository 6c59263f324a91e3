namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientLanguagesResponse : ServiceResponse
    {
    }
}
