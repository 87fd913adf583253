/// <summary>
/// Integer codes for Google Play Games achievements, leaderboards, connection state, saved app
/// state, quests, real-time and turn-based matches, and player gender.
/// </summary>
public enum GPAchievementState : int {
    STATE_UNLOCKED = 0,
    STATE_REVEALED = 1,
    STATE_HIDDEN = 2,
}

public enum GPAchievementType : int {
    TYPE_STANDARD = 0,
    TYPE_INCREMENTAL = 1,
}

/// <summary>
/// Members are listed from ALL_TIME down, but the numbers run the other way, so TODAY is 0 and is
/// the default value.
/// </summary>
public enum GPBoardTimeSpan : int {
    ALL_TIME = 2,
    WEEK = 1,
    TODAY = 0,
}

public enum GPCollectionType : int {
    GLOBAL = 0,
    FRIENDS = 1,
}

public enum GPConnectionState : int {
    STATE_UNCONFIGURED = 0,
    STATE_DISCONNECTED = 1,
    STATE_CONNECTING = 2,
    STATE_CONNECTED = 3,
}

/// <summary>
/// Starts at 1, so a default value of 0 is not a named request type.
/// </summary>
public enum GPGameRequestType : int {
    TYPE_GIFT = 1,
    TYPE_WISH = 2,
}

public enum GPLogLevel : int {
    VERBOSE = 0,
    INFO = 1,
    WARNING = 2,
    ERROR = 3,
}

/// <summary>
/// Codes jump from 7 to 14, so values 8 to 13 have no name; write and key errors start at 2000.
/// </summary>
public enum GP_AppStateStatusCodes : int {
    STATUS_OK = 0,
    STATUS_INTERNAL_ERROR = 1,
    STATUS_CLIENT_RECONNECT_REQUIRED = 2,
    STATUS_NETWORK_ERROR_STALE_DATA = 3,
    STATUS_NETWORK_ERROR_NO_DATA = 4,
    STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
    STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
    STATUS_DEVELOPER_ERROR = 7,
    STATUS_INTERRUPTED = 14,
    STATUS_TIMEOUT = 15,
    STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
    STATUS_WRITE_SIZE_EXCEEDED = 2001,
    STATUS_STATE_KEY_NOT_FOUND = 2002,
    STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003,
}

/// <summary>
/// The first three values equal those in AdroidActivityResultCodes; game-specific failures start at
/// 10001, well above RESULT_FIRST_USER.
/// </summary>
public enum GP_GamesActivityResultCodes : int {
    RESULT_OK = -1,
    RESULT_CANCELED = 0,
    RESULT_FIRST_USER = 1,
    RESULT_RECONNECT_REQUIRED = 10001,
    RESULT_SIGN_IN_FAILED = 10002,
    RESULT_LICENSE_FAILED = 10003,
    RESULT_APP_MISCONFIGURED = 10004,
    RESULT_LEFT_ROOM = 10005,
    RESULT_NETWORK_FAILURE = 10006,
    RESULT_SEND_REQUEST_FAILED = 10007,
    RESULT_INVALID_ROOM = 10008,
}

public enum GP_InvitationType : int {
    INVITATION_TYPE_REAL_TIME = 0,
    INVITATION_TYPE_TURN_BASED = 1,
}

public enum GP_QuestSortOrder : int {
    SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
    SORT_ORDER_ENDING_SOON_FIRST = 1,
}

/// <summary>
/// Starts at 1, so a default GP_QuestState of 0 matches no named state.
/// </summary>
public enum GP_QuestState : int {
    STATE_UPCOMING = 1,
    STATE_OPEN = 2,
    STATE_ACCEPTED = 3,
    STATE_COMPLETED = 4,
    STATE_EXPIRED = 5,
    STATE_FAILED = 6,
}

/// <summary>
/// Same numbers as GP_RTM_PackageType with different casing, so casting one to the other through
/// int keeps Reliable and Unreliable matched.
/// </summary>
public enum GP_RTM_MessageType : int {
    Reliable = 0,
    Unreliable = 1,
}

public enum GP_RTM_PackageType : int {
    RELIABLE = 0,
    UNRELIABLE = 1,
}

public enum GP_RTM_ParticipantStatus : int {
    STATUS_NOT_INVITED_YET = 0,
    STATUS_INVITED = 1,
    STATUS_JOINED = 2,
    STATUS_DECLINED = 3,
    STATUS_LEFT = 4,
    STATUS_FINISHED = 5,
    STATUS_UNRESPONSIVE = 6,
}

/// <summary>
/// ROOM_VARIANT_DEFAULT is -1, below the statuses that run from 0 to 3.
/// </summary>
public enum GP_RTM_RoomStatus : int {
    ROOM_VARIANT_DEFAULT = -1,
    ROOM_STATUS_INVITING = 0,
    ROOM_STATUS_AUTO_MATCHING = 1,
    ROOM_STATUS_CONNECTING = 2,
    ROOM_STATUS_ACTIVE = 3,
}

public enum GP_TBM_MatchStatus : int {
    MATCH_STATUS_AUTO_MATCHING = 0,
    MATCH_STATUS_ACTIVE = 1,
    MATCH_STATUS_COMPLETE = 2,
    MATCH_STATUS_EXPIRED = 3,
    MATCH_STATUS_CANCELED = 4,
}

public enum GP_TBM_MatchTurnStatus : int {
    MATCH_TURN_STATUS_INVITED = 0,
    MATCH_TURN_STATUS_MY_TURN = 1,
    MATCH_TURN_STATUS_THEIR_TURN = 2,
    MATCH_TURN_STATUS_COMPLETE = 3,
}

public enum GP_TBM_MatchesSortOrder : int {
    SORT_ORDER_MOST_RECENT_FIRST = 0,
    SORT_ORDER_SOCIAL_AGGREGATION = 1,
}

/// <summary>
/// Unknown is 0, so an unset gender reads as Unknown.
/// </summary>
public enum GoogleGender : int {
    Unknown = 0,
    Male = 1,
    Female = 2,
}
