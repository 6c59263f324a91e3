/*
 * Values start at 1, so Scheduled is 2 and the default 0 names neither member.
 */
namespace Mobile.VELTALOR.Common
{
	[System.Serializable()]
	public enum PatientVisitType
	{
		OnDemand = 1,
		Scheduled
	}
}
