using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// Names the user an event is about.
    /// </summary>
    public class UserEventArgs : EventArgs
    {
        public UserEventArgs(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; }
    }
}
