/*
 * Manages the objects on the dungeon grid: moving monsters and items between tiles, finding and
 * playing knock-backs with optional falls, dropping the fire phase change, recording monster
 * kills, replaying queued counterattack and on-death skills, and spawning monsters, multi-tile
 * monsters and items. All of it reads and writes the shared currentMapData grid, indexed [row,
 * col], where a Vector2 index carries the column in x and the row in y. CalculateNnockBackIndex
 * returns a destination or (-1, -1), and PlayKnockBack moves its target to a given destination.
 * UpdateKilledMonster either finishes a kill at once or queues it in stackKilledMonsterInfoList,
 * which OnCounterMonsterSkillRequest later drains together with the counterattack queue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ゲーム中の状態
/// </summary>
public partial class GameState : StateMachine
{
	/// <summary>
	/// オブジェクトの移動処理
	/// </summary>
	private void MoveToObject(Vector2 targetIndex, Vector2 nextIndex, TileObjectInfo targetObjectInfo, TileInfo.eType targetType, bool animation, Action onMoveCallback, 
		iTween.EaseType easeType = iTween.EaseType.easeOutCubic, float time = 0.2f, bool isRotate = false)
	{
		// Both indices are read as [y, x], so y is the row and x the column; nothing here checks
		// bounds, so both must lie inside the grid.
		TileInfo currentTileInfo = currentMapData[(int)targetIndex.y, (int)targetIndex.x];
		TileInfo nextTileInfo = currentMapData[(int)nextIndex.y, (int)nextIndex.x];

		// ゲームの仕様に関わる種類を取得
		if (currentTileInfo.type == TileInfo.eType.Start
			|| currentTileInfo.type == TileInfo.eType.Goal
			|| currentTileInfo.type == TileInfo.eType.Trap
			|| currentTileInfo.type == TileInfo.eType.Escape
			|| currentTileInfo.type == TileInfo.eType.Block
			|| currentTileInfo.type == TileInfo.eType.Special
			|| currentTileInfo.type == TileInfo.eType.Skip
			|| currentTileInfo.type == TileInfo.eType.Guerrilla
			|| currentTileInfo.type == TileInfo.eType.Elevator
			|| currentTileInfo.type == TileInfo.eType.SelectDoor
			)
		{
			// When the source tile holds one of these fixed types, nothing moves and no tile data
			// changes. Only a trap's map object is removed from the view, and then the callback
			// runs synchronously.
			if (currentTileInfo.type == TileInfo.eType.Trap)
			{
				GameViewController.GetInstance().GetMapView().RemoveMapObjectInfo((int)targetIndex.y, (int)targetIndex.x);
			}
			if (onMoveCallback != null)
			{
				onMoveCallback();
			}
			return;
		}

		// Set by the monster or item branch so the view record's row and col can follow the
		// object; stays null for any other target type.
		MapObjectInfo mapObjectInfo = null;
		
		// オブジェクトが存在する場合、移動処理をアニメーションで行う
		if (targetObjectInfo != null)
		{
			if (targetType == TileInfo.eType.Monster)
			{
				TileEnemyInfo targetEnemyInfo = targetObjectInfo as TileEnemyInfo;
				GameEnemyStatus monsterStatus = targetEnemyInfo.status;
				// The status index moves before any animation starts, so lookups by position
				// already see the monster at its destination.
				monsterStatus.SetCurrentIndex((int)nextIndex.y, (int)nextIndex.x);
				MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monsterStatus.floorMonsterID);
				mapObjectInfo = GameViewController.GetInstance().GetMapView().GetMapMonsterInfo(monsterStatus.floorMonsterID);


				if (monsterView != null)
				{
					// Whether the sprite shows depends on the destination tile, through
					// IsNecessaryHideObject.
					if (!IsNecessaryHideObject(nextTileInfo))
					{
						monsterView.SetActiveSprite(true);
					}
					else
					{
						monsterView.SetActiveSprite(false);
					}
				}
			
				Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)nextIndex.y, (int)nextIndex.x);
				if (monsterView == null)
				{
					// With no view to move, the callback still runs after the move's time, once both
					// tiles are updated.
					if (animation && onMoveCallback != null)
					{
						QUABERENActionDelay.Action(time).Play(onMoveCallback);
					}
				}
				else if (animation)
				{
					// The callback runs from the view's move completion, so with animation it
					// fires after the tile data below has been rewritten.
					monsterView.MoveTo(position, (string message) =>
					{
						if (onMoveCallback != null)
						{
							onMoveCallback();
						}
					}, easeType, time, isRotate);
				}
				else
				{
					// Without animation the view jumps into place, and this method does not run
					// the callback.
					monsterView.SetPosition(position);
				}
			}
			else if (targetType == TileInfo.eType.Item || targetType == TileInfo.eType.Treasure)
			{
				mapObjectInfo = GameViewController.GetInstance().GetMapView().GetMapObjectInfo((int)targetIndex.y, (int)targetIndex.x);
				MapItemView mapItemView = mapObjectInfo.mapObject.GetComponent<MapItemView>();
				if (mapItemView != null)
				{
					if (!IsNecessaryHideObject(nextTileInfo))
					{
						mapItemView.SetActive(true);
					}
					else
					{
						mapItemView.SetActive(false);
					}
				}
				
				Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)nextIndex.y, (int)nextIndex.x);
				if (animation && mapItemView != null)
				{
					// The item's callback goes through the moveToObjectCallback field and
					// OnCompleteMoveToObject. The field holds only the latest callback, so one
					// animated item move has to finish before the next begins.
					moveToObjectCallback = onMoveCallback;
					mapItemView.MoveTo(position, OnCompleteMoveToObject, easeType, time, true);
				}
				else
				{
					// Used when there is no MapItemView or no animation: the object is placed
					// directly, and an animated move still waits time seconds before the callback.
					mapObjectInfo.mapObject.transform.localPosition = position;
					if (animation && onMoveCallback != null)
					{
						QUABERENActionDelay.Action(time).Play(onMoveCallback);
					}
				}
			}
			
			if (mapObjectInfo != null)
			{
				// Keeps the view-side record's row and col matched to the new tile, so later
				// lookups by position find the object.
				mapObjectInfo.row = (int)nextIndex.y;
				mapObjectInfo.col = (int)nextIndex.x;
			}
		}
		
		// 情報の更新
		nextTileInfo.type = targetType;
		// The destination takes the type and object even when targetObjectInfo is null.
		nextTileInfo.objectInfo = targetObjectInfo;
		
		// The source tile is reset to Normal only when a callback was passed; with a null callback
		// the source keeps its type and object.
		if (onMoveCallback != null)
		{
			currentTileInfo.type = TileInfo.eType.Normal;
			currentTileInfo.objectInfo = null;
		}
	}
	
	/// <summary>
	/// Completion handler for the animated item move; it forwards to whatever callback MoveToObject
	/// last stored.
	/// </summary>
	private void OnCompleteMoveToObject()
	{
		if (moveToObjectCallback != null)
		{
			moveToObjectCallback();
		}
	}
	
	/// <summary>
	/// ノックバック先の位置の計算
	/// </summary>
	public Vector2 CalculateNnockBackIndex(Vector2 currentIndex, BaseSSCharacterView.eDirection direction)
	{
		// GetLength(0) is the row count and GetLength(1) the column count, matching the [row, col]
		// order used throughout.
		int rowNum = currentMapData.GetLength(0);
		int columNum = currentMapData.GetLength(1);
		
		// Steps one tile in the given direction; Up lowers y and Down raises it. Example: from (2,
		// 3) going Left gives (1, 3).
		Vector2 nextIndex = currentIndex;
		if (direction == BaseSSCharacterView.eDirection.Up)
		{
			nextIndex.y -= 1;
		}
		else if (direction == BaseSSCharacterView.eDirection.Down)
		{
			nextIndex.y += 1;
		}
		else if (direction == BaseSSCharacterView.eDirection.Left)
		{
			nextIndex.x -= 1;
		}
		else if (direction == BaseSSCharacterView.eDirection.Right)
		{
			nextIndex.x += 1;
		}
		
		bool isMoveKnockBack = false;
		// Any other direction leaves nextIndex unchanged, and this check then turns it into the
		// (-1, -1) result.
		if (currentIndex != nextIndex)
		{
			if (nextIndex.x >= 0 && nextIndex.x < columNum && nextIndex.y >= 0 && nextIndex.y < rowNum)
			{
				TileInfo tileInfo = currentMapData[(int)nextIndex.y, (int)nextIndex.x];
				// Normal
				if (tileInfo.type == TileInfo.eType.Normal || tileInfo.type == TileInfo.eType.Trap)
				{
					// Knock-back may enter an empty or trap tile, an item tile whose item has gold
					// above zero, or a tile whose monster is already dead. Every other tile type
					// blocks it.
					isMoveKnockBack = true;
				}
				// Item
				else if (tileInfo.type == TileInfo.eType.Item)
				{
					TileItemInfo tileItemInfo = tileInfo.objectInfo as TileItemInfo;
					if (tileItemInfo.itemParam.master.gold > 0)
					{
						isMoveKnockBack = true;
					}
				}
				// Monster
				else if (tileInfo.type == TileInfo.eType.Monster)
				{
					TileEnemyInfo targetEnemyInfo = tileInfo.objectInfo as TileEnemyInfo;
					GameEnemyStatus enemyStatus = targetEnemyInfo.status;
					
					// 対象の位置のモンスターが既にダウンしている場合
					if (enemyStatus.IsDead())
					{
						isMoveKnockBack = true;
					}
				}
			}
		}
		
		// 移動可能な場合
		if (isMoveKnockBack)
		{
			// 壁に当たらない場合はノックバック先を返す
			Vector2 update = CalculateWallIndex(currentIndex, nextIndex, false);
			// Only a CalculateWallIndex result with both coordinates negative lets the move
			// through; any other result blocks it.
			if (update.x < 0 && update.y < 0)
			{
				return nextIndex;
			}
		}
		
		// (-1, -1) means no knock-back: out of bounds, a blocked tile, a wall, or no direction.
		return new Vector2(-1, -1);
	}
	
	/// <summary>
	/// ノックバックアニメーションの再生
	/// </summary>
	private void PlayKnockBack(string target, Vector2 nextIndex, BaseSSCharacterView.eDirection direction
	                           , float knockBackTime , float fallDelay,float fallTime
	                           , Action<bool> startFallCallback, Action<bool> finishCallback)
	{
		// target is either the literal "Player" or a floor monster ID. An unknown monster ID logs
		// an error and returns without animating or calling either callback.
		Vector2 currentIndex = new Vector2(-1, -1);
		
		// 対象の情報の取得
		GamePlayerStatus playerStatus = null;
		GameEnemyStatus monsterStatus = null;
		PlayerView playerView = null;
		MonsterView monsterView = null;
		if (target == "Player")
		{
			playerStatus = player.status;
			playerView = GameViewController.GetInstance().GetPlayerView();
			currentIndex = playerStatus.GetCurrentIndex();
		}
		else
		{
			monsterStatus = GetFloorMonsterStatus(target);
			if (monsterStatus != null)
			{
				monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
				currentIndex = monsterStatus.GetCurrentIndex();
			}
			else
			{
				Debug.LogError("PlayKnockBack monsterStatus is null. target:" + target);
				return;
			}
		}

	
		Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)nextIndex.y, (int)nextIndex.x);

		// If IsMovedTile reports the destination, the target falls there and the grid is left
		// unchanged; otherwise the grid is updated before the animation starts.
		bool isFall = false;
		// ノックバックして落下があるかどうかを判定		
		if (IsMovedTile(nextIndex))
		{
			isFall = true;
		}
		
		if (!isFall)
		{
			TileInfo currentTileInfo = currentMapData[(int)currentIndex.y, (int)currentIndex.x];
			TileInfo nextTileInfo = currentMapData[(int)nextIndex.y, (int)nextIndex.x];
			
			// 次の位置がTrapまたはItemの場合、ノックバック発動時に情報を削除する
			if (nextTileInfo.type == TileInfo.eType.Trap || nextTileInfo.type == TileInfo.eType.Item)
			{
				// A trap or item at the destination is removed from the view as the knock-back
				// begins, because the target will stand on that tile.
				GameViewController.GetInstance().GetMapView().RemoveMapObjectInfo((int)nextIndex.y, (int)nextIndex.x);
			}
			
			if (playerStatus != null)
			{
				// The destination is inserted into the drag path at currentPlayerDragColum, ahead
				// of the entry already there, and the new array replaces the old one. Example:
				// path [A, B, C] with column 1 becomes [A, next, B, C].
				List<Vector2> array = new List<Vector2>(currentDragIndexArray);
				array.Insert(currentPlayerDragColum, nextIndex);
				SetCurrentDragIndexArray(array.ToArray());
				playerStatus.SetCurrentIndex((int)nextIndex.y, (int)nextIndex.x);
				
				// The player is not stored on tiles, so the destination is cleared to Normal.
				nextTileInfo.type = TileInfo.eType.Normal;
				nextTileInfo.objectInfo = null;
			}
			else if (monsterStatus != null)
			{
				// The view record is looked up at the old position, so this lookup must come
				// before the tile data moves; the monster's tile type and object are then copied
				// to the destination.
				MapObjectInfo monsterObjectInfo = GameViewController.GetInstance().GetMapView().GetMapMonsterInfo((int)currentIndex.y, (int)currentIndex.x);
				monsterObjectInfo.row = (int)nextIndex.y;
				monsterObjectInfo.col = (int)nextIndex.x;
				monsterStatus.SetCurrentIndex((int)nextIndex.y, (int)nextIndex.x);
				nextTileInfo.type = currentTileInfo.type;
				nextTileInfo.objectInfo = currentTileInfo.objectInfo;
				
				// Runs after SetCurrentIndex, so the fire check looks at the destination tile. The
				// delay ends just before the knock-back finishes: 0.3 s gives 0.29 s.
				CheckRemovePhaseChangeFire(monsterStatus, knockBackTime - 0.01f);
				if (monsterView != null)
				{
					if (!IsNecessaryHideObject(nextTileInfo))
					{
						monsterView.SetActiveSprite(true);
					}
					else
					{
						monsterView.SetActiveSprite(false);
					}
				}

			}			
			// The source tile is cleared for both the player and a monster.
			currentTileInfo.type = TileInfo.eType.Normal;
			currentTileInfo.objectInfo = null;
			
			
			// Rebuilds the monster status array so that it matches the moved tile data.
			UpdateCurrentMonsterStatusArray();
		}
		
		DRAudioManager.GetInstance().PlaySE("dungeon_knockback");			
		// アニメーションの再生
		if (playerView != null)
		{
			// On arrival, a fall calls startFallCallback(true), plays the fall after fallDelay and
			// then calls finishCallback(true); without a fall only finishCallback(false) runs.
			playerView.MoveTo(position,(str)=>
			                  {
				
				if (isFall)
				{
					if (startFallCallback != null)
					{
						startFallCallback(true);
					}
					StartCoroutine( PlayFallAnimation(fallDelay,fallTime,playerView,null,()=>
					                                  {
						if (finishCallback != null)
						{
							finishCallback(true);
						}
					}));
				}
				else
				{
					if (finishCallback != null)
					{
						finishCallback(false);
					}
				}
			},iTween.EaseType.easeInCubic,knockBackTime,false);
			// Smoke is added at once and removed through RemoveParticle with its own timings,
			// apart from the move's completion.
			playerView.AddParticle("KnockBackSmoke", false, "Bottom");
			playerView.RemoveParticle(0.6f, 0.5f);
		}
		else if (monsterView != null)
		{
			monsterView.MoveTo (position, (str) => {
				
				if (isFall) {
					if (startFallCallback != null) {
						startFallCallback (true);
					}
					StartCoroutine (PlayFallAnimation (fallDelay, fallTime, null, monsterView, () => {
						if (finishCallback != null) {
							finishCallback (true);
						}
					}));
				}
				else
				{
					if (finishCallback != null)
					{
						finishCallback(false);
					}
				}
			},iTween.EaseType.easeInCubic,knockBackTime,false);
			monsterView.AddParticle("KnockBackSmoke", false, "Bottom");
			monsterView.RemoveParticle(0.6f, 0.5f);
		}
	}
	
	/// <summary>
	/// Callers here pass one view and null for the other, and the callback runs from that view's
	/// fall completion. The vanish sound is scheduled time seconds after the fall sound, alongside
	/// the view animation.
	/// </summary>
	private IEnumerator PlayFallAnimation(float delay, float time, PlayerView playerView, MonsterView monsterView, Action callback)
	{
		yield return new WaitForSeconds(delay);
		DRAudioManager.GetInstance().PlaySE("dungeon_falldown");
		QUABERENActionDelay.Action(time).Play(delegate
		{
			DRAudioManager.GetInstance().PlaySE("dungeon_vanish");
		});	
		if (playerView != null)
		{
			playerView.PlayFallAnimation(time, () =>
			                             {
				if (callback != null)
				{
					callback();
				}
			});
		}
		if (monsterView != null)
		{
			monsterView.PlayFallAnimation(time, () =>
			                              {
				if (callback != null)
				{
					callback();
				}
			});
		}
	}

	/// <summary>
	/// ファイヤーの床のフェイズチェンジ解除処理（ノックバック）
	/// </summary>
	public void CheckRemovePhaseChangeFire(GameEnemyStatus monsterStatus, float delay = 0.0f)
	{
		Vector2 currentIndex = monsterStatus.GetCurrentIndex();
		TileInfo tileInfo = currentMapData[(int)currentIndex.y, (int)currentIndex.x];
		// The fire phase change is dropped only when the monster has it and its current tile has
		// no subtype; a tile with any subtype keeps it.
		if (monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Fire) && tileInfo.subType == TileInfo.eSubType.None)
		{
			if (delay <= 0.0f)
			{
				RemovePhaseChange(monsterStatus.floorMonsterID, PhaseChangeMasterData.ePhaseChange.Fire);
			}
			else
			{
				// A positive delay defers the removal through a coroutine on this component.
				StartCoroutine(DelayRemovePhaseChangeFire(monsterStatus, delay));
			}
		}
	}
	
	private System.Collections.IEnumerator DelayRemovePhaseChangeFire(GameEnemyStatus monsterStatus, float delay)
	{
		yield return new WaitForSeconds(delay);
		// After the wait, removal goes by the floor ID; the tile condition was checked once, when
		// the wait began.
		if (monsterStatus != null)
		{
			RemovePhaseChange(monsterStatus.floorMonsterID, PhaseChangeMasterData.ePhaseChange.Fire);
		}
	}
	
	
	
	/// <summary>
	/// モンスター撃破時の情報の更新
	/// </summary>
	public void UpdateKilledMonster(GameEnemyStatus monsterStatus, Vector2 position, int beatExp, string beatEventID, Action callback
	                              , string onDeadSkillName = null, bool isPlayBeatEvent = false
	                                )
	{
		// モンスターを倒している場合
		if (monsterStatus != null && monsterStatus.IsDead())
		{
			// Floor ID and index are captured now for the lambdas that run after the beat event.
			string fID = monsterStatus.floorMonsterID;
			Vector2 currentIndex = monsterStatus.GetCurrentIndex();
			
			// 経験値の計算
			beatExp = player.status.CalculateExp(beatExp);
			
			//チャレンジミッションの更新
			UpdateChallengeMissionResultWhenBeatMonsters(monsterStatus.monsterID);

			// 最後に受けたダメージ情報の保持
			PopDeadMonsterDamageInfo(fID);
			// Popping first removes any earlier entry for this ID, because Dictionary.Add throws
			// on a duplicate key. The stored DamageInfo is a new object built from the monster's
			// current damage info.
			deadMonsterDamageInfo.Add(fID, (new DamageInfo(monsterStatus.damageInfo)));
			
			// モンスター撃破時のスキル実行前に行っておきたい処理を行う
			if (monsterStatus.isEndPoint)
			{
				// The end-point callback runs before the kill is stacked or finished, so it fires
				// ahead of any on-death skill.
				if (_deadEndPointMonsterCallback != null)
				{
					_deadEndPointMonsterCallback();
				}	
			}
			
			// 倒された瞬間に実行し、スキルが実行される場合はスタックして処理を遅延
			if (!string.IsNullOrEmpty(onDeadSkillName)
			    || (!string.IsNullOrEmpty(beatEventID) && !isPlayBeatEvent))
			{
				// A stacked entry keeps the already scaled experience. ExecuteOnDeadMonsterSkill
				// replays it by calling this method again with no skill name and isPlayBeatEvent
				// true, so the second call takes the immediate path. The callback runs now, before
				// the skill.
				StackKilledMonsterInfo killedMonsterInfo = new StackKilledMonsterInfo();
				killedMonsterInfo.monsterStatus = monsterStatus;
				killedMonsterInfo.position = position;
				killedMonsterInfo.beatExp = beatExp;
				killedMonsterInfo.beatEventID = beatEventID;
				killedMonsterInfo.onDeadSkillName = onDeadSkillName;
				stackKilledMonsterInfoList.Add(killedMonsterInfo);

				if (callback != null)
				{
					callback();
				}
			}
			else
			{
				// Immediate path: records the kill in the player's history. Once the item
				// description hides, it runs the beat event, and only then shows experience and
				// removes the monster.
				player.UpdateBeatMonsterHistoryDictionary(monsterStatus.monsterID);
				
				WaitHideItemDescription(()=>
				{
					// アイテム説明UIを非表示にする
					HideUseItemDialog();
					
					// 撃破時イベントの実行
					OnKilledMonsterEventRequest(beatEventID, () =>
					{
						if (beatExp > 0)
						{
							GameViewController.GetInstance().GetGameUIView().PlayExpDisplay(beatExp, position);
						}
						
						// Fetched again by ID after the beat event; a null result also skips the
						// removal.
						GameEnemyStatus fMonsterStatus = GetFloorMonsterStatus(fID);
						// 撃破時のスキル発動により復活などしている場合は情報の削除を行わない
						if (fMonsterStatus != null && fMonsterStatus.IsDead())
						{
							float range = DEFAULT_DAMAGE_RANGE_RATE_4;
							UpdateDarknessCircle(null, range);
							
							GameViewController.GetInstance().GetMapView().RemoveMonster(fID);
							GameViewController.GetInstance().GetGameUIView().RemoveMonsterHPBar(fID);
							GameViewController.GetInstance().GetGameUIView().RemoveMonsterTimeCountText(fID);
							// Removal order is darkness circle update, monster view, HP bar,
							// time-count text, then the tile's object info at the position
							// captured on entry.
							RemoveObjectInfo((int)currentIndex.y, (int)currentIndex.x, false);
						}
						
						if (callback != null)
						{
							callback();
						}
					});
				}, (callback == null));
			}
		}
		else
		{
			// A null status or a living monster does nothing beyond running the callback.
			if (callback != null)
			{
				callback();
			}
		}
	}


	/// <summary>
	/// モンスター撃破時のダメージ情報の取り出し
	/// </summary>
	public DamageInfo PopDeadMonsterDamageInfo(string floorMonsterID)
	{
		// Returns and removes the stored damage info for the ID, or returns null when none is
		// stored.
		if (deadMonsterDamageInfo.ContainsKey(floorMonsterID))
		{
			DamageInfo ret = deadMonsterDamageInfo[floorMonsterID];
			deadMonsterDamageInfo.Remove(floorMonsterID);
			return ret;
		}
		return null;
	}
	
	
	/// <summary>
	/// モンスターのスキルの実行
	/// </summary>
	public void OnCounterMonsterSkillRequest(Action callback)
	{
		// A pending forced state change skips all queued skills. With a null callback this check
		// does not return, and the queues still run.
		if (IsForceChangeStateRequest() && callback != null)
		{
			callback();
			return;
		}
		
		
		if (stackCounterattackMonsterInfoList.Count == 0 && stackKilledMonsterInfoList.Count == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		
		// Each round runs the counterattack queue, then the on-death queue, then waits for drop
		// animations. Skills run in a round can queue new entries, so the request repeats through
		// RetryCounterMonsterSkillRequest until both queues are empty at the end of a round.
		OnCounterattackMonsterSkillRequest(()=>
		{
			// 撃破時のスキルの実行
			OnDeadMonsterSkillRequest(()=>
			{
				OnCompleteDropObjectAnimation(()=>
				{
					if (stackCounterattackMonsterInfoList.Count == 0 && stackKilledMonsterInfoList.Count == 0)
					{
						if (callback != null)
						{
							callback();
						}
					}
					else
					{	
						RetryCounterMonsterSkillRequest(callback);
					}
				});
			});	
		});
	}
	
	/// <summary>
	/// Re-enters the whole request for another round with the same final callback.
	/// </summary>
	private void RetryCounterMonsterSkillRequest(Action callback)
	{
		OnCounterMonsterSkillRequest(callback);
	}
	
	
	
	/// <summary>
	/// モンスターの反撃時のスキル実行
	/// </summary>
	private void OnCounterattackMonsterSkillRequest(Action callback)
	{
		Debug.Log("GameState OnCounterattackMonsterSkillRequest");
		
		if (IsForceChangeStateRequest() && callback != null)
		{
			callback();
			return;
		}
		
		// 反撃のスタック数が存在しない場合は終了
		if (stackCounterattackMonsterInfoList.Count == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		
		// Starts the walk at index 0; each step is chained through the previous skill's completion
		// callback.
		ExecuteOnCounterattackMonsterSkill(0, callback);
	}
	
	/// <summary>
	/// 指定したモンスターを反撃時のスキルを再生
	/// </summary>
	private void ExecuteOnCounterattackMonsterSkill(int index, Action callback)
	{
		// インデックスが、配列を超えている場合は終了
		if (stackCounterattackMonsterInfoList.Count <= index)
		{
			// Count is read at every step, so entries added during the walk also run before the
			// list is cleared.
			stackCounterattackMonsterInfoList.Clear();
			
			if (callback != null)
			{
				callback();
			}
		}
		else
		{
			StackCounterattackMonsterInfo info = stackCounterattackMonsterInfoList[index];
			// A counterattack runs only if the monster is alive and still on the floor; otherwise
			// the entry is skipped. The skill targets "Player", and its bool result is ignored.
			if (info.monsterStatus != null && !info.monsterStatus.IsDead() && GetFloorMonsterStatus(info.monsterStatus.floorMonsterID) != null)
			{
				ExeSkillRequest((bool result)=>
				{
					ExecuteNextOnCounterattackMonsterSkill(index, callback);
				}, info.onCounterattackSkillName, info.monsterStatus.floorMonsterID, "Player");
			}
			else
			{
				ExecuteNextOnCounterattackMonsterSkill(index, callback);
			}
		}
	}
	
	/// <summary>
	/// 指定したモンスターの反撃時のスキル再生の次の処理
	/// </summary>
	private void ExecuteNextOnCounterattackMonsterSkill(int index, Action callback)
	{
		// Advances by one; because the steps chain through callbacks, each entry waits for the
		// previous skill to finish.
		ExecuteOnCounterattackMonsterSkill(index + 1, callback);
	}




	
	
	/// <summary>
	/// モンスター倒されたした時のスキル実行
	/// </summary>
	private void OnDeadMonsterSkillRequest(Action callback)
	{
		if (IsForceChangeStateRequest() && callback != null)
		{
			callback();
			return;
		}
		
		if (stackKilledMonsterInfoList.Count == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		
		// Starts the on-death walk at index 0, chained the same way as the counterattack walk.
		ExecuteOnDeadMonsterSkill(0, callback);
	}
	
	/// <summary>
	/// 指定したモンスターを倒されたに実行するスキル再生
	/// </summary>
	private void ExecuteOnDeadMonsterSkill(int index, Action callback)
	{
		if(stackKilledMonsterInfoList.Count <= index)
		{
			// As with the counterattack queue, entries added during the walk are reached before
			// the clear.
			stackKilledMonsterInfoList.Clear();
			if (callback != null)
			{
				callback();
			}
		}
		else
		{

			StackKilledMonsterInfo info = stackKilledMonsterInfoList[index];
			// The entry is skipped only when the monster no longer has a floor status; dead
			// monsters still run their skill.
			if (info.monsterStatus != null && GetFloorMonsterStatus(info.monsterStatus.floorMonsterID) != null)
			{
				ExeSkillRequest((bool result)=>
                {
					if (info.monsterStatus != null)
					{	
						// View and status are looked up again because the skill ran in between. A
						// missing view or a living monster goes straight to UpdateKilledMonster,
						// which only finishes a kill when the stacked status reports dead.
						MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(info.monsterStatus.floorMonsterID);
						GameEnemyStatus monsterStatus = GetFloorMonsterStatus(info.monsterStatus.floorMonsterID);
						if (monsterView != null)
		                {
							if (monsterStatus == null || monsterStatus.IsDead())
							{
								// The drag column feeds GetReplaceDieAnimation and falls back to 0
								// when no drag path exists; a floor with the Bug die pattern
								// overrides the result with DieBug.
								int column = currentDragIndexArray == null ? 0 : _currentPlayerDragColum;

								MonsterView.eAnim deadAnim = info.monsterStatus == null ? MonsterView.eAnim.Die : info.monsterStatus.GetReplaceDieAnimation(MonsterView.eAnim.Die, column);
								deadAnim = currentFloorDiePattern == DungeonsMasterData.eDieAnim.Bug ? MonsterView.eAnim.DieBug : deadAnim;
				                // The death effect and animation play only when the view is not
				                // already in that animation and the entry has no beat event. In
				                // that case the kill is finished from the animation's completion.
				                if (monsterView.GetCurrentAnim() != deadAnim && string.IsNullOrEmpty(info.beatEventID))
				                {
					                PlayDeadEffectAnimation(null, info.monsterStatus.floorMonsterID, info.monsterStatus.deadEffectPass, monsterView.GetPosition());
					                if (monsterView.GetCurrentAnim() != deadAnim)
					                {
										monsterView.PlayAnimation(deadAnim, () => 
										{
											// Every branch passes a null skill name and
											// isPlayBeatEvent true, so UpdateKilledMonster
											// finishes the kill instead of stacking it again.
											UpdateKilledMonster(info.monsterStatus, info.position, info.beatExp, info.beatEventID, () =>
                                            {
                                                ExecuteNextOnDeadMonsterSkill(index, callback);
                                            }, null, true);
                                        }, false);
					                }
					                else
					                {
										UpdateKilledMonster(info.monsterStatus, info.position, info.beatExp, info.beatEventID, () =>
                                        {
                                            ExecuteNextOnDeadMonsterSkill(index, callback);
                                        }, null, true);
									}
				                }
				                else
				                {
									UpdateKilledMonster(info.monsterStatus, info.position, info.beatExp, info.beatEventID, () =>
                                    {
                                        ExecuteNextOnDeadMonsterSkill(index, callback);
                                    }, null, true);
								}
								// These removals run right after the animation or
								// UpdateKilledMonster has been started, without waiting for them
								// to complete.
								monsterView.RemoveAllPhaseChangeAnimation();
								monsterView.RemoveCharaEffect();
								monsterView.RemoveRotateEffect();
	
							}
	                        else
	                        {
								UpdateKilledMonster(info.monsterStatus, info.position, info.beatExp, info.beatEventID, () =>
                                {
                                    ExecuteNextOnDeadMonsterSkill(index, callback);
                                }, null, true);
                            }
						}
		                else
		                {
							UpdateKilledMonster(info.monsterStatus, info.position, info.beatExp, info.beatEventID, () =>
                            {
                                ExecuteNextOnDeadMonsterSkill(index, callback);
                            }, null, true);
						}
					}
					else
					{
						ExecuteNextOnDeadMonsterSkill(index, callback);
					}
				}, info.onDeadSkillName, info.monsterStatus.floorMonsterID, "Player");
			}
			else
			{
				ExecuteNextOnDeadMonsterSkill(index, callback);
			}
		}
	}
	
	/// <summary>
	/// 指定したモンスターを倒されたスキルの実行の次の処理
	/// </summary>
	private void ExecuteNextOnDeadMonsterSkill(int index, Action callback)
	{
		ExecuteOnDeadMonsterSkill(index + 1, callback);
	}




	
	
	/// <summary>
	/// Spawns a monster on an in-bounds Normal tile and returns its floor ID, or returns null
	/// otherwise. A given drawIndex sets where the view is drawn, while the data stays at (row,
	/// col).
	/// </summary>
	public string CreateMonster(string monsterID, int row, int col, bool isCheckSubType = false, bool isPlayDropAnimation = false, Vector2? drawIndex = null)
	{
		TileInfo[,] mapData = currentMapData;
		int rowNum = mapData.GetLength(0);
		int columNum = mapData.GetLength(1);
		UpdateCurrentMonsterStatusArray();
		
		if (row >= 0 && row < rowNum && col >= 0 && col < columNum)
		{
			if (mapData[row, col].type == TileInfo.eType.Normal)
			{
				// IDs start as "row_col", and a clash adds "_1", "_2" and so on. Example: with
				// "2_3" and "2_3_1" taken, the result is "2_3_2". The loop repeats until a full
				// pass over the status array finds no match.
				string floorMonstereID = String.Format("{0}_{1}", row, col);
				string tempFloorMonstereID = floorMonstereID;
				int loopCounter = 0;
				
				// The array was rebuilt just before, so it reflects the monsters currently on the
				// map.
				GameEnemyStatus[] statusArray = currentMonsterStatusArray;
				bool isLoopEnd = false;
				while(!isLoopEnd)
				{
					bool isExists = false ;
					foreach (GameEnemyStatus st in statusArray)
					{
						if (st != null && st.floorMonsterID == tempFloorMonstereID)
						{
							loopCounter++;
							tempFloorMonstereID = string.Concat(floorMonstereID, "_", loopCounter);
							isExists = true;
						}
					}
					if (!isExists)
					{
						isLoopEnd = true;
					}
				}
				
				// Spawning draws from a stored seed list, and the global Unity random seed is
				// saved and restored around the spawn. Without the list, the spawn uses the
				// current random state and only logs an error.
				int oldSeed = 0;
				bool isSetSeed = false;
				if (_createMonsterSeedArray != null)
				{
					isSetSeed = true;
					oldSeed = UnityEngine.Random.seed;
					SetRandomSeed(_createMonsterSeedArray[_createMonsterSeedIndex]);
				}
				else
				{
					Debug.LogError("GameState CreateMonster _createMonsterSeedArray is null.");
				}
				
				// 仮設定
				mapData[row, col].type = TileInfo.eType.Monster;
				mapData[row, col].SetupTileObjectInfo(monsterID, tempFloorMonstereID, null);
				
				UpdateCurrentMonsterStatusArray();
				TileEnemyInfo info = mapData[row, col].objectInfo as TileEnemyInfo;
				MonsterView view = null;
				if (drawIndex != null)
				{
					Vector2 drawIndexTemp = (Vector2)drawIndex;
					GameViewController.GetInstance().GetMapView().AddMonster(row, col, info, true, drawIndexTemp);
					// With a drawIndex the view is looked up at the floored draw position: (1.5,
					// 3) gives row 3, column 1.
					view = GameViewController.GetInstance().GetMapView().GetMonsterView(Mathf.FloorToInt(drawIndexTemp.y), Mathf.FloorToInt(drawIndexTemp.x));
					
				}
				else
				{
					GameViewController.GetInstance().GetMapView().AddMonster(row, col, info);
					view = GameViewController.GetInstance().GetMapView().GetMonsterView(row, col);
				}
				
				GameEnemyStatus status = info.status;
				HPBarView hpBarView = GameViewController.GetInstance().GetGameUIView().AddMonsterHPBar(status.floorMonsterID, status.hpBarSize);
				view.SetHPBarView(hpBarView, status.type == MonsterMasterData.eType.Boss
					                  , status.type != MonsterMasterData.eType.Boss || status.monsterLevel <= 1);
				
				// ボス以外の場合は、適正レベルを再抽選する
				if (status.type != MonsterMasterData.eType.Boss)
				{
					// Non-boss levels are reset to 60 percent of the dungeon level, truncated,
					// with a floor of 1. Example: level 10 gives 6, and level 1 gives 1.
					int restrictedLevel = Mathf.Max(1, (int)((float)_dungeonLevel * 0.6f));
					status.UpdateMonsterLevel(restrictedLevel, true);
				}

				if (status.isEndPoint)
				{
					DoorTextView doorTextView = GameViewController.GetInstance().GetGameUIView().AddMonsterTimeCountText(status.floorMonsterID);
					view.SetTimeCountView(doorTextView);
				}
				
				view.SetHPInfo(status.currentHP, status.GetCurrentMaxHP(), status.type == MonsterMasterData.eType.Boss);
				view.SetScale(status.ssObjectScale * status.scaleRate, 0.0f);
				view.GetHPBarView().UpdateHPBarHeight(status.monsterSize, status.ssObjectScale * status.scaleRate);
				// Set after the view setup; CreateBigMonster later overwrites it with the big
				// monster's own index.
				status.SetCurrentIndex(row, col);
				
					// With isCheckSubType the tile decides visibility, and a hidden monster skips
					// the drop animation; without it the drop animation plays whenever requested.
					if (isCheckSubType)
					{
						if (!IsNecessaryHideObject(mapData[row, col]))
						{
							view.SetActiveSprite(true);
							if (isPlayDropAnimation)
							{
								PlayDropMonsterAnimation(view);
							}
						}
						else
						{
							view.SetActiveSprite(false);
						}
					}
					else
					{
						if (isPlayDropAnimation)
						{
							PlayDropMonsterAnimation(view);
						}
					}
					
				string gState = GetActiveState().gameObject.name;	
				
				// Touch events are enabled only when the active state's GameObject is named
				// GameDragLineState.
				if (gState == "GameDragLineState")
				{
					view.SetActiveTouchEvent(true);
				}

				if (_isLuckySpellMode)
				{
					// ラッキースペル中はドロップ情報を強化する
					UpgradeMonsterDropInfo(status);
				}
				
				// An on-load skill runs at once with this monster's floor ID, and the HP display
				// is refreshed after it.
				string onLoadedSkillName = status.GetOnLoadSkillName();
				if (!string.IsNullOrEmpty(onLoadedSkillName))
				{
					GameSkillFunctions.GetInstance().ExecuteSkill(onLoadedSkillName, null, status.floorMonsterID, null);
					view.SetHPInfo(status.currentHP, status.GetCurrentMaxHP(), status.type == MonsterMasterData.eType.Boss);
				}

				if (isSetSeed)
				{
					SetRandomSeed(oldSeed);
				}
				// The seed index advances on every successful spawn, seeded or not, and wraps to 0
				// with a warning at MAX_CREATE_MONSTER_SEED_LENGTH.
				_createMonsterSeedIndex++;
				if (_createMonsterSeedIndex >= MAX_CREATE_MONSTER_SEED_LENGTH)
				{
					_createMonsterSeedIndex = 0;
					Debug.LogWarning("GameState CreateMonster _createMonsterSeedIndex >= MAX_CREATE_MONSTER_SEED_LENGTH");
				}
				
				
				return tempFloorMonstereID;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Counts running drop animations: each completion decrements the count, clamped at 0. The flag
	/// requests the drop-monster dialog.
	/// </summary>
	private void PlayDropMonsterAnimation(MonsterView view)
	{
		isRequestShowDropMonsterDialog = true;
		++playDropObjectAnimationCounter;
		view.PlayDropAnimation(() =>
		                       {
			--playDropObjectAnimationCounter;
			if (playDropObjectAnimationCounter < 0)
			{
				playDropObjectAnimationCounter = 0;
			}
		});
	}
	
	/// <summary>
	/// Only the first listed tile spawns a real monster; the other tiles share its object info, so
	/// every tile of the shape refers to one status. Returns the floor ID from that first spawn.
	/// </summary>
	public string CreateBigMonster(string monsterID, int bigMonsterID, Vector2 currentIndex, List<Vector2> bigMonsterIndexList, bool isCheckSubType = false, bool isPlayDropAnimation = false)
	{
		// 最小/最大の位置を取得して描画位置を計算
		Vector2 start = new Vector2(5, 5);
		Vector2 end = Vector2.zero;
		foreach (Vector2 index in bigMonsterIndexList)
		{
			if (start.x > index.x)
			{
				start.x = index.x;
			}
			if (start.y > index.y)
			{
				start.y = index.y;
			}
			if (end.x < index.x)
			{
				end.x = index.x;
			}
			if (end.y < index.y)
			{
				end.y = index.y;
			}
		}
		
		
		Vector2 size = Vector2.zero;
		Vector2 drawIndex = Vector2.zero;
		
		// Example: tiles (1,2), (2,2), (1,3) and (2,3) give start (1,2), end (2,3), size (2,2) and
		// drawIndex (1.5, 3), the horizontal centre of the bottom row.
		size = end - start + Vector2.one;
		drawIndex = new Vector2(start.x + (size.x - 1) / 2 , end.y);
		
		// 最初のタイルのみモンスターを生成し、それ以外はデータのみ設定する
		string fID = null;
		TileObjectInfo info = null;
		foreach (Vector2 index in bigMonsterIndexList)
		{
			int tileX = (int)index.x;
			int tileY = (int)index.y;
			if (info == null)
			{
				// Passing drawIndex places the view at the shape's bottom centre, while the data
				// lives on this first tile.
				fID = GetInstance().CreateMonster(monsterID, tileY, tileX, isCheckSubType, isPlayDropAnimation, drawIndex);
				info = currentMapData[tileY, tileX].objectInfo;
			}
			else
			{
				// The same object reference is stored, so later changes through any tile reach
				// that one object.
				currentMapData[tileY, tileX].objectInfo = info;
				currentMapData[tileY, tileX].type = TileInfo.eType.Monster;
			}
			currentMapData[tileY, tileX].bigMonsterID = bigMonsterID;
			currentMapData[tileY, tileX].drawIndex = drawIndex;
		}
		
		UpdateCurrentMonsterStatusArray();
		GameEnemyStatus mainStatus = GetInstance().GetFloorMonsterStatus(fID);
		// Replaces the row and column that CreateMonster stored for the first tile with
		// currentIndex.
		mainStatus.SetCurrentIndex((int)currentIndex.y, (int)currentIndex.x);
		
		return fID;
	}
	
	
	private bool PlayReplaceDamageSound(GameBaseStatus targetStatus)
	{
		// A status can name a replacement damage sound under replaceDamageSoundName; the method
		// returns true only when one was played.
		string soundName = targetStatus.GetUniqueDataDictionaryStringValue("replaceDamageSoundName");
		bool isPlay = false;
		if (!string.IsNullOrEmpty(soundName))
		{
			DRAudioManager.GetInstance().PlaySE(soundName);
			isPlay = true;
		}
		return isPlay;
	}


	/// <summary>
	/// アイテムの生成
	/// </summary>
	/// <param name="itemID">Item identifier.</param>
	/// <param name="row">Row.</param>
	/// <param name="col">Col.</param>
	/// <param name="isCheckSubType">If set to <c>true</c> is check sub type.</param>
	/// <param name="isPlayDropAnimation">If set to <c>true</c> is play drop animation.</param>
	/// <param name="dropGold">Drop gold.</param>
	public string CreateItem(string itemID, int row, int col, bool isCheckSubType = false, bool isPlayDropAnimation = false, int dropGold = -1, int useCount = 0)
	{
		// Only an in-bounds Normal tile gets an item; dropGold above zero overrides the item's
		// gold, and useCount is stored either way.
		TileInfo[,] mapData = currentMapData;
		int rowNum = mapData.GetLength(0);
		int columNum = mapData.GetLength(1);
		
		if (row >= 0 && row < rowNum && col >= 0 && col < columNum)
		{
			if (mapData[row, col].type == TileInfo.eType.Normal)
			{
				mapData[row, col].type = TileInfo.eType.Item;
				mapData[row, col].SetupTileObjectInfo(itemID, null, null);
				TileItemInfo info = mapData[row, col].objectInfo as TileItemInfo;
				if (info != null)
				{
					if (dropGold > 0)
					{
						// Gold above zero is what lets CalculateNnockBackIndex push a target onto
						// this item's tile.
						info.itemParam.master.gold = dropGold;
					}
					info.useCount = useCount;
				}
				
				GameViewController.GetInstance().GetMapView().AddItem(row, col, mapData[row, col]);
				
				MapItemView mapItemView = GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);
				
				string gState = GetActiveState().gameObject.name;	
				
				// Same rule as in CreateMonster: touch input is enabled only while the drag-line
				// state is active.
				if (gState == "GameDragLineState")
				{
					mapItemView.SetActiveTouchEvent(true);
				}
				
				// Visibility and the drop animation follow the same rules as in CreateMonster.
				if (isCheckSubType)
				{
					if (mapItemView != null)
					{
						if (!IsNecessaryHideObject(mapData[row, col]))
						{
							mapItemView.SetActive(true);
							if (isPlayDropAnimation)
							{
								PlayDropItemAnimation(mapItemView);
							}
						}
						else
						{
							mapItemView.SetActive(false);
						}
					}
				}
				else
				{
					if (isPlayDropAnimation && mapItemView != null)
					{
						PlayDropItemAnimation(mapItemView);
					}
				}
			}
		}
		return null;
	}
}
