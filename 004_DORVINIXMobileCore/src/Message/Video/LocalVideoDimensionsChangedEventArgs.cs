using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// The local video now has these dimensions.
    /// </summary>
    public class LocalVideoDimensionsChangedEventArgs : EventArgs
    {
        public VideoDimensions Dimensions { get; set; }
    }
}
