/*
 * Event data for a remote party joining a session: the party's video data, whether it publishes
 * video and audio, and whether it has multiple connections.
 */
using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A remote party joined the session, with what it publishes.
    /// </summary>
    public class RemoteUserConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// The properties are get-only and are set only here, so every handler sees exactly the
        /// values the raiser passed.
        /// </summary>
        public RemoteUserConnectedEventArgs(RemotePartyVideoData remotePartyVideoData, bool publishingVideo, bool publishingAudio,
            bool multipleConnections)
        {
            RemotePartyVideoData = remotePartyVideoData;
            PublishingVideo = publishingVideo;
            PublishingAudio = publishingAudio;
            MultipleConnections = multipleConnections;
        }

        public RemotePartyVideoData RemotePartyVideoData { get; }
        public bool PublishingVideo { get; }
        public bool PublishingAudio { get; }
        public bool MultipleConnections { get; }
    }
}
