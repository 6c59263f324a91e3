/*
 * Carries an availability flag together with a free-text description.
 */
namespace Mobile.VELTALOR.Common
{
    public class DorvoraCoreServices
    {
        public bool IsAvailable { get; set; }
        public string Description { get; set; }
    }
}
