/*
 * Pairs a numeric medication id with its name, for lists and lookups.
 */
namespace Mobile.VELTALOR.Common
{
    public class Medication
    {
        public long MedicationId { get; set; }
        public string Name { get; set; }
    }
}
