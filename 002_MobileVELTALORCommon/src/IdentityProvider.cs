/*
 * Holds the URL of a token API endpoint as a string.
 */
namespace Mobile.VELTALOR.Common
{
    public class IdentityProvider
    {
        public string TokenApiUrl { get; set; }
    }
}
