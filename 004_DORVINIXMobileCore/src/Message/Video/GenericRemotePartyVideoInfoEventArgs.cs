using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// Something happened to a stream of a remote party: the connection and stream it is on, when known.
    /// </summary>
    public class GenericRemotePartyVideoInfoEventArgs : EventArgs
    {
        public GenericRemotePartyVideoInfoEventArgs(RemotePartyVideoData remotePartyVideoData, string connectionId, string streamId)
        {
            RemotePartyVideoData = remotePartyVideoData;
            ConnectionId = connectionId;
            StreamId = streamId;
        }

        public RemotePartyVideoData RemotePartyVideoData { get; }
        public string ConnectionId { get; }
        public string StreamId { get; }
    }
}
