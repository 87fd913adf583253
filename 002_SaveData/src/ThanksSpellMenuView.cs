/*
 * Shows the thanks code built from the saved inviter ID and the time the invite code was entered.
 * The close button plays the negative button sound and then calls a callback set by the caller.
 * Initialize reads the persistent save data, so it must run after that data has been loaded.
 */
using System;
using UnityEngine;

/// <summary>
/// 招待された人が、招待してくれた人に送る感謝コード.
/// </summary>
public class ThanksSpellMenuView : MonoBehaviour
{
	[SerializeField] UILabel m_ThanksSpellListText;    // 感謝コード

	private Action _onPressCloseButtonCallback;
	public Action onPressCloseButtonCallback
	{
		get { return _onPressCloseButtonCallback; }
		set { _onPressCloseButtonCallback = value; }
	}

	/// <summary>
	/// 招待コードを入力した時刻から有効な感謝コードを表示する.
	/// </summary>
	public void Initialize()
	{
		SaveData.PersistentData persistentData = SaveDataManager.GetInstance().PersistentData;
		m_ThanksSpellListText.text = InviteSpellUtils.CreateThanksSpell(persistentData.invitedUserID, persistentData.invitedUnixTime, string.Empty);
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnClose()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		// With no callback set, closing only plays the sound and the menu stays on screen.
		if (_onPressCloseButtonCallback != null)
		{
			_onPressCloseButtonCallback();
		}
	}
}
