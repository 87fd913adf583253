/*
 * Initialises a new dungeon run before the first floor loads. AddViews builds the UI, map, player
 * and effect views. SetupPlayer then fills the GamePlayer, which GameState has already created,
 * with the room's equipment, saved histories and carried spells. Both run synchronously, then
 * control moves to GameLoadMapState.
 */
using UnityEngine;

/// <summary>
/// ダンジョン開始時の初期化：ダンジョンのビューを作り、プレイヤーの装備・ステータス・スキル・持ち込み呪文・履歴を用意してフロアの読み込みへ
/// </summary>
public class GameInitState : StateMachine
{
	protected override void EvStateEnter()
	{
		AddViews();
		SetupPlayer();

		// The views must exist before SetupPlayer, because SetupPlayer changes the player view's
		// equipment and fills the inventory view.
		ChangeState("GameLoadMapState");
	}

	/// <summary>ダンジョンのビューを追加する</summary>
	private void AddViews()
	{
		GameViewController viewController = GameViewController.GetInstance();
		viewController.SetActiveGameViewCamera(true);
		viewController.AddGameUIView();
		GameUIView gameUIView = viewController.GetGameUIView();
		gameUIView.AddUITop();
		gameUIView.AddUIBottom();
		gameUIView.AddDungeonGuideView();
		gameUIView.GetItemInventoryView().AddInventoryGuideView();
		gameUIView.AddPerfectBonusStarView();
		gameUIView.AddFloorPerfectClear();

		viewController.AddGameBGRoot();
		viewController.AddMapView();
		viewController.AddPlayer();
		viewController.AddDragLineView();
		viewController.AddEffectParentView();
		viewController.AddRangeDisplayView();
		// Every floor is the map view's 5x5 grid (MapView.InitBaseMapObject).
		viewController.GetRangeDisplayView().InitRangeDisplay(5, 5);
		viewController.AddDarknessFloorView();

		// プレイヤーのHPバーと一時アイテム表示
		PlayerView playerView = viewController.GetPlayerView();
		// The HP bar and temp item views come from the UI view and are attached to the player
		// view, so both AddGameUIView and AddPlayer must have run before this.
		playerView.SetHPBarView(gameUIView.AddPlayerHPBar());
		playerView.SetTempItemView(gameUIView.AddPlayerTempItem());
	}

	/// <summary>部屋で整えた装備と持ち込み呪文、保存してある履歴をプレイヤーに反映する</summary>
	private void SetupPlayer()
	{
		GameState gameState = GameState.GetInstance();
		GamePlayer player = gameState.GetPlayer();
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;

		// 装備（見た目とステータス・スキル）
		player.UpdatePlayerEquipments(playerParams.weapon, playerParams.shield, playerParams.armor, playerParams.helmet);
		GameViewController.GetInstance().GetPlayerView().ChangePlayerEquipment(player.playerEquipments);
		// The status and skill lists are rebuilt after UpdatePlayerEquipments, so they are derived
		// from the equipment just set.
		player.status.UpdateEquippedStatus();
		player.status.UpdateEquippedSkillIDList();

		// 履歴（アイテム使用・ダンジョンの説明・討伐）
		player.SetUseItemHistoryDictionary(ItemHistorySaveDataManager.LoadHistory());
		player.SetGuideHistoryList(DungeonGuideHistorySaveDataManager.LoadHistory());
		player.SetBeatMonsterHistoryDictionary(BeatMonsterHistoryMasterManager.LoadHistory());

		// 持ち込み呪文（装備中のアイテム）を呪文欄へ
		ItemInventoryView itemInventoryView = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView();
		foreach (InventryItemData item in InventryItemManager.GetInstance().GetEquipedItems())
		{
			ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(item.id);
			// An equipped item with no master data is logged and skipped, so it gets neither
			// inventory info nor a slot in the view.
			if (itemMaster == null)
			{
				Debug.LogError("GameInitState SetupPlayer itemMaster is null. id:" + item.id);
				continue;
			}
			player.AddInventoryItemInfo(item.id, item.actualID, true, true);
			itemInventoryView.AddItemContent(item.id, item.actualID, itemMaster.icon, gameState.OnTouchContent);
		}
		// This is called after the loop, once every carried item is in the inventory. The view's
		// remaining turns are then set from the resulting unbreakable-item dictionary.
		player.AddUnbreakableItemInfoReferenceInventory();
		itemInventoryView.SetItemContentsRemainingTurn(player.GetUnbreakableItemInfoDictionary());
	}
}
