using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// An error reported by the video platform.
    /// </summary>
    public class VideoPlatformErrorEventArgs : EventArgs
    {
    }
}
