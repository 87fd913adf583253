/*
 * Adds three things to GameState: a save on application pause, a forced close of the item
 * description UI, and debug-menu accessors that read or write debug flags, warp the player between
 * floors, or swap equipment. The floor warps store their target in forceMoveToFloorNo, which
 * GetForceMoveToFloorNo reports. They then set the player's floor or special floor and fire the
 * EvDebugFloorClear event. The player-status flags tolerate a missing player, while the floor and
 * equipment methods dereference player directly.
 */
using UnityEngine;

public partial class GameState : StateMachine
{
	public enum eAttackResult
	{
		Hit,
		Miss,
		Critical,
		Guard,
		HitWall,
		OutOfRange,
	}

	public enum eChallengeMissionResult
	{
		ChallengeIn,
		Success,
		Failure,
	}

	private enum eSpaceOutCoffinTile
	{
		Normal,
		Gold,
		Treasure,
		Item,
		Trap,
		Max,
	}

	public enum eTargetType
	{
		All,
		Monster,
		Obstacle,
	}

	private void GameApplicationPauseCallback(bool pauseStatus)
	{
		// Only the pausing transition is handled; resuming does nothing here.
		if (pauseStatus)
		{
			var currentState	= GetActiveState();
			var stateName		= currentState.gameObject.name;
			// isSaveCheck starts true, so the save below runs only when all of these hold: the
			// active state is named GameDragLineState, its IsUseItem returns false, no skill is
			// active, and isCheckPurchaseContents is false. Every other active state skips the
			// save.
			bool isSaveCheck	= true;
			if (stateName == "GameDragLineState")
			{
				var gameDragState = currentState as GameDragLineState;
				isSaveCheck = gameDragState.IsUseItem();
			}
			// アイテム使用中・スキル使用中・課金中は更新しない
			if (!isSaveCheck && !GameSkillFunctions.GetInstance().IsActiveSkill() && !isCheckPurchaseContents)
			{
				UpdateDungeonSaveLuaText(false, false, false);
			}
		}
	}

	/// <summary>アイテム説明ダイアログ、インベントリのオーバーレイ、アイテム範囲表示を強制的に消す。</summary>
	public void ForceHideItemDialog()
	{
		DialogController.GetInstance().HideCommonWindow();
		_isShowItemDescription = false;

		currrentSelectItemView = null;
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();

		HideItemRange();
	}

	#region デバッグメニュー用

	public bool IsDebugTimeStop()
	{
		return isDebugTimeStop;
	}

	public void SetDebugIsTimeStop(bool isStop)
	{
		isDebugTimeStop = isStop;
	}

	public bool IsDebugForceSuccessSkill()
	{
		return isDebugForceSuccessSkill;
	}

	public void SetDebugForceSuccessSkill(bool isForceSuccess)
	{
		isDebugForceSuccessSkill = isForceSuccess;
	}

	public bool IsDebugInvinciblePlayer()
	{
		// A missing player or status reads as not invincible instead of throwing; the matching
		// setter silently ignores the call in the same case.
		if (player == null || player.status == null)
		{
			return false;
		}
		return player.status.isDebugInvincible;
	}

	public void SetDebugInvinciblePlayer(bool isInvincible)
	{
		if (player == null || player.status == null)
		{
			return;
		}
		player.status.isDebugInvincible = isInvincible;
	}

	public bool IsDebugStrongestPlayer()
	{
		if (player == null || player.status == null)
		{
			return false;
		}
		return player.status.isDebugStrongest;
	}

	public void SetDebugStrongestPlayer(bool isStrongest)
	{
		if (player == null || player.status == null)
		{
			return;
		}
		player.status.isDebugStrongest = isStrongest;
	}

	public void DebugFloorClear()
	{
		CallEvent(this.gameObject, "EvDebugFloorClear");
	}

	public void DebugDungeonClear()
	{
		CallEvent(this.gameObject, "EvDebugDungeonClear");
	}

	public string GetDebugCurrentMapName()
	{
		return currentMapName;
	}

	public void SetDebugCurrentMapName(string mapName)
	{
		currentMapName = mapName;
	}

