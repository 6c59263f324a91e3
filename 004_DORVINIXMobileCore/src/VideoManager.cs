/*
 * Wraps one video service behind a process-wide singleton. The singleton tracks each participant's
 * render view, video connection id and SIP connection id, and re-raises the service's callbacks as
 * its own events. InitPlatform creates a TokBoxVideoService and wires every service callback to a
 * handler here, and the service's ready callback starts Connect with the local user id. Remote
 * connection, stream and signal callbacks then fill _videoViews and start or stop rendering on the
 * views the UI supplies through SetLocalVideoView, InitializeRemoteUser, ChangeRemoteVideoView and
 * SwapVideo. A stream that arrives before its view exists is parked and replayed later. Local mute
 * and video changes are also broadcast as text signals over the session, and incoming signals are
 * routed back into the same handlers. DestroyPlatform drops all subscribers, detaches the service
 * and resets state so InitPlatform can run again.
 */
namespace DORVINIX.Mobile.Core {
    using System;
    using System.Collections.Generic;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using global::Mobile.Util.Android.Cloned;
    using global::Mobile.Util.Common.Logging;
    using DORVINIX.Mobile.Core.Message.Video;

    /// <summary>
    ///     Instance of the VideoManager. Wrapper to manage video/audio connections and wrap around
    ///     Telehealth and ShowPad versions. This has been converted to a singleton, verify code where
    ///     instance is being declared.
    /// </summary>
    public sealed class VideoManager {

        #region Public Properties
        
        /// <summary>
        /// Held volatile so the double-checked lock in Instance never publishes the reference
        /// before the constructor's field writes are visible to other threads that skip the lock.
        /// </summary>
        private static volatile VideoManager _instance;

        /// <summary>
        /// Video platform version number. Please update when platform changes.
        /// </summary>
        public static readonly string VideoPlatformVersion = "2.21.5";

        #endregion

        #region Private Properties
        
        /// <summary>
        /// Monitor for creating the singleton and for the whole of DestroyPlatform. The other
        /// methods that lock use _videoViews as the monitor instead, so holding one does not
        /// exclude code that holds the other.
        /// </summary>
        private static readonly object SyncRoot = new Object();
        private const string SIGNAL_TYPE_MODERATOR = "";
        /// <summary>
        /// Signal type sent with every local media broadcast from StartVideo, StopLocalVideo,
        /// MuteAudio and UnmuteAudio. On receipt SignalReceivedHandler switches only on the data
        /// string and never inspects the type.
        /// </summary>
        public const string SIGNAL_TYPE_MEDIA = "Media";

        // Control signaling messages
        private const string CONTROL_MSG_MODERATOR_MUTE = "<<ModeratorMute>>";
        /// <summary>
        /// The moderator strings are matched exactly in SignalReceivedHandler. This class only
        /// receives them; nothing here sends them, so they only arrive as signals from other
        /// participants.
        /// </summary>
        private const string CONTROL_MSG_MODERATOR_UNMUTE = "<<ModeratorUnmute>>";
        private const string CONTROL_MSG_MODERATOR_DISCONNECT = "<<ModeratorDisconnect>>";
        private const string CONTROL_MSG_IGNORE_PROVIDER_DISCONNECT = "<<IgnoreProviderDisconnect>>";

        // Media Signaling Type Data Values
        public const string MEDIA_MSG_UNMUTE_AUDIO = "<<UnmuteAudio>>";
        /// <summary>
        /// The two audio strings are sent by MuteAudio and UnmuteAudio. When another participant
        /// sends them, they are turned into remote audio started or stopped events through the same
        /// handlers the media layer uses.
        /// </summary>
        public const string MEDIA_MSG_MUTE_AUDIO = "<<MuteAudio>>";
        /// <summary>
        /// The start and stop video strings are sent by StartVideo and StopLocalVideo. On receipt
        /// they become remote video started or stopped events for the sender's user id.
        /// </summary>
        private const string MEDIA_MSG_START_VIDEO = "<<StartVideo>>";
        private const string MEDIA_MSG_STOP_VIDEO = "<<StopVideo>>";
        /// <summary>
        /// Only recognized on receipt, never sent here. The signal carries no size, so the handler
        /// asks the service for the sender's current dimensions.
        /// </summary>
        public const string MEDIA_MSG_VIDEO_DIMENSIONS_CHANGED = "<<VideoDimensionsChanged>>";

        // Video Service
        private BaseVideoService _service;

        // Video Variables
        private VideoState _videoState;
        /// <summary>
        /// Sink id from the service's local-video-started callback. PublishingVideo is true exactly
        /// while this is non-empty, and StopLocalVideoHandler and DestroyPlatform reset it to null.
        /// </summary>
        private string _localVideoConnectionId;
        /// <summary>
        /// Set only by SetLocalVideoView. It picks the local entry out of _videoViews and is the
        /// user id passed to Connect once the platform reports ready, so it must be set before that
        /// callback fires. DestroyPlatform keeps it.
        /// </summary>
        private string _localUserId;
        /// <summary>
        /// Follows the service's publish and unpublish callbacks rather than the mute calls, so it
        /// changes only once the service confirms. DisconnectHandler and DestroyPlatform force it
        /// back to false.
        /// </summary>
        private bool _publishingAudio;
        /// <summary>
        /// A single pending completion for a local video stop. A second stop before the service's
        /// callback overwrites the first handler, and StopLocalVideoHandler runs whichever handler
        /// is stored, once.
        /// </summary>
        private Action _stopVideoCompletionHandler;

        /// <summary>
        /// One ParticipantVideo per user, local and remote, holding the render view plus the video
        /// and SIP connection ids. Every lookup uses Find on UserId, so only the first entry with a
        /// given id is ever acted on.
        /// </summary>
        private List<ParticipantVideo> _videoViews = new List<ParticipantVideo>();

        /// <summary>
        /// Store remote stream received callback. Extra data includes user id.
        /// On the TokBox platform (1.0), the stream_receive is received prior to the user being added to the UI list.
        /// This keeps track of the callback so it can be reissued once the user has been added to the list
        /// of users.
        /// </summary>
        private Dictionary<string, RemoteVideoStreamReceivedEventArgs> _remoteParticipantStreamReceivedDictionary =
            new Dictionary<string, RemoteVideoStreamReceivedEventArgs>();

        /// <summary>
        /// Store remote video view for the user. If the user hasn't been added to the user list by the UI when
        /// the remote stream connected callback is issued, we need to cache the video view here
        /// and add it back to the remote user when they have been added to the UI party list.
        /// </summary>
        private Dictionary<string, BaseVideoView> _remoteVideoViews = new Dictionary<string, BaseVideoView>();
        
        /// <summary>
        ///     Private constructor.
        /// </summary>
        private VideoManager() {
            // INIT is the only state in which InitPlatform builds and wires a service. In any
            // other state InitPlatform just re-raises platform ready.
            _videoState = VideoState.INIT;
            this._publishingAudio = false;

        }

        #endregion
        
        
        #region Public Events
        
        /// <summary>
        /// Provides debug logging from the video subsystem.
        /// </summary>
        public event EventHandler<VideoLoggingInfoEventArgs> OnLoggingEvent;

        /// <summary>
        /// Notifies the subscriber that the video platform is ready.
        /// </summary>
        public event EventHandler OnPlatformReady;

        /// <summary>
        /// Notifies the subscriber that we have connected to the video session.
        /// </summary>
        public event EventHandler<UserEventArgs> OnSessionConnected;

        /// <summary>
        /// Notifies the subscriber that connection to the video session failed.
        /// </summary>
        public event EventHandler<VideoPlatformErrorEventArgs> OnSessionConnectionFailed;

        /// <summary>
        /// Notifies the subscriber that we got disconnected from the video session.
        /// </summary>
        public event EventHandler<SessionDisconnectedEventArgs> OnSessionDisconnected;

        /// <summary>
        /// Notifies the subscriber that we've lost connection to the video session and are now reconnecting.
        /// </summary>
        public event EventHandler OnSessionReconnecting;

        /// <summary>
        /// Notifies the subscriber that we've successfully reconnected to the video session.
        /// </summary>
        public event EventHandler OnSessionReconnected;

        /// <summary>
        /// Notifies the subscriber that a remote user has connected to the video session.
        /// </summary>
        public event EventHandler<RemoteUserConnectedEventArgs> OnRemoteUserConnected;

        /// <summary>
        /// Notifies the subscriber that a remote user has disconnected from the video session.
        /// </summary>
        public event EventHandler<RemoteUserEventArgs> OnRemoteUserDisconnected;

        /// <summary>
        /// Notifies the subscriber that a remote user has disconnected from the video session.
        /// </summary>
        public event EventHandler<UserEventArgs> OnRemoteUserSIPDisconnected;

        /// <summary>
        /// Notifies the subscriber that our local video has started.
        /// </summary>
        public event EventHandler OnLocalVideoStarted;

        /// <summary>
        /// Notifies the subscriber that our local video has stopped.
        /// </summary>
        public event EventHandler OnLocalVideoStopped;

        /// <summary>
        /// Notifies the subscriber that our local audio has started.
        /// </summary>
        public event EventHandler OnLocalAudioStarted;

        /// <summary>
        /// Notifies the subscriber that our local audio has stopped.
        /// </summary>
        public event EventHandler OnLocalAudioStopped;

        /// <summary>
        /// Notifies the subscriber that we received a command to mute our audio.
        /// </summary>
        public event EventHandler OnModeratorMute;

        /// <summary>
        /// Notifies the subscriber that we received a command to unmute our audio.
        /// </summary>
        public event EventHandler OnModeratorUnmute;

        /// <summary>
        /// Notifies the subscriber that we received a command to remove us from the video session.
        /// </summary>
        public event EventHandler OnModeratorDrop;

        /// <summary>
        /// Notifies the subscriber that we received a command to ignore provider disconnect (i.e. we're expecting them to drop)
        /// </summary>
        public event EventHandler OnIgnoreProviderDisconnect;

        /// <summary>
        /// Notifies the subscriber that a remote user has started video.
        /// </summary>
        public event EventHandler<RemoteUserEventArgs> OnRemoteVideoStarted;

        /// <summary>
        /// Notifies the subscriber that a remote user has stopped video.
        /// </summary>
        public event EventHandler<RemoteUserEventArgs> OnRemoteVideoStopped;

        /// <summary>
        /// Notifies the subscriber that a remote user has enabled audio.
        /// </summary>
        public event EventHandler<RemoteUserEventArgs> OnRemoteAudioStarted;

        /// <summary>
        /// Notifies the subscriber that a remote user has disabled audio.
        /// </summary>
        public event EventHandler<RemoteUserEventArgs> OnRemoteAudioStopped;

        /// <summary>
        /// Notifies the subscriber that the video dimensions of a remote user have changed.
        /// Any video clientUI can have multiple video streams/views. That's a normal condition, above 2 streams.
        /// Just treat new streams/videos the same as additional users. Clients who are in 2-way patient visits, that's going to happen when e.g. the provider joins and shares an ultrasound.
        /// </summary>
        public event EventHandler<RemoteVideoSizeChangedEventArgs> OnRemoteVideoSizeChanged;

        /// <summary>
        /// Notifies the subscriber that a video swap has completed.
        /// </summary>
        public event EventHandler<RemoteUserEventArgs> OnVideoSwapComplete;

