/*
 * Shared constants for exam screens (tri-state answer strings, social history ids and answers,
 * direction codes, release-note placeholder tokens and numeric question type codes) and static
 * predicates that test an answer string against them. The tri-state predicates lowercase the input
 * first, so "Positive" matches "positive". The direction predicates compare case-sensitively, so
 * "left" does not match "Left". Every predicate returns false rather than throwing when its
 * comparison fails.
 */
namespace Mobile.VELTALOR.Common
{
    public class ExamValues
    {
        public static readonly float ExamTableHeaderHeight = 40f;
        public static readonly int NoSegmentSelected = -1;
        /// <summary>
        /// These three values are lowercase because the predicates below lowercase their input
        /// before comparing; uppercase here would never match.
        /// </summary>
        public static readonly string TriStatePositive = "positive";
        public static readonly string TriStateNegative = "negative";
        public static readonly string TriStateUnselected = "unselected";

        public static readonly string SocialHistoryIdAlcoholUse = "AlcoholUse";
        public static readonly string SocialHistoryIdDrugUse = "DrugUse";
        public static readonly string SocialHistoryIdTobaccoUse = "TobaccoUse";
        public static readonly string SocialHistoryIdImmunizationsUpToDate = "ImmunizationsUpToDate";
        public static readonly string SocialHistoryIdRecentTravel = "RecentTravel";
        public static readonly string SocialHistoryIdIsChildReachingMilestones = "IsChildReachingMilestones";

        /// <summary>
        /// IsPositive("Positive") is true because "Positive".ToLower() equals TriStatePositive.
        /// </summary>
        public static readonly string SocialHistoryPositive = "Positive";
        public static readonly string SocialHistoryNegative = "Negative";
        public static readonly string SocialHistoryUnselected = "Unselected";

        public static readonly string DirectionCodeLeft = "Left";
        public static readonly string DirectionCodeBilateral = "Bilateral";
        public static readonly string DirectionCodeRight = "Right";

		/// <summary>
		/// Each token includes its braces, so the whole "{CurrentDate}" text is what gets matched.
		/// </summary>
		public static readonly string ReleaseNoteCurrentDateKey = "{CurrentDate}";
		public static readonly string ReleaseNoteFromDateKey = "{FromDate}";
		public static readonly string ReleaseNoteToDateKey = "{ToDate}";
		public static readonly string ReleaseNotePatientNameKey = "{PatientName}";
		public static readonly string ReleaseNoteDoctorNameKey = "{DoctorName}";
		public static readonly string ReleaseNoteExcuseTypeKey = "{WorkOrSchool}";

        /// <summary>
        /// The codes are long values and not contiguous, so they cannot stand in for a zero-based
        /// index.
        /// </summary>
        public static readonly long QuestionTypeBodyPart = 3;
        public static readonly long QuestionTypeBodyPartArea = 4;
        public static readonly long QuestionTypeDecimal = 8;
        public static readonly long QuestionTypeDualInteger = 10;
        public static readonly long QuestionTypeIntegerRange = 12;
        public static readonly long QuestionTypeTriState = 14;
        public static readonly long QuestionTypeDependentBiState = 16;
        public static readonly long QuestionTypeTriStateExclusive = 19;
        public static readonly long QuestionTypeTriStatePositive = 20;
        public static readonly long QuestionTypeIntegerRangeBiState = 21;

        /// <summary>
        /// A null or empty answer counts as unselected, so a question with no stored answer reads
        /// as unselected.
        /// </summary>
        public static bool IsUnselected(string value)
        {
            bool isUnselected = false;
            try
            {
                // The short-circuit skips ToLower when value is null, which would otherwise throw.
                isUnselected = string.IsNullOrEmpty(value) ||
                            string.Compare(TriStateUnselected, value.ToLower()) == 0;
            }
            catch { }
            return isUnselected;
        }

        /// <summary>
        /// For null, ToLower throws and the empty catch swallows it, so the result stays false.
        /// </summary>
        public static bool IsPositive(string value)
        {
            bool isPositive = false;
            try
            {
                isPositive = string.Compare(TriStatePositive, value.ToLower()) == 0;
            }
            catch { }
            return isPositive;
        }

        public static bool IsNegative(string value)
        {
            bool isNegative = false;
            try
            {
                isNegative = string.Compare(TriStateNegative, value.ToLower()) == 0;
            }
            catch { }
            return isNegative;
        }

        /// <summary>
        /// string.Compare with a null argument does not throw; it returns nonzero, so IsLeft(null)
        /// is false.
        /// </summary>
        public static bool IsLeft(string value)
        {
            bool isLeft = false;
            try
            {
                isLeft = string.Compare(DirectionCodeLeft, value) == 0;
            }
            catch { }
            return isLeft;
        }

        public static bool IsRight(string value)
        {
            bool isRight = false;
            try
            {
                isRight = string.Compare(DirectionCodeRight, value) == 0;
            }
            catch { }
            return isRight;
        }

        public static bool IsBilateral(string value)
        {
            bool isBilateral= false;
            try
            {
                isBilateral = string.Compare(DirectionCodeBilateral, value) == 0;
            }
            catch { }
            return isBilateral;
        }
    }
}
