using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A stream of a remote party was received (or reconnected).
    /// </summary>
    public class RemoteVideoStreamReceivedEventArgs : EventArgs
    {
        public RemotePartyVideoData RemotePartyVideoData { get; set; }
        public RemotePartyConnectionInfo RemotePartyConnectionInfo { get; set; }
    }
}
