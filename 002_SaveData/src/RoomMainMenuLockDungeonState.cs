/*
 * Shows the list of lock dungeons that can be opened, over the room main menu. Entry first drops
 * saved lock-dungeon entries whose expiry has passed, then hides the main menu, adds the
 * lock-dungeon view and starts the nested list sub-state. The flag _isReturnMainMenuIdleState
 * records how the state is left. Exit always destroys the view, and shows the main menu again only
 * when leaving for the idle menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SaveData;
using System.Globalization;


/// <summary>
/// 開けられるロック付きダンジョン一覧画面状態.
/// </summary>
public class RoomMainMenuLockDungeonState : StateMachine
{
	private string _selectedEventID;
	private LockDungeonItemData _selectedItemData;
	private SelectedLockDungeonInfo _selectedLockDungeonInfo;
	/// <summary>
	/// Read only in EvStateExit. ReturnPreviousState sets it true and ChangePlayableEventState sets
	/// it false, so the main menu is reshown on exit only if the last of these calls was
	/// ReturnPreviousState.
	/// </summary>
	private bool _isReturnMainMenuIdleState;


	public string selectedEventID
	{
		get{ return _selectedEventID;}
		set{_selectedEventID = value;}
	}

	public LockDungeonItemData selectedItemData
	{
		get{ return _selectedItemData;}
		set{_selectedItemData = value;}
	}

	public SelectedLockDungeonInfo selectedLockDungeonInfo
	{
		get{ return _selectedLockDungeonInfo;}
		set{_selectedLockDungeonInfo = value;}
	}


	protected override void EvStateEnter()
	{
		// 更新して日付が過ぎた場合は削除する
		UpdateExpirationDateSaveData();

		RoomViewController.GetInstance().SetActiveMainMenu (false);
		RoomViewController.GetInstance().AddLockDungeonView(true);
		RoomViewController.GetInstance().GetLockDungeonListView().NeedsToShowGuide = true;

		// ロック付きダンジョンのスクロールガイドが有効かどうか.
		if (!SaveDataManager.GetInstance().Flag.checkValAsBool("Enabled_Lock_Dungeon_Scroll_Guide"))
		{
			// 有効でない場合は、ダンジョンスペルの各ガイドを表示済みにする.
			SaveDataManager.GetInstance().PlayerParams.guide[DungeonSpellGuide.UseDungeonSpellKey] = 1;
			SaveDataManager.GetInstance().PlayerParams.guide[DungeonSpellGuide.SearchForDungeonSpellKey] = 1;
			SaveDataManager.GetInstance().PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell1Key] = 1;
			SaveDataManager.GetInstance().PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell2Key] = 1;
		}

		ChangeSubState("RoomMainMenuLockDungeonListState");
	}

	protected override void EvStateExit()
	{
		if (_isReturnMainMenuIdleState)
		{
			RoomViewController.GetInstance().SetActiveMainMenu (true);
		}
		RoomViewController.GetInstance().DestroyLockDungeonView();
	}

	// 発生するイベントを再生（鍵を開けに行く）.
	public void ChangePlayableEventState()
	{
		// The as-cast requires the parent to be a RoomMainMenuState; any other parent gives null,
		// and the ChangeState call then throws.
		_isReturnMainMenuIdleState = false;
		// RoomPlayPlayableEventState reads this name on entry and dispatches it to Lua.
		RoomState.GetInstance().playableEventName = "RoomEvent.RoomEventSub_LockDungeon_Input";
		RoomMainMenuState state = GetParentStateMachine() as RoomMainMenuState;
		state.ChangeState("RoomPlayPlayableEventState");
	}

	// ひとつ前の画面に戻る（キャンセルしたとき）
	public void ReturnPreviousState()
	{
		_isReturnMainMenuIdleState = true;
		MelteRen.GetInstance().luaContext.doString ("DispatchEvent('RoomEvent.RoomEvent_901')");
		ChangeState("RoomMainMenuIdleState");
	}

	/// <summary>
	/// サーバー時刻と、保存している（セーブデータに保存している開けられるロック付きダンジョンリストのパラメータ）期限日時とを比較し、期限日時が現在時刻より昔の日時のデータは削除する.
	/// </summary>
	public void UpdateExpirationDateSaveData()
	{
		// Entries are '|'-separated strings, and RemoveEmptyEntries drops empty fields, so index 7
		// is the eighth non-empty field. Entries with seven or fewer fields are never removed.
		// Walking from the last index down keeps a removal at i from shifting the entries not yet
		// visited. Example: an expiry of 1000 with a server time of 1000 removes the entry,
		// because the test is >=.
		List<string> list = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;
		for(int i = list.Count-1; i >= 0; --i)
		{
			string data = list[i];
			string[] splitData = data.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (splitData.Length > 7)
			{
				var exp = double.Parse(splitData[7]);
				double currentTime = double.Parse(PlayerParamsManager.GetInstance().GetServerTime().ToString(), System.Globalization.CultureInfo.InvariantCulture);
				if (currentTime >= exp)
				{
					SaveDataManager.GetInstance().PlayerParams.removeLockDungeon(i);
				}
			}
		}
	}
}
