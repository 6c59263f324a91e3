/*
 * Pairs a numeric provider id with the provider's name.
 */
namespace Mobile.VELTALOR.Common
{
    public class Provider
    {
        public long ProviderId { get; set; }
        public string Name { get; set; }
    }
}
