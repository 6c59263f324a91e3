namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// Identifies a remote party of the video session: its user id, and whether it joined by SIP (phone) audio.
    /// </summary>
    public class RemotePartyVideoData
    {
        public string userId { get; set; }
        public bool isSIP { get; set; }
    }
}
