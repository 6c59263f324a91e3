/*
 * Visit lifecycle and scheduling states, numbered upward from 0, so NoVisit is 13.
 */
namespace Mobile.VELTALOR.Common
{
	[System.Serializable()]
	public enum PatientVisitStatus
	{
		PatientVisitCreated = 0,
		PatientInWaitingRoom,
		DoctorStartedExam,
		ChartClosed,
		ConsultationComplete,
		RequestComplete,
		DischargeReady,
		Scheduled,
		Confirmed,
		Canceled,
		ReschedulePending,
		RescheduleConfirmed,
		PatientReady,
		NoVisit
	}
}
