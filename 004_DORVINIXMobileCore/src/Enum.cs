/*
 * Declares integer-backed enumerations for a mobile video session: participant view kinds, video
 * connection states and reasons, issue levels, stream sources, participant status and connection,
 * name label placement, and error codes. Every member has an explicit number, so reordering
 * members leaves each value unchanged.
 */
namespace DORVINIX.Mobile.Core
{
    public enum ParticipantViewType
    {
        REMOTE_VIEW = 0,
        THUMBNAIL_VIEW = 1,
    }

    public enum VideoState
    {
        INIT = 0,
        DISCONNECTED = 1,
        CONNECTED = 2,
        ONHOLD = 3,
        PAUSED = 4,
        LOST_CONNECTION = 5,
        CONNECTING = 6
    }

    public enum VideoReasonType
    {
        UNKNOWN = 0,
        PUBLISH = 1,
        SUBSCRIBE = 2,
        QUALITY = 3,
    }

    public enum VideoNetworkErrorType
    {
        NONE = 0,
        VIDEO_WARNING = 1,
        VIDEO_DISABLED = 2,
    }

    public enum MediaIssueType
    {
        NONE = 0,
        VIDEO_QUALITY_WARNING = 1,
        VIDEO_DISABLED = 2,
    }

    public enum VideoStreamType
    {
        UNKNOWN = 0,
        CAMERA = 1,
        SCREEN = 2,
    }

    public enum ParticipantStatus
    {
        WAITING = 0,
        MUTED = 1,
        AUDIO_ONLY = 2,
        SIP_AUDIO_ONLY = 3,
    }

    public enum ParticipantConnectionStatus
    {
        DISCONNECTED = 0,
        CONNECTED = 1,
    }

    public enum ParticipantNameAlignment
    {
        NONE = 0,
        TOP = 1,
        BOTTOM = 2,
    }

    public enum ErrorCode
    {
        AUTHORIZATION_FAILURE = 0,
        CAMERA_FAILED = 1,
        CONNECTION_DROPPED = 2,
        CONNECTION_FAILED = 3,
        CONNECTION_REFUSED = 4,
        CONNECTION_TIMED_OUT = 5,
        INVALID_SESSION_ID = 6,
        NO_MESSAGING_SERVER = 7,
        P2P_SESSION_MAX_PARTICIPANTS = 8,
        PUBLISHER_CAMERA_ACCESS_DENIED = 9,
        PUBLISHER_CANNOT_ACCESS_CAMERA = 10,
        PUBLISHER_INTERNAL_ERROR = 11,
        PUBLISHER_TIMEOUT = 12,
        PUBLISHER_UNABLE_TO_PUBLISH = 13,
        PUBLISHER_UNEXPECTED_PEER_CONNECTION_DISCONNECTION = 14,
        PUBLISHER_WEB_RTC_ERROR = 15,
        SESSION_BLOCKED_COUNTRY = 16,
        SESSION_CONNECTION_TIMEOUT = 17,
        SESSION_DISCONNECTED = 18,
        SESSION_ILLLEGAL_STATE = 19,
        SESSION_INTERNAL_ERROR = 20,
        SESSION_INVALID_SIGNAL_TYPE = 21,
        SESSION_NULL_OR_INVALID_PARAMETER = 22,
        SESSION_PUBLISHER_NOT_FOUND = 23,
        SESSION_SIGNAL_DATA_TOO_LONG = 24,
        SESSION_SIGNAL_TYPE_TOO_LONG = 25,
        SESSION_SUBSCRIBER_NOT_FOUND = 26,
        SESSION_UNEXPECTED_GET_SESSION_INFO_RESPONSE = 27,
        SUBSCRIBER_INTERNAL_ERROR = 28,
        SUBSCRIBER_SERVER_CANNOT_FIND_STREAM = 29,
        SUBSCRIBER_SESSION_DISCONNECTED= 30,
        SUBSCRIBER_WEB_RTC_ERROR = 31,
        UNKNOWN_ERROR = 32,
        UNKNOWN_PUBLISHER_INSTANCE = 33,
        UNKNOWN_SUBSCRIBER_INSTANCE = 34,
        VIDEO_CAPTURE_FAILED = 35,
        VIDEO_RENDER_FAILED = 36
    }
}
