/*
 * Service reply that carries a device pairing code and the image data of its QR code.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class TytoPairingResponse : ServiceResponse
    {
        public string PairingCode { get; set; }
        public string QrCodeImageData { get; set; }
    }
}
