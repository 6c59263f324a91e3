using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// The video session was left; WillReconnect tells whether the platform reconnects by itself.
    /// </summary>
    public class SessionDisconnectedEventArgs : EventArgs
    {
        public SessionDisconnectedEventArgs(bool willReconnect)
        {
            WillReconnect = willReconnect;
        }

        public bool WillReconnect { get; }
    }
}
