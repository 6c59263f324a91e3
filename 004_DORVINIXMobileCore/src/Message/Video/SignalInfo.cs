namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A signal sent through the video session; Data holds the message (e.g. a moderator command).
    /// </summary>
    public class SignalInfo
    {
        public string Data { get; set; }
    }
}
