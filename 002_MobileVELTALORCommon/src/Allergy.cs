/*
 * Pairs a numeric allergy id with its display name.
 */
namespace Mobile.VELTALOR.Common
{
    public class Allergy
    {
        public long AllergyId { get; set; }
        public string Name { get; set; }
    }
}
