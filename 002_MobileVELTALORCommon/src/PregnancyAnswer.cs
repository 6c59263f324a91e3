/*
 * Serializable pair of a numeric answer id and its text.
 */
namespace Mobile.VELTALOR.Common
{
	[System.Serializable()]
    public class PregnancyAnswer
    {
        public int PregnancyAnswerId { get; set; }
        public string PregnancyAnswerText { get; set; }
    }
}
