/*
 * Runs the invitation menu: it shows the player's invite code and lets them share it, and it
 * accepts thanks codes that grant two bonus items. The number of thanks codes is capped per term
 * by inviteMaxCount, and the counter is reset once the server time shows a new term. Input is
 * checked against server time fetched by UpdateUnixTime, against the saved history of entered
 * codes and by decryption with the player's own user ID. On a granted present, the count, time and
 * history are saved, and UpdateThanksSpellRestCount refreshes the remaining count, reward icons
 * and input form.
 */
using UnityEngine;
using System;

public class InvitationMenuView : BaseInvitationView {
	[SerializeField] UILabel m_InviteSpellText;        // 招待コード   ※ プレイヤーidの変換後
	[SerializeField] UILabel m_ThanksSpellText;        // 感謝コード入力欄
	[SerializeField] UILabel m_ThanksSpellRestCount;   // 感謝コード残り送信回数

	[SerializeField] UISprite m_LeftPresentItem;
	[SerializeField] UISprite m_RightPresentItem;

	[SerializeField] GameObject m_ShowThanksSpellButton;
	[SerializeField] GameObject m_ThankYouSpellInputForm;
	[SerializeField] GameObject m_ThankYouSpellInputForm_MaxCount;

	[SerializeField] private UIAtlas m_ItemAtlas;
	[SerializeField] private UIAtlas m_EquipAtlas;

	#region api

	/// <summary>
	/// Raw invite code built from the user ID. Sharing by mail, clipboard and tweet sends this raw
	/// value, while the label shows the ConvertSpellForView form.
	/// </summary>
	private string m_InviteSpell;

	public void Initialize() {
		string userID = PlayerParamsManager.GetInstance().GetUserID();
		m_InviteSpell = InviteSpellUtils.CreateInviteSpell(userID);
		m_InviteSpellText.text = ConvertSpellForView(m_InviteSpell);

		string invitedUserID = SaveDataManager.GetInstance().PersistentData.invitedUserID;
		// The button for showing a thanks code appears only after the player has entered someone's
		// invite code and stored invitedUserID.
		m_ShowThanksSpellButton.SetActive(!string.IsNullOrEmpty(invitedUserID));

		m_LeftPresentItem.gameObject.SetActive(false);
		m_RightPresentItem.gameObject.SetActive(false);
		SetActiveThanksSpellInputView();

		// サーバ時刻をもらっていないと 感謝コード を入力できないので、先にそれらを受け取っておく
		// 招待ボタンはサーバ時刻を必要としないので、最初から押せるようにしておいた
		PlayerParamsManager.GetInstance().UpdateUnixTime(() => {
			// 感謝コード を送れる期間かどうか調べて、もし新しい期間に突入していたらリセットしてしまう
			int termInputCount = SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount;
			long lastUnixTime = SaveDataManager.GetInstance().PersistentData.thanksSpellLastInputUnixTime;
			// Only a nonzero counter is reset; the check compares the last input time with the
			// invite term in master data.
			if (termInputCount > 0 && DRMasterManager.GetInstance().IsNextInviteTerm(lastUnixTime)) {
				SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount = 0;
			}
			UpdateThanksSpellRestCount();
		});
	}

	#endregion

