using System;
using UnityEngine;

/// <summary>
/// 入力した感謝コードの一覧.
/// </summary>
public class ThanksSpellMenuView : MonoBehaviour
{
	[SerializeField] UILabel m_ThanksSpellListText;    // 入力した感謝コード (1行に1つ)

	private Action _onPressCloseButtonCallback;
	public Action onPressCloseButtonCallback
	{
		get { return _onPressCloseButtonCallback; }
		set { _onPressCloseButtonCallback = value; }
	}

	/// <summary>
	/// 入力した順に表示する.
	/// </summary>
	public void Initialize()
	{
		m_ThanksSpellListText.text = string.Join("\n", SaveDataManager.GetInstance().PersistentData.thanksSpells.ToArray());
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnClose()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		if (_onPressCloseButtonCallback != null)
		{
			_onPressCloseButtonCallback();
		}
	}
}
