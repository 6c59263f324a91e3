namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// A participant of the video session, the view it is shown on and its video and SIP audio connections.
    /// </summary>
    public class ParticipantVideo
    {
        public string UserId { get; set; }
        public BaseVideoView VideoView { get; set; }
        public string ConnectionId { get; set; }
        public string SIPConnectionId { get; set; }

        /// <summary>
        /// True when a video connection id is set.
        /// </summary>
        public bool IsValidConnectionId
        {
            get { return !string.IsNullOrEmpty(ConnectionId); }
        }
    }
}
