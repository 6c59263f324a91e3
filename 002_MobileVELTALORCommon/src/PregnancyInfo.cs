/*
 * Each field is nullable, so it can stay unset instead of defaulting to zero, false or
 * DateTime.MinValue.
 */
namespace Mobile.VELTALOR.Common
{
	public class PregnancyInfo
	{
		public System.Nullable<int> AreYouPregnant { get; set; } 
		public System.Nullable<System.DateTime> EstimatedDueDate { get; set; }
		public System.Nullable<System.DateTime> LastMenstrualPeriod { get; set; }
		public System.Nullable<bool> AreYouBreastfeeding { get; set; } 
	}
}
