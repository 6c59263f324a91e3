/*
 * Holds a saved prescription's string id and its text description.
 */
namespace Mobile.VELTALOR.Common
{
    public class PrescriptionPending
    {
        public string SavedPrescriptionId { get; set; }
        public string Description { get; set; }
    }
}
