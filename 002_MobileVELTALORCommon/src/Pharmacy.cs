/*
 * Describes one pharmacy: a numeric id, an NcpdpId string, the name, street address, city, state,
 * zip code and phone number.
 */
namespace Mobile.VELTALOR.Common
{
    public class Pharmacy
    {
        public long PharmacyId { get; set; }
        public string NcpdpId { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string PhoneNumber { get; set; }
    }
}