	/// <summary>
	/// 現在いるフロアよりsubFloorNo階下のフロアへ移動させる
	/// ただし、移動先が入口フロアよりも上になる場合は移動しない
	/// </summary>
	/// <param name="subFloorNo">現在フロアより何フロア下へ移動させるか。0の場合は出口フロアへ移動する</param>
	public void DebugForceMoveToExitFloor(int subFloorNo = 0)
	{
		// The special-floor branch applies only when the floor type is Special and a special floor
		// ID is set; otherwise maxFloor and the normal floor are used.
		if (player.floorType==MapLoader.eFloorType.Special &&
			!string.IsNullOrEmpty(player.specialFloorID))
		{
			// 特殊フロア

			forceMoveToFloorNo = GetInstance().GetCurrentFloorMax() - 1 - subFloorNo;
			// The stored value is one below the destination. With GetCurrentFloorMax 10 and
			// subFloorNo 0 it is 9. Nothing happens when the special floor is already 10, or when
			// subFloorNo is 9 or more and pushes the value below 1.
			if (player.specialFloor != forceMoveToFloorNo + 1 && forceMoveToFloorNo >= 1)
			{
				player.SetSpecialFloor(forceMoveToFloorNo);
				CallEvent(this.gameObject, "EvDebugFloorClear");
			}
		}
		else
		{
			// 通常フロア

			forceMoveToFloorNo = GetInstance().maxFloor - 1 - subFloorNo;
			// Same rule on normal floors: maxFloor 10 and subFloorNo 2 give 7, applied with the
			// floor-clear event unless player.floor is already 8.
			if (player.floor != forceMoveToFloorNo + 1 && forceMoveToFloorNo >= 1)
			{
				player.SetFloor(forceMoveToFloorNo);
				CallEvent(this.gameObject, "EvDebugFloorClear");
			}
		}
	}

	/// <summary>
	/// 指定したフロアへ移動させる
	/// ただし、移動先が入口フロアよりも上になる場合は入口フロアへ、
	/// 移動先が出口フロアよりも下になる場合は出口フロアへ移動する
	/// </summary>
	public void DebugForceMoveToSelectFloor(int floorNo)
	{
		if (player.floorType == MapLoader.eFloorType.Special &&
			!string.IsNullOrEmpty(player.specialFloorID))
		{
			// 特殊フロア
			forceMoveToFloorNo = Mathf.Clamp(floorNo, 1, GetInstance().GetCurrentFloorMax()) - 1;
			// The request is clamped to 1..max and stored one lower, so with 10 floors a request
			// of 0 stores 0 and 15 stores 9. Unlike the exit-floor warp, the event always fires.
			player.SetSpecialFloor(forceMoveToFloorNo);
			CallEvent(this.gameObject, "EvDebugFloorClear");
		}
		else
		{
			// 通常フロア
			forceMoveToFloorNo = Mathf.Clamp(floorNo, 1, GetInstance().maxFloor) - 1;
			player.SetFloor(forceMoveToFloorNo);
			CallEvent(this.gameObject, "EvDebugFloorClear");
		}
	}

	public void DebugForceMoveToCurrentFloor()
	{
		if (player.floorType == MapLoader.eFloorType.Special &&
			!string.IsNullOrEmpty(player.specialFloorID))
		{
			// Passing the current floor number re-enters the same floor through the clamping warp.
			DebugForceMoveToSelectFloor(player.specialFloor);
		}
		else
		{
			DebugForceMoveToSelectFloor(player.floor);
		}
	}

	/// <summary>
	///  DebugForceMoveToExitFloorやDebugForceMoveToSelectFloorで指定したフロア番号を取得する
	///  移動させていない状態では0
	/// </summary>
	public int GetForceMoveToFloorNo()
	{
		return forceMoveToFloorNo;
	}


	public string GetBattleLog()
	{
		return battleLog;
	}

	public void DebugChangePlayerEquipments(string wp, string sh, string ar, string hl)
	{
		// The model is updated first so the view is refreshed from the new playerEquipments.
		player.UpdatePlayerEquipments(wp, sh, ar, hl);

		PlayerEquipments playerEquipments = player.playerEquipments;
		GameViewController.GetInstance().GetPlayerView().ChangePlayerEquipment(playerEquipments);
	}
	#endregion

	#region ダンジョンイベントパラメータ取得API

	/// <summary>
	/// 一時操作可能なアイテムの使用可能残りターンを取得する。
	/// </summary>
	/// <param name="actualItemID">実アイテムID</param>
	/// <returns>残りターン。プレイヤーがいない場合は 0 を返す。</returns>
	public int GetTemporayItemTurn(string actualItemID)
	{
		if (player != null)
		{
			return player.GetUnbreakableItemTurn(actualItemID);
		}
		return 0;
	}
	#endregion


	private void OnDestroy()
	{
		// Clears the static instance reference so it no longer points at this destroyed object.
		instance = null;
	}
}
