namespace Mobile.VELTALOR.Common
{
	/// <summary>
	/// NOT_SET is the default value of 0 and means the provider gave no preference.
	/// </summary>
	public enum ProviderAudioMethodPreference 
	{
		/// <summary>
		/// No setting from Provider
		/// </summary>
		NOT_SET,
		/// <summary>
		/// Call on provider's phone number
		/// </summary>
		PHONE,
		/// <summary>
		/// Use provider's device for audio
		/// </summary>
		DEVICE
	}
}
