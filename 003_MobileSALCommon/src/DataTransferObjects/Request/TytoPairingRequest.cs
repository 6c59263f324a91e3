/*
 * Carries a patient id, a station id, and a Wi-Fi network name and password for pairing.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class TytoPairingRequest
    {
        public string PatientId { get; set; }
        public string StationId { get; set; }
        public string Ssid { get; set; }
        public string SsidPassword { get; set; }
    }
}
