/*
 * A shorter pharmacy record that keeps only a numeric id and a name.
 */
namespace Mobile.VELTALOR.Common
{
    public class PharmacyBrief
    {
        public long PharmacyId { get; set; }
        public string Name { get; set; }
    }
}
