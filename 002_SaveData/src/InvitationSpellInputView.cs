/*
 * Accepts a friend's invite code. OnDecide fetches server time, decrypts the code with the
 * player's own user ID and grants the invite present. On success it stores invitedUserID and the
 * server time, saves, and fires onInputSuccessCallback. The stored invitedUserID is what makes
 * InvitationMenuView show its thanks-code button.
 */
using System;
using UnityEngine;

public class InvitationSpellInputView : BaseInvitationView {
	[SerializeField] UILabel m_InviteSpellText;
	private Action _onInputSuccessCallback;
	public Action onInputSuccessCallback {
		get {
			return _onInputSuccessCallback;
		}
		set {
			_onInputSuccessCallback = value;
		}
	}

	public void Initialize () {
		// 現状なにもしない
	}

	public void OnDecide() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		// ！！ ローカル時刻を信用せず、入力前に必ずサーバ時刻をもらう ！！
		// 招待コード の入力には、時刻が重要な情報となるため
		PlayerParamsManager.GetInstance().UpdateUnixTime(() => {
			// 暗号が成立しているかチェック
			string userID = PlayerParamsManager.GetInstance().GetUserID();
			// An empty result means the code was not accepted, so an alert is shown and nothing is
			// granted.
			string invitedUserID = InviteSpellUtils.DecryptionInviteSpell(m_InviteSpellText.text, userID);
			if (string.IsNullOrEmpty(invitedUserID)) {
				ShowAlert(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003"));
				return;
			}

			var bonusItemIDs = new System.Collections.Generic.List<string>();
			bonusItemIDs.Add(DRMasterManager.GetInstance().GetMasterData().invitePresentBonusItemID);

			// Saving invitedUserID, the server time and the save file happens only after
			// GrantPresent reports success.
			StartCoroutine(GrantPresent(bonusItemIDs, "UI_InviteSpell_003", () => {
				// プレゼント付与が成功したら、共通処理

				SaveDataManager.GetInstance().PersistentData.invitedUserID = invitedUserID;
				long unixTime = PlayerParamsManager.GetInstance().GetServerTime();	// 現在のサーバ時刻
				SaveDataManager.GetInstance().PersistentData.invitedUnixTime = unixTime;
				BonusItemMasterManager.GetInstance().AddReservedItemsThenSave( SaveData.UserItem.eLogFrom.Evt );
				SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
				m_InviteSpellText.text = string.Empty;	// UIから削除（表示している結果をクリアする）
				TrackEvent(LocalizedStringManager.GetInstance().getLocalizedString("TrackEvent_InputInviteSpell"));
				// The callback is optional and fires after the input field has been cleared.
				if (_onInputSuccessCallback != null) {
					_onInputSuccessCallback();
				}
			}));
		});
	}

	public void OnCancel() {
		OnClose();
	}
}
