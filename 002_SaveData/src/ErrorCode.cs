/// <summary>
/// Error codes held as numeric strings, with "0" meaning no error.
/// </summary>
public static class ErrorCode {
    public const string NONE = "0";
    public const string RANKING_DATA_RECIEVE_FAIL = "100";
}
