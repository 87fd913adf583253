/*
 * Provides three base states for room screens: entering a spell in a form, showing an invite menu,
 * and showing news in a web view. In the spell state, OnOk normalizes and pre-checks the input and
 * refreshes server master data through ConnectMasterLuaRequest. OnOk0 then tries present-item and
 * present-dungeon spells before it decrypts and redeems a dungeon spell. Undecodable input feeds a
 * per-day failure counter kept in the player save data. Many outcomes also compare the spell with
 * the clipboard, clearing it and choosing an alternate message when they match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// nextStateName, returnStateName and m_bCastSpellAllEnabled are only read here; deriving states
/// are the ones that assign them.
/// </summary>
public class BaseInputSpellState : StateMachine
{
	protected string nextStateName;
	protected string returnStateName;
	/// <summary>
	/// Event name of a present spell to play after the state change; ChangeNextState hands it to
	/// TitleState and then clears it.
	/// </summary>
	protected string playableEventNameForPresent;
	protected bool m_bCastSpellAllEnabled;

	protected override void EvStateEnter()
	{
		// Lua touch events stay off while the form is open; EvStateExit turns them back on.
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;

		RoomViewController.GetInstance().AddLockDungeonSpellFormView();
		// All three button callbacks route back into this state; EvStateExit nulls them before it
		// destroys the view.
		RoomViewController.GetInstance().GetLockDungeonSpellFormView().onPressOkButtonCallback = OnOk;
		RoomViewController.GetInstance().GetLockDungeonSpellFormView().onPressCloseButtonCallback = OnClose;
		RoomViewController.GetInstance().GetLockDungeonSpellFormView().onPressOkAllButtonCallback = OnOkAll;
		RoomViewController.GetInstance().GetLockDungeonSpellFormView().isCastSpellAllEnabled = m_bCastSpellAllEnabled;

		// Runs after the view is added, since SetupSpellForm writes the initial text into that
		// view.
		SetupSpellForm();
	}

	protected override void EvStateExit()
	{
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;

		RoomViewController.GetInstance().GetLockDungeonSpellFormView().onPressOkButtonCallback = null;
		RoomViewController.GetInstance().GetLockDungeonSpellFormView().onPressCloseButtonCallback = null;
		RoomViewController.GetInstance().GetLockDungeonSpellFormView().onPressOkAllButtonCallback = null;
		RoomViewController.GetInstance().DestroyLockDungeonSpellFormView();
	}

	private void SetupSpellForm()
	{
		// A spell handed to the app takes priority over the clipboard. It is copied to the
		// clipboard so that UpdateClipboard later matches it, and it is cleared so it is used only
		// once.
		var spell = App.GetInstance().parsedLockDungeonSpellFrom;
		if (!string.IsNullOrEmpty(spell))
		{
			ClipboardPlugin.SetTextToClipboard(spell);
			App.GetInstance().parsedLockDungeonSpellFrom = null;
		}
		else
		{
			spell = ClipboardPlugin.GetTextFromClipboard();
		}
		// Both sources get the same normalization that OnOk applies to the submitted text.
		spell = Utility.AdjustLockDungeonSpellString(spell);

		RoomViewController.GetInstance().GetLockDungeonSpellFormView().Setup(spell);
	}

	/// <summary>
	/// Resets the failure counter when the stored start day differs from the current server day.
	/// Only the day-of-month value is stored and compared. A border of zero or less turns off
	/// counting entirely.
	/// </summary>
	private void UpdateInputFailDate()
	{
		int spellFailBorder = DRMasterManager.GetInstance().GetMasterData().spellFailBorder;
		if (spellFailBorder <= 0)
		{
			return;
		}

		// Zero means no failure has been recorded yet, so there is nothing to reset.
		int failStartDay = SaveDataManager.GetInstance().PlayerParams.lockDungeonInputFailStartDay;
		if (failStartDay != 0)
		{
			DateTime now = LocaleTimeInfo.ConvUnixTimeToTimeDate(PlayerParamsManager.GetInstance().GetServerTime());
			if (failStartDay != now.Day)
			{
				SaveDataManager.GetInstance().PlayerParams.lockDungeonInputFailStartDay = 0;
				SaveDataManager.GetInstance().PlayerParams.lockDungeonInputFailCount = 0;
			}
		}
	}

	/// <summary>
	/// Counts one failed input and reports whether input is locked. Below the border it increments
	/// the count and returns false, recording the current day on the first failure. At or above the
	/// border it shows the lock message and returns true without counting. With a border of 3, the
	/// first three failures take the count from 0 to 1, 2 and 3 and return false; the fourth
	/// returns true.
	/// </summary>
	private bool HasInputFailCount()
	{
		int spellFailBorder = DRMasterManager.GetInstance().GetMasterData().spellFailBorder;
		if (spellFailBorder <= 0)
		{
			return false;
		}

		int failCount = SaveDataManager.GetInstance().PlayerParams.lockDungeonInputFailCount;
		if (failCount < spellFailBorder)
		{
			if (failCount == 0)
			{
				DateTime now = LocaleTimeInfo.ConvUnixTimeToTimeDate(PlayerParamsManager.GetInstance().GetServerTime());
				SaveDataManager.GetInstance().PlayerParams.lockDungeonInputFailStartDay = now.Day;
			}
			++failCount;
			SaveDataManager.GetInstance().PlayerParams.lockDungeonInputFailCount = failCount;
		}
		else
		{
			string error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_008");
			RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true when the clipboard, normalized the same way, holds exactly this spell. In that
	/// case it empties both the clipboard and the form field. Callers use the result to choose
	/// between two message keys.
	/// </summary>
	private bool UpdateClipboard(string spell)
	{
		string text = ClipboardPlugin.GetTextFromClipboard();
		text = Utility.AdjustLockDungeonSpellString(text);
		if (spell == text)
		{
			ClipboardPlugin.SetTextToClipboard(string.Empty);
			LockDungeonSpellFormView spellForm = RoomViewController.GetInstance().GetLockDungeonSpellFormView();
			if (spellForm != null)
			{
				spellForm.SetSpell(string.Empty);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes the present event name to TitleState only when one was prepared. It clears the name
	/// after the state change so that a later redemption does not reuse it.
	/// </summary>
	protected virtual void ChangeNextState()
	{
		if (!string.IsNullOrEmpty(playableEventNameForPresent))
		{
			TitleState.GetInstance().playableEventName = playableEventNameForPresent;
		}
		ChangeState(nextStateName);
		playableEventNameForPresent = null;
	}

	/// <summary>
	/// First stage of the OK button. Empty input returns silently without counting a failure. Codes
	/// that fail IsSpellCodeValid get a region-specific message, and spells found to be already
	/// used get the used message. Only spells that pass all of these go on to the master data
	/// refresh.
	/// </summary>
	protected virtual void OnOk(string spell)
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		// Clears a failure counter left from another day before any new failure can be counted.
		UpdateInputFailDate();

		spell = Utility.AdjustLockDungeonSpellString(spell);

		if (string.IsNullOrEmpty(spell))
		{
			return;
		}

		if (!Utility.IsSpellCodeValid(spell))
		{
			string errorMsg;
			if (RegionInfo.IsRegionJP)
			{
				errorMsg = LocalizedStringManager.GetInstance().getLocalizedString("LockDungeon_InputSpell_CodeError_REGION_JP");
			}
			else
			{
				errorMsg = LocalizedStringManager.GetInstance().getLocalizedString("LockDungeon_InputSpell_CodeError_REGION_OTHER");
			}
			RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(errorMsg, false);
			return;
		}

		bool alreadyUsed = false;
	
		// The used checks run in order: present item ids, then present dungeon ids, then the gift
		// spell check. Each runs only if the earlier ones found nothing.
		if (!alreadyUsed)
		{
			string presentItemSpellId = PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellId(spell);
			alreadyUsed = SaveDataManager.GetInstance().PlayerParams.checkDonePresentItemSpellId(presentItemSpellId);
		}
		if (!alreadyUsed)
		{
			string presentDungeonSpellId = PresentDungeonSpellMasterManager.GetInstance().GetPresentDungeonSpellId(spell);
			alreadyUsed = SaveDataManager.GetInstance().PlayerParams.checkDonePresentDungeonSpellId(presentDungeonSpellId);
		}
		if(!alreadyUsed)
		{
			// VerifyGiftSpell is consulted only for spells of valid lock-dungeon length, and a
			// result above zero counts as used; OnOk0 treats zero as unused.
			if (Utility.IsLockDungeonSpellLengthValid(spell))
			{
				alreadyUsed = (InAppPurchasePlugin.VerifyGiftSpell(RegionInfo.Region, spell) > 0);
			}
		}

		//使用済に場合
		if (alreadyUsed)
		{
			var error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_013");
			// When the clipboard held this spell, it is cleared and the alternate message key is
			// used.
			if (UpdateClipboard(spell))
			{
				error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_016");
			}
			RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
			return;
		}


		ConnectMasterLuaRequest(spell);
	}

	/// <summary>
	/// Disables the form while the app refreshes master data and runs the version, privilege,
	/// maintenance and contents checks, so OK and close cannot fire again meanwhile. The form is
	/// re-enabled on any result. Complete continues to OnOk0, ReturnToTitle reloads the scene, and
	/// any other result leaves the user on the form.
	/// </summary>
	private void ConnectMasterLuaRequest(string spell)
	{
		SetSpellFormEnabled(false);

		App.GetInstance().UpdateAppContentsRequest(
			(result) =>
			{
				SetSpellFormEnabled(true);

				if (result == App.eResult.Complete)
				{
					OnOk0(spell);
				}
				else if (result == App.eResult.ReturnToTitle)
				{
					App.GetInstance().ReloadScene();
					return;
				}
			},
			false,
			new App.eRequest[] { App.eRequest.UpdateMaster, App.eRequest.VersionCheck ,App.eRequest.PrivilegedCheck ,App.eRequest.MaintenanceCheck ,App.eRequest.UpdateContentsCheck});
	}

	/// <summary>
	/// Second stage after the refresh: it tries present spells, then decrypts the spell, parses it
	/// as LockDungeonData and redeems it. Undecodable input (wrong length, empty decrypt, parse
	/// error, non-zero status) counts a failure through HasInputFailCount and shows an error only
	/// while input is not locked. Later checks (missing master data, disabled dungeon, used spell,
	/// history cap) show their own messages without counting a failure.
	/// </summary>
	protected virtual void OnOk0(string spell)
	{
		// A true result means a present spell was granted or its error was already shown.
		if (CheckPresentSpell(spell))
		{
			return;
		}

		// Only 24-character spells go on to decryption; any other length takes the
		// undecodable-input path.
		if (spell.Length != 24)
		{
			//マスタチェック通過前に出しても良いけど、パラメータの並びを変えたくないので、ここで
			bool isInputLocked = HasInputFailCount();
			if (!isInputLocked)
			{
				string error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003");
				if (UpdateClipboard(spell))
				{
					error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_017");
				}
				RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
			}
			return;
		}

		if (!string.IsNullOrEmpty(spell))
		{
			string decodedSpell = InAppPurchasePlugin.DecryptoGiftSpell(RegionInfo.Region, spell);
			if (!string.IsNullOrEmpty(decodedSpell))
			{
				LockDungeonData dungeon = null;

				try
				{
					// Double quotes in the decrypted text are swapped for single quotes before
					// LitJson parses it. Any parse exception takes the same failure path as other
					// undecodable input.
					decodedSpell = decodedSpell.Replace("\"", "'");
					dungeon = JsonMapper.ToObject<LockDungeonData>(decodedSpell);
				}
				catch (Exception)
				{
					//マスタチェック通過前に出しても良いけど、パラメータの並びを変えたくないので、ここで
					bool isInputLocked = HasInputFailCount();
					if (!isInputLocked)
					{
						string error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003");
						if (UpdateClipboard(spell))
						{
							error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_017");
						}
						RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
					}
					return;
				}

				if (dungeon != null)
				{
					// A status other than zero falls to the undecodable-input branch below.
					if (dungeon.status == 0)
					{
						// The id from the spell is converted before the master lookup. If there is
						// no entry, the message is shown with the second AddErrorAlert argument
						// set to true.
						string dungeonId = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(dungeon.dungeonID);
						DungeonsMasterData dungeonInfo = DungeonsMasterManager.GetInstance().GetMasterData(dungeonId);
						if (dungeonInfo != null)
						{
							// Formatted with the rarity tag and dungeon name; each failing branch
							// below overwrites it with its own key.
							string error = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_001"), "iRarity" + dungeonInfo.rare, dungeonInfo.name);
							if (dungeon.IsEnableDungeonData(dungeonInfo.rare, dungeonInfo.dungeonExpireDate))
							{
								// A result of zero means the spell is not yet consumed; any other
								// value leads to the used-spell messages.
								if (InAppPurchasePlugin.VerifyGiftSpell(RegionInfo.Region, spell) == 0)
								{
									// addCount comes from the history manager for this dungeon id
									// and derived number, and redemption proceeds only while it is
									// below 99.
									int folkCraftNo = LockDungeonData.CalcFolkCraftNo(dungeon.dungeonID, dungeon.folkCraftKey);
									int addCount = LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(dungeon.dungeonID, folkCraftNo);
									if (addCount < 99)
									{
										// The spell is consumed before the history is added and
										// saved, and the event sequence values are set after that.
										// For example, with addCount 5, lockDungeonTotal becomes 6
										// and lockDungeonCastNum is 1.
										InAppPurchasePlugin.ConsumeGiftSpell(RegionInfo.Region, spell);

										LockDungeonHistoryMasterManager.GetInstance().AddHistory(dungeon.createDate, dungeon.folkCraftKey, dungeon.dungeonID, dungeon.level);
										PlayerParamsManager.GetInstance().Save();

										EventSequenceFunctions.GetInstance().FormatSpell(spell);
										EventSequenceFunctions.GetInstance().lockDungeonName = DungeonsMasterManager.GetInstance().ConvertDungeonNameWithRegion(dungeonId, dungeonInfo, dungeon.folkCraftKey);
										EventSequenceFunctions.GetInstance().lockDungeonRare = dungeonInfo.rare;
										EventSequenceFunctions.GetInstance().lockDungeonCastNum = 1;
										EventSequenceFunctions.GetInstance().lockDungeonTotal = addCount + 1;
										EventSequenceFunctions.GetInstance().isLockDungeonCastAll = false;
										// Clears the clipboard and form if they still hold this
										// spell; the returned flag is not needed on success.
										UpdateClipboard(spell);

										// The Lua parameters are prepared before ChangeNextState
										// leaves this state.
										ReadyLuaForDungeonSpell(spell);
										ChangeNextState();
									}
									else
									{
										error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_025");
										RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
									}
								}
								else
								{
									error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_013");
									if (UpdateClipboard(spell))
									{
										error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_016");
									}
									RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
								}
							}
							else
							{
								// Dungeon data rejected by IsEnableDungeonData uses the same
								// message pair as an expired present spell in CheckPresentSpell.
								error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_002");
								if (UpdateClipboard(spell))
								{
									error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_015");
								}
								RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
							}
						}
						else
						{
							RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_022"), true);
						}
					}
					else
					{
						//マスタチェック通過前に出しても良いけど、パラメータの並びを変えたくないので、ここで
						bool isInputLocked = HasInputFailCount();
						if (!isInputLocked)
						{
							string error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003");
							if (UpdateClipboard(spell))
							{
								error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_017");
							}
							RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
						}
					}
				}
				else
				{
					//マスタチェック通過前に出しても良いけど、パラメータの並びを変えたくないので、ここで
					bool isInputLocked = HasInputFailCount();
					if (!isInputLocked)
					{
						string error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003");
						if (UpdateClipboard(spell))
						{
							error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_017");
						}
						RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
					}
				}
			}
			else
			{
				//マスタチェック通過前に出しても良いけど、パラメータの並びを変えたくないので、ここで
				bool isInputLocked = HasInputFailCount();
				if (!isInputLocked)
				{
					string error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003");
					if (UpdateClipboard(spell))
					{
						error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_017");
					}
					RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
				}
			}
		}
		else
		{
			//マスタチェック通過前に出しても良いけど、パラメータの並びを変えたくないので、ここで
			bool isInputLocked = HasInputFailCount();
			if (!isInputLocked)
			{
				string error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_003");
				if (UpdateClipboard(spell))
				{
					error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_017");
				}
				RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
			}
		}
	}

	/// <summary>
	/// Returns true when the spell matched a present item or present dungeon id and was handled,
	/// either granted or answered with an error; false lets OnOk0 go on to dungeon decoding. A
	/// valid item grant returns before the dungeon id is checked. If both ids exist and neither is
	/// valid, the dungeon result replaces the item flags, and done takes priority over expired.
	/// </summary>
	protected virtual bool CheckPresentSpell(string spell)
	{
		string error;
		bool isAlreadyDone = false;
		bool isExpired = false;

		//PresentItem
		string presentItemSpellId = PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellId(spell);
		if (!string.IsNullOrEmpty(presentItemSpellId))
		{
			PresentItemSpellMasterManager.eCheckResult ret = PresentItemSpellMasterManager.GetInstance().CheckPresentItemSpell(presentItemSpellId);
			if (ret == PresentItemSpellMasterManager.eCheckResult.VALID)
			{
				PresentItemSpellResult presentItemSpellResult = null;
				presentItemSpellResult = PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellResult(presentItemSpellId);
				
				//アイテムプレゼントが有効　
				App.GetInstance().PresentItem(presentItemSpellResult.bonus.itemId, presentItemSpellResult.bonus.itemNum, SaveData.UserItem.eLogFrom.Spl.ToString());
				// Right after the grant, the spell id is recorded as done and the save data is
				// written.
				SaveDataManager.GetInstance().PlayerParams.updateDonePresentItemSpellIds(presentItemSpellId);
				SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
				UpdateClipboard(spell);

				// With an event id, the grant plays as a Lua event in the next state. Without one,
				// the form shows the received item, with the count included only when it is more
				// than one.
				if (!string.IsNullOrEmpty(presentItemSpellResult.eventId))
				{
					ReadyLuaForItemPresentSpell(spell, presentItemSpellResult);
					ChangeNextState();			
				}
				else
				{
					string itemName = EventSequenceFunctions.GetInstance().ExcuteGetItemName(presentItemSpellResult.bonus.itemId);

					if (presentItemSpellResult.bonus.itemNum > 1)
					{
						error = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_PresentSpell_GetItemMulti"), itemName, presentItemSpellResult.bonus.itemNum);
					}
					else
					{
						error = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_PresentSpell_GetItem"), itemName);
					}
					// AddErrorAlert also carries this success message.
					RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
				}

				return true;
			}
			else if (ret == PresentItemSpellMasterManager.eCheckResult.DONE)
			{
				isAlreadyDone = true;
			}
			else if ( ret == PresentItemSpellMasterManager.eCheckResult.EXPIRED)
			{
				isExpired = true;
			}
		}

		//PresentDungeon
		string presentDungeonSpellId = PresentDungeonSpellMasterManager.GetInstance().GetPresentDungeonSpellId(spell);
		if (!string.IsNullOrEmpty(presentDungeonSpellId))
		{
			PresentDungeonSpellMasterManager.eCheckResult ret = PresentDungeonSpellMasterManager.GetInstance().CheckPresentDungeonSpell(presentDungeonSpellId);
			if (ret == PresentDungeonSpellMasterManager.eCheckResult.VALID)
			{
				PresentDungeonSpellResult presentDungeonSpellResult = null;
				presentDungeonSpellResult = PresentDungeonSpellMasterManager.GetInstance().GetPresentDungeonSpellResult(presentDungeonSpellId);

				//ダンジョンプレゼントが有効
				DungeonsMasterData dungeonInfo = DungeonsMasterManager.GetInstance().GetMasterData(presentDungeonSpellResult.bonus.dungeonId);
				// Without master data for the bonus dungeon, nothing is granted or recorded, yet
				// the spell still counts as handled.
				if (dungeonInfo != null)
				{
					SaveDataManager.GetInstance().PlayerParams.updateDonePresentDungeonSpellIds(presentDungeonSpellId);
					// History is added with a create date of 0 and the bonus craft, id and level.
					LockDungeonHistoryMasterManager.GetInstance().AddHistory(0, presentDungeonSpellResult.bonus.craft, presentDungeonSpellResult.bonus.id, presentDungeonSpellResult.bonus.level);
					SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
					UpdateClipboard(spell);

					if (!string.IsNullOrEmpty(presentDungeonSpellResult.eventId))
					{
						ReadyLuaForDungeonPresentSpell(spell, presentDungeonSpellResult);
						ChangeNextState();
					}
					else
					{
						error = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_001"), "iRarity" + dungeonInfo.rare, dungeonInfo.GetLocalizedName(false));
						RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
					}
				}
				else
				{
					RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_022"), true);
				}

				return true;
			}
			// Any result other than VALID lands here, and these assignments replace flags set by
			// the item check.
			isAlreadyDone = (ret == PresentDungeonSpellMasterManager.eCheckResult.DONE);
			isExpired = (ret == PresentDungeonSpellMasterManager.eCheckResult.EXPIRED);
		}

		if (isAlreadyDone)
		{
			if (UpdateClipboard(spell))
			{
				error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_016");
			}
			else
			{
				error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_013");
			}
			RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
			return true;
		}

		if (isExpired)
		{
			if (UpdateClipboard(spell))
			{
				error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_015");
			}
			else
			{
				error = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_002");
			}
			RoomViewController.GetInstance().GetLockDungeonSpellFormView().AddErrorAlert(error, false);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Stores the event name for ChangeNextState and lets the item master manager write the Lua
	/// parameters for this result.
	/// </summary>
	protected virtual void ReadyLuaForItemPresentSpell(string spell, PresentItemSpellResult result)
	{
		playableEventNameForPresent = result.eventId;
		EventSequenceFunctions.GetInstance().lockDungeonSpell = spell;
		PresentItemSpellMasterManager.GetInstance().SetParameterForLua(result);
	}

	protected virtual void ReadyLuaForDungeonPresentSpell(string spell, PresentDungeonSpellResult result)
	{
		playableEventNameForPresent = result.eventId;
		EventSequenceFunctions.GetInstance().lockDungeonSpell = spell;
		PresentDungeonSpellMasterManager.GetInstance().SetParameterForLua(result);
	}

	/// <summary>
	/// Clears any present event name and runs a Lua chunk that creates a new SpellParam table with
	/// both present flags false, passed through the converter before doString.
	/// </summary>
	protected virtual void ReadyLuaForDungeonSpell(string spell)
	{
		playableEventNameForPresent = null;
		EventSequenceFunctions.GetInstance().lockDungeonSpell = spell;

		string lua = "SpellParam = {}\n";
		lua += "SpellParam.isItemPresentSpell = false\n";
		lua += "SpellParam.isDungeonPresentSpell = false\n";
		MelteRen.GetInstance().luaContext.doString(QUABERENLuaManager.CSharpToLuaStringConverter(lua));
	}

	/// <summary>
	/// isTapButton is false for the escape key, so the tap cursor moves to the cancel button only
	/// for real taps. The button position is first converted into the background UI camera's local
	/// space.
	/// </summary>
	protected virtual void OnClose(bool isTapButton)
	{
		if (isTapButton && RoomViewController.GetInstance().GetLockDungeonSpellFormView() != null)
		{
			var p = RoomViewController.GetInstance().uiCamera[(int)RoomViewController.eUI.BACKGROUND].transform.InverseTransformPoint(RoomViewController.GetInstance().GetLockDungeonSpellFormView().cancelButtonPosition);
			RoomViewController.GetInstance().tapCursor.SetPosition(p.x, p.y);
		}
		DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
		ChangeState(returnStateName);
	}

	/// <summary>
	/// The base state does nothing for the all-cast button; EvStateEnter wires this callback so
	/// overriding states can act on it.
	/// </summary>
	protected virtual void OnOkAll(string spell)
	{
	}
	
	/// <summary>
	/// Toggles the input field and the OK and close callbacks around the master request; the OK-all
	/// callback is left as it is.
	/// </summary>
	void SetSpellFormEnabled(bool flag)
	{
		LockDungeonSpellFormView spellView = RoomViewController.GetInstance().GetLockDungeonSpellFormView();
		if (spellView != null)
		{
			if (flag == true)
			{
				spellView.field.enabled = true;
				spellView.onPressOkButtonCallback = OnOk;
				spellView.onPressCloseButtonCallback = OnClose;
			}
			else
			{
				spellView.field.enabled = false;
				spellView.onPressOkButtonCallback = null;
				spellView.onPressCloseButtonCallback = null;
			}
		}
	}

	/// <summary>
	/// Refreshes the form only when a spell is pending in parsedLockDungeonSpellFrom; otherwise the
	/// field keeps its current text.
	/// </summary>
	public void EvOnApplicationResume(EventContext context)
	{
		if (!string.IsNullOrEmpty(App.GetInstance().parsedLockDungeonSpellFrom))
		{
			SetupSpellForm();
		}
	}

	/// <summary> ESC入力時 </summary>
	public virtual void EvPressEscapeKey()
	{
		// Escape is ignored while a common dialog is open, so it does not close the form
		// underneath.
		if (DialogController.GetInstance().IsCommonWindowOpen() == true)
		{
			Debug.LogWarning( "BaseInputSpellState EvPressEscapeKey IsCommonWindowOpen" );
			return;
		}

		OnClose( false );
	}
}

/// <summary>
/// Shows the invite menu for targetObject. Teardown happens only in ReturnPreviousState, since
/// EvStateExit does nothing.
/// </summary>
public class BaseInviteState : StateMachine
{
	protected string returnStateName;
	protected GameObject targetObject;

	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().AddInviteMenu(targetObject);
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;
		
		RoomViewController.GetInstance().GetInviteMenuView().onPressCloseButtonCallback = OnClose;
	}
	
	protected override void EvStateExit()
	{
	}

	/// <summary>
	/// Removes the menu, restores Lua touch events and plays the close sound at once, but delays
	/// the state change by one Time.deltaTime through QUABERENActionDelay.
	/// </summary>
	private void ReturnPreviousState()
	{
		RoomViewController.GetInstance().GetInviteMenuView().onPressCloseButtonCallback = null;
		RoomViewController.GetInstance().DestroyInviteMenu();
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;
		DRAudioManager.GetInstance().PlaySE("system_button_negative", null);

		QUABERENActionDelay.Action(Time.deltaTime).Play(() =>
		                                           {
			ChangeState(returnStateName);
		});
	}
	
	protected virtual void OnClose()
	{
		ReturnPreviousState();
	}

	/// <summary> ESC入力時 </summary>
	public void EvPressEscapeKey()
	{
		// Escape is ignored while a dialog, the connection loop text or a web view is showing.
		if ( DialogController.GetInstance().IsCommonWindowOpen() || SystemUIController.GetInstance().IsShowConnectionLoopText() || RoomViewController.GetInstance().IsShowWebView() )
		{
			Debug.LogWarning( "BaseInviteState EvPressEscapeKey IsCommonWindowOpen" );
			return;
		}
		ReturnPreviousState();
	}
}

/// <summary>
/// Opens the announcement web view on entry and returns to returnStateName when it closes or fails.
/// </summary>
public class BaseNewsState : StateMachine
{
	protected string returnStateName;
	protected GameObject targetObject;
	
	protected override void EvStateEnter()
	{
		OpenNews();
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;
	}
	
	protected override void EvStateExit()
	{
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;
	}
	
	public virtual void ReturnPreviousState()
	{
		ChangeState(returnStateName);
	}

	/// <summary>
	/// The callback key GoTwitter opens the URL and leaves the web view up. Any other key hides the
	/// view and closes as a success, which marks the news as read.
	/// </summary>
	protected void OpenNews()
	{
		SystemUIController.GetInstance().ShowAnnouncement(
			(key) => {
				if (key.Equals("GoTwitter"))
				{
					GoTwitter();
				}
				else
				{
					SystemUIController.GetInstance().HideWebView();
					CloseNews(true);
				}
			},
			null,
			(failEvent) => {
				SystemUIController.GetInstance().HideWebView();

				if (failEvent != null)
				{
					Debug.Log("BaseNewsState failEvent errorCode:" + failEvent.errorCode
						+ " errorDomain:" + failEvent.errorDomain
						+ " errorMessage:" + failEvent.errorMessage);
				}
				else
				{
					Debug.Log("BaseNewsState failEvent = null");
				}

				// A non-null event with a code other than -999 shows a connection error and closes
				// without marking the news read. A null event or code -999 retries after 0.5
				// seconds, once per such failure.
				if (failEvent != null && failEvent.errorCode != -999)
				{
					// サーバーエラー(ステータスコード)の場合
					string text = string.Format("code:{0}", failEvent.errorCode.ToString());
					SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
						SystemUIController.GetInstance().HideWarningWindow();
						CloseNews(false);
					}, text);
				}
				else
				{
					Debug.LogErrorForSmartBeat("BaseNewsState OpenNews errorCode = -999");
					StartCoroutine(RetryOpenNews());
				}
			}
		);
	}

	IEnumerator RetryOpenNews()
	{
		// WebView内での通信の次行われる通信で重複した場合にwebView再制御の再試行時間
		float delay = 0.5f;
		yield return new WaitForSeconds(delay);
		OpenNews();
	}

	/// <summary>
	/// Only a successful close clears the new-announcement flag and the news button mark; both
	/// paths return to the previous state.
	/// </summary>
	protected void CloseNews(bool isSuccess)
	{
		if (isSuccess)
		{
			//お知らせを見たので、確認済にする
			PlayerParamsManager.GetInstance().SetAnnouncementNew( false );
			RoomViewController.GetInstance().SetNewsButtonUnchecked( false );
		}
		ReturnPreviousState();
	}

	protected void GoTwitter()
	{
		string url = LocalizedStringManager.GetInstance().getLocalizedString("WebView_Title_TwitterURL",false);
		Application.OpenURL(url);
	}

	/// <summary> ESC入力時 </summary>
	public void EvPressEscapeKey()
	{
		// Escape closes only when the web view is up and no warning window covers it, and it marks
		// the news read like a normal close.
		if ( SystemUIController.GetInstance().IsShowWarningWindow() == false && SystemUIController.GetInstance().IsShowWebView() == true )
		{
			SystemUIController.GetInstance().HideWebView();

			//お知らせを見たので、確認済にする
			PlayerParamsManager.GetInstance().SetAnnouncementNew( false );
			RoomViewController.GetInstance().SetNewsButtonUnchecked( false );
			ReturnPreviousState();
		}
	}
}
