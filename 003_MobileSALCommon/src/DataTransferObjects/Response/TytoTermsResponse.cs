/*
 * Service reply that carries a terms text together with the version string of those terms.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class TytoTermsResponse : ServiceResponse
    {
        public string TermsVersion { get; set; }
        public string TermsText { get; set; }
    }
}
