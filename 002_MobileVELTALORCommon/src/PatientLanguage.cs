/*
 * Pairs a numeric patient language id with its display name.
 */
namespace Mobile.VELTALOR.Common
{
    public class PatientLanguage
    {
        public long PatientLanguageId { get; set; }
        public string Name { get; set; }
    }
}
