using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A connection of a remote party was made or dropped; MultipleConnections tells whether the party has another one.
    /// </summary>
    public class RemoteVideoConnectionEventArgs : EventArgs
    {
        public RemotePartyVideoData RemotePartyVideoData { get; set; }
        public string ConnectionId { get; set; }
        public bool MultipleConnections { get; set; }
    }
}
