/*
 * Holds a primary physician's numeric id with first and last names.
 */
namespace Mobile.VELTALOR.Common
{
    public class PrimaryCarePhysician
    {
        public long PrimaryPhysicianId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
