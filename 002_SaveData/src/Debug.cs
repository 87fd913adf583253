/// <summary>
/// ログ出力(UnityEngine.Debug に書き出す).
/// LogErrorForSmartBeat はリリースでも SmartBeat に届けたいエラー: SmartBeat はエラーログを拾って送る.
/// </summary>
public static class Debug
{
	/// <summary>
	/// Each method here hands its message unchanged to the same-named UnityEngine.Debug method.
	/// </summary>
	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		UnityEngine.Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static void LogErrorForSmartBeat(string message)
	{
		// The message gets a fixed "[SmartBeat] " prefix and is logged at error level.
		UnityEngine.Debug.LogError("[SmartBeat] " + message);
	}
}
