namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// A view that shows one participant's video. UserId is the user the caller made it for (VideoManager reads
    /// it when it swaps views, pauses and resumes); VideoManager sets the connections (video, SIP audio) rendered on it.
    /// </summary>
    public class BaseVideoView
    {
        public string UserId { get; set; }
        public string ConnectionId { get; set; }
        public string SIPConnectionId { get; set; }
    }
}