        /// <summary>
        /// Notifies the subscriber that video is enabled for a remote user.
        /// </summary>
        public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteVideoEnabled;

        /// <summary>
        /// Notifies the subscriber that video is disabled for a remote user.
        /// </summary>
        public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteVideoDisabled;

        /// <summary>
        /// Used to notify the subscriber of a network issue.
        /// </summary>
        public event EventHandler<MediaIssueEventArgs> OnMediaIssueNetworkProblem;

        /// <summary>
        /// Used to notify the subscriber statistics measurement has started.
        /// </summary>
        public event EventHandler OnStartedMeasuringStats;

        /// <summary>
        /// Used to notify the subscriber statistics measurement has stopped.
        /// </summary>
        public event EventHandler OnStoppedMeasuringStats;

        #endregion
        
        
        #region Event Notification Handling Methods

         # region Core Functional Methods

        /// <summary>
        /// Notifies the subscriber that the video platform is ready.
        /// </summary>
        private void FireOnPlatformReady()
        {
            // The copied delegate only feeds the debug count of subscribers. The invocation below
            // reads the event field again rather than using that copy.
            EventHandler handler = OnPlatformReady;
            if (handler != null)
            {
                var all = handler.GetInvocationList();
                Logger.Instance.Debug("platform ready invocation list count = {0}", all.Length);
            }
            if (OnPlatformReady != null)
            {
                OnPlatformReady(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that we have connected to the video session.
        /// </summary>
        /// <param name="userId"></param>
        private void FireOnSessionConnected(string userId) {
            // Like every Fire method here, this checks the event for null and then invokes it
            // synchronously with this manager as sender, on the thread that called the Fire
            // method.
            if (OnSessionConnected != null) {
                OnSessionConnected(this, new UserEventArgs(userId));
            }
        }

        /// <summary>
        /// Notifies the subscriber that connection to the video session failed.
        /// </summary>
        /// <param name="error"></param>
        private void FireOnSessionConnectionFailed(VideoPlatformErrorEventArgs error) {
            if (OnSessionConnectionFailed != null) {
                OnSessionConnectionFailed(this, error);
            }
        }

        /// <summary>
        /// Notifies the subscriber that we got disconnected from the video session.
        /// </summary>
        /// <param name="willReconnect"></param>
        private void FireOnSessionDisconnected(bool willReconnect) {
            // Both callers in this class pass false, so subscribers are never told a reconnect is
            // coming through this path.
            if (OnSessionDisconnected != null) {
                OnSessionDisconnected(this, new SessionDisconnectedEventArgs(willReconnect));
            }
        }

        /// <summary>
        /// Notifies the subscriber that we've lost connection to the video session and are now reconnecting.
        /// </summary>
        private void FireOnSessionReconnecting() {
            if (OnSessionReconnecting != null) {
                OnSessionReconnecting(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that we've successfully reconnected to the video session.
        /// </summary>
        private void FireOnSessionReconnected() {
            if (OnSessionReconnected != null) {
                OnSessionReconnected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that a remote user has connected to the video session.
        /// </summary>
        /// <param name="remotePartyVideoData">Remote party video data.</param>
        /// <param name="publishingVideo">Whether we're publishing video</param>
        /// <param name="publishingAudio">Whether we're publishing audio</param>
        /// <param name="multipleConnections"></param>
        private void FireOnRemoteUserConnected(RemotePartyVideoData remotePartyVideoData, bool publishingVideo, bool publishingAudio, bool multipleConnections) {
            // The connected event is always raised first. The started events follow only when
            // their flag is set, and RemoteConnectionReceivedHandler passes false for both, so
            // from there only the connected event fires.
            if (OnRemoteUserConnected != null) {
                OnRemoteUserConnected(this, new RemoteUserConnectedEventArgs(remotePartyVideoData, publishingVideo,
                    publishingAudio, multipleConnections));
            }
            if (OnRemoteVideoStarted != null && publishingVideo) {
                OnRemoteVideoStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
            }
            if (OnRemoteAudioStarted != null && publishingAudio) {
                OnRemoteAudioStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
            }
        }

        /// <summary>
        /// Notifies the subscriber that a remote user has disconnected from the video session.
        /// </summary>
        /// <param name="remotePartyVideoData">User id of the remote user.</param>
        private void FireOnRemoteUserDisconnected(RemotePartyVideoData remotePartyVideoData) {
            if (OnRemoteUserDisconnected != null) {
                OnRemoteUserDisconnected(this, new RemoteUserEventArgs(remotePartyVideoData));
            }
        }

        /// <summary>
        /// Notifies the subscriber that a remote user has disconnected from the video session.
        /// </summary>
        /// <param name="userId">User id of the remote user.</param>
        private void FireOnRemoteUserSIPDisconnected(string userId) {
            if (OnRemoteUserSIPDisconnected != null) {
                OnRemoteUserSIPDisconnected(this, new UserEventArgs(userId));
            }
        }

        /// <summary>
        /// Notifies the subscriber that our local video has started.
        /// </summary>
        private void FireOnLocalVideoStarted() {
            if (OnLocalVideoStarted != null) {
                OnLocalVideoStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that our local video has stopped.
        /// </summary>
        private void FireOnLocalVideoStopped() {
            if (OnLocalVideoStopped != null) {
                OnLocalVideoStopped(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that our local audio has started.
        /// </summary>
        private void FireOnLocalAudioStarted() {
            if (OnLocalAudioStarted != null) {
                OnLocalAudioStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that our local audio has stopped.
        /// </summary>
        private void FireOnLocalAudioStopped() {
            if (OnLocalAudioStopped != null) {
                OnLocalAudioStopped(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that a remote user has started video.
        /// </summary>
        /// <param name="remotePartyVideoData">Remote party video data.</param>
        private void FireOnRemoteVideoStarted(RemotePartyVideoData remotePartyVideoData) {
            if (OnRemoteVideoStarted != null) {
                OnRemoteVideoStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
            }
        }

        /// <summary>
        /// Notifies the subscriber that a remote user has stopped video.
        /// </summary>
        /// <param name="remotePartyVideoData">Remote party video data.</param>
        private void FireOnRemoteVideoStopped(RemotePartyVideoData remotePartyVideoData) {
            if (OnRemoteVideoStopped != null) {
                OnRemoteVideoStopped(this, new RemoteUserEventArgs(remotePartyVideoData));
            }
        }

        /// <summary>
        /// Notifies the subscriber that a remote user has enabled audio.
        /// </summary>
        /// <param name="remotePartyVideoData">Remote party video data.</param>
        private void FireOnRemoteAudioStarted(RemotePartyVideoData remotePartyVideoData) {
            if (OnRemoteAudioStarted != null) {
                OnRemoteAudioStarted(this, new RemoteUserEventArgs(remotePartyVideoData));
            }
        }

        /// <summary>
        /// Notifies the subscriber that a remote user has disabled audio.
        /// </summary>
        /// <param name="remotePartyVideoData">Remote party video data.</param>
        private void FireOnRemoteAudioStopped(RemotePartyVideoData remotePartyVideoData) {
            if (OnRemoteAudioStopped != null) {
                OnRemoteAudioStopped(this, new RemoteUserEventArgs(remotePartyVideoData));
            }
        }

        /// <summary>
        /// Notifies the subscriber that we received a command to mute our audio.
        /// </summary>
        private void FireOnModeratorMute() {
            if (OnModeratorMute != null) {
                OnModeratorMute(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that we received a command to unmute our audio.
        /// </summary>
        private void FireOnModeratorUnmute() {
            if (OnModeratorUnmute != null) {
                OnModeratorUnmute(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that we received a command to remove us from the video session.
        /// </summary>
        private void FireOnModeratorDrop() {
            if (OnModeratorDrop != null) {
                OnModeratorDrop(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that we received a command to ignore provider disconnect (i.e. we're expecting them to drop)
        /// </summary>
        private void FireOnIgnoreProviderDisconnect() {
            if (OnIgnoreProviderDisconnect != null) {
                OnIgnoreProviderDisconnect(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies the subscriber that the video dimensions of a remote user have changed.
        /// Any video clientUI can have multiple video streams (or views)
        /// </summary>
        /// <param name="remotePartyVideoData">Remote party video data.</param>
        /// <param name="width">New width of the video.</param>
        /// <param name="height">New height of the video.</param>
        private void FireOnRemoteVideoSizeChanged(RemotePartyVideoData remotePartyVideoData, int width, int height) {
            // Carries both remote and local size changes. LocalVideoDimensionsChanged also routes
            // here, tagging the data with the local user id.
            if (OnRemoteVideoSizeChanged != null) {
                OnRemoteVideoSizeChanged(this, new RemoteVideoSizeChangedEventArgs(remotePartyVideoData, width, height));
            }
        }

        /// <summary>
        /// Notifies the subscriber that a video swap has completed.
        /// </summary>
        /// <param name="remotePartyVideoData">Remote party video data.</param>
        private void FireOnVideoSwapComplete(RemotePartyVideoData remotePartyVideoData) {

            if (OnVideoSwapComplete != null) {
                // A side with a null user id is skipped. SwapVideo can produce such a side when it
                // was called with no user for it.
                if (remotePartyVideoData.userId != null) {
                    OnVideoSwapComplete(this, new RemoteUserEventArgs(remotePartyVideoData));
                }
            }
        }

        /// <summary>
        /// Notifies the subscriber that video is enabled for a remote user.
        /// </summary>
        /// <param name="remotePartyVideoConnectionData">Remote party video data.</param>
        private void FireOnRemoteVideoEnabled(RemotePartyVideoConnectionEventArgs remotePartyVideoConnectionData) {

            if (OnRemoteVideoEnabled != null) {
                OnRemoteVideoEnabled(this, remotePartyVideoConnectionData);
            }
        }

        /// <summary>
        /// Notifies the subscriber that video is disabled for a remote user.
        /// </summary>
        /// <param name="remotePartyVideoConnectionData">Remote party video data.</param>
        private void FireOnRemoteVideoDisabled(RemotePartyVideoConnectionEventArgs remotePartyVideoConnectionData) {

            if (OnRemoteVideoDisabled != null) {
                OnRemoteVideoDisabled(this, remotePartyVideoConnectionData);
            }
        }

        /// <summary>
        /// Used to notify the subscriber of a network issue.
        /// </summary>
        /// <param name="remotePartyVideoData"></param>
        /// <param name="mediaType"></param>
        /// <param name="issueStarted">True if network issue has started, false if cleared</param>
        private void FireOnMediaIssueNetworkProblem(RemotePartyVideoData remotePartyVideoData, MediaIssueType mediaType, bool issueStarted) {

            if (OnMediaIssueNetworkProblem != null) {
                OnMediaIssueNetworkProblem(this, new MediaIssueEventArgs(remotePartyVideoData, mediaType, issueStarted));
            }
        }

        /// <summary>
        /// Used to notify the subscriber statistics measurement has started.
        /// </summary>
        private void FireOnStartedMeasuringStats() {

            // Raised only by StartMeasuringStatsHandler, and the stopped counterpart only by
            // StopMeasuringStatsHandler.
            if (OnStartedMeasuringStats != null) {
                OnStartedMeasuringStats(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Used to notify the subscriber statistics measurement has stopped.
        /// </summary>
        private void FireOnStoppedMeasuringStats() {

            if (OnStoppedMeasuringStats != null) {
                OnStoppedMeasuringStats(this, EventArgs.Empty);
            }
        }

        #endregion
        #endregion

        #region Private Instance Methods

        /// <summary>
        /// Setup remote audio
        /// </summary>
        private void SetupRemoteSIPAudio(ParticipantVideo rpv, RemoteVideoStreamReceivedEventArgs args) {

            // Stores the SIP connection id on the entry and on its view, if it has one, before
            // asking the service to start SIP audio. Later video setups and view changes then copy
            // the same SIP id onto any new view.
            Logger.Instance.Info("VideoManager: SetupRemoteSIPAudio - UserId[{0}].", args.RemotePartyVideoData.userId);

            rpv.SIPConnectionId = args.RemotePartyConnectionInfo.ConnectionId;
            if (rpv.VideoView != null) {
                rpv.VideoView.SIPConnectionId = rpv.SIPConnectionId;
            }

            _service.StartRemotePartySIPAudio(SessionID, args.RemotePartyVideoData.userId, args.RemotePartyConnectionInfo.ConnectionId);
        }

        /// <summary>
        /// Cleanup remote audio
        /// </summary>
        private void CleanupRemoteSIPAudio(string userId, string connectionId) {

            Logger.Instance.Info("VideoManager: CleanupRemoteSIPAudio - UserId[{0}].", userId);

            // The service stop comes first. The SIP id is then cleared on the first entry for this
            // user and on its view; with no matching entry, only the service call happens.
            _service.StopRemotePartySIPAudio(SessionID, userId, connectionId);

            ParticipantVideo rpv = _videoViews.Find(x => x.UserId == userId);

            if (rpv != null)
            {
                if (rpv.VideoView != null)
                {
                    rpv.VideoView.SIPConnectionId = null;
                }
                rpv.SIPConnectionId = null;
            }
        }

        /// <summary>
        ///     Stop local video if the completion condition is met. This is strictly for 2-way patient.
        /// </summary>
        /// <param name="completionHandler">Function handler that is excuted once the local video is stopped.</param>
        private void StopLocalVideo(Action completionHandler = null) {

            // Acts only when a local view exists and a service is attached. In either missing case
            // the completion handler is neither stored nor invoked.
            if (LocalVideoView != null) {
                Logger.Instance.Info("VideoManager: StopLocalVideo - Stopping local video.");

                if (_service != null) {
                    // Stored before the stop so StopLocalVideoHandler can run it when the service
                    // confirms. The stop-video signal is then sent with no target id.
                    _stopVideoCompletionHandler = completionHandler;
                    _service.StopLocalVideo(SessionID);
                    _service.SessionSignal(SessionID, null, SIGNAL_TYPE_MEDIA, MEDIA_MSG_STOP_VIDEO);
                }
            }
        }

        /// <summary>
        ///     Switch remote video view to tile view from main view and vice versa.
        ///     Tap is received from tile view or main view to switch the view, find out which one is tapped
        ///     and stop rendering and change rendering to other.
        /// </summary>
        /// <param name="userId">user id for which view needs to be changed</param>
        /// <param name="view">remote video view</param>
        public void ChangeRemoteVideoView(string userId, BaseVideoView view) {
            // Re-targets rendering only when the user already has a valid connection id and a
            // current view. The old render is stopped, the new view receives both connection ids,
            // and rendering restarts on it. A user without a current view or connection is not
            // given the new view by this call.
            var rpv = _videoViews.Find(p => p.UserId == userId);
            if (rpv != null) {
                if (rpv.IsValidConnectionId && rpv.VideoView != null) {
                    Logger.Instance.Info("Stopping existing rendering to sink id {0} before rendering to new view.",
                        rpv.ConnectionId);
                    _service.StopRemotePartyVideo(SessionID, rpv.UserId, rpv.ConnectionId);

                    rpv.VideoView = view;
                    rpv.VideoView.ConnectionId = rpv.ConnectionId;
                    rpv.VideoView.SIPConnectionId = rpv.SIPConnectionId;

                    _service.StartRemotePartyVideo(SessionID, rpv.UserId, rpv.ConnectionId, rpv.VideoView);
                }
            } else {
                Logger.Instance.Warn("ChangeRemoteVideoView: Can't find user with id = {0}", userId);
            }
        }

        /// <summary>
        ///     Setup remote video whenever stream is received
        /// </summary>
        /// <param name="rpv">remote user video view</param>
        /// <param name="args">callback having remote user and video properties</param>
        private void SetupRemoteVideo(ParticipantVideo rpv, RemoteVideoStreamReceivedEventArgs args) {

            // The render target is rebuilt from the stream's connection id. With no connection id
            // or no view, the entry is left as it was and only a log line is written.
            Logger.Instance.Info("VideoManager: SetupRemoteVideo - UserId[{0}].", rpv.UserId);

            var connectionId = args.RemotePartyConnectionInfo.ConnectionId;
            if (!string.IsNullOrEmpty(connectionId) && rpv != null && rpv.VideoView != null) {
                // If the entry was rendering a different connection, that render stops first so a
                // view never feeds two sinks. Example: old id A and new id B stops A and then
                // starts B, while a repeat of A skips the stop and starts A again.
                if (!string.IsNullOrEmpty(rpv.ConnectionId) && !rpv.ConnectionId.Equals(connectionId)) {

                    Logger.Instance.Info("Stopping existing rendering to sink id {0} before starting rendering to sink id {1}", rpv.ConnectionId, connectionId);
                    _service.StopRemotePartyVideo(SessionID, rpv.UserId, rpv.ConnectionId);

                }
                rpv.ConnectionId = connectionId;
                rpv.VideoView.ConnectionId = rpv.ConnectionId;
                rpv.VideoView.SIPConnectionId = rpv.SIPConnectionId;

                _service.StartRemotePartyVideo(SessionID, rpv.UserId, rpv.ConnectionId, rpv.VideoView);
            } else {

                Logger.Instance.Info("VideoManager: SetupRemoteVideo - Unable to start remote party video for UserdId[{0}], sinkId or video view is null", rpv.UserId);
            }
        }

        /// <summary>
        ///     Cleanup remote user when we need to show him/(or her!) gone.
        ///     If userId is null then clean up all participant video connections.
        /// </summary>
        /// <param name="userId">remote user id to be removed</param>
        private void CleanupRemoteVideo(string userId = null, string connectionId = null) {

            // With a user id, only that entry's video stops. It stops only if connectionId is null
            // or equals the entry's current id, so a late drop for an older connection leaves a
            // newer one running. The entry stays in the list with its view.
            if (userId != null) {
                Logger.Instance.Info("VideoManager: CleanupRemoteVideo - UserId[{0}].", userId);
            } else {
                Logger.Instance.Info("VideoManager: CleanupRemoteVideo - All Remote Users.");
            }

            if (userId != null) {
                lock (_videoViews) {

                    var remoteParticipantVideo = _videoViews.Find(x => x.UserId == userId);
                    if (remoteParticipantVideo != null && remoteParticipantVideo.VideoView != null) {
                        if (connectionId == null || remoteParticipantVideo.ConnectionId == connectionId) {
                            _service.StopRemotePartyVideo(SessionID, remoteParticipantVideo.UserId, remoteParticipantVideo.ConnectionId);
                            remoteParticipantVideo.VideoView.ConnectionId = null;
                            remoteParticipantVideo.ConnectionId = null;
                        }
                    }
                }
            } else {
                // With no user id, every non-local entry that still has a video connection id is
                // stopped and blanked (user id, connection id and view all set to null) but kept
                // in the list. Entries with no video id, such as SIP-only ones, are left
                // untouched.
                lock (_videoViews) {
                    foreach (ParticipantVideo rpv in _videoViews) {
                        if (!string.IsNullOrWhiteSpace(rpv.ConnectionId) && rpv.UserId != _localUserId) { // Only remove remote participant video connections.
                            _service.StopRemotePartyVideo(SessionID, rpv.UserId, rpv.ConnectionId);
                            if (rpv.VideoView != null) {
                                rpv.VideoView.ConnectionId = null;
                            }
                            rpv.ConnectionId = null;
                            rpv.UserId = null;
                            rpv.VideoView = null;
                        }
                    }
                }
            }
        }

        #endregion


        #region Public Instance Methods

        /// <summary>
        ///     Singleton access method.
        /// </summary>
        public static VideoManager Instance {
            // Double-checked creation. The outer test avoids the lock on every access, and the
            // inner test stops two threads that both saw null from each building an instance.
            get {
                if (_instance == null) {
                    lock (VideoManager.SyncRoot) {
                        if (_instance == null) {
                            _instance = new VideoManager();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        ///     State to manage patient video connections. Used by the platforms to determine whether they should be handling
        ///     exceptions.
        /// </summary>
        public VideoState VideoState {
            get { return _videoState; }
            // Public setter, so callers can move the state without the side effects that Connect,
            // Pause or Resume perform alongside their own transitions.
            set { _videoState = value; }
        }

        /// <summary>
        ///     Session ID of the video session.
        /// </summary>
        public string SessionID { get; set; }

        /// <summary>
        ///     Session token of the video session
        /// </summary>
        public string _SessionToken { get; set; }

        /// <summary>
        ///     Local video view.
        /// </summary>
        public BaseVideoView LocalVideoView {
            // Looks up the local entry on every read instead of caching it. It returns null until
            // SetLocalVideoView adds an entry, and follows whichever entry carries the local user
            // id, which SwapVideo can move to another view.
            get {
                BaseVideoView localView = null;
                if (_videoViews != null) {
                    var pv = _videoViews.Find(v => v.UserId == _localUserId);
                    if (pv != null) {
                        localView = pv.VideoView;
                    }
                }
                return localView;
            }
        }

        /// <summary>
        ///     Access to whether we're publishing video for this user or not.
        /// </summary>
        public bool PublishingVideo {
            get { return !string.IsNullOrEmpty(_localVideoConnectionId); }
        }

        /// <summary>
        ///     Access to whether we're publishing audio for this user or not.
        /// </summary>
        public bool PublishingAudio {
            get { return _publishingAudio; }
        }

        /// <summary>
        ///     Initialize the video platform on both clientUI.
        /// </summary>
        /// <param name="context">application context</param>
        /// <param name="sessionID">session ID of the video session</param>
        /// <param name="apiKey">API key from TokBox.</param>
        /// <param name="sessionToken">session token from TokBox.</param>
        /// <param name="loggingToken"></param>
        public void InitPlatform(Context context, string sessionID, string apiKey, string sessionToken, string loggingToken) {


            // Only INIT clears the parked-stream queue, stores the session id and token, creates a
            // fresh service and wires each of its events to a handler here. These subscriptions
            // must match DecoupleServiceEvents one for one, or a detached service would keep
            // calling into this singleton.
            if (_videoState == VideoState.INIT) {
                Logger.Instance.Info("VideoManager: InitPlatform - SessionId[{0}], ApiKey[{1}]", sessionID, apiKey);

                _remoteParticipantStreamReceivedDictionary.Clear();

                SessionID = sessionID;
                _SessionToken = sessionToken;
                // The state stays INIT after this. It leaves INIT only when Connect moves it to
                // CONNECTING, or when a service callback such as ConnectHandler sets it.
                _service = new TokBoxVideoService(context, apiKey, loggingToken);

                // Subscribe to events.
                _service.OnLoggingEvent += this.LogEventHandler;
                _service.OnVideoPlatformReady += this.VideoPlatformReadyHandler;
                _service.OnConnected += this.ConnectHandler;
                _service.OnConnectionFailed += this.ConnectFailedHandler;
                _service.OnDisconnected += this.DisconnectHandler;
                _service.OnReconnecting += this.ReconnectingHandler;
                _service.OnReconnected += this.ReconnectedHandler;
                _service.OnSessionSignalReceived += this.SignalReceivedHandler;
                _service.OnLocalVideoStarted += this.StartLocalVideoHandler;
                _service.OnLocalVideoStopped += this.StopLocalVideoHandler;
                _service.OnLocalAudioStarted += this.PublishAudioHandler;
                _service.OnLocalAudioStopped += this.UnpublishAudioHandler;
                _service.OnLocalVideoDimensionsChanged += this.LocalVideoDimensionsChanged;
                _service.OnRemoteConnectionReceived += this.RemoteConnectionReceivedHandler;
                _service.OnRemoteConnectionDropped += this.RemoteConnectionDroppedHandler;
                _service.OnRemoteStreamReceived += this.RemoteStreamReceivedHandler;
                _service.OnRemoteStreamDropped += this.RemoteStreamDroppedHandler;
                _service.OnRemoteStreamConnected += this.RemoteStreamConnected;
                _service.OnRemoteStreamReconnected += this.RemoteStreamReconnected;
                _service.OnRemoteStreamDisconnected += this.RemoteStreamDisconnected;
                _service.OnRemoteVideoStarted += this.RemoteStreamVideoStarted;
                _service.OnRemoteVideoStopped += this.RemoteStreamVideoStopped;
                _service.OnRemoteAudioStarted += this.RemoteStreamAudioStarted;
                _service.OnRemoteAudioStopped += this.RemoteStreamAudioStopped;
                _service.OnRemoteStreamVideoEnabled += this.RemoteStreamVideoEnabled;
                _service.OnRemoteStreamVideoDisabled += this.RemoteStreamVideoDisabled;
                _service.OnRemoteStreamVideoDisableWarning += this.RemoteStreamVideoDisableWarning;
                _service.OnRemoteStreamVideoDisableWarningLifted += this.RemoteStreamVideoDisableWarningLifted;
                _service.OnRemoteVideoDimensionsChanged += this.RemoteStreamVideoDimensionsChanged;

                // Initialize platform.
                _service.InitPlatform(sessionID);
            }
            else {
                // Outside INIT the service is left alone and OnPlatformReady is re-raised for
                // current subscribers, so a late subscriber still hears it. The handler that
                // connects on ready does not run on this path.
                Logger.Instance.Info("VideoManager: InitPlatform - Platform already initialized.");
                this.FireOnPlatformReady();
            }
        }

        /// <summary>
        ///     Destroy platform and cleanup.
        /// </summary>
        /// <param name="completionHandler">Function handler that is excuted upon destroy completion.</param>
        public void DestroyPlatform(Action completionHandler = null) {

            // Runs entirely under SyncRoot. Public events are cleared first, so no subscriber
            // hears anything raised during teardown, including by the completion handler.
            Logger.Instance.Debug("VideoManager: DestroyPlatform.");

            lock (SyncRoot) {
                OnLoggingEvent = null;
                OnPlatformReady = null;
                OnSessionConnected = null;
                OnSessionConnectionFailed = null;
                OnSessionDisconnected = null;
                OnRemoteUserConnected = null;
                OnRemoteUserDisconnected = null;
                OnRemoteUserSIPDisconnected = null;
                OnLocalVideoStarted = null;
                OnLocalVideoStopped = null;
                OnLocalAudioStarted = null;
                OnLocalAudioStopped = null;
                OnRemoteVideoStarted = null;
                OnRemoteVideoStopped = null;
                OnRemoteAudioStarted = null;
                OnRemoteAudioStopped = null;
                OnVideoSwapComplete = null;
                OnRemoteVideoEnabled = null;
                OnRemoteVideoDisabled = null;
                OnMediaIssueNetworkProblem = null;
                OnStartedMeasuringStats = null;
                OnStoppedMeasuringStats = null;
                OnSessionReconnecting = null;
                OnSessionReconnected = null;
                OnModeratorMute = null;
                OnModeratorUnmute = null;
                OnModeratorDrop = null;
                OnIgnoreProviderDisconnect = null;
                OnRemoteVideoSizeChanged = null;

                if (_service != null) {

                    // Detaching before dropping the reference keeps late callbacks from the old
                    // service from reaching this instance after teardown.
                    DecoupleServiceEvents();
                    _service = null;

                    // Cleanup.
                    _videoState = VideoState.INIT;
                    SessionID = null;
                    _localVideoConnectionId = null;
                    _publishingAudio = false;
                    // Clearing the list removes the local entry as well, so LocalVideoView returns
                    // null until SetLocalVideoView runs again, even though _localUserId is kept.
                    _videoViews.Clear();

                }
                
                Logger.Instance.Info("VideoManager: Platform destroyed.");
                
                // Runs while SyncRoot is still held and before the two remote caches are cleared.
                // Monitor locks are re-entrant, so a handler on this thread that takes SyncRoot
                // does not block.
                if (completionHandler != null) {
                    completionHandler();
                }

                // These caches are cleared even when no service was attached, so a stale parked
                // stream or cached view never survives into the next session.
                _remoteParticipantStreamReceivedDictionary.Clear();
                _remoteVideoViews.Clear();
            }
        }

        /// <summary>
        ///     Set view for local video, aka patient connection. Before this, check if audio connection is established or not.
        /// </summary>
        /// <param name="localUserId">Local User ID</param>
        /// <param name="localView">Local video view object</param>
        public void SetLocalVideoView(string localUserId, BaseVideoView localView) {

            Logger.Instance.Info("VideoManager: SetLocalVideoView.");

            // The id is replaced before the lookup, so the search uses the new id. An entry stored
            // under an earlier local id stays in the list.
            _localUserId = localUserId;

            lock (_videoViews) {
                ParticipantVideo pv = _videoViews.Find(v => v.UserId == _localUserId);
                // Three cases. With no entry yet, one is added with the view and no connection id.
                // If the entry already reports a valid connection id, local video is stopped and
                // restarted on the new view with both ids carried over. Otherwise only the view is
                // replaced.
                if (pv == null) {
                    _videoViews.Add(new ParticipantVideo {UserId = localUserId, VideoView = localView});
                } else if (pv.IsValidConnectionId) {
                    // SetLocalVideoView needs to be accounted for in the case where we have already connected to and started publishing
                    // the video, but the platform layer hasn't serviced the appropriate callback to set the appropriate connection ID.
                    _service.StopLocalVideo(SessionID);
                    pv.VideoView = localView;
                    pv.VideoView.ConnectionId = pv.ConnectionId;
                    pv.VideoView.SIPConnectionId = pv.SIPConnectionId;
                    _service.StartLocalVideo(SessionID, localView);
                    Logger.Instance.Info("VideoManager: SetLocalVideoView - Local video restarted after setting local view.");
                }
                else {
                    pv.VideoView = localView;
                }
            }
        }

        /// <summary>
        ///     Update swapped video properties.
        /// </summary>
        /// <param name="pv">participant video view</param>
        /// <param name="newUserId">new user id after swap</param>
        /// <param name="newSinkId">new sink id after swap</param>
        /// <param name="mirrorVideo">Whether the video needs to be mirrored (depends on local or remote)</param>
        /// <param name="viewType">view having swapped participant video</param>
        private void InitVideoAfterSwap(ParticipantVideo pv, string newUserId, string newSinkId, bool mirrorVideo, string viewType) {

            // Moves the entry to its new user and connection id and, when the result reports a
            // valid connection, restarts rendering on the entry's existing view. It uses the local
            // start call if the new user is the local one and the remote call otherwise.
            Logger.Instance.Info("VideoManager: InitVideoAfterSwap - UserId[{0}] SinkId[{1}] ViewType[{2}].", newUserId, newSinkId, viewType);

            pv.UserId = newUserId;
            pv.ConnectionId = newSinkId;
            if (pv.IsValidConnectionId) {
                pv.VideoView.ConnectionId = newSinkId;
                if (pv.UserId == _localUserId) {
                    _service.StartLocalVideo(SessionID, pv.VideoView);
                } else {
                    _service.StartRemotePartyVideo(SessionID, pv.UserId, pv.ConnectionId, pv.VideoView);
                }
            } else {
                Logger.Instance.Info("VideoManager: InitVideoAfterSwap - Nothing to start rendering on {0} after swap.", viewType);
            }

            // The completion event takes its user id from the view, not from pv.UserId, so it
            // reports whatever id the view itself holds.
            var swapData = new RemotePartyVideoData();
            swapData.userId = pv.VideoView.UserId;
            this.FireOnVideoSwapComplete(swapData);
        }

        /// <summary>
        ///     Swap two remote video views.
        /// </summary>
        /// <param name="sourceUserId">user id on main video view</param>
        /// <param name="sourceView">main video view</param>
        /// <param name="sourceMirrored">Whether the main video view is mirrored</param>
        /// <param name="targetUserId">user id on sub view</param>
        /// <param name="targetView">sub video view</param>
        /// <param name="targetMirrored">Whether the sub video view is mirrored</param>
        public void SwapVideo(string sourceUserId, BaseVideoView sourceView, bool sourceMirrored, string targetUserId,
            BaseVideoView targetView, bool targetMirrored) {

            Logger.Instance.Info("VideoManager: SwapVideo - SourceUserId[{0}] TargetUserId[{1}].", sourceUserId,
                targetUserId);

            // A null user id on either side means that side has no entry, and the swap degrades to
            // moving the one existing entry to the other view.
            ParticipantVideo pvSource = sourceUserId == null ? null : _videoViews.Find(p => p.UserId == sourceUserId);
            ParticipantVideo pvTarget = targetUserId == null ? null : _videoViews.Find(p => p.UserId == targetUserId);

            // Both sides' user and connection ids are captured before any entry changes. The two
            // InitVideoAfterSwap calls overwrite each entry in turn, and the second call must
            // still see the first side's original values.
            string targetUserIdSource = targetUserId;
            string targetConnectionSource = pvTarget == null ? null : pvTarget.ConnectionId;
            string sourceUserIdTarget = sourceUserId;
            string sourceConnectionTarget = pvSource == null ? null : pvSource.ConnectionId;

            // With neither user known, nothing renders, and swap-complete is raised once per side
            // so the UI can finish its swap. A side with a null id is dropped by
            // FireOnVideoSwapComplete.
            if (pvSource == null && pvTarget == null) {
                // Fire swap completed after swap completed from false event
                RemotePartyVideoData sourcePartyVideoData = new RemotePartyVideoData();
                sourcePartyVideoData.userId = sourceUserId;
                sourcePartyVideoData.isSIP = false;
                this.FireOnVideoSwapComplete(sourcePartyVideoData);

                RemotePartyVideoData targetPartyVideoData = new RemotePartyVideoData();
                targetPartyVideoData.userId = targetUserId;
                targetPartyVideoData.isSIP = false;
                this.FireOnVideoSwapComplete(targetPartyVideoData);
                return;
            }

            // Stop rendering main view.
            if (pvSource != null && pvSource.IsValidConnectionId) {
                if (pvSource.UserId == _localUserId) {
                    _service.StopLocalVideo(SessionID);
                } else {
                    _service.StopRemotePartyVideo(SessionID, pvSource.UserId, pvSource.ConnectionId);
                }
                pvSource.VideoView.ConnectionId = null;
                Logger.Instance.Info("VideoManager: SwapVideo - Remote rendering stopped for source.");
            }

            // Stop rendering sub view.
            if (pvTarget != null && pvTarget.IsValidConnectionId) {
                if (pvTarget.UserId == _localUserId) {
                    _service.StopLocalVideo(SessionID);
                } else {
                    _service.StopRemotePartyVideo(SessionID, pvTarget.UserId, pvTarget.ConnectionId);
                }
                pvTarget.VideoView.ConnectionId = null;
                Logger.Instance.Info("VideoManager: SwapVideo - Remote rendering stopped for target.");
            }

            // Start rendering on main view.
            if (pvSource != null) {
                // When only the source entry exists, it moves onto the target view and keeps its
                // own user and connection, and the absent target side gets a bare completion.
                // Example: A on the main view with B unknown ends with A rendering on the sub
                // view.
                if (pvTarget == null) {
                    pvSource.VideoView = targetView;
                    InitVideoAfterSwap(pvSource, pvSource.UserId, pvSource.ConnectionId, sourceMirrored,
                        "target");

                    // Fire swap completed after swap completed from false event
                    RemotePartyVideoData targetPartyVideoData = new RemotePartyVideoData();
                    targetPartyVideoData.userId = targetUserId;
                    targetPartyVideoData.isSIP = false;
                    this.FireOnVideoSwapComplete(targetPartyVideoData);
                }
                else if (targetUserIdSource != null) {
                    // With both entries present, they keep their views but trade users. The
                    // main-view entry takes the target's original user and connection id captured
                    // above.
                    InitVideoAfterSwap(pvSource, targetUserIdSource, targetConnectionSource, targetMirrored, "source");
                }
            }

            // Start rendering on sub view.
            if (pvTarget != null) {
                if (pvSource == null) {
                    // The mirror of the source-only case: the target entry moves to the main view,
                    // keeping its own user, and the absent source side gets a bare completion.
                    pvTarget.VideoView = sourceView;
                    InitVideoAfterSwap(pvTarget, pvTarget.UserId, pvTarget.ConnectionId, targetMirrored, "source");

                    // Fire swap completed after swap completed from false event
                    RemotePartyVideoData sourcePartyVideoData = new RemotePartyVideoData();
                    sourcePartyVideoData.userId = sourceUserId;
                    sourcePartyVideoData.isSIP = false;
                    this.FireOnVideoSwapComplete(sourcePartyVideoData);
                }
                else if (sourceUserIdTarget != null) {
                    // The sub-view entry takes the source's original user and connection id,
                    // completing the trade.
                    InitVideoAfterSwap(pvTarget, sourceUserIdTarget, sourceConnectionTarget, sourceMirrored, "target");
                }

                // In every branch where the target existed, the target's original user ends up on
                // the main view. Its current dimensions are fetched and, if available, pushed
                // through the size-changed path so the main view can relayout.
                RemotePartyVideoData partyVideoData = new RemotePartyVideoData();
                partyVideoData.userId = targetUserIdSource;
                VideoDimensions dims = _service.GetRemotePartyVideoDimensions(partyVideoData);
                if (dims != null) {
                    this.RemoteStreamVideoDimensionsChanged(this, new RemoteVideoDimensionsChangedEventArgs(partyVideoData, dims));
                }
            }
        }

        /// <summary>
        /// Initialize and setup a remote user to be rendered on the supplied video view.
        /// </summary>
        /// <param name="userId">The user to be rendered</param>
        /// <param name="view">The video view to render the stream on.</param>
        public void InitializeRemoteUser(string userId, BaseVideoView view) {

            Logger.Instance.Info("VideoManager: InitializeRemoteUser - UserId[{0}].", userId);

            var pv = _videoViews.Find(p => p.UserId == userId);
            if (pv != null) {

                // The view is cached per user as well as set on the entry. If the entry is later
                // removed on a drop and recreated without a view, RemoteStreamReceivedHandler can
                // still find this view.
                _remoteVideoViews[pv.UserId] = view;
                pv.VideoView = view;

                // Replays a stream that arrived before any view existed. With the view now set,
                // the replay takes the render branch instead of queueing again, so removing the
                // parked event afterwards is enough.
                if (_remoteParticipantStreamReceivedDictionary.ContainsKey(userId)) {
                    this.RemoteStreamReceivedHandler(this, _remoteParticipantStreamReceivedDictionary[userId]);
                    _remoteParticipantStreamReceivedDictionary.Remove(userId);
                }
            } else {
                // An unknown user gets nothing, not even a cached view. The view must be supplied
                // after the connection callback has created the entry.
                Logger.Instance.Warn("VideoManager: InitializeRemoteUser - Can't find user with UserId[{0}].", userId);
            }
        }

        /// <summary>
        ///     Start local video.
        /// </summary>
        public void StartVideo() {

            // Rendering starts and the start-video signal is sent immediately, without waiting for
            // confirmation. PublishingVideo only turns true once StartLocalVideoHandler records
            // the sink id.
            if (LocalVideoView != null) {
                Logger.Instance.Info("VideoManager: StartVideo - Starting local video.");
                _service.StartLocalVideo(SessionID, LocalVideoView);
                _service.SessionSignal(SessionID, null, SIGNAL_TYPE_MEDIA, MEDIA_MSG_START_VIDEO);
                
            } else {
                Logger.Instance.Info("VideoManager: StartVideo - Local video view not initialized.");
            }
        }

        /// <summary>
        ///     Stop local video.
        /// </summary>
        /// <param name="completionHandler">Function handler that is excuted upon stop completion.</param>
        public void StopVideo(Action completionHandler = null) {

            Logger.Instance.Info("VideoManager: StopVideo - Stopping local video.");

            // Delegates to the private stop, so with no local view or no service the completion
            // handler is never run.
            this.StopLocalVideo(completionHandler);
        }
        

        /// <summary>
        ///     Mute audio.
        /// </summary>
        public void MuteAudio() {

            Logger.Instance.Info("VideoManager: MuteAudio.");

            // Needs both a session id and a service. The flag and OnLocalAudioStopped change only
            // when the service later calls UnpublishAudioHandler. Moderator mute and Disconnect
            // both come through here.
            if (!string.IsNullOrEmpty(SessionID)) {
                
                if (this._service != null)
                {
                    this._service.UnpublishAudio(SessionID);
                    this._service.SessionSignal(SessionID, null, SIGNAL_TYPE_MEDIA,
                        MEDIA_MSG_MUTE_AUDIO);
                }
                
            }
        }

        /// <summary>
        ///     Unmute audio.
        /// </summary>
        public void UnmuteAudio() {

            Logger.Instance.Info("VideoManager: UnmuteAudio.");

            // Same guards as MuteAudio. PublishingAudio turns true only through
            // PublishAudioHandler.
            if (!string.IsNullOrEmpty(SessionID)) {
                if (this._service != null)
                {
                    this._service.PublishAudio(SessionID);
                    this._service.SessionSignal(SessionID, null, SIGNAL_TYPE_MEDIA,
                        MEDIA_MSG_UNMUTE_AUDIO);
                }
            }
        }

        /// <summary>
        /// Enable Speakerphone.
        /// </summary>
        public void EnableSpeakerphone() {

            Logger.Instance.Info("VideoManager: EnableSpeakerphone.");

            // Honoured only while CONNECTED. PAUSED, CONNECTING and every other state ignore the
            // request.
            if ((_videoState == VideoState.CONNECTED) && _service != null) {
                _service.EnableSpeakerphone();
            }
        }

        /// <summary>
        /// Switch camera.
        /// </summary>
        public void SwitchCamera() {

            Logger.Instance.Info("VideoManager: SwitchCamera.");
            _service.SwitchCamera(SessionID);
        }

        /// <summary>
        /// Start measuring statistics.
        /// </summary>
        public void StartMeasuringStats() {

            Logger.Instance.Info("Starting statistics measuring...");
        }

        /// <summary>
        /// Stop measuring statistics.
        /// </summary>
        public void StopMeasuringStats() {

            Logger.Instance.Info("Stopped measuring stats...");
        }

        /// <summary>
        ///     Connect to Video Session.
        /// </summary>
        public void Connect(string userId) {

            Logger.Instance.Info("VideoManager: Connect - VideoState[{0}], UserId[{1}].", _videoState, userId);

            // Refused with no session id or while CONNECTING or CONNECTED, so PAUSED, DISCONNECTED
            // and INIT may all connect. State moves to CONNECTING before the service call, so a
            // repeated ready callback cannot start a second connect. ConnectHandler later sets
            // CONNECTED, and ConnectFailedHandler sets DISCONNECTED unless still INIT.
            if (!string.IsNullOrEmpty(SessionID) && (_videoState != VideoState.CONNECTING) && (_videoState != VideoState.CONNECTED))
            {
                this._videoState = VideoState.CONNECTING;
                _service.Connect(this.SessionID, userId, this._SessionToken);  
            }
        }

        /// <summary>
        ///     Disconnect from the Video Session.
        /// </summary>
        public void Disconnect() {
            Logger.Instance.Debug("VideoManager: Disconnect videostate = " + this._videoState);

            // Order matters. Audio is unpublished and video stopped, each also broadcasting its
            // signal, while the session is still open. Remote renders are then cleaned up, and
            // only then does the service disconnect. The entries themselves remain in the list.
            if (!string.IsNullOrEmpty(SessionID) && (_videoState != VideoState.DISCONNECTED)) {
                this.MuteAudio();
                this.StopVideo();
                this.CleanupRemoteVideo(null);
                _service.Disconnect(SessionID);
            } else {
                // With no session or when already DISCONNECTED, a disconnected event is raised at
                // once, so a caller waiting on it is answered even when there is nothing to
                // disconnect.
                this.FireOnSessionDisconnected(false);
            }
        }

        /// <summary>
        /// Pause video session.
        /// Pause sequence:
        ///     A) Pause self-view:
        ///         1. Stop video rendering on local video view
        ///     B) Unsubscribe to remote party users as for each of the Remote users we have in the list (not including ourself) :
        ///         1. Get video channel
        ///         2. Unpublish remote party for video and audio
        ///     C) Send SessionOnPause request for SipPhone instance
        /// If we are paused - the state in the platform layer (i.e. android UI/IOS UI has to be updated for onScreenButtons.
        /// </summary>
        public void Pause() {
            // Only a CONNECTED session pauses. Local rendering is stopped whenever a local view
            // exists, and Resume relies on that when it decides whether to restart it.
            if (_videoState == VideoState.CONNECTED) {
                Logger.Instance.Info("VideoManager: Pause.");

                // ---------------------------------------------------------------------------------------------------
                // A) Pause self-view (Local user):
                // Stop video rendering on the local video view.
                if (LocalVideoView != null)
                {
                    _service.StopLocalVideo(SessionID);
                }

                if (_videoState != VideoState.DISCONNECTED)
                {
                    _videoState = VideoState.PAUSED;
                }

                // -----------------------------------------------------------------------------------------------
                // B) Unsubscribe to remote party users as for each of the Remote users we have in the list (not including ourself, wherever
                // we are in the list) :
                for (var i = 0; i < _videoViews.Count; i++) { // The local user is skipped by its user id, not by its position
                    // Remote users are found through the user id stored on each view. Entries
                    // without a view, such as SIP-only ones, are not unsubscribed, and neither is
                    // the local user.
                    BaseVideoView videoView = _videoViews[i].VideoView;
                    if (videoView != null && videoView.UserId != _localUserId) {
                        _service.UnsubscribeRemotePartyVideo(this.SessionID, videoView.UserId);
                    }
                }

                // Ensure Wake lock is terminated.
                // Note: Patient Service currently is the only exception to this rule; however they are handling it themselves. No need to
                //       deal with it from here.
                _service.SessionOnPause();
            }
        }

        /// <summary>
        /// Resume patient video connections.
        /// Resume sequence :
        ///     B) Subscribe to the users we know about (every user)
        ///     C) Request Local video subsystem to resume
        ///         1. Start Local video
        /// </summary>
        /// <param name="isVideoPublished"></param>
        public void Resume(bool isVideoPublished) {
            // Only PAUSED resumes. Per the existing note, the session is resumed before self-view
            // starts, and isVideoPublished decides whether local video restarts at all.
            if (_videoState == VideoState.PAUSED) {
                Logger.Instance.Info("VideoManager: Resume.");

                // ---------------------------------------------------------------------------
                // C) Request Local video subsystem to resume
                //		1. Start Local video
                //note resume session before starting self-view. Resuming the session after self-view might not give us the full
                //size of our screen if the device was in portrait.
                _service.SessionOnResume();

                if (LocalVideoView != null) {
                    if (isVideoPublished) {
                        Logger.Instance.Info("VideoManager: Resume - Starting local video.");
                        _service.StartLocalVideo(SessionID, LocalVideoView);
                    }
                }

                _videoState = VideoState.CONNECTED; // Let's make sure we got the state right. During these pause/resume sequence
                // we have issues with the state sometimes being left in the PAUSE state.

                // -----------------------------------------------------------
                // B) Subscribe to the users we know about (every user)
                for (var i = 0; i < _videoViews.Count; i++)
                {
                    // The local user is skipped by its user id, not by its position
                    BaseVideoView videoView = _videoViews[i].VideoView;
                    // Uses the same view-based ids as Pause, so exactly the users unsubscribed
                    // there are subscribed again, provided their views have not changed in
                    // between.
                    if (videoView != null && videoView.UserId != _localUserId)
                    {
                        _service.SubscribeRemotePartyVideo(
                            SessionID,
                            videoView.UserId);
                    }
                }
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        ///     Check device's mic permission access.
        /// </summary>
        /// <returns>whether microphone is accessible or not</returns>
        public bool CheckMicrophoneAccess(Context context) {
            return PermissionManager.CheckMicPermissionAccess(context);
        }

        /// <summary>
        /// Check if the provided user id belongs to a patient. This
        /// method assumes the user IDs are in a specific format. Currently
        /// we assume user IDs with an even number belong to patient.
        /// </summary>
        /// <param name="userId"></param>
        private bool IsPatient(long userId) {
            // Parity test on the numeric id: 42 gives true and 7 gives false. Because -4 % 2 is 0
            // and -3 % 2 is -1, negative even ids count as patients and negative odd ids do not.
            return userId % 2 == 0 ? true : false;
        }

        /// <summary>
        /// Check if the provided user id belongs to a doctor. This
        /// method assumes the user IDs are in a specific format. Currently
        /// we assume user IDs with an odd number belong to doctor.
        /// </summary>
        /// <param name="userId"></param>
        private bool IsDoctor(long userId) {
            // The exact negation of IsPatient, so -3 and 7 give true here.
            return !IsPatient(userId);
        }
        /// <summary>
        /// Check device's camera permission access.
        /// </summary>
        /// <param name="context">application context</param>
        /// <returns>whether camera is accessible or not</returns>
        public bool CheckCameraAccess(Context context) {
            return PermissionManager.CheckCameraPermissionAccess(context);
        }


        #endregion

        #region Method Handlers

        /// <summary>
        /// Logging callback handler.
        /// </summary>
        private void LogEventHandler(object sender, VideoLoggingInfoEventArgs e) {
            if (OnLoggingEvent != null) {
                // Forwards the service's log entries unchanged, with this manager as sender, so
                // subscribers never see the service object.
                OnLoggingEvent(this, e);
            }
        }

        /// <summary>
        /// This callback is received when platform is successfully initialized.
        /// </summary>
        private void VideoPlatformReadyHandler(object sender, EventArgs e) {

            Logger.Instance.Info("VideoManager: VideoPlatformReadyHandler - Calling Connect");

            // The service's ready callback connects straight away with _localUserId.
            // OnPlatformReady is not raised here; only the repeated-InitPlatform path raises it.
            this.Connect(this._localUserId);
        }

        /// <summary>
        /// This callback is fired when video platform is not ready / trying to init the setup.
        /// </summary>
        public void ReconnectingHandler(object sender, EventArgs e) {

            Logger.Instance.Info("VideoManager: ReconnectingHandler.");

            // State is left unchanged while reconnecting and after reconnecting; only subscribers
            // are told.
            this.FireOnSessionReconnecting();
        }

        /// <summary>
        /// This callback is received when platform successfully reconnected session.
        /// </summary>
        public void ReconnectedHandler(object sender, EventArgs e) {

            Logger.Instance.Info("VideoManager: ReconnectedHandler.");

            this.FireOnSessionReconnected();
        }

        /// <summary>
        /// Start video clientUI for remote stream being received.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">received event args.</param>
        public void RemoteStreamVideoEnabled(object sender, RemotePartyVideoConnectionEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamVideoEnabled - UserId[{0}].", e.RemotePartyVideoData.userId);

            // A QUALITY reason becomes a network-issue event with issueStarted false, meaning the
            // quality issue cleared, instead of the enabled event. Any other reason passes the
            // original args through.
            if (e.Reason == VideoReasonType.QUALITY) {
                this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_DISABLED, false);
            } else {
                this.FireOnRemoteVideoEnabled(e);
            }
        }

        /// <summary>
        /// Stop video clientUI for remote stream being disconnected.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">received event args.</param>
        public void RemoteStreamVideoDisabled(object sender, RemotePartyVideoConnectionEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamVideoDisabled - UserId[{0}] Reason[{1}].", e.RemotePartyVideoData.userId, e.Reason);

            // The counterpart: QUALITY raises a network issue that has started, and other reasons
            // raise the disabled event with the original args.
            if (e.Reason == VideoReasonType.QUALITY) {
                this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_DISABLED, true);
            } else {
                this.FireOnRemoteVideoDisabled(e);
            }
        }

        /// <summary>
        /// Start remote audio connection.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">received event args.</param>
        public void RemoteStreamConnected(object sender, RemoteVideoStreamReceivedEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamConnected - UserId[{0}], Connection[{1}], isSIP[{2}].",
                e.RemotePartyVideoData.userId, e.RemotePartyConnectionInfo.ConnectionId, e.RemotePartyVideoData.isSIP);

            // Raises exactly one audio event and one video event from the stream's flags. Example:
            // HasAudio true and HasVideo false gives audio-started and then video-stopped. No
            // participant state changes.
            if (e.RemotePartyConnectionInfo.HasAudio) {
                this.FireOnRemoteAudioStarted(e.RemotePartyVideoData);
            } else {
                this.FireOnRemoteAudioStopped(e.RemotePartyVideoData);
            }

            if (e.RemotePartyConnectionInfo.HasVideo) {
                this.FireOnRemoteVideoStarted(e.RemotePartyVideoData);
            }
            else {
                this.FireOnRemoteVideoStopped(e.RemotePartyVideoData);
            }
        }

        /// <summary>
        /// Restart remote audio connection for the remote user.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">received event args.</param>
        public void RemoteStreamReconnected(object sender, RemoteVideoStreamReceivedEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamReconnected - UserId[{0}], Connection[{1}], Stream[{2}], isSIP[{3}].",
                e.RemotePartyVideoData.userId, e.RemotePartyConnectionInfo.ConnectionId, e.RemotePartyConnectionInfo.StreamId,
                e.RemotePartyVideoData.isSIP);

            // Same mapping as RemoteStreamConnected, so a reconnect re-announces the remote
            // party's current media state to subscribers.
            if (e.RemotePartyConnectionInfo.HasAudio) {
                this.FireOnRemoteAudioStarted(e.RemotePartyVideoData);
            }
            else {
                this.FireOnRemoteAudioStopped(e.RemotePartyVideoData);
            }

            if (e.RemotePartyConnectionInfo.HasVideo) {
                this.FireOnRemoteVideoStarted(e.RemotePartyVideoData);
            }
            else {
                this.FireOnRemoteVideoStopped(e.RemotePartyVideoData);
            }
        }

        /// <summary>
        /// Stop remote audio connection for the remote user.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">received event args.</param>
        public void RemoteStreamDisconnected(object sender, GenericRemotePartyVideoInfoEventArgs e) {
            Logger.Instance.Info("VideoManager: RemoteStreamDisconnected - UserId[{0}] Connection[{1}], Stream[{2}]", e.RemotePartyVideoData.userId, e.ConnectionId, e.StreamId);
        }

        /// <summary>
        /// Instigate a callback for the remote party disabling video quality warning (only subscriber).
        /// </summary>
        /// <param name="sender">sender of the event.</param>
        /// <param name="e">arguments required.</param>
        public void RemoteStreamVideoDisableWarning(object sender, GenericRemotePartyVideoInfoEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamVideoDisableWarning - UserId[{0}].", e.RemotePartyVideoData.userId);
            // The warning and its lift share the VIDEO_QUALITY_WARNING type, with issueStarted
            // true here and false in the lifted handler.
            this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_QUALITY_WARNING, true);
        }

        /// <summary>
        /// Instigate a callback for the remote party disabling video quality warning (only subscriber).
        /// </summary>
        /// <param name="sender">sender of the event.</param>
        /// <param name="e">arguments required.</param>
        public void RemoteStreamVideoDisableWarningLifted(object sender, GenericRemotePartyVideoInfoEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamVideoDisableWarningLifted - UserId[{0}].", e.RemotePartyVideoData.userId);
            this.FireOnMediaIssueNetworkProblem(e.RemotePartyVideoData, MediaIssueType.VIDEO_QUALITY_WARNING, false);
        }

        /// <summary>
        /// Callback is called when signal containing one of the CONTROL_MSG_XXX strings in its data are received.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">received event args.</param>
        public void SignalReceivedHandler(object sender, SignalReceivedEventArgs e) {

            Logger.Instance.Info("VideoManager: SignalReceivedHandler - Received message from UserId[{0}] Message[{1}].",
                e.RemotePartyVideoData.userId, e.SignalInfo.Data);

            // C# string switches compare ordinally and case-sensitively, so only the exact strings
            // match. The signal type is never checked, so a known string under any type is acted
            // on.
            switch (e.SignalInfo.Data) {
                // Control Signaling
                case CONTROL_MSG_MODERATOR_MUTE:
                    // Our audio is unpublished and the mute signal sent before subscribers hear of
                    // the moderator request.
                    this.MuteAudio();
                    this.FireOnModeratorMute();
                    break;
                case CONTROL_MSG_MODERATOR_UNMUTE:
                    this.UnmuteAudio();
                    this.FireOnModeratorUnmute();
                    break;
                case CONTROL_MSG_MODERATOR_DISCONNECT:
                    // Disconnect runs first. When there is nothing to disconnect, it may itself
                    // raise OnSessionDisconnected before OnModeratorDrop fires.
                    this.Disconnect();
                    this.FireOnModeratorDrop();
                    break;
                case CONTROL_MSG_IGNORE_PROVIDER_DISCONNECT:
                    this.FireOnIgnoreProviderDisconnect();
                    break;

                // Media Signaling
                case MEDIA_MSG_UNMUTE_AUDIO:
                    // Media signals are fed to the same handlers the service calls, with null
                    // connection and stream ids. This works because those handlers only log and
                    // forward the remote party data.
                    RemoteStreamAudioStarted(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
                    break;
                case MEDIA_MSG_MUTE_AUDIO:
                    RemoteStreamAudioStopped(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
                    break;
                case MEDIA_MSG_START_VIDEO:
                    RemoteStreamVideoStarted(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
                    break;
                case MEDIA_MSG_STOP_VIDEO:
                    RemoteStreamVideoStopped(this, new GenericRemotePartyVideoInfoEventArgs(e.RemotePartyVideoData, null, null));
                    break;
                case MEDIA_MSG_VIDEO_DIMENSIONS_CHANGED:
                    // The signal carries no size, so dimensions are fetched from the service, and
                    // nothing fires if it has none for that user.
                    VideoDimensions dims = _service.GetRemotePartyVideoDimensions(e.RemotePartyVideoData);
                    if (dims != null) {
                        this.RemoteStreamVideoDimensionsChanged(this,
                            new RemoteVideoDimensionsChangedEventArgs(e.RemotePartyVideoData, dims));
                    }
                    break;
                default:
                    Logger.Instance.Warn("VideoManager: SignalReceivedHandler - Received unsupported signal [{0}]", e.SignalInfo.Data);
                    break;
            }
        }

      /// <summary>
      /// Callback is called when dimensions of local video changed. If there once is already remote party video then needs to update accordingly. 
      /// Any video clientUI can have multiple video streams (or views)
      /// </summary>
      /// <param name="sender">sender of the callback.</param>
      /// <param name="e">arguments containing the dimensions</param>
      public void LocalVideoDimensionsChanged(object sender, LocalVideoDimensionsChangedEventArgs e) {
        Logger.Instance.Info("VideoManager: LocalVideoDimensionsChanged - UserId[{0}] has new Width[{1}] and new Height[{2}].",
              _localUserId, e.Dimensions.Width, e.Dimensions.Height);

        // Local size changes go out through the remote size-changed event tagged with the local
        // user id, so one event serves every view. Nothing fires when no local entry exists.
        ParticipantVideo pv = _videoViews.Find(v => _localUserId.Equals(v.UserId));
        if (pv != null) {
            RemotePartyVideoData data = new RemotePartyVideoData();
            data.userId = pv.UserId;
            this.FireOnRemoteVideoSizeChanged(data, e.Dimensions.Width, e.Dimensions.Height);
        }
      }

      /// <summary>
      /// Callback is called when dimensions of received remote stream changes. Any video
      /// clientUI can have multiple video streams (or views)
      /// </summary>
      /// <param name="sender">sender of the callback.</param>
      /// <param name="e">arguments containing the dimensions</param>
      public void RemoteStreamVideoDimensionsChanged(object sender, RemoteVideoDimensionsChangedEventArgs e) {
        Logger.Instance.Info("VideoManager: RemoteStreamVideoDimensionsChanged - UserId[{0}] has new Width[{1}] and new Height[{2}].",
              e.RemotePartyVideoData.userId, e.Dimensions.Width, e.Dimensions.Height);

        // Dropped unless an entry with that user id exists. Size reports for users the connection
        // callback has not added yet are lost rather than queued.
        if (_videoViews.Find(v => e.RemotePartyVideoData.userId.Equals(v.UserId)) != null) {
          this.FireOnRemoteVideoSizeChanged(e.RemotePartyVideoData, e.Dimensions.Width, e.Dimensions.Height);
        }

      }

      /// <summary>
      /// This callback is triggered when remote party video has started.
      /// </summary>
      /// <param name="sender">sender of the callback.</param>
      /// <param name="e">argument containing session and remote video data.</param>
      public void RemoteStreamVideoStarted(object sender, GenericRemotePartyVideoInfoEventArgs e) {
            Logger.Instance.Info("VideoManager: RemoteStreamVideoStarted - UserId[{0}], Connection[{1}], isSIP[{2}].",
                e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

            // These four handlers only log and forward the remote party data to subscribers. They
            // change no participant state, which is what lets SignalReceivedHandler call them with
            // null ids.
            this.FireOnRemoteVideoStarted(e.RemotePartyVideoData);
        }

        /// <summary>
        /// This callback is triggered when remote party video has stopped.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        public void RemoteStreamVideoStopped(object sender, GenericRemotePartyVideoInfoEventArgs e) {
            Logger.Instance.Info("VideoManager: RemoteStreamVideoStopped - UserId[{0}], Connection[{1}], isSIP[{2}].",
                e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

            this.FireOnRemoteVideoStopped(e.RemotePartyVideoData);
        }

        /// <summary>
        /// This callback is triggered when remote party video has enabled audio.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        public void RemoteStreamAudioStarted(object sender, GenericRemotePartyVideoInfoEventArgs e) {
            Logger.Instance.Info("VideoManager: RemoteStreamAudioStarted - UserId[{0}], Connection[{1}], isSIP[{2}].",
                e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

            this.FireOnRemoteAudioStarted(e.RemotePartyVideoData);
        }

        /// <summary>
        /// This callback is triggered when a remote party has disabled audio.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        public void RemoteStreamAudioStopped(object sender, GenericRemotePartyVideoInfoEventArgs e) {
            Logger.Instance.Info("VideoManager: RemoteStreamAudioStopped - UserId[{0}], Connection[{1}], isSIP[{2}].",
                e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

            this.FireOnRemoteAudioStopped(e.RemotePartyVideoData);
        }

        /// <summary>
        /// This callback is triggered when we failed to publish remote party video.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        public void PublishVideoFailedHandler(object sender, VideoPlatformErrorEventArgs e) {
            Logger.Instance.Info("VideoManager: PublishVideoFailedHandler");
        }

        /// <summary>
        /// This callback is triggered when platform receives connection from remote party.
        /// Strictly used for 2-way patient.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        /// <remarks>This may be a false/delayed callback! check if remote audio has not stopped already by calling RemoteStreamAudioStopped</remarks>
        public void RemoteConnectionReceivedHandler(object sender, RemoteVideoConnectionEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteConnectionReceivedHandler - Connection received for UserId[{0}], Connection[{1}], MultipleConnection[{2}], isSIP[{3}].",
                e.RemotePartyVideoData.userId, e.ConnectionId, e.MultipleConnections, e.RemotePartyVideoData.isSIP);

            // Any remote connection outside INIT sets CONNECTED, which also lifts PAUSED or
            // DISCONNECTED. In INIT the state is left alone.
            if (_videoState != VideoState.INIT)
            {
                    _videoState = VideoState.CONNECTED;
            }

            // For an existing entry only the matching slot changes, SIP or video, so one user can
            // hold a video and a SIP connection at the same time.
            var pv = _videoViews.Find(x => x.UserId == e.RemotePartyVideoData.userId);
            if (pv != null) {
                Logger.Instance.Info("VideoManager: RemoteConnectionReceivedHandler - ParticipantVideo already exists for this user.");

                if (e.RemotePartyVideoData.isSIP) {
                    pv.SIPConnectionId = e.ConnectionId;
                } else {
                    pv.ConnectionId = e.ConnectionId;
                }
            }
            else {
                Logger.Instance.Info("VideoManager: RemoteConnectionReceivedHandler -  create a new ParticipantVideo");

                // A new entry has no view. Rendering waits until InitializeRemoteUser supplies
                // one, or until a view cached for this user is picked up when a stream arrives.
                pv = new ParticipantVideo {
                  UserId = e.RemotePartyVideoData.userId,
                  ConnectionId = e.RemotePartyVideoData.isSIP ? null : e.ConnectionId,
                  SIPConnectionId = e.RemotePartyVideoData.isSIP ? e.ConnectionId : null
                };

                _videoViews.Add(pv);
            }


            // No connected event fires when MultipleConnections is set, so the UI hears of a user
            // once. The flag passed is true only when both slots now hold ids; for example, a SIP
            // connection arriving for a user with video already set gives true.
            if (!e.MultipleConnections) {
              this.FireOnRemoteUserConnected(
                  e.RemotePartyVideoData,
                    false,
                    false,
                    !string.IsNullOrWhiteSpace(pv.ConnectionId) && !string.IsNullOrWhiteSpace(pv.SIPConnectionId));
            }
        }


        /// <summary>
        /// This callback is triggered when platform receives notification
        /// of connection being dropped from remote party. Strictly
        /// used for 2-way patient.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        public void RemoteConnectionDroppedHandler(object sender, RemoteVideoConnectionEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteConnectionDroppedHandler - Connection dropped for UserId[{0}], Connection[{1}], MultipleConnection[{2}], isSIP[{3}].",
                e.RemotePartyVideoData.userId, e.ConnectionId, e.MultipleConnections, e.RemotePartyVideoData.isSIP);

            var pv = _videoViews.Find(x => x.UserId == e.RemotePartyVideoData.userId);
            // Drops for an unknown user or for the local user are only logged, so the local entry
            // can never be removed by this path.
            if (pv != null && e.RemotePartyVideoData.userId != _localUserId) {

                // Only the dropped channel is cleaned up, and its slot is then cleared here
                // whatever the cleanup did.
                if (e.RemotePartyVideoData.isSIP) {
                    this.CleanupRemoteSIPAudio(e.RemotePartyVideoData.userId, e.ConnectionId);
                    pv.SIPConnectionId = null;
                } else {
                    this.CleanupRemoteVideo(e.RemotePartyVideoData.userId, e.ConnectionId);
                    pv.ConnectionId = null;
                }

                // The entry leaves the list only when both slots are empty. A user with video and
                // SIP who drops SIP keeps the entry and its view.
                if (pv.ConnectionId == null && pv.SIPConnectionId == null) {
                    Logger.Instance.Info("VideoManager: RemoteConnectionReceivedHandler - Removing RemoteParticipantVideo from _VideoViews");
                    _videoViews.Remove(pv);
                }

                // The disconnected event fires only without MultipleConnections, mirroring the
                // connect side. The SIP-disconnected event fires for every SIP drop regardless of
                // that flag.
                if (!e.MultipleConnections) {
                    this.FireOnRemoteUserDisconnected(e.RemotePartyVideoData);
                }

                if (e.RemotePartyVideoData.isSIP) {
                    this.FireOnRemoteUserSIPDisconnected(e.RemotePartyVideoData.userId);
                }

            } else {
                Logger.Instance.Info("VideoManager: Ignoring disconnect event from patient device for UserId[{0}].", e.RemotePartyVideoData.userId);
            }
        }

        /// <summary>
        /// This callback is triggered when platform receives a stream from remote party. Strictly
        /// used for 2-way patient.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        public void RemoteStreamReceivedHandler(object sender, RemoteVideoStreamReceivedEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamReceivedHandler - Stream received for UserId[{0}], Connection[{1}], isSIP[{2}].",
                e.RemotePartyVideoData.userId, e.RemotePartyConnectionInfo.ConnectionId, e.RemotePartyVideoData.isSIP);

            // Under the _videoViews lock there are four routes. A SIP stream starts SIP audio and
            // needs no view. A video stream renders on the entry's view, or else on a view cached
            // by InitializeRemoteUser. Otherwise the event is parked until InitializeRemoteUser
            // replays it.
            lock (_videoViews) {

                var remoteParticipantVideo = _videoViews.Find(x => x.UserId == e.RemotePartyVideoData.userId);
                if (remoteParticipantVideo != null) {
                    if (e.RemotePartyVideoData.isSIP) {
                        this.SetupRemoteSIPAudio(remoteParticipantVideo, e);
                    } else if (remoteParticipantVideo.VideoView != null) {
                        this.SetupRemoteVideo(remoteParticipantVideo, e);
                    } else if (_remoteVideoViews.ContainsKey(remoteParticipantVideo.UserId) && _remoteVideoViews[remoteParticipantVideo.UserId] != null) {
                        Logger.Instance.Info("VideoManager: RemoteStreamReceivedHandler - assigning _remoteVideoView to remoteParticipantVideo.");
                        remoteParticipantVideo.VideoView = _remoteVideoViews[remoteParticipantVideo.UserId];
                        this.SetupRemoteVideo(remoteParticipantVideo, e);

                    } else {
                        // Only the latest event per user is kept, replacing any earlier one,
                        // because the replay needs only the newest connection id.
                        if (_remoteParticipantStreamReceivedDictionary.ContainsKey(e.RemotePartyVideoData.userId)) {
                            Logger.Instance.Info("VideoManager: RemoteStreamReceivedHandler - Updating queued remote stream received event for user {0}", e.RemotePartyVideoData.userId);
                            _remoteParticipantStreamReceivedDictionary[e.RemotePartyVideoData.userId] = e;
                        } else {
                            Logger.Instance.Info("VideoManager: RemoteStreamReceivedHandler - Queuing remote stream received event for user {0}", e.RemotePartyVideoData.userId);
                            _remoteParticipantStreamReceivedDictionary.Add(e.RemotePartyVideoData.userId, e);
                        }
                    }
                }
                else {
                    // Streams for users with no entry are neither rendered nor queued, so a stream
                    // arriving before its connection callback is lost.
                    Logger.Instance.Warn("VideoManager: RemoteStreamReceivedHandler - Couldn't find remote UserId[{0}]..", e.RemotePartyVideoData.userId);
                }
            }
        }

        /// <summary>
        /// This callback is triggered when platform receives notification of stream dropping from
        /// remote party. Strictly used for 2-way patient.
        /// </summary>
        /// <param name="sender">sender of the callback.</param>
        /// <param name="e">argument containing session and remote video data.</param>
        public void RemoteStreamDroppedHandler(object sender, GenericRemotePartyVideoInfoEventArgs e) {

            Logger.Instance.Info("VideoManager: RemoteStreamDroppedHandler - Stream dropped for remote UserId[{0}], Connection[{1}], isSIP[{2}].",
                e.RemotePartyVideoData.userId, e.ConnectionId, e.RemotePartyVideoData.isSIP);

            if (e.RemotePartyVideoData.isSIP) {
                this.CleanupRemoteSIPAudio(e.RemotePartyVideoData.userId, e.ConnectionId);
            } else {
                // A dropped video stream also discards any parked stream event for the user, so
                // InitializeRemoteUser will not later start rendering a stream that has already
                // gone. The entry itself stays.
                this.CleanupRemoteVideo(e.RemotePartyVideoData.userId, e.ConnectionId);

                if (_remoteParticipantStreamReceivedDictionary.ContainsKey(e.RemotePartyVideoData.userId))
                {
                    _remoteParticipantStreamReceivedDictionary.Remove(e.RemotePartyVideoData.userId);
                }
            }
        }

        /// <summary>
        /// Decouple provided video service.
        /// </summary>
        private void DecoupleServiceEvents() {
            // Unsubscribe to the events.
            _service.OnLoggingEvent -= this.LogEventHandler;
            // Removes exactly the handlers InitPlatform added. It dereferences _service, so it
            // depends on DestroyPlatform's null check, which is its only caller here.
            _service.OnVideoPlatformReady -= this.VideoPlatformReadyHandler;
            _service.OnConnected -= this.ConnectHandler;
            _service.OnConnectionFailed -= this.ConnectFailedHandler;
            _service.OnDisconnected -= this.DisconnectHandler;
            _service.OnReconnecting -= this.ReconnectingHandler;
            _service.OnReconnected -= this.ReconnectedHandler;
            _service.OnSessionSignalReceived -= this.SignalReceivedHandler;
            _service.OnLocalVideoStarted -= this.StartLocalVideoHandler;
            _service.OnLocalVideoStopped -= this.StopLocalVideoHandler;
            _service.OnLocalAudioStarted -= this.PublishAudioHandler;
            _service.OnLocalAudioStopped -= this.UnpublishAudioHandler;
            _service.OnLocalVideoDimensionsChanged -= this.LocalVideoDimensionsChanged;

            _service.OnRemoteConnectionReceived -= this.RemoteConnectionReceivedHandler;
            _service.OnRemoteConnectionDropped -= this.RemoteConnectionDroppedHandler;
            _service.OnRemoteStreamReceived -= this.RemoteStreamReceivedHandler;
            _service.OnRemoteStreamDropped -= this.RemoteStreamDroppedHandler;

            _service.OnRemoteStreamConnected -= this.RemoteStreamConnected;
            _service.OnRemoteStreamReconnected -= this.RemoteStreamReconnected;
            _service.OnRemoteStreamDisconnected -= this.RemoteStreamDisconnected;

            _service.OnRemoteVideoStarted -= this.RemoteStreamVideoStarted;
            _service.OnRemoteVideoStopped -= this.RemoteStreamVideoStopped;
            _service.OnRemoteAudioStarted -= this.RemoteStreamAudioStarted;
            _service.OnRemoteAudioStopped -= this.RemoteStreamAudioStopped;

            _service.OnRemoteStreamVideoEnabled -= this.RemoteStreamVideoEnabled;
            _service.OnRemoteStreamVideoDisabled -= this.RemoteStreamVideoDisabled;
            _service.OnRemoteStreamVideoDisableWarning -= this.RemoteStreamVideoDisableWarning;
            _service.OnRemoteStreamVideoDisableWarningLifted -= this.RemoteStreamVideoDisableWarningLifted;
            _service.OnRemoteVideoDimensionsChanged -= this.RemoteStreamVideoDimensionsChanged;
        }

        /// <summary>
        ///     Handle local video being started
        /// </summary>
        private void StartLocalVideoHandler(object sender, GenericLocalVideoEventArgs e) {

            Logger.Instance.Info("VideoManager: StartLocalVideoHandler");

            // A null sink id keeps the previous connection id on both the field and the entry, yet
            // OnLocalVideoStarted still fires.
            if (e.SinkId != null) {
                _localVideoConnectionId = e.SinkId;
                var pv = _videoViews.Find(v => v.UserId == _localUserId);
                if (pv != null) {
                    // Gives the local entry the connection id that SetLocalVideoView and SwapVideo
                    // check before they restart or stop local video.
                    pv.ConnectionId = _localVideoConnectionId;
                }
            }
            else {
                Logger.Instance.Warn("VideoManager: StartLocalVideoHandler - Sink ID is null!");
            }

            this.FireOnLocalVideoStarted();
        }

        /// <summary>
        ///     Handle local video being stopped
        /// </summary>
        private void StopLocalVideoHandler(object sender, EventArgs e) {

            Logger.Instance.Info("VideoManager: StopLocalVideoHandler");

            // Ids are cleared before subscribers hear the stop, so PublishingVideo already reads
            // false inside their handlers.
            _localVideoConnectionId = null;
            var pv = _videoViews.Find(v => v.UserId == _localUserId);
            if (pv != null) {
                pv.ConnectionId = null;
            }
            
            this.FireOnLocalVideoStopped();

            // The pending handler is taken and cleared before it runs. A completion that starts
            // another StopVideo therefore keeps its own new handler instead of having it wiped
            // here.
            Action completionHandler = _stopVideoCompletionHandler;
            _stopVideoCompletionHandler = null;
            completionHandler?.Invoke();
        }

        /// <summary>
        ///     Handle local audio publishing started
        /// </summary>
        private void PublishAudioHandler(object sender, EventArgs e) {

            Logger.Instance.Info("VideoManager: PublishAudioHandler");

            // The flag flips before the event, so PublishingAudio reads true inside subscribers'
            // handlers, and reads false inside them when unpublishing.
            _publishingAudio = true;
            this.FireOnLocalAudioStarted();
        }

        /// <summary>
        ///     Handle local audio publishing stopped
        /// </summary>
        private void UnpublishAudioHandler(object sender, EventArgs e) {

            Logger.Instance.Info("VideoManager: UnpublishAudioHandler");

            _publishingAudio = false;
            this.FireOnLocalAudioStopped();
        }

        /// <summary>
        ///     Handle connection to video session.
        /// </summary>
        private void ConnectHandler(object sender, EventArgs e) {

            Logger.Instance.Info("VideoManager: ConnectHandler");

            // Sets CONNECTED from any state, and reports the local user id rather than an id
            // supplied by the service.
            _videoState = VideoState.CONNECTED;
            this.FireOnSessionConnected(_localUserId);
        }

        /// <summary>
        ///     Handle failed connection.
        /// </summary>
        private void ConnectFailedHandler(object sender, VideoPlatformErrorEventArgs e) {

            Logger.Instance.Info("VideoManager: ConnectFailedHandler");

            // A failure while still INIT leaves INIT in place, so InitPlatform would still build a
            // fresh service. Any other state goes to DISCONNECTED.
            if (this._videoState != VideoState.INIT) {
                _videoState = VideoState.DISCONNECTED;
            }
            this.FireOnSessionConnectionFailed(e);
        }

        /// <summary>
        ///     Handle disconnect from video session.
        /// </summary>
        private void DisconnectHandler(object sender, EventArgs e) {
            Logger.Instance.Info("VideoManager: DisconnectHandler");

            // Same INIT rule as connection failure. Participant entries are kept, and subscribers
            // are told no reconnect is coming.
            if (this._videoState != VideoState.INIT){
                _videoState = VideoState.DISCONNECTED;
            }
            _publishingAudio = false;
            
            this.FireOnSessionDisconnected(false);
        }

        /// <summary>
        /// Handle start of measuring statistics.
        /// </summary>
        private void StartMeasuringStatsHandler(object sender, EventArgs e) {
            
            this.FireOnStartedMeasuringStats();
        }

        /// <summary>
        /// Handle stopped measuring statistics.
        /// </summary>
        private void StopMeasuringStatsHandler(object sender, EventArgs e) {
            
            this.FireOnStoppedMeasuringStats();
        }

        #endregion

    }
}
