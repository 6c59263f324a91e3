namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A remote party's stream: the connection it came on, its id, and whether it carries audio and video.
    /// </summary>
    public class RemotePartyConnectionInfo
    {
        public string ConnectionId { get; set; }
        public string StreamId { get; set; }
        public bool HasAudio { get; set; }
        public bool HasVideo { get; set; }
    }
}
