using UnityEngine;

/// <summary>
/// POSTで送るパラメータ(フォーム).
/// </summary>
public class NetworkParameter
{
	private WWWForm _form = new WWWForm();

	public void Add(string key, string value)
	{
		_form.AddField(key, value);
	}

	/// <summary>
	/// 送信するボディ.
	/// </summary>
	public byte[] ToFormData()
	{
		return _form.data;
	}
}
