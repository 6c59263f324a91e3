/*
 * Pairs an insurance id, stored as a string, with its name.
 */
namespace Mobile.VELTALOR.Common
{
    public class Insurance
    {
        public string InsuranceId { get; set; }
        public string Name { get; set; }
    }
}
