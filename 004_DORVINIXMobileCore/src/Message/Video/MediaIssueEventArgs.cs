using System;

namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// A media (network quality) issue of a remote party started (IssueStarted) or ended.
    /// </summary>
    public class MediaIssueEventArgs : EventArgs
    {
        public MediaIssueEventArgs(RemotePartyVideoData remotePartyVideoData, MediaIssueType mediaType, bool issueStarted)
        {
            RemotePartyVideoData = remotePartyVideoData;
            MediaType = mediaType;
            IssueStarted = issueStarted;
        }

        public RemotePartyVideoData RemotePartyVideoData { get; }
        public MediaIssueType MediaType { get; }
        public bool IssueStarted { get; }
    }
}
