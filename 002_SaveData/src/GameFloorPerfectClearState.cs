/*
 * Runs a floor's perfect-clear sequence. On entry it stops player animation and loop sounds and
 * grants the clear bonus, then plays the perfect-clear UI; if the challenge mission has failed, it
 * goes to game over instead. When the door finishes closing, bonus points from the remaining time
 * are added and a reward is drawn from the dungeon master's weighted list, which can become a
 * rarity-based equipment. A dialog then shows the reward, grants it and calls
 * FinishFloorPerfectClear, which fades out and loads the next floor. _rare, _itemID, _icon and
 * _gold carry the drawn reward from the draw to the dialog callbacks and grant methods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フロワークリアー完全クリー演出
/// </summary>
public class GameFloorPerfectClearState : GameFloorClearState
{
	/// <summary>
	/// Stays Bronze unless the drawn ID has a "Treasure_" suffix; it sets the equipment ID suffix,
	/// the shine sound and the dropped icon.
	/// </summary>
	private TileTreasureInfo.eRare	_rare;
	private int						_gold  = 0;
	/// <summary>
	/// Written only in the door-close draw and read later by the dialogs and
	/// AddRewardItem/AddRewardEquipment.
	/// </summary>
	private string					_itemID = string.Empty;
	private string					_icon   = string.Empty;

	public GameFloorPerfectClearState()
		: base()
	{
	}

	/// <summary>
	/// Entry enables the item backup flag, which EvStateExit clears again, so the flag is cleared
	/// on both the game over path and the normal path.
	/// </summary>
	protected override void EvStateEnter()
	{
        //アイテムエラー回避
        PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(true);

        UpdateGuerrillaFloorIDHistory();

        GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);
		GameViewController.GetInstance().GetPlayerView().RemoveAllPhaseChangeAnimation(false);

		DRAudioManager.GetInstance().StopAllMultipleLoopSE();

		// アイテム選択のキャンセル
		GameState.GetInstance().CancelUseInventoryItem();

		// フロワークリアボーナス
		GameState.GetInstance().GetPlayer().AddFloorClearBonus(true);

		// 完全クリボーナス
		if( GameState.GetInstance().GetPlayer().floorType == MapLoader.eFloorType.Normal )
		{
			// The perfect bonus count rises only on normal floors whose number is not in the
			// pitfall list; a null list counts as having no pitfall floors.
			int currentFloorNo = GameState.GetInstance().GetPlayer().floor;
			List<int> pitfallFloorIndexes = GameState.GetInstance().GetPlayer().GetPitfallFloorIndexes();
			if( pitfallFloorIndexes == null || !pitfallFloorIndexes.Contains( currentFloorNo ) )
			{
				GameState.GetInstance().GetPlayer().perfectBonusCount++;
			}
		}

		GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);
		GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Victory, null, false);

		// HPには影響がないがスペシャルゲージ最大はダメ
		GameState.GetInstance().ResetSpecialPower();
		// The star view may be missing, so it is stopped only when present.
		if( GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() != null )
		{
			// 必ず停止
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().SetEnabledStar( false );
		}

		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);

		// チャレンジミッション達成状態更新
		GameState.GetInstance().UpdateChallengeMissionResult();  // 達成報告は後で行います

		// This relies on UpdateChallengeMissionResult having just run; returning here skips the
		// fanfare and the perfect-clear playback.
		if( GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure )
		{
			// 失敗したらクリアせずに進行不能として次の階に情報が残ると問題が起きるので強制終了
			StartCoroutine( ChangeGameOverState() );  
			return;
		}

		// 現在の階のBGMを停止して、ファンファーレを再生する
		GameState.GetInstance().StopCurrentFloorBGM( false );
		DRAudioManager.GetInstance().StopLoopSE();
		string currentBGM = DRAudioManager.GetInstance().GetCurrentPlayBgmName();
		// The jingle is skipped when the result BGM is already playing.
		if( currentBGM != "bgm_result" )
		{
			DRAudioManager.GetInstance().PlaySE( "jingle_perfect_clear_bonus", null );
		}
        

		// When playback ends, the base class's OnFinishedFloorClear is called.
		GameViewController.GetInstance().GetGameUIView().PlayFloorPerfectClear(OnFinishedFloorClear);
	}

	protected override void EvStateExit()
	{
        PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(false);
	}

	/// <summary>
	/// 完全クリの演出および報酬取得演出終了
	/// </summary>
	public void FinishFloorPerfectClear()
	{
		// 報酬取得ダイアログは閉じる
		DialogController.GetInstance().HideAllSmallMessageWindow();

		// The order is fixed: reward windows close, the finish animation plays, a 0.5 second
		// overlay plays, and only then does LoadNextFloor start.
		GameViewController.GetInstance().GetGameUIView().PlayFloorPerfectClearFinish( 
			() =>
			{
				// "The End "演出
				float duration = 0.5f;
				GameState.GetInstance().PlayOverlayAnimation(0f, 0f, 0f, duration, 0f,
					() =>
					{
						// 演出終了したので次へ
						StartCoroutine(LoadNextFloor());
					}, "Show");
			});
	}

	/// <summary>
	/// フロワー完全クリの報酬装備獲得
	/// </summary>
	public void AddRewardEquipment()
	{
		// For example, _itemID "Weapon_X" with Gold rarity gives "Weapon_X-Gold".
		string equipmentID = string.Format("{0}-{1}", _itemID, _rare.ToString());

		// 装備が増えていれば取得したことになる
		GameState.GetInstance().GetPlayer().UpdateAcquisitionTreasureEquipment( equipmentID );
	}

	/// <summary>
	/// フロワー完全クリの報酬アイテム獲得
	/// </summary>
	public void AddRewardItem()
	{
		GameState.GetInstance().AddInventoryItem(_itemID, _icon);
		// This re-enables the inventory buttons that were disabled on entry.
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
	}

	// 扉が閉まった
	protected override void OnFinishCloseDoor()
	{
		DRAudioManager.GetInstance().PlaySE("dungeon_doorclose", null);

		GetCurrentDoorView().PlayAnimation(
			DoorView.eAnim.Close, 
			() =>
			{
				// ボーナスポイント加算
				GameState.GetInstance().GetPlayer().status.bonusPoint += CulculateBonusPoint();
				// 星の数は＋２倍増の値を元に報酬を判定する
				int starCount  = BonusPointMasterManager.GetInstance().CalculateStarCount(GameState.GetInstance().GetPlayer().status.bonusPoint);
			
				// 宝箱報酬を抽選
				string dungeonId  = PlayerParamsManager.GetInstance().dungeonID;
				int    dungeonLvl = GameState.GetInstance().dungeonLevel;
				DungeonsMasterData dungeonsMaster = DungeonsMasterManager.GetInstance().GetMasterData( dungeonId, true, dungeonLvl );
				string[] itemIDs = dungeonsMaster.perfectRewardItemIDs;
				int[]    itemRates  = dungeonsMaster.perfectRewardItemRates;
				int      itemNum    = dungeonsMaster.perfectRewardItemNum;
				if( 0 < itemNum )
				{
					// The draw walks from the last entry back to the first, and the first hit
					// wins. Each entry's chance in percent is its rate plus 2 per star. For
					// example, rates [100,30,5] with 3 stars test the last entry at 11, then the
					// middle one at 36, and entry 0 at 106 always hits. itemRates needs at least
					// itemNum entries.
					for( int count = itemNum-1; 0 <= count ; count-- )
					{
						int starValue = itemRates[ count ] + 2 * starCount;  // 星１つで確率が２％上がる
				        // Random.Range with int arguments excludes the maximum, so the roll is 1
				        // to 100.
				        int perRndNo  = Random.Range( 1, 100+1 );        // 内部抽選用の乱数
				        if( perRndNo <= starValue )
				        {
							_itemID = itemIDs[ count ];
							break;
						}
					}
					// If no entry hit, the first entry is used.
					if( string.IsNullOrEmpty( _itemID ) )
					{
						_itemID = itemIDs[ 0 ];  // 一応最後の結果を入れておく
					}
				}
				else
				{
					// A non-positive itemNum leaves no reward, and the "Gold_100" fallback below
					// takes over.
					_itemID = null;
				}

				GameState.GetInstance().HideUseItemDialog();
				
				if( string.IsNullOrEmpty( _itemID ) )
				{
					_itemID = "Gold_100";
					Debug.LogWarning("GameFloorPerfectClearState OnFinishCloseDoor _itemID is null.");
				}

				// 交換報酬の場合はここで報酬装備にする
				_itemID = TreasureContentsMasterManager.GetInstance().GetContentsID( _itemID, null );

				// 宝箱の抽選がされた場合の報酬（レアリティ）
				string checkString = "Treasure_";
				_rare = TileTreasureInfo.eRare.Bronze;
				if( _itemID.Contains( checkString ) )
				{
					// The suffix must match an eRare name exactly, such as "Treasure_Silver"
					// giving Silver, or Enum.Parse throws.
					string rareString = _itemID.Substring( checkString.Length );
					// テクスト→指定したテクストの列挙体の値
					_rare = (TileTreasureInfo.eRare) System.Enum.Parse( typeof(TileTreasureInfo.eRare), rareString );

					// 宝箱の抽選がされた場合の報酬（IDを得る）
					int floor = GameState.GetInstance().GetPlayer().floor;  // 名称を得るので本来のID
					MapLoader.eFloorType floorType = GameState.GetInstance().GetPlayer().floorType;
					string specialFloorId = GameState.GetInstance().GetPlayer().specialFloorID;
					// The treasure placeholder is replaced by an actual reward ID chosen for this
					// floor, rarity, floor type and dungeon.
					_itemID = DungeonsMasterManager.GetInstance().GetRewardItem( floor, _rare, floorType, dungeonsMaster, specialFloorId );

					// 取れてない場合は何かをとりあえず入れる
					if( string.IsNullOrEmpty( _itemID ) )
					{
						_itemID = "Weapon_MaterialKin";
						Debug.LogError( "GameFloorPerfectClearState AddRewardEquipmentRequset _itemID is null. _rare:" + _rare );
					}
				}

				// Any of these substrings anywhere in the ID sends it down the equipment path;
				// everything else is handled as an item.
				if( _itemID.Contains( "Weapon_" ) ||
					_itemID.Contains( "Shield_" ) ||
					_itemID.Contains( "Armor_" ) ||
					_itemID.Contains( "Helmet_" ) )
				{
					AddRewardEquipmentRequset( dungeonsMaster );
				}
				else
				{
					AddRewardItemRequset();
				}
			},
			int.MinValue
		);
	}

	/// <summary>
	/// フロワー完全クリの報酬装備の取得リクエスト
	/// </summary>
	private void AddRewardEquipmentRequset( DungeonsMasterData master )
	{
		// アイテム情報
		EquipmentsMasterData equipmentsMaster = EquipmentsMasterManager.GetInstance().GetMasterData(_itemID);
		// An unknown equipment ID falls back to the "Weapon_MaterialKin" master data.
		if (equipmentsMaster == null)
		{
			Debug.LogError("GameFloorPerfectClearState AddRewardEquipmentRequset equipmentsMaster is null. _itemID:" + _itemID);
			equipmentsMaster = EquipmentsMasterManager.GetInstance().GetMasterData("Weapon_MaterialKin");
		}

		string name = equipmentsMaster.GetLocalizedName();
		_icon = equipmentsMaster.icon;

		// 確認ダイアログの表示
		string[] contents = new string[2];

		// Floors that are not normal show "??" instead of a floor number.
		string currentFloorString = GameState.GetInstance().GetPlayer().floorType != MapLoader.eFloorType.Normal ? "??" : GameState.GetInstance().GetPlayer().floor.ToString();
		contents[0] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_PerfectBonusText_000"), currentFloorString );
		contents[1] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_PerfectBonusText_001"), name );

		GameObject uiCommonDialogPanel = GameViewController.GetInstance().GetUiDialogPanel();
		int index = 0;
		DialogController.GetInstance().ShowCommonWindow(
			uiCommonDialogPanel,
			contents,
			"bottom",
			-150,
			true,
			3.5f,
			() =>
			{
				// index counts calls of this callback, so the reward view and shine sound are
				// added only on its first call.
				++ index;
				if( index == 1 )
				{
					GameViewController.GetInstance().GetGameUIView().AddPerfectRewardItem( _itemID, _icon, null, (int)_rare, GameState.GetInstance().currentFloorTheme );
		        
					string tresureSEName = "dungeon_shine_bronze";
					if     ( _rare == TileTreasureInfo.eRare.Silver )   { tresureSEName = "dungeon_shine_silver"; }
					else if( _rare == TileTreasureInfo.eRare.Gold )     { tresureSEName = "dungeon_shine_gold"; }
					else if( _rare == TileTreasureInfo.eRare.Platinum ) { tresureSEName = "dungeon_shine_platinum"; }

					DRAudioManager.GetInstance().PlaySE( tresureSEName, null );
				}
			},
			() => 
			{
				// When the dialog ends, the icon is dropped, the equipment is granted, and the
				// sequence finishes.
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon( _rare, GameState.GetInstance().currentFloorTheme, true);

				// 報酬装備取得
				AddRewardEquipment();

				// 完全クリ演出終了をレポート
				FinishFloorPerfectClear();
			},
			true,
			true,
			false,
			true,
			false,
			string.Empty,
			false,
			false
		);
	}

	/// <summary>
	/// フロワー完全クリの報酬アイテムの取得リクエスト
	/// </summary>
	private void AddRewardItemRequset()
	{
		// アイテム情報
		ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(_itemID);
		string name = itemMaster.GetLocalizedName();
		_icon = itemMaster.icon;
		// A non-zero gold value marks the reward as currency.
		_gold = itemMaster.gold;

		int rare = itemMaster.rare;

		// ゴールドはその場で取得する
		GameState.GetInstance().GetPlayer().AddGold(_gold);

		// 確認ダイアログの表示
		string[] contents = null;
		string currentFloorString = GameState.GetInstance().GetPlayer().floorType != MapLoader.eFloorType.Normal ? "??" : GameState.GetInstance().GetPlayer().floor.ToString();

		bool isItemFull = false;
		// A full inventory matters only for non-gold rewards, and then the third line with the
		// full message is added.
		if( !GameState.GetInstance().GetPlayer().IsEnableAddInventoryItem() && _gold == 0)
		{
			isItemFull = true;
		}
		if( !isItemFull )
		{
			contents = new string[2];
		}
		else
		{
			contents = new string[3];
		}
		contents[0] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_PerfectBonusText_000"), currentFloorString );
		contents[1] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_PerfectBonusText_001"), name );
		if( isItemFull )
		{
			contents[2] = LocalizedStringManager.GetInstance().getLocalizedString("Game_PerfectBonusText_002");
		}

		GameObject uiCommonDialogPanel = GameViewController.GetInstance().GetUiDialogPanel();
		int index = 0;
		DialogController.GetInstance().ShowCommonWindow(
			uiCommonDialogPanel,
			contents,
			"bottom",
			-150,
			true,
			3.5f,
			() =>
			{
				++ index;
				if( index == 1 )
				{
					// カレンシーかどうかでコールバックを送るかどうか
					System.Action<ItemContentView> touchAction = null;
					// Only a non-gold reward with a full inventory gets the touch action.
					if( _gold == 0 && isItemFull == true )
					{
						touchAction = GameState.GetInstance().OnTouchContent;  // 仕舞ってくれ
					}

					GameViewController.GetInstance().GetGameUIView().AddPerfectRewardItem( _itemID, _icon, touchAction, rare, DungeonsMasterData.eTheme.Normal );

					DRAudioManager.GetInstance().PlaySE("jingle_perfect_item_get", null);
				}
			},
			() => 
			{
				// With room in the inventory, only non-gold rewards are added, because gold was
				// already credited. With a full inventory, the max dialog decides, and the item is
				// added only if it returns a non-empty ID. Every path ends in
				// FinishFloorPerfectClear.
				if( !isItemFull )
				{
					// アイテムを持っている横に収める
					if( _gold == 0 )
					{
						AddRewardItem();
					}

					// 完全クリ演出終了をレポート
					FinishFloorPerfectClear();
				}
				else
				{
					// アイテムストックフルになっていたら確認してもらう
					GameState.GetInstance().ShowItemInventoryMaxDialog( ( string actualID) =>
					{
						if( !string.IsNullOrEmpty( actualID ) )
						{
							// アイテムを取得できている横に収める
							AddRewardItem();
						}

						// 完全クリ演出終了をレポート
						FinishFloorPerfectClear();
					} );
				}
			},
			true,
			true,
			false,
			true,
			false,
			string.Empty,
			false,
			false
		);
	}
	
	/// <summary>
	/// ボーナスポイントの計算
	/// </summary>
	private int CulculateBonusPoint()
	{
		float limitTimeCount = GameState.GetInstance().floorDefaultTimeCount;
		float remainTimeCount = GameState.GetInstance().timeCount;

		// The score is 26 times the square of the remaining time fraction. For example, 30 left of
		// 60 gives 26×0.25=6.5, which Mathf.RoundToInt rounds to even, giving 6. Full time gives
		// 26, and no time left gives 0, which is raised to 1.
		int bonusPoint = Mathf.RoundToInt( 26.0f * Mathf.Pow( remainTimeCount / limitTimeCount, 2.0f));
		if( bonusPoint == 0 )
		{
			bonusPoint = 1;  // 最低でも１ポイント返しておく
		}

		return bonusPoint;
	}
}
