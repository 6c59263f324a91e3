/*
 * Sends profile image data as a string, with a temporary file name, for one patient.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class SaveProfilePictureRequest
    {
        public string PatientIdEncrypted { get; set; }
        public string ImageData { get; set; }
        public string TemporaryFileName { get; set; }
    }
}
