/*
 * Pairs a numeric medical condition id with its name.
 */
namespace Mobile.VELTALOR.Common
{
    public class MedicalCondition
    {
        public long MedicalConditionId { get; set; }
        public string Name { get; set; }
    }
}
