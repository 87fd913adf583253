using UnityEngine;

/// <summary>
/// Start 時に、同じオブジェクトの UILabel にローカライズ文字列 key を設定する.
/// </summary>
public class UIString : MonoBehaviour
{
	public string key;  // ローカライズ文字列のキー

	void Start()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
		{
			label.text = LocalizedStringManager.GetInstance().getLocalizedString(key, true);
		}
	}
}
