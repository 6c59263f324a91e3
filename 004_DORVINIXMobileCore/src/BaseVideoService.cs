/*
 * Defines what a video platform implementation must provide. Callers drive a session through the
 * abstract methods, and almost all of these are keyed by a session id. Callers learn what happened
 * from the public events, which fall into three groups: session state, the local camera and
 * microphone, and remote parties' connections, streams and tracks. Each group carries its own
 * event-args type. A C# event can be invoked only inside the class that declares it, so subclasses
 * report through the protected Raise helpers, with this instance as the sender.
 */
using System;
using DORVINIX.Mobile.Core.Message.Video;

namespace DORVINIX.Mobile.Core
{
    /// <summary>
    /// A video platform: VideoManager calls its methods, and it answers through its events, which the
    /// platform's implementation raises with the Raise... methods.
    /// </summary>
    public abstract class BaseVideoService
    {
        public event EventHandler<VideoLoggingInfoEventArgs> OnLoggingEvent;
        public event EventHandler OnVideoPlatformReady;
        public event EventHandler OnConnected;
        /// <summary>
        /// Apart from signals, this is the only session-level event that carries data:
        /// VideoPlatformErrorEventArgs describes the failure, and the other session events pass no
        /// arguments.
        /// </summary>
        public event EventHandler<VideoPlatformErrorEventArgs> OnConnectionFailed;
        public event EventHandler OnDisconnected;
        public event EventHandler OnReconnecting;
        public event EventHandler OnReconnected;
        /// <summary>
        /// Delivers signals received on the session in SignalReceivedEventArgs. SessionSignal below
        /// is the sending side.
        /// </summary>
        public event EventHandler<SignalReceivedEventArgs> OnSessionSignalReceived;
        public event EventHandler<GenericLocalVideoEventArgs> OnLocalVideoStarted;
        public event EventHandler OnLocalVideoStopped;
        public event EventHandler OnLocalAudioStarted;
        public event EventHandler OnLocalAudioStopped;
        public event EventHandler<LocalVideoDimensionsChangedEventArgs> OnLocalVideoDimensionsChanged;
        /// <summary>
        /// Remote-party events differ in their argument type. RemoteVideoConnectionEventArgs covers
        /// connections; RemoteVideoStreamReceivedEventArgs covers streams that are received,
        /// connected or reconnected. GenericRemotePartyVideoInfoEventArgs covers drops, starts,
        /// stops and warnings, while RemotePartyVideoConnectionEventArgs covers video being enabled
        /// or disabled on a stream.
        /// </summary>
        public event EventHandler<RemoteVideoConnectionEventArgs> OnRemoteConnectionReceived;
        public event EventHandler<RemoteVideoConnectionEventArgs> OnRemoteConnectionDropped;
        public event EventHandler<RemoteVideoStreamReceivedEventArgs> OnRemoteStreamReceived;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamDropped;
        public event EventHandler<RemoteVideoStreamReceivedEventArgs> OnRemoteStreamConnected;
        public event EventHandler<RemoteVideoStreamReceivedEventArgs> OnRemoteStreamReconnected;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamDisconnected;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteVideoStarted;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteVideoStopped;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteAudioStarted;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteAudioStopped;
        public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteStreamVideoEnabled;
        public event EventHandler<RemotePartyVideoConnectionEventArgs> OnRemoteStreamVideoDisabled;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamVideoDisableWarning;
        public event EventHandler<GenericRemotePartyVideoInfoEventArgs> OnRemoteStreamVideoDisableWarningLifted;
        public event EventHandler<RemoteVideoDimensionsChangedEventArgs> OnRemoteVideoDimensionsChanged;

        /// <summary>
        /// Each helper uses ?.Invoke, which reads the handler list once and does nothing when no
        /// handler is attached. An event raised before any subscriber attaches is simply dropped.
        /// </summary>
        protected void RaiseLoggingEvent(VideoLoggingInfoEventArgs e) => OnLoggingEvent?.Invoke(this, e);
        /// <summary>
        /// Events without data pass EventArgs.Empty, so handlers always receive an args object that
        /// is not null.
        /// </summary>
        protected void RaiseVideoPlatformReady() => OnVideoPlatformReady?.Invoke(this, EventArgs.Empty);
        protected void RaiseConnected() => OnConnected?.Invoke(this, EventArgs.Empty);
        protected void RaiseDisconnected() => OnDisconnected?.Invoke(this, EventArgs.Empty);
        protected void RaiseLocalVideoStarted(GenericLocalVideoEventArgs e) => OnLocalVideoStarted?.Invoke(this, e);
        protected void RaiseLocalVideoStopped() => OnLocalVideoStopped?.Invoke(this, EventArgs.Empty);
        protected void RaiseLocalAudioStarted() => OnLocalAudioStarted?.Invoke(this, EventArgs.Empty);
        protected void RaiseLocalAudioStopped() => OnLocalAudioStopped?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Every call except SessionOnPause, SessionOnResume and EnableSpeakerphone takes the
        /// session id it acts on.
        /// </summary>
        public abstract void InitPlatform(string sessionId);
        public abstract void Connect(string sessionId, string userId, string sessionToken);
        public abstract void Disconnect(string sessionId);
        /// <summary>
        /// The start calls for local and remote video take the BaseVideoView that is to show the
        /// stream, and the stop calls take no view.
        /// </summary>
        public abstract void StartLocalVideo(string sessionId, BaseVideoView view);
        public abstract void StopLocalVideo(string sessionId);
        /// <summary>
        /// Remote video and SIP audio calls identify the party by both user id and connection id.
        /// SubscribeRemotePartyVideo and UnsubscribeRemotePartyVideo take only the user id.
        /// </summary>
        public abstract void StartRemotePartyVideo(string sessionId, string userId, string connectionId, BaseVideoView view);
        public abstract void StopRemotePartyVideo(string sessionId, string userId, string connectionId);
        public abstract void StartRemotePartySIPAudio(string sessionId, string userId, string connectionId);
        public abstract void StopRemotePartySIPAudio(string sessionId, string userId, string connectionId);
        public abstract void SubscribeRemotePartyVideo(string sessionId, string userId);
        public abstract void UnsubscribeRemotePartyVideo(string sessionId, string userId);
        public abstract void PublishAudio(string sessionId);
        public abstract void UnpublishAudio(string sessionId);

        /// <summary>
        /// Sends a signal of the given type through the session: to one connection, or to all when toConnectionId is null.
        /// </summary>
        public abstract void SessionSignal(string sessionId, string toConnectionId, string signalType, string data);

        public abstract void SessionOnPause();
        public abstract void SessionOnResume();
        public abstract void EnableSpeakerphone();
        public abstract void SwitchCamera(string sessionId);

        /// <summary>
        /// Frame size of the party's video, or null when it is not known.
        /// </summary>
        public abstract VideoDimensions GetRemotePartyVideoDimensions(RemotePartyVideoData data);
    }
}
