using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks whether to feed the adventurer. Yes spends the rice balls, draws the reward (gold, boxes
/// by the master's rates, a confirmed box at the bonus levels, bonus boxes), levels the adventurer
/// up and plays the dungeon scene, then the reward screen; when that screen restarts the detail,
/// the idle state takes input again. No goes back to the idle state.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailCheckRiceBallState : StateMachine
{
	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().GetHaraheriAdventurerDetailView().ShowAlert(OnYes, OnNo);
	}

	protected override void EvStateExit()
	{
	}

	private void OnNo()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		ChangeState("RoomMainMenuHaraheriAdventurerDetailIdleState");
	}

	private void OnYes()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		string haraheriAdventurerId = RoomState.GetInstance().GetHaraheriAdventurerId();
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;
		HaraheriAdventurerMasterData masterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(haraheriAdventurerId);
		int level = playerParams.getHaraheriAdventurerLevel(haraheriAdventurerId);
		int costOnigiri = masterData.GetDropInfoForLevel(level).costOnigiri;
		// 初回割引中は詳細画面の表示どおり1個で、割引はこれで使い切る
		if (playerParams.haraheriInitialDiscountFlags.ContainsKey(haraheriAdventurerId) && playerParams.haraheriInitialDiscountFlags[haraheriAdventurerId])
		{
			costOnigiri = 1;
			playerParams.haraheriInitialDiscountFlags[haraheriAdventurerId] = false;
		}

		// The item log names this adventurer as the source (UserItem.FormatLogInfo).
		PlayerParamsManager.GetInstance().haraheriId = haraheriAdventurerId;
		RoomViewController.GetInstance().UseOnigiriThenUpdateStatusView(costOnigiri);
		RoomMainMenuHaraheriAdventurerDetailState parent = GetParentStateMachine() as RoomMainMenuHaraheriAdventurerDetailState;
		parent.usedOnigiriCount = costOnigiri;

		HaraheriAdventurerDetailView.HADV_Reward reward = CreateReward(haraheriAdventurerId, masterData, level);
		int goldPrev = playerParams.gp;
		PlayerParamsManager.GetInstance().updateGp(reward.gold, SaveData.UserItem.eLogFrom.Hrh.ToString());
		foreach (HaraheriAdventurerDetailView.HADV_RewardItem item in reward.items)
		{
			PlayerParamsManager.GetInstance().AddUserItem(item.itemID, item.actualID, "0", SaveData.UserItem.eLogFrom.Hrh.ToString());
		}
		foreach (HaraheriAdventurerDetailView.HADV_RewardItem item in reward.omakeItems)
		{
			PlayerParamsManager.GetInstance().AddUserItem(item.itemID, item.actualID, "0", SaveData.UserItem.eLogFrom.Hrh.ToString());
		}
		playerParams.incrementHaraheriAdventurerLevel(haraheriAdventurerId);
		PlayerParamsManager.GetInstance().Save();
		Debug.Log("RoomMainMenuHaraheriAdventurerDetailCheckRiceBallState OnYes id:" + haraheriAdventurerId + " onigiri:" + costOnigiri + " gold:" + reward.gold + " dropNum:" + reward.dropNum + " omakeDropNum:" + reward.omakeDropNum);

		HaraheriAdventurerDetailView view = RoomViewController.GetInstance().GetHaraheriAdventurerDetailView();
		view.SetupDungeonEvent(goldPrev, reward, playerParams.gp);
		view.onRestartCallback = OnRestart;
		// One fight per rice ball eaten.
		CSharpEventManager.GetInstance().ReserveEvent(CSharpEvent.eCS_EVENT_TYPE.HARAHERI_ADVENTURER_DUNGEON, haraheriAdventurerId, costOnigiri);
		CSharpEventManager.GetInstance().m_eventCompleteCallback = OnDungeonComplete;
		CSharpEventManager.GetInstance().CheckThenStartEvent();
	}

	private void OnDungeonComplete()
	{
		CSharpEventManager.GetInstance().m_eventCompleteCallback = null;
		RoomViewController.GetInstance().RewardHaraheriAdventurerView();
	}

	private void OnRestart()
	{
		RoomViewController.GetInstance().GetHaraheriAdventurerDetailView().onRestartCallback = null;
		ChangeState("RoomMainMenuHaraheriAdventurerDetailIdleState");
	}

	/// <summary>
	/// Draws the reward for the level fed at: the gold, dropNum boxes (the first one the confirmed
	/// bonus when the level has one), and the bonus boxes. Treasure contents are opened to the item
	/// they hold.
	/// </summary>
	private HaraheriAdventurerDetailView.HADV_Reward CreateReward(string haraheriAdventurerId, HaraheriAdventurerMasterData masterData, int level)
	{
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;
		HaraheriAdventurerDropInfo dropInfo = masterData.GetDropInfoForLevel(level);
		HaraheriAdventurerDetailView.HADV_Reward reward = new HaraheriAdventurerDetailView.HADV_Reward();
		reward.gold = masterData.CalcGoldForLevel(level);
		reward.dropNum = masterData.CalcDropNumForLevel(level);

		List<HaraheriAdventurerDetailView.HADV_RewardItem> items = new List<HaraheriAdventurerDetailView.HADV_RewardItem>();
		int bonusCount = playerParams.haraheriConfirmedBonusCounts.ContainsKey(haraheriAdventurerId) ? playerParams.haraheriConfirmedBonusCounts[haraheriAdventurerId] : 0;
		HaraheriAdventurerConfirmedBonusResult bonus = masterData.CalculateConfirmedBonus(level, bonusCount);
		if (bonus != null && reward.dropNum > 0)
		{
			items.Add(CreateRewardItem(bonus.table[Random.Range(0, bonus.table.Length)], bonus.rarity));
			playerParams.haraheriConfirmedBonusCounts[haraheriAdventurerId] = bonusCount + 1;
		}
		while (items.Count < reward.dropNum)
		{
			int rarity = masterData.PickUpBoxRarity();
			string[] table = rarity == 3 ? dropInfo.rewardPlatinaItemIDs : rarity == 2 ? dropInfo.rewardGoldItemIDs : rarity == 1 ? dropInfo.rewardSilverItemIDs : dropInfo.rewardBronzeItemIDs;
			if (table == null || table.Length == 0)
			{
				// A rarity with no items in this level's table gives no box.
				reward.dropNum--;
				continue;
			}
			items.Add(CreateRewardItem(table[Random.Range(0, table.Length)], rarity));
		}
		reward.items = items.ToArray();

		List<HaraheriAdventurerDetailView.HADV_RewardItem> omakeItems = new List<HaraheriAdventurerDetailView.HADV_RewardItem>();
		if (masterData.omakeDropInfo != null && masterData.omakeDropInfo.dropItemList != null && masterData.omakeDropInfo.dropItemList.Count > 0)
		{
			int omakeDropNum = masterData.omakeDropInfo.GetDropNum();
			for (int i = 0; i < omakeDropNum; i++)
			{
				HaraheriAdventurerOmakeDropItem omake = masterData.omakeDropInfo.GetDropItem();
				omakeItems.Add(CreateRewardItem(omake.itemId, omake.rarity));
			}
		}
		reward.omakeItems = omakeItems.ToArray();
		reward.omakeDropNum = reward.omakeItems.Length;
		return reward;
	}

	private HaraheriAdventurerDetailView.HADV_RewardItem CreateRewardItem(string contentsID, int rarity)
	{
		HaraheriAdventurerDetailView.HADV_RewardItem item = new HaraheriAdventurerDetailView.HADV_RewardItem();
		item.itemID = TreasureContentsMasterManager.GetInstance().GetContentsID(contentsID);
		item.actualID = PlayerParamsManager.GetInstance().GetActualItemID(item.itemID);
		item.rarity = Mathf.Clamp(rarity, 0, HaraheriAdventurerDetailView.ARR_BOX_LABEL.Length - 1);
		item.boxLabel = HaraheriAdventurerDetailView.ARR_BOX_LABEL[item.rarity];
		item.value = 1;
		return item;
	}
}
