using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A log line from the video platform.
    /// </summary>
    public class VideoLoggingInfoEventArgs : EventArgs
    {
        public VideoLoggingInfoEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
