/*
 * Pairs a numeric medical specialty id with its display name.
 */
namespace Mobile.VELTALOR.Common
{
    public class MedicalSpecialty
    {
        public long MedicalSpecialtyId { get; set; }
        public string Name { get; set; }
    }
}
