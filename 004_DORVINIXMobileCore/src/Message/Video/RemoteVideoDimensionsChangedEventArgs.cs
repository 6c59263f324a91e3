using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// The video of a remote party now has these dimensions.
    /// </summary>
    public class RemoteVideoDimensionsChangedEventArgs : EventArgs
    {
        public RemoteVideoDimensionsChangedEventArgs(RemotePartyVideoData remotePartyVideoData, VideoDimensions dimensions)
        {
            RemotePartyVideoData = remotePartyVideoData;
            Dimensions = dimensions;
        }

        public RemotePartyVideoData RemotePartyVideoData { get; }
        public VideoDimensions Dimensions { get; }
    }
}
