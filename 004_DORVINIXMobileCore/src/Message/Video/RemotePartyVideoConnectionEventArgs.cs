using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// The video of a remote party was enabled or disabled, and why.
    /// </summary>
    public class RemotePartyVideoConnectionEventArgs : EventArgs
    {
        public RemotePartyVideoData RemotePartyVideoData { get; set; }
        public VideoReasonType Reason { get; set; }
    }
}
