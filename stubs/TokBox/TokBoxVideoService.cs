using System.Collections.Generic;
using System.Linq;
using Android.Content;
using DORVINIX.Mobile.Core.Message.Video;
using Mobile.Util.Common.Logging;

// Stand-in for the TokBox (OpenTok) video platform: its session server, camera and renderer are not
// rebuilt. Each call is answered at once with the callback the platform sends back (InitPlatform ->
// OnVideoPlatformReady, Connect -> OnConnected, Disconnect -> OnDisconnected, StartLocalVideo ->
// OnLocalVideoStarted with a new sink id, StopLocalVideo -> OnLocalVideoStopped, PublishAudio /
// UnpublishAudio -> OnLocalAudioStarted / Stopped). No other participant is connected to it: signals,
// remote-party calls and device calls are only logged, through Logger and OnLoggingEvent. Remote
// parties' events reach VideoManager through its public handlers.
namespace DORVINIX.Mobile.Core
{
    public class TokBoxVideoService : BaseVideoService
    {
        /// <summary>
        /// Frame size of every video the stand-in renders.
        /// </summary>
        public const int FrameWidth = 640;
        public const int FrameHeight = 480;

        private readonly HashSet<(string UserId, string ConnectionId)> _rendering = new HashSet<(string, string)>();
        private int _sinks;

        public TokBoxVideoService(Context context, string apiKey, string loggingToken)
        {
        }

        public override void InitPlatform(string sessionId) => RaiseVideoPlatformReady();
        public override void Connect(string sessionId, string userId, string sessionToken) => RaiseConnected();
        public override void Disconnect(string sessionId) => RaiseDisconnected();

        public override void StartLocalVideo(string sessionId, BaseVideoView view) =>
            RaiseLocalVideoStarted(new GenericLocalVideoEventArgs { SinkId = "sink-" + ++_sinks });

        public override void StopLocalVideo(string sessionId) => RaiseLocalVideoStopped();
        public override void PublishAudio(string sessionId) => RaiseLocalAudioStarted();
        public override void UnpublishAudio(string sessionId) => RaiseLocalAudioStopped();

        public override void StartRemotePartyVideo(string sessionId, string userId, string connectionId, BaseVideoView view)
        {
            Log($"StartRemotePartyVideo user {userId} connection {connectionId}");
            _rendering.Add((userId, connectionId));
        }

        public override void StopRemotePartyVideo(string sessionId, string userId, string connectionId)
        {
            Log($"StopRemotePartyVideo user {userId} connection {connectionId}");
            _rendering.Remove((userId, connectionId));
        }

        public override void StartRemotePartySIPAudio(string sessionId, string userId, string connectionId) =>
            Log($"StartRemotePartySIPAudio user {userId} connection {connectionId}");

        public override void StopRemotePartySIPAudio(string sessionId, string userId, string connectionId) =>
            Log($"StopRemotePartySIPAudio user {userId} connection {connectionId}");

        public override void SubscribeRemotePartyVideo(string sessionId, string userId) => Log($"SubscribeRemotePartyVideo user {userId}");
        public override void UnsubscribeRemotePartyVideo(string sessionId, string userId) => Log($"UnsubscribeRemotePartyVideo user {userId}");

        public override void SessionSignal(string sessionId, string toConnectionId, string signalType, string data) =>
            Log($"SessionSignal to {toConnectionId ?? "all"} type {signalType} data {data}");

        public override void SessionOnPause() => Log("SessionOnPause");
        public override void SessionOnResume() => Log("SessionOnResume");
        public override void EnableSpeakerphone() => Log("EnableSpeakerphone");
        public override void SwitchCamera(string sessionId) => Log("SwitchCamera");

        public override VideoDimensions GetRemotePartyVideoDimensions(RemotePartyVideoData data)
        {
            return data != null && _rendering.Any(r => r.UserId == data.userId)
                ? new VideoDimensions { Width = FrameWidth, Height = FrameHeight }
                : null;
        }

        private void Log(string message)
        {
            Logger.Instance.Info("TokBox stand-in: {0}", message);
            RaiseLoggingEvent(new VideoLoggingInfoEventArgs(message));
        }
    }
}
