/*
 * Runs the dungeon-side systems that hang off the turn flow: tutorial guides, pitfall trap and
 * grow-up monster animations driven by a shared count, rewriting monster drops into lucky spell
 * rewards, the darkness turn countdown, floor skills, and challenge mission failure checks. The
 * pitfall and grow-up lists must be rebuilt with UpdateTrapPitfallViewList and
 * UpdateGrowUpMonsterList before their animation methods run, because the animation methods only
 * walk the cached lists. A grow-up animation is a request stored per monster ID in
 * _growUpAnimationInfoDictionary. Each step is played by PlayGrowUpMonsterAnimation, and the
 * step's completion callback continues the chain only while that entry still exists. Every
 * challenge mission check here only ever sets the result to Failure and never restores it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameState : StateMachine {

	/// <summary>
	/// Shows a dungeon guide and records its ID in the player's guide history. An auto-hiding guide
	/// (autoHideTime not 0) is recorded as soon as it is shown. Any other guide is recorded only
	/// from the close callback, so one that is never closed is not counted as seen.
	/// </summary>
	void ShowDungeonGuide( string guideID, string animName, System.Action callback, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, float time = 2f, float autoHideTime = 0f, bool isColliderScreenSize = false , bool isUpdateHistory = true ) {
		_currentGuideID = guideID;
		HideUseItemDialog();

		if( autoHideTime != 0f ) {
			//表示だけするパターンははガイド表示のカウントを残さない
			if( isUpdateHistory) {
				player.UpdateGuideHistoryList( guideID );
			}
			// Seeing either UpdateTime guide can change whether the update countdown guide still
			// needs showing, so the flag is recomputed here.
			if( guideID.Contains( "UpdateTime" ) ) {
				UpdateNecessaryShowGuideUpdateCountdown();
			}
		}
		// Raised before the view opens so IsShowGuide reports true for the whole display; the
		// close callback lowers it again.
		isShowGuide = true;
		// The close callback also hides the inventory guide and the common window, so any paired
		// guide closes together with this one, before the caller's callback runs.
		GameViewController.GetInstance().GetGameUIView().GetDungeonGuideView().ShowGuide( animName, () => {
			isShowGuide	= false;
			_currentGuideID = null;
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetInventoryGuideView().HideGuide();
			DialogController.GetInstance().HideCommonWindow();

			if( autoHideTime == 0f ) {
				if(isUpdateHistory){
					player.UpdateGuideHistoryList( guideID );
				}
				if( guideID.Contains( "UpdateTime" ) ) {
					UpdateNecessaryShowGuideUpdateCountdown();
				}
			}
			if(callback!=null) callback();
		}, time, GuideView.eGuideType.Dungeon, null, trigger, autoHideTime, isColliderScreenSize );
	}

	/// <summary>
	/// With a null or empty contentsID the given animation name is shown as is. Otherwise the
	/// animation is chosen from the item's slot position in the inventory.
	/// </summary>
	void ShowItemInventoryGuide( string contentsID, string name = "Guide_Item0" ) {
		if( string.IsNullOrEmpty( contentsID ) ) {
			//「あんしょうばんごうをいれる」は所持アイテム圧縮のガイドを表示する
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetInventoryGuideView().ShowGuide( name, null, 0f, GuideView.eGuideType.Inventory);
		} else {
			//Iconの位置から何個目指定があるか計算する
			int itemInventoryIndex = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().CalculateItemContentIndex( contentsID );

			//マスター１からガイドがあるので０スタートだったら＋１する
			string animName = string.Format( "Guide_Item{0}", ( itemInventoryIndex+1 ).ToString() );
			// Example: an item in the first slot gets index 0 and plays "Guide_Item1".
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetInventoryGuideView().ShowGuide( animName, null, 0f, GuideView.eGuideType.Inventory , contentsID);
		}
	}

	/// <summary>
	/// When isKey is false, textKey is shown as literal text; otherwise it is looked up as a
	/// localization key. The title always comes from the same fixed key.
	/// </summary>
	public void ShowDungeonGuideWindow( string textKey, int additionalY, bool isKey = true , string position = "bottom") {
		string text = isKey == false ? textKey : LocalizedStringManager.GetInstance().getLocalizedString( textKey );
		string title = LocalizedStringManager.GetInstance().getLocalizedString( "Game_GuideWindowTitle_000" );
		GameObject parentObj = GameViewController.GetInstance().GetUiDialogPanel();
		DialogController.GetInstance().ShowDungeonGuideWindow( parentObj, text, position, additionalY, title );
	}

	/// <summary>
	/// Closes both guide views and the common window and clears the same state that
	/// ShowDungeonGuide's close callback clears. Unlike that callback, it does not record anything
	/// in the guide history.
	/// </summary>
	public void HideGuideWindow() {
		GameViewController.GetInstance().GetGameUIView().GetDungeonGuideView().HideGuide();
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetInventoryGuideView().HideGuide();
		DialogController.GetInstance().HideCommonWindow();

		isShowGuide	= false;
		_currentGuideID = null;
	}

	/// <summary>
	/// The flag stays true until both Guide_UpdateTime01 and Guide_UpdateTime02 are in the player's
	/// history.
	/// </summary>
	void UpdateNecessaryShowGuideUpdateCountdown() {
		//両方見たことあるガイドだったら表示は切る
		_isNecessaryShowGuideUpdateCountdown = !( player.ContainsGuideID( "Guide_UpdateTime01" ) && player.ContainsGuideID( "Guide_UpdateTime02" ) );
	}

	public bool IsShowGuide() {
		return isShowGuide;
	}

	/// <summary>
	/// Rebuilds the cached pitfall list from scratch on each call, keeping only tiles of type Trap
	/// whose object ID is "Trap_Pitfall". UpdateAllPitfallAnimation reads only this cache, so call
	/// this method after the map items change.
	/// </summary>
	public List<MapItemView> UpdateTrapPitfallViewList() {
		trapPitfallViewList = new List<MapItemView>();
		List<MapObjectInfo> mapItemInfoList = GameViewController.GetInstance().GetMapView().GetMapItemInfoList();
		foreach( MapObjectInfo mapItemInfo in mapItemInfoList ) {
			TileInfo tileInfo = currentMapData[mapItemInfo.row, mapItemInfo.col];
			if( tileInfo.type == TileInfo.eType.Trap && tileInfo.objectInfo != null && tileInfo.objectInfo.objectID == "Trap_Pitfall" ) {
				TileTrapInfo tileTrapInfo = tileInfo.objectInfo as TileTrapInfo;
				MapItemView mapItemView = GameViewController.GetInstance().GetMapView().GetMapTrapView( tileTrapInfo.floorTrapID );
				trapPitfallViewList.Add( mapItemView );
				// Each view stores its row and column so UpdateAllPitfallAnimation can compare it
				// against dragged floor indexes.
				mapItemView.SetFloorIndex( mapItemInfo.row, mapItemInfo.col );
			}
		}

		return trapPitfallViewList;
	}

	public List<MapItemView> GetTrapPitfallViewList() {
		return trapPitfallViewList;
	}

	/// <summary>
	/// The count runs a six-step cycle. When count/3 is odd, every pitfall targets Open_4. When it
	/// is even, count%3 picks Close, Open_2 or Open_3. Example: count 4 gives 4/3=1, odd, so
	/// Open_4. Count 7 gives 7/3=2, even, and 7%3=1, so Open_2. A negative count, or a null or
	/// empty list, does nothing.
	/// </summary>
	public void UpdateAllPitfallAnimation( int count, List<Vector2> dragIndexList = null ) {
		if( trapPitfallViewList != null && trapPitfallViewList.Count > 0 && count >= 0 ) {
			bool isOpenAnim = (count/3) % 2 == 0 ? false : true;
			MapItemView.eAnim nextAnim = MapItemView.eAnim.Open_4;
			if( isOpenAnim == false ) {
				if( count % 3 == 0 ) {
					nextAnim = MapItemView.eAnim.Close;
				} else if( count % 3 == 1 ) {
					nextAnim = MapItemView.eAnim.Open_2;
				} else if( count % 3 == 2 ) {
					nextAnim = MapItemView.eAnim.Open_3;
				}
			}

			foreach( MapItemView mapItemView in trapPitfallViewList ) {
				// Inactive views, and views already showing the target animation, are skipped so
				// their animation is not restarted.
				if( mapItemView != null && mapItemView.GetActive() && mapItemView.GetCurrentAnim() != nextAnim )  {
					// A pitfall still at Idle is never sent to Close, so untouched traps keep
					// their initial look.
					if( nextAnim == MapItemView.eAnim.Close && mapItemView.GetCurrentAnim() == MapItemView.eAnim.Idle ) {
						//なにもしない
                    } else if( dragIndexList == null || dragIndexList.IndexOf( mapItemView.GetFloorIndex() ) < 0 || ( dragIndexList.Count > 0 && dragIndexList[dragIndexList.Count - 1] == mapItemView.GetFloorIndex() ) ) {
						// Reached only when there is no drag list, the pitfall is not on the
						// dragged path, or it is the last tile of that path. Earlier tiles on the
						// path therefore keep their current frame.
						mapItemView.PlayAnimation( nextAnim, null, false );
					}
				} else if( mapItemView == null ) {
					// A null entry is only logged; the rest of the list is still processed.
					Debug.LogWarning( "GameState UpdateAllPitfallAnimation view is null." );
				}
			}
		}
	}

	/// <summary>
	/// Returns a new list of living grow-up monsters. A null or empty status array gives an empty
	/// list, not null.
	/// </summary>
	public List<GameEnemyStatus> UpdateGrowUpMonsterList() {
		_growUpMonsterList = new List<GameEnemyStatus>();
		if( currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0 ) {
			foreach( GameEnemyStatus status in currentMonsterStatusArray ) {
				if( status != null && status.IsDead() == false ) {
					if( status.IsGrowUpMonster() ) {
						_growUpMonsterList.Add( status );
					}
				}
			}
		}
		return _growUpMonsterList;
	}

	/// <summary>
	/// For each living grow-up monster not on the dragged path, this sets the idle animation for
	/// this count and works out the current and next growth stages. It then requests a growth
	/// animation when a next stage exists. Monsters with no view are skipped. The previous count is
	/// saved only when the list has entries.
	/// </summary>
	public void UpdateGrowUpMonsterAnimation( int count, List<Vector2> dragIndexList = null ) {
		bool isPlayedSE = false;
		if( _growUpMonsterList != null && _growUpMonsterList.Count > 0 ) {
			foreach( GameEnemyStatus status in _growUpMonsterList ) {
				if( status != null && status.IsDead() == false ) {
					MonsterView enemyView = GameViewController.GetInstance().GetMapView().GetMonsterView( status.floorMonsterID );
					if( enemyView != null ) {
						if( dragIndexList == null || dragIndexList.IndexOf( status.GetCurrentIndex() ) < 0 ) {
							MonsterView.eAnim idleAnimation = status.CalculateGrowUpIdleAnimation( count );
							// Both stage calculations start from the in-flight request, if there
							// is one, so a request still playing is measured from its target
							// rather than from the view's frame.
							MonsterView.eAnim nextGrowUpAnimatio = status.CalculateNextGrowUpAnimation( count, CalculateCurrentGrowUpAnimationFromDictionary( status.floorMonsterID ) );
							MonsterView.eAnim currentGrowUpAnimatio = status.CalculateGrowUpAnimation( CalculateCurrentGrowUpAnimationFromDictionary( status.floorMonsterID ) );
							enemyView.SetIdleAnimation( idleAnimation );
							enemyView.ResetDefaultAnimation();
							//前のアニメ速度で終了しなかったアニメがあったら新しいアニメに変更
							if( nextGrowUpAnimatio != MonsterView.eAnim.None ) {
								// A count lower than the last one means the player moved back, so
								// growth plays in reverse.
								bool isRevarse = count < _prevGrowUpMonsterAnimationCount ? true : false;
								// The sound plays at most once per call and only when moving
								// forward. The drag variant of the sound is used when a drag list
								// is given.
								if( !isPlayedSE && !isRevarse) {
									if( dragIndexList == null ) {
										DRAudioManager.GetInstance().PlaySE( "dungeon_grow", null );
									} else {
										DRAudioManager.GetInstance().PlaySE( "dungeon_hitofude_grow", null );
									}
									isPlayedSE = true;
								}
								PlayGrowUpMonsterAnimationRequest( status.floorMonsterID, currentGrowUpAnimatio, nextGrowUpAnimatio, isRevarse );
							}
						}
					}
				}
			}
			// Recorded after the loop so the next call can detect a reversal by comparing against
			// this count.
			_prevGrowUpMonsterAnimationCount = count;
		}
	}

	/// <summary>
	/// While a request is in flight, its target stage counts as the monster's current stage. For a
	/// reverse request the stage one below the target is used instead. With no request, the view's
	/// current animation is returned. It returns None if the view is missing.
	/// </summary>
	MonsterView.eAnim CalculateCurrentGrowUpAnimationFromDictionary( string target ) {
		MonsterView enemyView = GameViewController.GetInstance().GetMapView().GetMonsterView( target );
		if( enemyView == null ) {
			Debug.LogError( "GameState CalculateCurrentGrowUpAnimationFromDictionary view is null. target:" + target );
			return MonsterView.eAnim.None;
		}

		if( _growUpAnimationInfoDictionary != null && _growUpAnimationInfoDictionary.ContainsKey( target ) ) {
			MonsterView.eAnim growMotion = _growUpAnimationInfoDictionary[target].nextGrowAnimation;
			if( _growUpAnimationInfoDictionary[target].isRevarse ) {
				growMotion = (MonsterView.eAnim)Enum.ToObject( typeof( MonsterView.eAnim ), (int)growMotion - 1 );
			}
			return growMotion;
		}

		return enemyView.GetCurrentAnim();
	}

	/// <summary>
	/// A request with the same target stage and direction as the one already playing is left alone.
	/// Any other in-flight request is finished first, which restores the default animation, before
	/// the new one starts.
	/// </summary>
	void PlayGrowUpMonsterAnimationRequest( string target, MonsterView.eAnim currentGrowAnimation, MonsterView.eAnim nextGrowAnimation, bool isRevarse ) {
		GrowAnimationInfo growAnimationInfo = null;
		//再生中だったら一旦終了させる
		if( IsPlayGrowUpMonsterAnimation( target ) ) {
			growAnimationInfo = _growUpAnimationInfoDictionary[target];
			//一致しているようだったら変更無しで
			if( growAnimationInfo.nextGrowAnimation == nextGrowAnimation && growAnimationInfo.isRevarse == isRevarse ) {
				return;
			} else {
				CompleteGrowUpMonsterAnimation( target );
			}
		}

		// A fresh info object is created after any previous entry has been removed, so the Add
		// below never meets an existing key.
		growAnimationInfo = new GrowAnimationInfo();
		
		//前回のアニメから再生するのか成長ステージを巻き戻す必要があるので
		if( currentGrowAnimation == MonsterView.eAnim.None ) {
			// None is treated as the stage just below Grow1, so a monster with no growth
			// yet counts one step to reach Grow1.
			currentGrowAnimation = (MonsterView.eAnim)Enum.ToObject( typeof( MonsterView.eAnim ), (int)MonsterView.eAnim.Grow1 - 1 );
		}
		
		// Steps are the enum distance between stages; reversing adds one because the first
		// reversed step plays the current stage itself. Example: current Grow1, next
		// Grow3 gives 2 steps forward, or 3 in reverse.
		growAnimationInfo.growCount = Mathf.Abs( nextGrowAnimation - currentGrowAnimation );
		// Worked example: forward from Grow1 to Grow3 gives 2 steps, playing Grow2 and then Grow3.
		// Reverse from Grow3 to Grow1 gives 3 steps, playing Grow3, Grow2 and then Grow1.
		if( isRevarse ) {
			growAnimationInfo.growCount++;
		}

		growAnimationInfo.currentGrowAnimation = currentGrowAnimation;
		growAnimationInfo.nextGrowAnimation = nextGrowAnimation;
		growAnimationInfo.isRevarse = isRevarse;

		if( _growUpAnimationInfoDictionary == null ) {
			_growUpAnimationInfoDictionary = new Dictionary<string, GrowAnimationInfo>();
		}
		// The dictionary is created lazily because CancelGrowUpMonsterAnimationAll sets it back to
		// null.
		_growUpAnimationInfoDictionary.Add( target, growAnimationInfo );
		PlayGrowUpMonsterAnimation( target );
	}

	/// <summary>
	/// Plays one growth step per call. Forward requests advance the stage before playing it.
	/// Reverse requests play the current stage backwards and then step down. When no steps are
	/// left, or the view is gone, the request completes.
	/// </summary>
	void PlayGrowUpMonsterAnimation( string target ) {
		GrowAnimationInfo growAnimationInfo = _growUpAnimationInfoDictionary[target];
		MonsterView enemyView = GameViewController.GetInstance().GetMapView().GetMonsterView( target );

		if( enemyView != null && growAnimationInfo.growCount > 0 ) {
			if( !growAnimationInfo.isRevarse ) {
				growAnimationInfo.growCount--;
				growAnimationInfo.currentGrowAnimation = (MonsterView.eAnim)Enum.ToObject( typeof( MonsterView.eAnim ), (int)growAnimationInfo.currentGrowAnimation + 1 );
			}
			if( growAnimationInfo.isRevarse ) {
				enemyView.SetRevarseAnimation( true );
			}
			bool isLoop = false;
			// Only the Grow1 to Grow3 range is played; any stage outside it ends
			// the request and restores the default animation.
			if( (int)growAnimationInfo.currentGrowAnimation >= (int)MonsterView.eAnim.Grow1 && (int)growAnimationInfo.currentGrowAnimation <= (int)MonsterView.eAnim.Grow3 ) {
				// The completion callback chains into the next step. Because
				// NextPlayGrowUpMonsterAnimation checks the dictionary first, completing or
				// cancelling the request stops the chain.
				enemyView.PlayAnimation( growAnimationInfo.currentGrowAnimation, ()=> { NextPlayGrowUpMonsterAnimation( target ); }, isLoop, BaseSSCharacterView.eDirection.None, false, true, false );
			} else {
				CompleteGrowUpMonsterAnimation( target );
			}

			if( growAnimationInfo.isRevarse ) {
				growAnimationInfo.growCount--;
				growAnimationInfo.currentGrowAnimation = (MonsterView.eAnim)Enum.ToObject( typeof( MonsterView.eAnim ), (int)growAnimationInfo.currentGrowAnimation - 1 );
			}
		} else {
			CompleteGrowUpMonsterAnimation( target );
		}
	}

	/// <summary>
	/// Guard for the animation callback: a request removed while a step was playing does not
	/// resume.
	/// </summary>
	void NextPlayGrowUpMonsterAnimation( string target ) {
		if( IsPlayGrowUpMonsterAnimation( target ) ) {
			PlayGrowUpMonsterAnimation( target );
		}
	}

	/// <summary>
	/// True while the monster has a request in the dictionary, which is the only marker of an
	/// animation in progress.
	/// </summary>
	bool IsPlayGrowUpMonsterAnimation( string target ) {
		return _growUpAnimationInfoDictionary != null && _growUpAnimationInfoDictionary.ContainsKey( target );
	}

	/// <summary>
	/// Does nothing when the monster has no request. Otherwise it clears reverse playback, returns
	/// the view to its default animation, and drops the request.
	/// </summary>
	void CompleteGrowUpMonsterAnimation( string target ) {
		if( IsPlayGrowUpMonsterAnimation( target ) ) {
			//見た目上のは復元させて終わる
			MonsterView enemyView = GameViewController.GetInstance().GetMapView().GetMonsterView( target );
			if( enemyView != null ) {
				enemyView.SetRevarseAnimation( false );
				enemyView.PlayDefaultAnimation();
			}
			_growUpAnimationInfoDictionary.Remove( target );
		}
	}

	/// <summary>
	/// The keys are copied to an array first because CompleteGrowUpMonsterAnimation removes
	/// entries, and removing from a Dictionary while enumerating it throws. Afterwards the
	/// dictionary itself is set to null.
	/// </summary>
	void CancelGrowUpMonsterAnimationAll() {
		if( _growUpAnimationInfoDictionary != null && _growUpAnimationInfoDictionary.Count > 0 ) {
			string[] keyArray = new string[_growUpAnimationInfoDictionary.Count];
			_growUpAnimationInfoDictionary.Keys.CopyTo( keyArray, 0 );
				
			foreach( string key in keyArray ) {
				CompleteGrowUpMonsterAnimation( key );
			}
		}
		_growUpAnimationInfoDictionary = null;
	}

	/// <summary>
	/// Sets the saved count to 0 and puts every living grow-up monster back on its count-0 idle
	/// animation. In-flight requests in the dictionary are not touched.
	/// </summary>
	void ResetGrowUpMonsterAnimation() {
		_prevGrowUpMonsterAnimationCount = 0;

		if( _growUpMonsterList != null && _growUpMonsterList.Count > 0 ) {
			foreach( GameEnemyStatus status in _growUpMonsterList ) {
				if( status != null && status.IsDead() == false ) {
					MonsterView enemyView = GameViewController.GetInstance().GetMapView().GetMonsterView( status.floorMonsterID );
					if( enemyView != null ) {
						MonsterView.eAnim idleAnimation = status.CalculateGrowUpIdleAnimation( 0 );
						enemyView.SetIdleAnimation( idleAnimation );
						enemyView.ResetDefaultAnimation();
						//アニメ情報をリセットするだけ
						enemyView.PlayDefaultAnimation();
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces the monster's drops with lucky spell rewards. A boss with no drop entries and no
	/// boss drop item gets a boss drop list and a forced flag. A boss that has its own boss drop
	/// item is left unchanged. Every other monster gets its drop info, and optional special drop
	/// info, built from contents IDs.
	/// </summary>
	public void UpgradeMonsterDropInfo( GameEnemyStatus status ) {
		DungeonsMasterData dungeonMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		MonsterMasterData monsterMasterData = MonsterMasterManager.GetInstance().GetMasterData( status.monsterID );

		string[] dropInfoArray = null;
		if( monsterMasterData.dropInfoArray != null && monsterMasterData.dropInfoArray.Length > 0 ) {
			//arrayは参照型なので事故が怖いいので新しく作る
			dropInfoArray = new string[monsterMasterData.dropInfoArray.Length];
			monsterMasterData.dropInfoArray.CopyTo( dropInfoArray, 0 );
		}
		bool isMonsterHouse = false;
		// This ends true only when at least one entry has "Monster=" and no entry has "Item=" or
		// "Treasure=". A monster whose drops are only monsters is treated as a monster house.
		if( dropInfoArray != null ) {
			foreach( string dropInfo in dropInfoArray ) {
				if( dropInfo.Contains( "Monster=" ) ) {
					isMonsterHouse = true;
				} else if( dropInfo.Contains( "Item=" ) || dropInfo.Contains( "Treasure=" ) ) {
					isMonsterHouse = false;
					break;
				}
			}
		}

		if( monsterMasterData.type != MonsterMasterData.eType.Boss ) {
			//アイテム系のドロップ情報が無かった場合は魔法の苺にする
			//モンスターハウス(dropinfoにモンスター情報しかないパターン)もデフォルトの魔法の苺を入れる
			if( dropInfoArray == null || isMonsterHouse == true) {
				// The default treasure comes from the dungeon master first, then from the common
				// master, and finally from a fixed ID.
				string defaultTreasureContentsID = string.IsNullOrEmpty( dungeonMasterData.defaultLuckySpellDropContentsID ) ? DungeonsMasterManager.GetInstance().GetCommonMasterData().defaultLuckySpellDropContentsID : dungeonMasterData.defaultLuckySpellDropContentsID;
				if( string.IsNullOrEmpty( defaultTreasureContentsID ) ) {
					defaultTreasureContentsID = "TreasureContents_LuckySpellDefault";
				}
				dropInfoArray = new string[1];
				dropInfoArray[0] = string.Format( "Treasure={0}", defaultTreasureContentsID );
			}
		}

		//最後のガーディアンは予約情報のアイテムを上書きするのでちゃんと作っておく
		//見た目上のドロップ情報はルーレット演出用の情報なので予約用の情報とは干渉しない
		if( monsterMasterData.type == MonsterMasterData.eType.Boss && monsterMasterData.HasBossDropItem() == false && dropInfoArray == null ) {
			//ボス特技が無いとかだったらデフォルトにする
			List<BossBattleDropInfo> bossDropInfoList = monsterMasterData.luckySpellBossDropItemInfoList;
			// A boss without its own lucky spell list falls back to the common default list.
			if( bossDropInfoList == null || bossDropInfoList.Count == 0 ) {
				bossDropInfoList = DungeonsMasterManager.GetInstance().GetCommonMasterData().CreateDefaultLuckySpellBossDropItemInfoList();
			}
			status.SetLuckySpellBossDropItemInfoList( bossDropInfoList );
			status.isForceBossDropItem = true;
		} else if( monsterMasterData.type == MonsterMasterData.eType.Boss && monsterMasterData.HasBossDropItem() == true ) {
			//ボスキャラが別アイテムドロップする情報を持っていたら魔法の苺の上書きはしない
			Debug.LogWarning( "GameState UpgradeMonsterDropInfo cancel. monsterID:" + status.monsterID );
        } else {
			// For a boss this branch is reached only when it has drop entries and no boss drop
			// item.
			LuckySpellContentsInfo luckySpellContentsInfo = CalculateLuckySpellContentsInfoWithDropInfoArray( dropInfoArray );
			//魔法の苺しか入ってなかったら報酬テーブルから探すためのコードを追加
			if( luckySpellContentsInfo.equipmentDropInfoDictionary.Count == 0 && luckySpellContentsInfo.itemDropInfoDictionary.Count == 0 && luckySpellContentsInfo.treasureDropList.Count == 1 && luckySpellContentsInfo.treasureDropList[ 0 ] != "Random" ) {
				luckySpellContentsInfo = CalculateLuckySpellContentsInfoWithDungeonRewardItem( dungeonMasterData.rewardItemInfoList, luckySpellContentsInfo.treasureDropList[ 0 ] );
			}
			
			MonsterDropInfo dropInfo = luckySpellContentsInfo.CalculateDropInfo();

			status.SetDropInfo( dropInfo );

			// Special drops follow the same monster-house rule and default treasure as the normal
			// drops. They are stored separately through SetSpecialDropInfo.
			if( monsterMasterData.specialDropInfoArray != null && monsterMasterData.specialDropInfoArray.Length > 0 ) {
				string[] specialDropInfoArray = new string[monsterMasterData.specialDropInfoArray.Length];
				monsterMasterData.specialDropInfoArray.CopyTo( specialDropInfoArray, 0 );
				isMonsterHouse = false;
				if( specialDropInfoArray != null ) {
					foreach( string specialDropInfoText in specialDropInfoArray ) {
						if( specialDropInfoText.Contains( "Monster=" ) ) {
							isMonsterHouse = true;
						} else if( specialDropInfoText.Contains( "Item=" ) || specialDropInfoText.Contains( "Treasure=" ) ) {
							isMonsterHouse = false;
							break;
						}
					}
				}
				//モンスターハウス(dropinfoにモンスター情報しかないパターン)もデフォルトの魔法の苺を入れる
				if( isMonsterHouse == true ) {
					string defaultTreasureContentsID = string.IsNullOrEmpty( dungeonMasterData.defaultLuckySpellDropContentsID ) ? DungeonsMasterManager.GetInstance().GetCommonMasterData().defaultLuckySpellDropContentsID : dungeonMasterData.defaultLuckySpellDropContentsID;
					if( string.IsNullOrEmpty( defaultTreasureContentsID ) ) {
						defaultTreasureContentsID = "TreasureContents_LuckySpellDefault";
					}
					specialDropInfoArray = new string[1];
					specialDropInfoArray[0] = string.Format( "Treasure={0}", defaultTreasureContentsID );
				}

				//魔法の苺になる場合は特別報酬情報も用意しておく
				LuckySpellContentsInfo specialLuckySpellContentsInfo = CalculateLuckySpellContentsInfoWithDropInfoArray( specialDropInfoArray );
				MonsterDropInfo specialDropInfo = specialLuckySpellContentsInfo.CalculateDropInfo();
				status.SetSpecialDropInfo( specialDropInfo );
			}
		}
	}

	/// <summary>
	/// Each entry is parsed into a MonsterDropInfo, and entries typed None or Monster are skipped.
	/// A value containing "TreasureContents_" is expanded into each contents ID listed in that
	/// treasure master. Other values are added directly. A null or empty array yields an empty
	/// info.
	/// </summary>
	LuckySpellContentsInfo CalculateLuckySpellContentsInfoWithDropInfoArray( string[] dropInfoArray ) {
		LuckySpellContentsInfo luckySpellContentsInfo = new LuckySpellContentsInfo();

		if( dropInfoArray != null && dropInfoArray.Length > 0 ) {
			foreach( string dropInfo in dropInfoArray ) {
				MonsterDropInfo dropItemInfo = new MonsterDropInfo(dropInfo);
				if( dropItemInfo.dropType != MonsterDropInfo.eDropType.None && dropItemInfo.dropType != MonsterDropInfo.eDropType.Monster ) {
					if( dropItemInfo.dropValue.Contains( "TreasureContents_" ) ) {
						//コンテンツが指定されていたら個別のアイテムを入れていく
						TreasureContentsMasterData treasureContentsMasterData = TreasureContentsMasterManager.GetInstance().GetMasterData( dropItemInfo.dropValue );
						foreach( TreasureContentsData treasureContentsData in treasureContentsMasterData.treasureContentsDataArray ) {
							luckySpellContentsInfo.UpdateContentsInfo( treasureContentsData.contentsID, true );
						}
					} else {
						luckySpellContentsInfo.UpdateContentsInfo( dropItemInfo.dropValue );
					}
				}
			}
		}

		return luckySpellContentsInfo;
	}

	/// <summary>
	/// The reward entry depends on the floor type. Normal and Warp floors take the first entry
	/// without a special floor ID whose floor range contains the current floor, or whose range has
	/// a 0 bound. Special floors take the entry with a matching special floor ID. WarpSpecial
	/// floors use the common master's lists.
	/// </summary>
	LuckySpellContentsInfo CalculateLuckySpellContentsInfoWithDungeonRewardItem( List<RewardItemInfo> rewardItemInfoList, string contentsID ) {
		List<string> contentsIDArray = new List<string>();

		//専用ワープフロアID、汎用ワープフロアID、専用フロア、それ以外で特効情報を使う情報を切り替える
		if( player.floorType != MapLoader.eFloorType.WarpSpecial ) {
			RewardItemInfo selectedRewardItemInfo = null;
			foreach( RewardItemInfo rewardItemInfo in rewardItemInfoList ) {
				if( player.floorType == MapLoader.eFloorType.Normal || player.floorType == MapLoader.eFloorType.Warp) {
					if( string.IsNullOrEmpty( rewardItemInfo.specialFloorID ) ) {
						if( rewardItemInfo.floorRangeFrom == 0 || rewardItemInfo.floorRangeTo == 0 || ( player.floor >= rewardItemInfo.floorRangeFrom && player.floor <= rewardItemInfo.floorRangeTo ) ) {
							selectedRewardItemInfo = rewardItemInfo;
							break;
						}
					}
				}

				if( player.floorType == MapLoader.eFloorType.Special && player.specialFloorID == rewardItemInfo.specialFloorID ) {
					selectedRewardItemInfo = rewardItemInfo;
					break;
				}
			}

			// Only the tier names Bronze, Silver, Gold and Platinum add IDs. Any other name leaves
			// the list empty.
			if( selectedRewardItemInfo != null ) {
				//ドロップ情報を作る
				if( contentsID == "Bronze" ) {
					contentsIDArray.AddRange( selectedRewardItemInfo.bigRewardBronzeItemIDs );
				} else if( contentsID == "Silver" ) {
					contentsIDArray.AddRange( selectedRewardItemInfo.bigRewardSilverItemIDs );
				} else if( contentsID == "Gold" ) {
					contentsIDArray.AddRange( selectedRewardItemInfo.bigRewardGoldItemIDs );
				} else if( contentsID == "Platinum" ) {
					contentsIDArray.AddRange( selectedRewardItemInfo.bigRewardPlatinaItemIDs );
				}
			}
		} else {
			//ofstantフロアはdungeonCommonに報酬情報が記載されている
			DungeonCommonMasterData dungeonCommonMasterData = DungeonsMasterManager.GetInstance().GetCommonMasterData();
			if( contentsID == "Bronze" ) {
				contentsIDArray.AddRange( dungeonCommonMasterData.bigRewardWarpSpecialBronzeItemIDs );
			} else if( contentsID == "Silver" ) {
				contentsIDArray.AddRange( dungeonCommonMasterData.bigRewardWarpSpecialSilverItemIDs );
			} else if( contentsID == "Gold" ) {
				contentsIDArray.AddRange( dungeonCommonMasterData.bigRewardWarpSpecialGoldItemIDs );
			} else if( contentsID == "Platinum" ) {
				contentsIDArray.AddRange( dungeonCommonMasterData.bigRewardWarpSpecialPlatinaItemIDs );
			}
		}
		

		// Each ID is turned into a drop string. Equipment prefixes and "TreasureContents_" become
		// "Treasure=", and everything else becomes "Item=". Example: "Weapon_A" becomes
		// "Treasure=Weapon_A".
		if( contentsIDArray.Count > 0 ) {
			//IDに_が入っていたらこっち
			for( int i = 0; i < contentsIDArray.Count; i++ ) {
				string itemID = contentsIDArray[i];
				if( itemID.Contains( "Weapon_" ) || itemID.Contains( "Shield_" ) || itemID.Contains( "Armor_" ) || itemID.Contains( "Helmet_" ) || itemID.Contains( "TreasureContents_" ) ) {
					contentsIDArray[i] = string.Format( "Treasure={0}", itemID );
				} else {
					contentsIDArray[i] = string.Format( "Item={0}", itemID );
				}

			}
		} else {
			// With nothing found, only an error is logged, and the result is an empty contents
			// info.
			Debug.LogError( "GameState CalculateLuckySpellContentsInfoWithDungeonRewardItem dropInfoList is empty. dungeonID:" + PlayerParamsManager.GetInstance().dungeonID );
		}

		return CalculateLuckySpellContentsInfoWithDropInfoArray( contentsIDArray.ToArray() );
	}

	/// <summary>
	/// Applies the same prefix rule as the reward table path to a boss drop list, then parses the
	/// result the same way.
	/// </summary>
	LuckySpellContentsInfo CalculateLuckySpellContentsInfoWithBossDropItemInfoList( List<BossBattleDropInfo> bossDropInfoList ) {
		List<string> contentsIDArray = new List<string>();

		foreach( var data in bossDropInfoList ) {
			string itemID = data.contentsID;
			if( itemID.Contains( "Weapon_" ) || itemID.Contains( "Shield_" ) || itemID.Contains( "Armor_" ) || itemID.Contains( "Helmet_" ) || itemID.Contains( "TreasureContents_" ) ) {
				contentsIDArray.Add( string.Format( "Treasure={0}", itemID ) );
			} else {
				contentsIDArray.Add( string.Format( "Item={0}", itemID ) );
			}
		}

		return CalculateLuckySpellContentsInfoWithDropInfoArray( contentsIDArray.ToArray() );
	}

	/// <summary>
	/// Counts one darkness turn down. Once the count is already at 0 or below, only the callback
	/// runs. Each path calls the callback once; in the dialog case this happens only after the
	/// dialog closes.
	/// </summary>
	public void UpdateDarknessRestCount( System.Action callback ) {
		if( _darknessRestTurn <= 0 ) {
			callback();
			return;
		}
		_darknessRestTurn--;

		// The switch to darkness happens once, on the turn the count reaches exactly 0, and only
		// if the floor is not already dark.
		if( IsDarknessCountZero() && !_isDarknessFloor ) {
			GameBaseStatus playerStatus = GetInstance().GetPlayer().status;
			string bgmName = playerStatus.GetUniqueDataDictionaryStringValue( "DarknessBgm" );
			var se = playerStatus.GetUniqueDataDictionaryStringValue( "DarknessSe" );
			if( string.IsNullOrEmpty( se ) == false ) {
				DRAudioManager.GetInstance().PlaySE( se, null );
			}
			// The normal BGM is stopped only when a darkness BGM is configured. That BGM starts
			// after the callback.
			if( string.IsNullOrEmpty( bgmName ) == false ) {
				DRAudioManager.GetInstance().StopBGM( false );
			}
			SetDarknessFloor();
			UpdateDarknessCircle( null, DEFAULT_DAMAGE_RANGE_RATE_4 );
			string text = LocalizedStringManager.GetInstance().getLocalizedString( "PowerOutage" );
			// A lookup result equal to the key itself is treated as having no text, so the dialog
			// is skipped.
			if( !string.IsNullOrEmpty( text ) && text != "PowerOutage" ) {
				string[] texts = new string[] { text };
				QUABERENActionDelay.Action( 0.5f ).Play( ()=> GameViewController.GetInstance().ShowDialogWindow( texts, "bottom", () => { callback(); if( string.IsNullOrEmpty( bgmName ) == false ) { DRAudioManager.GetInstance().FadeInBGM( 0.5f ); DRAudioManager.GetInstance().PlayBGM( bgmName, 1f, true ); } } ) );
			} else {
				callback();
				if( string.IsNullOrEmpty( bgmName ) == false ) {
					DRAudioManager.GetInstance().FadeInBGM( 0.5f );
					DRAudioManager.GetInstance().PlayBGM( bgmName, 1f, true );
				}
			}
		} else {
			callback();
		}
	}

	public bool IsDarknessCountZero() {
		return _darknessRestTurn == 0;
	}

	/// <summary>
	/// Marks the floor dark, turns on the darkness circle, and builds guide walls from the current
	/// map and theme. It then attaches the darkness view to the player view.
	/// </summary>
	public void SetDarknessFloor() {
		_isDarknessFloor = true;
		GameViewController.GetInstance().GetDarknessFloorView().SetActiveDarknessCircle( true );
		GameViewController.GetInstance().GetDarknessFloorView().CreateGuideWall( currentMapData, (int)_currentFloorTheme, _currentSubTheme, true );
		GameViewController.GetInstance().GetPlayerView().SetDarknessFloorView( GameViewController.GetInstance().GetDarknessFloorView(), 0f );
	}

	/// <summary>
	/// Every floor skill advances one turn before canExecSkill is read, so a skill that becomes
	/// ready on this turn fires now. All ready skills run in one request. The player's attack end
	/// is then handled, and only after that does the callback run.
	/// </summary>
	public void UpdateFloorSkill( System.Action callback ) {
		foreach( FloorSkillInfo floorSkillInfo in _floorSkillInfoList ) {
			floorSkillInfo.UpdateTurn();
		}
        string[] execution = _floorSkillInfoList.Where(x => x.canExecSkill).Select(x => x.skillName).ToArray();
		if( execution.Length > 0 ) {
			GameChargePlayerState chargePlayerState = GetSubState( "GameChargePlayerState" ) as GameChargePlayerState;
			FloorSkillRequest( execution, () => {
				chargePlayerState.OnAttackEndRequest( "Player", true, () => {
					callback();
				} );
			} );

		} else {
			callback();
		}
	}

	/// <summary>
	/// HP changes reported here are checked against the current HP-limit mission.
	/// </summary>
	void OnUpdateCurrentHP( UpdateCurrentHPResult result ) {
		//固定ダメージでプレイヤーが影響を受けているはずなので問答
		UpdateChallengeMissionResultWhenUpdatePlayerHP( result.value );
	}

	void OnUpdatePhaseChange( UpdatePhaseChangeResult result ) {
		// Damage takes priority over heal. Example: damage 30 gives -30; damage 0 with heal 20
		// gives 20.
		int value = result.damage == 0 ? result.heal : -result.damage;
		UpdateChallengeMissionResultWhenUpdatePlayerHP( value );
	}

	void OnUpdateGold( int prev, int next ) {
		UpdateChallengeMissionResultWhenUpdateGold( prev, next );
	}


	/// <summary>
	/// Applies only to PlayerHPLimit missions. BanRecovery fails on any positive change.
	/// BanPlayerDying fails when HP is at or below a fifth of max HP, using integer division (max
	/// 103 gives 20). BanPlayerDamage fails when HP is below max.
	/// </summary>
	void UpdateChallengeMissionResultWhenUpdatePlayerHP( int value ) {
		if( _currentChallengeMissionData.type == ChallengeMissionMasterData.eType.PlayerHPLimit ) {
			if( ( _currentChallengeMissionData.IsContainsParam( "BanRecovery", false ) && value > 0 ) ||
				( _currentChallengeMissionData.IsContainsParam( "BanPlayerDying", false ) && player.status.currentHP <= player.status.GetCurrentMaxHP() / 5 ) || //瀕死から回復するのもNGにしておく
				( _currentChallengeMissionData.IsContainsParam( "BanPlayerDamage", false ) && player.status.currentHP < player.status.GetCurrentMaxHP() ) ) { //いずれかがダメージを受けた場合失敗にしておく
				_challengeMissionResult = eChallengeMissionResult.Failure;
			} else if( _currentChallengeMissionData.IsContainsParam( "BanHPLessThan_", true ) ) { //HPが指定値停電なったら失敗にする
				string borderValue = null;
				foreach( var data in _currentChallengeMissionData.typeParams ) {
					if( !string.IsNullOrEmpty( data ) && data.Contains( "BanHPLessThan_" ) ) {
						borderValue = data.Replace( "BanHPLessThan_", string.Empty );
						break;
					}
				}
				int bv;
				if( int.TryParse( borderValue, out bv ) && player.status.currentHP <= bv ) {
					_challengeMissionResult = eChallengeMissionResult.Failure;
				}
			}
		}
	}

	/// <summary>
	/// Applies only to AllPerfectClear missions. Leaving the floor by escape or warp fails it.
	/// Otherwise the mission fails when penalty tiles remain or, if the caller asks, when monsters
	/// remain.
	/// </summary>
	public void UpdateChallengeMissionResultWhenChangeChargePlayerState( bool isCheckExistMonster = false ) {
		if( _currentChallengeMissionData.type == ChallengeMissionMasterData.eType.AllPerfectClear ) {
			string activeStateName = GetActiveState().gameObject.name;
			if( activeStateName == "GameFloorEscapeState" || activeStateName == "GameFloorWarpState" ) {
				challengeMissionResult = eChallengeMissionResult.Failure;
			} else {
				// The penalty tiles are refreshed first so the check reads the current floor
				// state.
				UpdatePenaltyTileIndexArray();
				if( ( penaltyTileIndexArray != null && penaltyTileIndexArray.Length > 0 ) || ( isCheckExistMonster && IsExistMonster( true ) ) ) {
					challengeMissionResult = eChallengeMissionResult.Failure;
				}
			}
		}
	}

	/// <summary>
	/// Applies only to AvoidTrap missions. Setting off any trap fails the mission when the params
	/// contain "All"; otherwise only the listed trap IDs fail it.
	/// </summary>
	public void UpdateChallengeMissionResultWhenChangeTrapState( string trapID ) {
		if( _currentChallengeMissionData.type == ChallengeMissionMasterData.eType.AvoidTrap ) {
			if( _currentChallengeMissionData.IsContainsParam( "All", false ) || _currentChallengeMissionData.IsContainsParam( trapID, false ) ) {
				challengeMissionResult = eChallengeMissionResult.Failure;
			}
		}
	}

	/// <summary>
	/// Applies only to AvoidPenalty missions. Penalty damage fails the mission unless the player
	/// has the Iron phase change.
	/// </summary>
	public void UpdateChallengeMissionResultWhenPenaltyDamage() {
        if (_currentChallengeMissionData.type == ChallengeMissionMasterData.eType.AvoidPenalty && !player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron)) {
			challengeMissionResult = eChallengeMissionResult.Failure;
		}
	}

	/// <summary>
	/// Applies only to EscapeMonsters and RescueMonster missions. Defeating a monster whose ID is
	/// listed in the params fails the mission.
	/// </summary>
	public void UpdateChallengeMissionResultWhenBeatMonsters( string beatMonsterID ) {
		if( _currentChallengeMissionData.type == ChallengeMissionMasterData.eType.EscapeMonsters || _currentChallengeMissionData.type == ChallengeMissionMasterData.eType.RescueMonster ) {
			if( _currentChallengeMissionData.IsContainsParam( beatMonsterID, false ) ) {
				challengeMissionResult = eChallengeMissionResult.Failure;
			}
		}
	}
}
