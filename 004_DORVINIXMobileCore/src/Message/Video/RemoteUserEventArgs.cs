using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// Names the remote party an event is about.
    /// </summary>
    public class RemoteUserEventArgs : EventArgs
    {
        public RemoteUserEventArgs(RemotePartyVideoData remotePartyVideoData)
        {
            RemotePartyVideoData = remotePartyVideoData;
        }

        public RemotePartyVideoData RemotePartyVideoData { get; }
    }
}
