/// <summary>
/// Integer codes for activity results (success -1, cancel 0), ad banner sizes and in-app purchase
/// resolution outcomes.
/// </summary>
public enum AdroidActivityResultCodes : int {
    RESULT_OK = -1,
    RESULT_CANCELED = 0,
    RESULT_FIRST_USER = 1,
}

public enum GADBannerSize : int {
    BANNER = 1,
    SMART_BANNER = 2,
    FULL_BANNER = 3,
    LEADERBOARD = 4,
    MEDIUM_RECTANGLE = 5,
}

public enum GADInAppResolution : int {
    RESOLUTION_SUCCESS = 0,
    RESOLUTION_FAILURE = 1,
    RESOLUTION_INVALID_PRODUCT = 2,
    RESOLUTION_CANCELLED = 3,
}
