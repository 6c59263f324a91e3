namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class PatientPcpResponse : ServiceResponse
    {
    }
}
