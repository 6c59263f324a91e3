namespace Mobile.VELTALOR.Common
{
    public class PrimaryCarePhysician
    {
        public long PrimaryPhysicianId { get; set; }
    }
}
