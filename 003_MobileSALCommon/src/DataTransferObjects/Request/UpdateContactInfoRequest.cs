/*
 * Sends an edited contact record made of the same fields as PatientContact plus PatientSyncOrigin.
 */
namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    public class UpdateContactInfoRequest
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public long AddressId { get; set; }
        public string City { get; set; }
        public string EmailAddress { get; set; }
        public string Gender { get; set; }
        public bool IsHearingImpaired { get; set; }
        public long PatientLanguageId { get; set; }
        public string HomePhone { get; set; }
        public long HomePhoneId { get; set; }
        public string MobilePhone { get; set; }
        public long MobilePhoneId { get; set; }
        public string PatientIdEncrypted { get; set; }
        public string State { get; set; }
        public string UserIdEncrypted { get; set; }
        /// <summary>
        /// Height and weight stay free-form strings, as in PatientContact.
        /// </summary>
        public string StatedHeight { get; set; }
        public string StatedWeight { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// PatientSyncOrigin is the only field that PatientContact lacks, so copying between the
        /// two types must set it separately.
        /// </summary>
        public string PatientSyncOrigin { get; set; }
    }
}