	public void OnMailInviteSpell() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		string title = LocalizedStringManager.GetInstance().getLocalizedString("InviteSpell_ShareText_Mail_Subject");
		// The localized mail body is a format string whose {0} receives the raw invite code.
		string body = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("InviteSpell_ShareText_Mail_Body"), m_InviteSpell);
		MailUtility.Mail(title, body, string.Empty);
	}

	public void OnCopyInviteSpell() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		ClipboardPlugin.SetTextToClipboard(m_InviteSpell);
		ShowAlert(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_011"));
	}

	public void OnTwitterlInviteSpell() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		string message = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("InviteSpell_ShareText_Twitter"), m_InviteSpell);
		PostTweet(message);
	}

	/// <summary>
	/// Checks, in order, the remaining count, duplicates, then decryption. Each failure shows an
	/// alert and grants nothing.
	/// </summary>
	public void OnThanksSpellDecide() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		// ！！ ローカル時刻を信用せず、入力前に必ずサーバ時刻をもらう ！！
		// 感謝コード の入力には、時刻が重要な情報となるため
		PlayerParamsManager.GetInstance().UpdateUnixTime(() => {
			var thanksSpells = SaveDataManager.GetInstance().PersistentData.thanksSpells;
			int maxCount = DRMasterManager.GetInstance().GetMasterData().inviteMaxCount;
			int currentTermInputCount = SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount;
			// Remaining inputs this term; for example, a max of 3 with 3 used gives 0, which is
			// rejected.
			int inputCount = maxCount - currentTermInputCount;
			if (inputCount <= 0) {
				ShowAlert(LocalizedStringManager.GetInstance().getLocalizedString("UI_InviteSpell_001"));
				return;
			}

			// 入力履歴に 入力済みのものが存在するかどうか
			foreach (var thanksSpell in thanksSpells) {
				// 入力チェックなので暗号化されたままの文字列で比較
				if (m_ThanksSpellText.text == thanksSpell) {
					ShowAlert(LocalizedStringManager.GetInstance().getLocalizedString("UI_InviteSpell_002"));
					return;
				}
			}

			// 暗号が成立しているかチェック
			string userID = PlayerParamsManager.GetInstance().GetUserID();
			// Decryption uses the player's own user ID and SPELL_ENABLE_DAY. An empty result means
			// the code is not accepted.
			string invitedUserID = InviteSpellUtils.DecryptionThanksSpell(m_ThanksSpellText.text, userID, InviteSpellUtils.SPELL_ENABLE_DAY);
			if (string.IsNullOrEmpty(invitedUserID)) {
				ShowAlert(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003"));
				return;
			}
			
			// Both item IDs are computed now, from the count before this input, so the right-hand
			// reward matches the icon the player saw.
			var bonusItemIDs = new System.Collections.Generic.List<string>();
			bonusItemIDs.Add(GetLeftPresentBonusItemID());
			bonusItemIDs.Add(GetRightPresentBonusItemID());

			// The bookkeeping inside runs only after GrantPresent reports success.
			StartCoroutine(GrantPresent(bonusItemIDs, "UI_InviteSpell_004", () => {
				// プレゼント付与が成功したら、共通処理
			
				long unixTime = PlayerParamsManager.GetInstance().GetServerTime();	// 現在のサーバ時刻
				SaveDataManager.GetInstance().PersistentData.thanksSpellLastInputUnixTime = unixTime;
				// Uses the count captured before the grant, plus one.
				SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount = currentTermInputCount + 1;
				SaveDataManager.GetInstance().PersistentData.thanksSpells.Add(m_ThanksSpellText.text);	// 入力したコードを入力履歴に保存する
				BonusItemMasterManager.GetInstance().AddReservedItemsThenSave( SaveData.UserItem.eLogFrom.Evt );
				SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
				m_ThanksSpellText.text = string.Empty;											// UIから削除（表示している結果をクリアする）
				int thanksSpellCount = SaveDataManager.GetInstance().PersistentData.thanksSpells.Count;
				// The tracking event name includes the total number of thanks codes ever entered,
				// not the count for this term.
				string eventName = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("TrackEvent_InputThanksSpell"), thanksSpellCount);
				TrackEvent(eventName);
				UpdateThanksSpellRestCount();
			}));
		});
	}

	public void OnSelectItemLeft() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		ShowItemDetail(GetLeftPresentBonusItemID());
	}

	public void OnSelectItemRight() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		ShowItemDetail(GetRightPresentBonusItemID());
	}

	public void OnThanksSpellShow() {
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		var obj = RoomViewController.GetInstance().roomMessagePannelPref;
		RoomViewController.GetInstance().AddThanksSpellMenu(obj, true);
		// The close callback clears itself before the menu is destroyed.
		RoomViewController.GetInstance().GetThanksSpellMenuView().onPressCloseButtonCallback = () => {
			RoomViewController.GetInstance().GetThanksSpellMenuView().onPressCloseButtonCallback = null;
			RoomViewController.GetInstance().DestroyThanksSpellMenu();
		};
	}
	
	public void OnThanksSpellCancel() {
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		OnClose();
	}

	/// <summary>
	/// The remaining count can be zero or negative. The reward icons and form visibility are
	/// refreshed from the same counter.
	/// </summary>
	private void UpdateThanksSpellRestCount() {
		int maxCount = DRMasterManager.GetInstance().GetMasterData().inviteMaxCount;
		int currentTermInputCount = SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount;
		int restCount = maxCount - currentTermInputCount;
		m_ThanksSpellRestCount.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("ThanksSpell_RemainCount"), restCount.ToString());

		SetItemIcon(GetLeftPresentBonusItemID(), m_LeftPresentItem);
		SetItemIcon(GetRightPresentBonusItemID(), m_RightPresentItem);
		SetActiveThanksSpellInputView();
	}

	/// <summary>
	/// The icon is hidden first and stays hidden when the bonus master is missing, which is also
	/// logged, or when its item_id is empty. Equipment icons come from m_EquipAtlas, others from
	/// m_ItemAtlas.
	/// </summary>
	private void SetItemIcon(string bonusItemID, UISprite target) {
		target.gameObject.SetActive(false);
		var bonusItemMaster = BonusItemMasterManager.GetInstance().GetMasterData(bonusItemID);
		if (bonusItemMaster == null) {
			Debug.LogError("InvitationMenuView.SetItemIcon : BonusItem [" + bonusItemID + "] is not found. ");
			return;
		}
		var itemID = bonusItemMaster.item_id;
		if (!string.IsNullOrEmpty(itemID)) {
			if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(itemID)) {
				target.atlas = m_EquipAtlas;
			} else {
				target.atlas = m_ItemAtlas;
			}
			target.spriteName = EventSequenceFunctions.GetInstance().ExcuteGetItemIconName(itemID);
			target.MakePixelPerfect();
			target.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The left reward is always the prefix followed by "0".
	/// </summary>
	private string GetLeftPresentBonusItemID() {
		string prefix = DRMasterManager.GetInstance().GetMasterData().thanksPresentBonusItemIDPrefix;
		return prefix + "0";
	}

	/// <summary>
	/// The right reward follows the term count: with a max of 3, counts 0, 1 and 2 give suffixes 1,
	/// 2 and 3. A count of 3 or more gives maxCount - 1, which is 2.
	/// </summary>
	private string GetRightPresentBonusItemID() {
		string prefix = DRMasterManager.GetInstance().GetMasterData().thanksPresentBonusItemIDPrefix;
		int termInputCount = SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount;
		int maxCount = DRMasterManager.GetInstance().GetMasterData().inviteMaxCount;
		int postfix = termInputCount < maxCount ? termInputCount + 1 : maxCount - 1;
		return prefix + postfix.ToString();
	}

	/// <summary>
	/// Opens an equipment window when the converted ID contains "Weapon_", "Shield_", "Armor_" or
	/// "Helmet_", checked in that order; otherwise it opens an item window.
	/// </summary>
	private void ShowItemDetail(string bonusItemID) {
		if (string.IsNullOrEmpty(bonusItemID)) {
			return;
		}
		var bonusItemMaster = BonusItemMasterManager.GetInstance().GetMasterData(bonusItemID);
		if (bonusItemMaster == null) {
			Debug.LogError("InvitationMenuView.ShowItemDetail : BonusItem [" + bonusItemID + "] is not found. ");
			return;
		}
		string itemID = EventSequenceFunctions.GetInstance().ConvItemId(bonusItemMaster.item_id);
		bool isEquip = false;
		InventoryItemViewBtns.eItemType equipItemType = InventoryItemViewBtns.eItemType.Item;

		if (itemID.Contains("Weapon_")) {
			equipItemType = InventoryItemViewBtns.eItemType.Weapon;
			isEquip = true;
		} else if (itemID.Contains("Shield_")) {
			equipItemType = InventoryItemViewBtns.eItemType.Shield;
			isEquip = true;
		} else if (itemID.Contains("Armor_")) {
			equipItemType = InventoryItemViewBtns.eItemType.Armor;
			isEquip = true;
		} else if (itemID.Contains("Helmet_")) {
			equipItemType = InventoryItemViewBtns.eItemType.Helmet;
			isEquip = true;
		}
		if (isEquip) {
			RoomViewController.GetInstance().AddEquipmentDetailWindow(
				itemID, string.Empty, equipItemType,
				0, null, true, false
			);
		} else {
			RoomViewController.GetInstance().AddItemDetailWindow(
				itemID, string.Empty, InventoryItemViewBtns.eItemType.Item,
				0, null
			);
		}
	}

	/// <summary>
	/// When the remaining count is zero or less, the input form is swapped for the form that shows
	/// the limit has been reached.
	/// </summary>
	private void SetActiveThanksSpellInputView() {
		int maxCount = DRMasterManager.GetInstance().GetMasterData().inviteMaxCount;
		int currentTermInputCount = SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount;
		int restCount = maxCount - currentTermInputCount;
		bool isCountZero = restCount <= 0;
		m_ThankYouSpellInputForm.SetActive(!isCountZero);
		m_ThankYouSpellInputForm_MaxCount.SetActive(isCountZero);
	}

}
