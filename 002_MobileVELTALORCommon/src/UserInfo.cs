/*
 * Links an encrypted user id and a user name to an encrypted patient id.
 */
namespace Mobile.VELTALOR.Common
{
    public class UserInfo
    {
        public string UserIdEncrypted { get; set; }
        public string UserName { get; set; }
        public string PatientIdEncrypted { get; set; }
    }
}
