using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A signal from a remote party arrived.
    /// </summary>
    public class SignalReceivedEventArgs : EventArgs
    {
        public RemotePartyVideoData RemotePartyVideoData { get; set; }
        public SignalInfo SignalInfo { get; set; }
    }
}
