namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class UpdatePatientRetailInsuranceResponse : ServiceResponse
    {
    }
}
