using System;
using Mobile.Util.Common.Logging;

namespace Mobile.DAL.Common
{
	/// <summary>
	/// System configuration.
	/// </summary>
    public class SystemConfiguration
    {
		/// <summary>
		/// Gets the value for a particular key.
		/// </summary>
		/// <returns>The value, or null if not found or on failure.</returns>
		/// <param name="key">Key.</param>
        public string Get(string key)
        {
            // Every exception, including a blank key, is logged and turned into null, so callers
            // cannot tell a failure from a missing key.
            try
            {
                return LocalStorage.Instance.GetConfiguration(key);
            }
            catch (Exception e)
            {
                Logger.Instance.Error(e, "Failed to get system configuration [{0}].", key);
                return null;
            }
        }
		/// <summary>
		/// Set the specified value to a particular key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
        public void Set(string key, string value)
        {
            // Failures, including a blank key or null value, are logged and swallowed; callers get
            // no signal that the value was not stored.
            try
            {
                LocalStorage.Instance.SetConfiguration(key, value);
            }
            catch (Exception e)
            {
                Logger.Instance.Error(e, "Failed to set system configuration [{0}] with value [{1}].", key, value);
            }
        }
    }
}
