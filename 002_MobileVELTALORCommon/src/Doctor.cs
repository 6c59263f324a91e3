/*
 * Carries a doctor's id, kept as a string, and a name.
 */
namespace Mobile.VELTALOR.Common
{
    public class Doctor
    {
        public string DoctorId { get; set; }
        public string Name { get; set; }
    }
}
