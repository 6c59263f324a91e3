using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// The local video started; SinkId names the stream it is published on.
    /// </summary>
    public class GenericLocalVideoEventArgs : EventArgs
    {
        public string SinkId { get; set; }
    }
}
