using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// The video of a party now has this size, in pixels.
    /// </summary>
    public class RemoteVideoSizeChangedEventArgs : EventArgs
    {
        public RemoteVideoSizeChangedEventArgs(RemotePartyVideoData remotePartyVideoData, int width, int height)
        {
            RemotePartyVideoData = remotePartyVideoData;
            Width = width;
            Height = height;
        }

        public RemotePartyVideoData RemotePartyVideoData { get; }
        public int Width { get; }
        public int Height { get; }
    }
}
