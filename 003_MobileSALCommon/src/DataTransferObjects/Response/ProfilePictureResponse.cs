/*
 * Returns a patient's profile image data as a string.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class ProfilePictureResponse : ServiceResponse
    {
        public string PatientIdEncrypted { get; set; }
        public string ImageData { get; set; }
    }
}
