/// <summary>
/// Integer state and result codes for dungeon rewards, login, purchases, networking, screen
/// placement and sharing; most of these enums keep 0 as their None or NONE value, so an unset field
/// reads as none.
/// </summary>
public enum CollectionRewardType : int {
    MatchEquipment = 0,
}

public enum DungeonResult : int {
    NONE = 0,
    BIGREWARD = 1,
    MIDDLEREWARD = 2,
    SMALLREWARD = 3,
}

public enum GameCenterState : int {
    NONE = 0,
    LOGIN = 1,
}

public enum InstagramPostResult : int {
    RESULT_OK = 0,
    NO_APPLICATION_INSTALLED = 1,
    USER_CANCELLED = 2,
    SYSTEM_VERSION_ERROR = 3,
    INTERNAL_EXCEPTION = 4,
}

/// <summary>
/// Unknown is -1, so an unset NetworkStatus of 0 reads as Succeed; the other codes are grouped by
/// hundreds, with login at 100, version and maintenance at 200, validity and bans at 300, and
/// request failures at 400 and 500.
/// </summary>
public enum NetworkStatus : int {
    Unknown = -1,
    Succeed = 0,
    CannotLogin = 100,
    NotLoggedIn = 101,
    OldClientVersion = 200,
    ServerMaintenance = 201,
    CheckSumInvalid = 300,
    BanUser = 301,
    TimeStampInvalid = 302,
    ResourceNotFound = 400,
    ApplicationError = 401,
    Timeout = 408,
    ServerError = 500,
}

/// <summary>
/// Positions form a 3x3 grid numbered row by row, so value = row * 3 + column; LowerMiddle is 2 * 3
/// + 1 = 7.
/// </summary>
public enum ScreenPosition : int {
    UpperLeft = 0,
    UpperMiddle = 1,
    UpperRight = 2,
    Left = 3,
    Middle = 4,
    Right = 5,
    LowerLeft = 6,
    LowerMiddle = 7,
    LowerRight = 8,
}

public enum TweetBonusPresentCategory : int {
    DungeonSpell = 0,
    Equip = 1,
    Event = 2,
    Haraheri = 3,
    PRESENT_MENU = 4,	// 通常メニュー
}

public enum eApi : int {
    None = 0,
    Test = 1,
    Release = 2,
}

public enum eCleanupUnlockState : int {
    None = 0,
    Lock = 1,
    Unlock = 2,
}

public enum eNetWork : int {
    None = 0,
    Offline = 1,
    Online = 2,
}

public enum ePurchaseActiveState : int {
    NONE = 0,
    ACTIVE = 1,
}

public enum ePurchaseState : int {
    NONE = 0,
    PURCHASING = 1,
    PURCHASED = 2,
    ERROR = 3,
    BAD_ACCESS_ERROR = 4,
}

public enum eSuspendResumeReserveState : int {
    None = 0,
    Reserved = 1,
    Purchasing = 2,
}

public enum eTimerApiState : int {
    None = 0,
    Requesting = 1,
}
