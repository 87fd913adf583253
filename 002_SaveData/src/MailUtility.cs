/// <summary>
/// メール作成画面を開く.
/// </summary>
public static class MailUtility
{
	/// <summary>
	/// 宛先(to)は渡さない(呼び出し側は空で呼ぶ).
	/// </summary>
	public static void Mail(string subject, string body, string to)
	{
		QUABERENSocial.ShareWithMail(subject, body);
	}
}
