/*
 * Holds a visit's dated text records in two separate lists, one for pharmacy and one for
 * prescriptions. Neither list is created here, so both stay null until assigned.
 */
using System.Collections.Generic;

namespace Mobile.VELTALOR.Common
{
	[System.Serializable()]
	public class VisitTracking
	{
		public List<VisitTrackingRecord> Pharmacy { get; set; }
		public List<VisitTrackingRecord> Prescriptions { get; set; }
	}

	[System.Serializable()]
	public class VisitTrackingRecord
	{
		public System.DateTime CreatedDate { get; set; }
		public System.String Description { get; set; }
	}
}
