/*
 * Drives VideoManager.Instance by calling its handler methods directly with hand-built event args,
 * as if remote parties, streams and signals had arrived, then checks its events, VideoState and
 * the messages sent to OnLoggingEvent. Start registers the local view, calls InitPlatform and
 * subscribes the log. The helpers give user "3" connection "c3" and stream "s3", so assertions can
 * match ids. The first test shows that DestroyPlatform returns the state to INIT and that handlers
 * subscribed before it stop firing, which is what lets each test begin clean.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using DORVINIX.Mobile.Core;
using DORVINIX.Mobile.Core.Message.Video;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// Video visits through VideoManager.Instance on the TokBox stand-in. VideoManager is a singleton,
    /// so every video test is in this one class (xunit runs them one at a time) and destroys the platform after.
    /// </summary>
    public class VideoTests : IDisposable
    {
        /// <summary>
        /// Test fields are fresh for every test, but _video is the same shared object each time.
        /// </summary>
        private readonly VideoManager _video = VideoManager.Instance;
        /// <summary>
        /// User id "2" is the local user, the id registered by Start and passed to Connect.
        /// </summary>
        private readonly BaseVideoView _localView = new BaseVideoView { UserId = "2" };
        private readonly BaseVideoView _remoteView = new BaseVideoView { UserId = "3" };
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// xunit calls Dispose after each test, so the shared manager is reset before the next test
        /// takes it.
        /// </summary>
        public void Dispose()
        {
            _video.DestroyPlatform();
        }

        private void Start(Context context = null, bool withLocalView = true)
        {
            // Passing false skips the local view; the pause test uses this to show that remote
            // video still pauses and resumes without one.
            if (withLocalView)
                _video.SetLocalVideoView("2", _localView);
            _video.InitPlatform(context ?? new Context(), "session-1", "api-key", "session-token", "logging-token");
            // The log handler is added after InitPlatform returns, so messages raised during
            // InitPlatform do not reach _log.
            _video.OnLoggingEvent += (s, e) => _log.Add(e.Message);
        }

        private static RemotePartyVideoData Party(string userId)
        {
            return new RemotePartyVideoData { userId = userId };
        }

        private void RemoteConnects(string userId)
        {
            // The connection id is "c" plus the user id, the value later asserted on views.
            _video.RemoteConnectionReceivedHandler(null, new RemoteVideoConnectionEventArgs { RemotePartyVideoData = Party(userId), ConnectionId = "c" + userId });
        }

        private void RemoteStreamArrives(string userId)
        {
            // Reuses the connection id from RemoteConnects, adds stream id "s" plus the user id,
            // and marks both audio and video present.
            _video.RemoteStreamReceivedHandler(null, new RemoteVideoStreamReceivedEventArgs
            {
                RemotePartyVideoData = Party(userId),
                RemotePartyConnectionInfo = new RemotePartyConnectionInfo { ConnectionId = "c" + userId, StreamId = "s" + userId, HasAudio = true, HasVideo = true },
            });
        }

        private void Signal(string data)
        {
            // Every signal comes from user "3", the remote party the other tests set up.
            _video.SignalReceivedHandler(null, new SignalReceivedEventArgs { RemotePartyVideoData = Party("3"), SignalInfo = new SignalInfo { Data = data } });
        }

        [Fact]
        public void SessionConnectsDisconnectsAndIsDestroyed()
        {
            var connected = new List<string>();
            SessionDisconnectedEventArgs disconnected = null;
            int muted = 0;
            _video.OnSessionConnected += (s, e) => connected.Add(e.UserId);
            _video.OnSessionDisconnected += (s, e) => disconnected = e;
            _video.OnModeratorMute += (s, e) => muted++;
            Start();
            // Connecting happens within Start: OnSessionConnected reports the local id "2" and the
            // state is CONNECTED before Start returns.
            Assert.Equal(new[] { "2" }, connected);
            Assert.Equal(VideoState.CONNECTED, _video.VideoState);

            _video.Disconnect();
            // A deliberate Disconnect reports WillReconnect as false.
            Assert.False(disconnected.WillReconnect);
            Assert.Equal(VideoState.DISCONNECTED, _video.VideoState);

            _video.DestroyPlatform();
            Assert.Equal(VideoState.INIT, _video.VideoState);
            // After DestroyPlatform, earlier handlers no longer fire: reconnecting adds nothing to
            // connected, and a moderator mute leaves muted at 0.
            Start();
            Signal("<<ModeratorMute>>");
            Assert.Single(connected);
            Assert.Equal(0, muted);
        }

        [Fact]
        public void LocalVideoAndAudioArePublishedAndStopped()
        {
            int started = 0, stopped = 0;
            _video.OnLocalVideoStarted += (s, e) => started++;
            _video.OnLocalVideoStopped += (s, e) => stopped++;
            Start();

            _video.StartVideo();
            Assert.Equal(1, started);
            Assert.True(_video.PublishingVideo);

            _video.UnmuteAudio();
            Assert.True(_video.PublishingAudio);
            _video.MuteAudio();
            Assert.False(_video.PublishingAudio);
            // Audio mute changes are also sent to all parties as Media-type session signals, seen
            // here through the log text.
            Assert.Contains("SessionSignal to all type Media data <<UnmuteAudio>>", _log);
            Assert.Contains("SessionSignal to all type Media data <<MuteAudio>>", _log);

            _video.SwitchCamera();
            _video.EnableSpeakerphone();
            Assert.Contains("SwitchCamera", _log);
            Assert.Contains("EnableSpeakerphone", _log);

            bool? publishingWhenDone = null;
            // The callback runs once PublishingVideo is already false, so work placed in it sees
            // publishing stopped.
            _video.StopVideo(() => publishingWhenDone = _video.PublishingVideo);
            Assert.Equal(1, stopped);
            Assert.False(publishingWhenDone);
        }

        [Fact]
        public void RemoteParticipantIsRenderedSwappedAndDropped()
        {
            var connected = new List<string>();
            var disconnected = new List<string>();
            _video.OnRemoteUserConnected += (s, e) => connected.Add(e.RemotePartyVideoData.userId);
            _video.OnRemoteUserDisconnected += (s, e) => disconnected.Add(e.RemotePartyVideoData.userId);
            Start();

            RemoteConnects("3");
            _video.InitializeRemoteUser("3", _remoteView);
            RemoteStreamArrives("3");
            Assert.Equal(new[] { "3" }, connected);
            // The remote view gets connection "c3" only once both the view and the stream are
            // present.
            Assert.Equal("c3", _remoteView.ConnectionId);

            // The stream comes before the view: it waits for InitializeRemoteUser.
            var view5 = new BaseVideoView { UserId = "5" };
            RemoteConnects("5");
            RemoteStreamArrives("5");
            Assert.Null(view5.ConnectionId);
            _video.InitializeRemoteUser("5", view5);
            Assert.Equal("c5", view5.ConnectionId);
            var otherView = new BaseVideoView { UserId = "5" };
            // ChangeRemoteVideoView moves the existing connection onto a new view for the same
            // user.
            _video.ChangeRemoteVideoView("5", otherView);
            Assert.Equal("c5", otherView.ConnectionId);

            _video.StartVideo();
            // The swap puts user 3's connection on the local view, the view that held it gets an
            // id starting with "sink-", and local publishing continues.
            _video.SwapVideo("3", _remoteView, false, "2", _localView, true);
            Assert.Equal("c3", _localView.ConnectionId);
            Assert.StartsWith("sink-", _remoteView.ConnectionId);
            Assert.True(_video.PublishingVideo);

            // The reverse swap puts c3 back on _remoteView. The stream drop then clears it to
            // null, and the connection drop raises OnRemoteUserDisconnected and logs that user 3's
            // video stopped.
            _video.SwapVideo("2", _remoteView, true, "3", _localView, false);
            _video.RemoteStreamDroppedHandler(null, new GenericRemotePartyVideoInfoEventArgs(Party("3"), "c3", "s3"));
            Assert.Null(_remoteView.ConnectionId);
            _video.RemoteConnectionDroppedHandler(null, new RemoteVideoConnectionEventArgs { RemotePartyVideoData = Party("3"), ConnectionId = "c3" });
            Assert.Equal(new[] { "3" }, disconnected);
            Assert.Contains("StopRemotePartyVideo user 3 connection c3", _log);
        }

        [Fact]
        public void ModeratorAndMediaSignalsAreActedOn()
        {
            var events = new List<string>();
            _video.OnModeratorMute += (s, e) => events.Add("mute");
            _video.OnModeratorUnmute += (s, e) => events.Add("unmute");
            _video.OnIgnoreProviderDisconnect += (s, e) => events.Add("ignore");
            _video.OnModeratorDrop += (s, e) => events.Add("drop");
            _video.OnRemoteAudioStopped += (s, e) => events.Add("audio stopped " + e.RemotePartyVideoData.userId);
            _video.OnRemoteVideoSizeChanged += (s, e) => events.Add($"size {e.RemotePartyVideoData.userId} {e.Width}x{e.Height}");
            Start();
            // Audio is unmuted first, so the moderator mute has publishing to turn off.
            _video.UnmuteAudio();

            Signal("<<ModeratorMute>>");
            Assert.False(_video.PublishingAudio);
            Signal("<<ModeratorUnmute>>");
            Assert.True(_video.PublishingAudio);
            Signal("<<IgnoreProviderDisconnect>>");
            Signal(VideoManager.MEDIA_MSG_MUTE_AUDIO);
            RemoteConnects("3");
            _video.InitializeRemoteUser("3", _remoteView);
            RemoteStreamArrives("3");
            // Sent after user 3's stream exists; the event reports 640x480 for that user.
            Signal(VideoManager.MEDIA_MSG_VIDEO_DIMENSIONS_CHANGED);
            Signal("<<ModeratorDisconnect>>");

            // Events arrive in signal order, and each signal raises exactly one of them. The
            // moderator disconnect also leaves the session DISCONNECTED.
            Assert.Equal(new[] { "mute", "unmute", "ignore", "audio stopped 3", "size 3 640x480", "drop" }, events);
            Assert.Equal(VideoState.DISCONNECTED, _video.VideoState);
        }

        [Fact]
        public void PauseStopsAndResumeRestartsTheVideo()
        {
            Start();
            RemoteConnects("3");
            _video.InitializeRemoteUser("3", _remoteView);
            RemoteStreamArrives("3");
            _video.StartVideo();

            // Pause stops local publishing and unsubscribes remote user 3; Resume(true) restores
            // both.
            _video.Pause();
            Assert.Equal(VideoState.PAUSED, _video.VideoState);
            Assert.False(_video.PublishingVideo);
            Assert.Contains("UnsubscribeRemotePartyVideo user 3", _log);

            _video.Resume(true);
            Assert.Equal(VideoState.CONNECTED, _video.VideoState);
            Assert.True(_video.PublishingVideo);
            Assert.Contains("SubscribeRemotePartyVideo user 3", _log);

            // Without a local view the remote video is still paused and comes back on resume.
            _video.DestroyPlatform();
            // Clearing the log ensures the Subscribe line checked below comes from this second
            // run.
            _log.Clear();
            Start(withLocalView: false);
            RemoteConnects("3");
            _video.InitializeRemoteUser("3", _remoteView);
            _video.Pause();
            Assert.Equal(VideoState.PAUSED, _video.VideoState);
            _video.Resume(true);
            Assert.Equal(VideoState.CONNECTED, _video.VideoState);
            Assert.Contains("SubscribeRemotePartyVideo user 3", _log);
        }

        [Fact]
        public void PermissionsAreThoseTheDeviceGranted()
        {
            // A Context built with permission names grants exactly those, and an empty Context
            // grants none.
            var micOnly = new Context(Android.Manifest.Permission.RecordAudio);
            Assert.True(_video.CheckMicrophoneAccess(micOnly));
            Assert.False(_video.CheckCameraAccess(micOnly));
            Assert.False(_video.CheckMicrophoneAccess(new Context()));
            Assert.True(_video.CheckCameraAccess(new Context(Android.Manifest.Permission.Camera)));
        }

        [Fact]
        public void VideoDisabledForQualityIsAMediaIssue()
        {
            var issues = new List<MediaIssueEventArgs>();
            int disabled = 0;
            _video.OnMediaIssueNetworkProblem += (s, e) => issues.Add(e);
            _video.OnRemoteVideoDisabled += (s, e) => disabled++;
            Start();

            // A QUALITY reason becomes a started VIDEO_DISABLED media issue and does not raise
            // OnRemoteVideoDisabled; only the SUBSCRIBE reason below raises it.
            _video.RemoteStreamVideoDisabled(null, new RemotePartyVideoConnectionEventArgs { RemotePartyVideoData = Party("3"), Reason = VideoReasonType.QUALITY });
            Assert.Equal(0, disabled);
            Assert.Equal(MediaIssueType.VIDEO_DISABLED, Assert.Single(issues).MediaType);
            Assert.True(issues[0].IssueStarted);

            _video.RemoteStreamVideoDisabled(null, new RemotePartyVideoConnectionEventArgs { RemotePartyVideoData = Party("3"), Reason = VideoReasonType.SUBSCRIBE });
            Assert.Equal(1, disabled);
        }

        [Fact]
        public void ConnectWhileConnectingDoesNothing()
        {
            int connected = 0;
            _video.OnSessionConnected += (s, e) => connected++;
            Start();
            // With the state forced to CONNECTING, Connect returns without connecting again: no
            // second OnSessionConnected, and the state is left unchanged.
            _video.VideoState = VideoState.CONNECTING;

            _video.Connect("2");
            Assert.Equal(1, connected);
            Assert.Equal(VideoState.CONNECTING, _video.VideoState);
        }
    }
}
