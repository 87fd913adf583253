/// <summary>
/// WebViewのコールバックに渡す内容. ページからの呼び出しはmessage、読み込み失敗はerror*.
/// </summary>
public class WebViewEventContext
{
	public string message;
	/// <summary>
	/// As an int this defaults to 0, while the string fields default to null.
	/// </summary>
	public int errorCode;
	public string errorDomain;
	public string errorMessage;
}
