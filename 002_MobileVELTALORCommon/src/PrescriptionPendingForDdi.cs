/*
 * Pairs a numeric medication id with a name, for a pending prescription.
 */
namespace Mobile.VELTALOR.Common
{
    public class PrescriptionPendingForDdi
    {
        public long MedicationId { get; set; }
        public string Name { get; set; }
    }
}
