namespace Mobile.VELTALOR.Common
{
    /// <summary>
    /// A diagnosis code and its description, as kept in the local diagnosis cache.
    /// </summary>
    public class Diagnosis
    {
        public long DiagnosisId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
