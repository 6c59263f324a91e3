/*
 * Four participant kinds with no explicit values, so PATIENT is 0 and the default.
 */
namespace Mobile.VELTALOR.Common
{
	public enum VisitParticipantType
	{
		PATIENT,
		PROVIDER,
		INVITED_FAMILY_MEMBER,
		INVITED_PROVIDER
	}
}
