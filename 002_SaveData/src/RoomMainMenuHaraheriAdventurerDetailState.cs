/*
 * Parent state for one haraheri adventurer's detail screen. On entry it applies any pending bonus
 * resets from master data to the saved player params, then starts the transition sub-state.
 * Sub-states leave through ReturnPreviousState. On exit it destroys the adventurer view and, if
 * EVENTDUNGEON is not among the selected menus, asks the main menu window to show a new icon on
 * that button.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomMainMenuHaraheriAdventurerDetailState : StateMachine
{
	/// <summary>
	/// Onigiri count shared with sub-states through the property below.
	/// </summary>
	private int _usedOnigiriCount;

	public int usedOnigiriCount
	{
		get
		{
			return _usedOnigiriCount;
		}
		set
		{
			_usedOnigiriCount = value;
		}
	}

	protected override void EvStateEnter()
	{
		// The reset runs before the transition sub-state starts, so every sub-state already sees
		// the updated discount flags and counts.
		ResetHaraheriBonus();
		ChangeSubState("RoomMainMenuHaraheriAdventurerDetailTransitionState");
	}

	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().DestroyHaraheriAdventurerView();
		// The new-icon request is skipped when the main menu window view no longer exists.
		if (!SaveDataManager.GetInstance().PlayerParams.menuSelected.Contains("EVENTDUNGEON") && RoomViewController.GetInstance().GetMainMenuWindowView() != null)
		{
			RoomViewController.GetInstance().GetMainMenuWindowView().ShowButtonNewIconRequest("EVENTDUNGEON");
		}
	}

	public void ReturnPreviousState()
	{
		// With no selected id the state goes to the adventurer list. Otherwise it clears the
		// selection, so a later visit does not reuse it, and goes to the room idle state.
		if (string.IsNullOrEmpty(RoomState.GetInstance().selectHaraheriAdventurerId))
		{
			ChangeState("RoomMainMenuHaraheriAdventurerListState");
		}
		else
		{
			RoomState.GetInstance().selectHaraheriAdventurerId = null;
			ChangeState("RoomIdleState");
		}
	}

	/// <summary>
	/// Walks the reset entries in master data for the current adventurer and applies each reset key
	/// at most once per adventurer, tracked in the saved haraheriBonusResetKeys. An entry can turn
	/// the initial discount flag back on, set the confirmed bonus count to 0, or both. Player
	/// params are saved only when at least one entry was applied. Example: entries A and B where A
	/// is already recorded means only B is applied, B is recorded, and one save follows.
	/// </summary>
	private void ResetHaraheriBonus()
	{
		bool flag = false;
		string haraheriAdventurerId = RoomState.GetInstance().GetHaraheriAdventurerId();
		Dictionary<string, List<HaraheriBonusResetInfo>> haraheriBonusResetInfos = DRMasterManager.GetInstance().GetMasterData().haraheriBonusResetInfos;
		if (haraheriBonusResetInfos != null && haraheriBonusResetInfos.ContainsKey(haraheriAdventurerId))
		{
			List<HaraheriBonusResetInfo> list = haraheriBonusResetInfos[haraheriAdventurerId];
			if (list != null && list.Count > 0)
			{
				foreach (HaraheriBonusResetInfo item in list)
				{
					// A key already recorded for this adventurer marks an entry applied on an
					// earlier visit, or earlier in this loop when two entries share a key, so it
					// is skipped.
					if (SaveDataManager.GetInstance().PlayerParams.haraheriBonusResetKeys.ContainsKey(haraheriAdventurerId) && SaveDataManager.GetInstance().PlayerParams.haraheriBonusResetKeys[haraheriAdventurerId].Contains(item.resetKey))
					{
						continue;
					}
					if (item.isReactivateInitialDiscount)
					{
						// Add when the key is absent and assign otherwise, because Dictionary.Add
						// throws on an existing key.
						if (!SaveDataManager.GetInstance().PlayerParams.haraheriInitialDiscountFlags.ContainsKey(haraheriAdventurerId))
						{
							SaveDataManager.GetInstance().PlayerParams.haraheriInitialDiscountFlags.Add(haraheriAdventurerId, true);
						}
						else
						{
							SaveDataManager.GetInstance().PlayerParams.haraheriInitialDiscountFlags[haraheriAdventurerId] = true;
						}
						Debug.Log("RoomMainMenuHaraheriAdventurerDetailState ResetHaraheriBonus ReactivateInitialDiscount id:" + haraheriAdventurerId);
					}
					if (item.isResetConfirmedBonusCount)
					{
						if (!SaveDataManager.GetInstance().PlayerParams.haraheriConfirmedBonusCounts.ContainsKey(haraheriAdventurerId))
						{
							SaveDataManager.GetInstance().PlayerParams.haraheriConfirmedBonusCounts.Add(haraheriAdventurerId, 0);
						}
						else
						{
							SaveDataManager.GetInstance().PlayerParams.haraheriConfirmedBonusCounts[haraheriAdventurerId] = 0;
						}
						Debug.Log("RoomMainMenuHaraheriAdventurerDetailState ResetHaraheriBonus ResetConfirmedBonusCount id:" + haraheriAdventurerId);
					}
					// The key list is created the first time any entry is applied for this
					// adventurer.
					if (!SaveDataManager.GetInstance().PlayerParams.haraheriBonusResetKeys.ContainsKey(haraheriAdventurerId))
					{
						SaveDataManager.GetInstance().PlayerParams.haraheriBonusResetKeys.Add(haraheriAdventurerId, new List<string>());
					}
					SaveDataManager.GetInstance().PlayerParams.haraheriBonusResetKeys[haraheriAdventurerId].Add(item.resetKey);
					Debug.Log("RoomMainMenuHaraheriAdventurerDetailState ResetHaraheriBonus haraheriBonusResetKeys add:" + item.resetKey + " id:" + haraheriAdventurerId);
					flag = true;
				}
			}
			if (flag)
			{
				PlayerParamsManager.GetInstance().Save();
			}
		}
	}
}
