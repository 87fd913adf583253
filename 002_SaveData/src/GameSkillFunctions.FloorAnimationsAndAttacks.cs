/*
 * Drives dungeon presentation on the partial GameSkillFunctions MonoBehaviour: floor removal, door
 * and goal visibility, screen fades, boss entrances, darkness-circle changes, skill wind-ups and
 * attacks. It reads state from GameState, draws through views reached from GameViewController, and
 * usually hands longer work to private coroutines that step once per frame-length wait. Sequences
 * that a caller waits on begin with ResetCompleteFunction and end with OnCompleteFunction. The
 * line-attack pair shares the onCompleteFirstAttack and onCompleteFirstAnimation flags, and the
 * raster-scroll pair shares rasterScroll. UpdateMoveToBossStartPosition has to run before
 * PlayMoveToBossEffect because it supplies the start point that effect reads.
 */
using System;
using System.Collections;
using UnityEngine;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour
{
	/// <summary>
	/// Coroutine that spins and shrinks the camera's TrickTripEffect while fading a black overlay
	/// away, then destroys the effect component, removes the overlay and invokes the optional
	/// callback. DoNotToLua keeps this SLua-bound class from exporting it to Lua.
	/// </summary>
	[DoNotToLua]
	IEnumerator ExecutePlayFinishTrickTripEffect(Action callback, float animationTime, float fadeOutTime)
	{
		var effect = GameViewController.GetInstance().GetGameMainCameraObject().GetComponent<TrickTripEffect>();
		if (effect == null) {
			Debug.LogError("ExecutePlayFinishTrickTripEffect TrickTripEffect is null.");
		}

		var time = 0.0f;
		var animationAngle = 3600.0f;
		var animationRadius = 0.7f;
		while (time < animationTime) {
			yield return new WaitForSeconds(Time.deltaTime);

			// With animationTime 2 and time 1, the angle is 1800 and the radius is 0.4; both fall
			// linearly toward 0 and 0.1.
			var angle = Mathf.Lerp(animationAngle, 0.0f, time / animationTime);
			var radius = Mathf.Lerp(animationRadius, 0.1f, time / animationTime);
			var alpha = 0.0f;
			// The overlay alpha goes from 1 to 0 over the first fadeOutTime seconds and stays 0
			// after that. With fadeOutTime 0.5 and time 0.25, alpha is 0.5.
			if (time < fadeOutTime) {
				alpha = Mathf.Lerp(1.0f, 0.0f, time / fadeOutTime);
			}
			effect.SetAngle(angle);
			effect.SetRadius(radius);
			GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.black, alpha);

			// Time advances after the values are applied, so the last frame shows a value just
			// short of the end. The Min clamp makes the loop exit once animationTime is reached.
			time = Mathf.Min(time + Time.deltaTime, animationTime);
		}
		GameObject.Destroy(effect);
		GameViewController.GetInstance().GetGameUIView().RemoveOverlay();

		if (callback != null) {
			callback.Invoke();
		}
	}

	// エフェクトを再生して床を消す
	public void PlayRemoveFloorEffect()
	{
		// Every wall is removed first. The loop then plays the removal animation on each tile not
		// marked as moved, and for a living monster on that tile it plays a death animation and
		// hides the sprite.
		RemoveWallAll (true);

		TileInfo[,] tileData = GameState.GetInstance().GetCurrentMapData();
		int row = tileData.GetLength(0);
		int col = tileData.GetLength(1);
		for (int i = 0; i < row; ++i) {
			for (int j = 0; j < col; ++j) {
				// The index is built as (column, row), so x is j and y is i, while tileData is
				// indexed [row, column].
				Vector2 index = new Vector2(j, i);
				if (GameState.GetInstance().IsMovedTile(index)) {
					continue;
				}

				GameViewController.GetInstance().GetMapView().PlayTileAnimation(i, j, false);

				if (tileData[i,j].type == TileInfo.eType.Monster) {
					if (tileData [i, j].objectInfo != null) {
						TileEnemyInfo enemy = tileData[i,j].objectInfo as TileEnemyInfo;
						// Monsters with a takeover status, or with no status or view, keep their
						// tile animation but get no death animation.
						if (enemy == null || enemy.status == null || enemy.status.isTakeoverStatus) {
							continue;
						}

						MonsterView view = GameViewController.GetInstance().GetMapView ().GetMonsterView (enemy.status.floorMonsterID);
						if (view == null) {
							continue;
						}

						// The player's drag column is passed as the swipe direction only while the
						// player is in the charge state; otherwise it is 0. The monster's status
						// may substitute its own death animation for Die.
						var swipeDirection = GameState.GetInstance().IsChargePlayerState() ? GameState.GetInstance().currentPlayerDragColum : 0;
						var animation = enemy.status == null ? MonsterView.eAnim.Die : enemy.status.GetReplaceDieAnimation(MonsterView.eAnim.Die, swipeDirection);
						view.PlayAnimation(animation, () => {
							view.SetActiveSprite(false);
						}, false);
					}
				}
			}
		}
	}

	public void UpdateMoveToBossStartPosition(string target)
	{
		var view = GameViewController.GetInstance().GetMapView().GetMonsterView (target);
		if (view == null) {
			return;
		}
		// Records where the target monster is right now. PlayMoveToBossEffect later starts the
		// monster from this point. If no view exists, the previous value is kept.
		moveToBossStartPosition = view.GetPosition ();
	}

	// ボスにカメラのスポットライトを移動するエフェクトを再生する
	public void PlayMoveToBossEffect(string target, float moveTime)
	{
		TileInfo[,] tileData = GameState.GetInstance().GetCurrentMapData();
		int row = tileData.GetLength(0);
		int col = tileData.GetLength(1);
		for (int i = 0; i < row; ++i) {
			for (int j = 0; j < col; ++j) {
				// Every tile and all four of its walls replay their creation animation before the
				// boss moves.
				GameViewController.GetInstance().GetMapView().PlayTileCreateAnimation(i, j);
				GameViewController.GetInstance().GetMapView().PlayWallCreateAnimation(i, j, "Top");
				GameViewController.GetInstance().GetMapView().PlayWallCreateAnimation(i, j, "Bottom");
				GameViewController.GetInstance().GetMapView().PlayWallCreateAnimation(i, j, "Left");
				GameViewController.GetInstance().GetMapView().PlayWallCreateAnimation(i, j, "Right");
			}
		}

		var view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
		if (view == null) {
			return;
		}
		// The view's current position is its destination. It jumps to the stored start point,
		// carries an afterglow particle while it eases there with easeOutCubic over moveTime, and
		// drops the particle on arrival.
		var movePosition = view.GetPosition();
		view.SetPosition(moveToBossStartPosition);
		view.AddParticle("LasBossAfterGlow", false, "Top");
		view.MoveTo(movePosition, (string msg) => {
			view.RemoveParticle(0.0f, 0.0f);
		}, iTween.EaseType.easeOutCubic, moveTime);
	}

	// ゴールを見えなくする
	public void SetActiveGoalDoor(bool isActive)
	{
		TileInfo[,] tileData = GameState.GetInstance().GetCurrentMapData();
		int row = tileData.GetLength(0);
		int col = tileData.GetLength(1);
		for (int i = 0; i < row; ++i) {
			for (int j = 0; j < col; ++j) {
				TileInfo tileInfo = tileData[i, j];
				if (tileInfo.type == TileInfo.eType.Goal) {
					GameViewController.GetInstance().GetMapView().GetGoalDoorView().gameObject.SetActive(isActive);
					// When hidden, the goal tile is drawn as a Block sprite with design ID 0. When
					// shown, it gets the Door type and the tile's own designID back.
					var tileType = isActive ? TileView.eType.Door : TileView.eType.Block;
					var tileDesignID = isActive ? tileInfo.designID : 0;
					GameViewController.GetInstance().GetMapView().SetTileSpriteWithType(i, j, tileType, TileInfo.eSubType.None, tileDesignID);
					// The break leaves only the inner column loop, so scanning continues on later
					// rows.
					break;
				}
			}
		}
	}

	// スタート表示を見えなくする
	public void SetActiveStartDoorText(bool isActive)
	{
		var view = GameViewController.GetInstance().GetGameUIView().GetStartDoorTextView();
		if (view != null) {
			if (isActive) {
				view.SetDoorText("START");
			} else {
				view.SetDoorText(null);
			}
		}
		// The saved flag is written even when no text view exists, so the stored state always
		// follows isActive.
		GameState.GetInstance().GetFloorDesignSaveData().isActiveStartDoor = isActive;
	}

	// ゴールの表示を見えなくする
	public void SetActiveGoalDoorText(bool isActive)
	{
		var view = GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView();
		if (view != null) {
			if (isActive) {
				view.SetDoorText("GOAL");
				view.SetExitDoorText("EXIT");
			} else {
				view.SetDoorText(null);
				view.SetExitDoorText(null);
			}
		}
		GameState.GetInstance().GetFloorDesignSaveData().isActiveGoalDoor = isActive;
	}

	public void PlayStartDoorAnimation(string animName)
	{
		// Enum.Parse is case-sensitive and throws if animName does not name a DoorView.eAnim
		// member.
		var anim = (DoorView.eAnim)Enum.Parse(typeof(DoorView.eAnim), animName);
		GameViewController.GetInstance().GetMapView().GetStartDoorView().PlayAnimation(anim, null);
	}

	public void GoalStartDoorAnimation(string animName)
	{
		var anim = (DoorView.eAnim)Enum.Parse(typeof(DoorView.eAnim), animName);
		GameViewController.GetInstance().GetMapView().GetGoalDoorView().PlayAnimation(anim, null);
	}

	// イベント再生
	public void PlayEvent(string eventName)
	{
		ResetCompleteFunction();
		// Inventory buttons are turned off only if they were on, and the remembered state decides
		// whether they are turned back on after the event.
		var isPassEnabledButton = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().IsEnabledButton();
		if (isPassEnabledButton) {
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);
		}
		// The event is dispatched only after the item description has been hidden. When it ends,
		// auto-release objects are destroyed before completion is signaled.
		GameState.GetInstance().WaitHideItemDescription(() => {
			EventSequenceFunctions.GetInstance().DispatchDungeonEvent(eventName, () => {
				if (isPassEnabledButton) {
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
				}
				ActorManager.GetInstance().DestroyAutoReleaseObj();
				OnCompleteFunction();
			});
		});
	}

	public void PlayDungeonFadeInAnimation(float time, float r = 1.0f, float g = 1.0f, float b = 1.0f)
	{
		var col = new Color(r, g, b, 1.0f);
		// The r, g and b values default to white. Alpha is controlled by the coroutine.
		StartCoroutine(ExecuteDungeonFadeInAnimation(time, col));
	}

	[DoNotToLua]
	IEnumerator ExecuteDungeonFadeInAnimation(float time, Color col)
	{
		// An overlay is added at alpha 0 and raised to full opacity. A time of 0 skips the loop
		// and jumps straight to alpha 1.
		GameViewController.GetInstance().GetGameUIView().AddOverlay(null,  50);
		GameViewController.GetInstance().GetGameUIView().SetOverlayColor(col, 0.0f);
		var currentTime = 0.0f;
		while (currentTime < time) {
			yield return new WaitForSeconds(Time.deltaTime);
			var alpha = Mathf.Lerp(0.0f, 1.0f, currentTime / time);
			GameViewController.GetInstance().GetGameUIView().SetOverlayColor(col, alpha);
			currentTime = Mathf.Min(currentTime + Time.deltaTime, time);
		}
		// Because the loop's last step uses a value below time, full opacity is set explicitly
		// here.
		GameViewController.GetInstance().GetGameUIView().SetOverlayColor(col, 1.0f);
	}

	public void PlayDungeonFadeOutAnimation(float time, float r = 1.0f, float g = 1.0f, float b = 1.0f)
	{
		var col = new Color(r, g, b, 1.0f);
		StartCoroutine(ExecuteDungeonFadeOutAnimation(time, col));
	}

	[DoNotToLua]
	IEnumerator ExecuteDungeonFadeOutAnimation(float time, Color col)
	{
		var currentTime = 0.0f;
		while (currentTime < time) {
			yield return new WaitForSeconds(Time.deltaTime);
			var alpha = Mathf.Lerp(1.0f, 0.0f, currentTime / time);
			GameViewController.GetInstance().GetGameUIView().SetOverlayColor(col, alpha);
			currentTime = Mathf.Min(currentTime + Time.deltaTime, time);
		}
		GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
	}

	public void PlayDungeonRasterScrollInAnimation(float animationTime = 3.0f)
	{
		// Each call adds a new RasterScroll component to the main camera and overwrites the stored
		// reference. The out animation acts only on the most recent one.
		rasterScroll = GameViewController.GetInstance().GetGameMainCameraObject().AddComponent<RasterScroll>();
		rasterScroll.PlayInAnimation(null, null, animationTime);
	}

	public void PlayDungeonRasterScrollOutAnimation(float animationTime = 3.0f)
	{
		if (rasterScroll == null) {
			Debug.LogError ("GameSkillFunctions PlayDungeonRasterScrollOutAnimation rasterScroll is null.");
			return;
		}
		// The component is destroyed and the field cleared only when the out animation calls back.
		rasterScroll.PlayOutAnimation(null, () => {
			GameObject.Destroy(rasterScroll);
			rasterScroll = null;
		}, animationTime);
	}

	/// <summary>
	/// トレジャー開放
	/// </summary>
	public void ShowAllTreasureContents()
	{
		GameState.GetInstance().ShowAllTreasureContents();
	}

	/// <summary>
	/// トレジャー非表示
	/// </summary>
	public void HideAllTreasureContents()
	{
		GameState.GetInstance().HideAllTreasureContents();
	}

	public void PlayFallAnimation(string target, float time)
	{
		// The fall sound plays at once and the vanish sound after time seconds, whether or not a
		// monster view is found.
		DRAudioManager.GetInstance().PlaySE("dungeon_falldown");
		QUABERENActionDelay.Action(time).Play (() => {
			DRAudioManager.GetInstance().PlaySE("dungeon_vanish");
		});
		// The literal "Player" selects the player view; any other string is looked up as a floor
		// monster ID.
		if (target == "Player") {
			GameViewController.GetInstance().GetPlayerView().PlayFallAnimation(time, null);
		} else {
			var view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
			if (view != null) {
				view.PlayFallAnimation(time, null);
			}
		}
	}

	// ゲーム画面を一瞬眩しくする
	public void PlayFlash()
	{
		GameViewController.GetInstance().GetGameUIView().PlayFlash();
	}

	// 全HPバーを非表示にする
	public void HideAllHPBar(float delay = 0.0f)
	{
		StartCoroutine(DelayHideAllHPBar(delay));
	}

	[DoNotToLua]
	IEnumerator DelayHideAllHPBar(float delay)
	{
		// The controller and player view are checked only after the delay, so the coroutine ends
		// quietly if they are gone by then.
		yield return new WaitForSeconds(delay);

		if (GameViewController.GetInstance() == null) {
			yield break;
		}
		if (GameViewController.GetInstance().GetPlayerView() == null) {
			yield break;
		}

		GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);

		var statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		foreach (var status in statusArray) {
			if (status == null) {
				continue;
			}
			var view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
			if (view == null) {
				continue;
			}
			// Monsters with a countdown action keep their HP info visible.
			if (!string.IsNullOrEmpty(status.countdownActionName)) {
				continue;
			}
			view.SetActiveHPInfo(false);
		}
	}


	// 暗闇エリアを拡大・縮小する
	public void PlayDarknessCircleAnimation(float time, float wait, float range)
	{
		var player = GameState.GetInstance().GetPlayer();
		var dungeonMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		// The animation runs only on a floor the dungeon master marks as dark, or when the
		// darkness count is zero.
		if ( dungeonMasterData.IsDarkness(player.GetCurrentFloor(), player.floorType, player.specialFloorID) ||
			GameState.GetInstance().IsDarknessCountZero()
			) {
			StartCoroutine(ExecutePlayDarknessCircleAnimation(time, wait, range));
		}
	}

	[DoNotToLua]
	IEnumerator ExecutePlayDarknessCircleAnimation(float time, float wait, float range)
	{
		// The player's current circle range is both the start point and the value restored at the
		// end.
		var playerCircleRange = GameViewController.GetInstance().GetPlayerView().GetDarknessCircleRange();
		var currentTime = 0.0f;
		while (currentTime < time) {
			// Time advances before the value is applied, so the last step lands exactly on range.
			// With time 1, a start of 3 and range 1, the value at 0.5 seconds is 2.
			currentTime = Mathf.Min(currentTime + Time.deltaTime, time);
			var currentCircleRange = Mathf.Lerp(playerCircleRange, range, currentTime / time);
			GameViewController.GetInstance().GetPlayerView().UpdateDarknessCircleRange(currentCircleRange);
			// While this runs, GameState carries the animated value in replacePlayerCircleRange.
			GameState.GetInstance().replacePlayerCircleRange =  currentCircleRange;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		yield return new WaitForSeconds(wait);
		// After holding for wait seconds, the circle eases back to the original range over the
		// same time.
		currentTime = 0.0f;
		while (currentTime < time) {
			currentTime = Mathf.Min(currentTime + Time.deltaTime, time);
			var currentCircleRange = Mathf.Lerp(range, playerCircleRange, currentTime / time);
			GameViewController.GetInstance().GetPlayerView().UpdateDarknessCircleRange(currentCircleRange);
			GameState.GetInstance().replacePlayerCircleRange =  currentCircleRange;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		// Setting the field to -1 clears the override, and the view is reset to the exact starting
		// range. With time 0 both loops are skipped and only the wait and the reset happen.
		GameState.GetInstance().replacePlayerCircleRange =  -1;
		GameViewController.GetInstance().GetPlayerView().UpdateDarknessCircleRange(playerCircleRange);
	}

	// 戦闘時のアイドルアニメに戻す
	public void SetBattleIdleAnim(string target)
	{
		// The player is ignored. A monster gets its battle idle animation only when both its
		// status and its view exist.
		if (target != "Player") {
			var status = GameState.GetInstance().GetFloorMonsterStatus(target);
			var view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
			if (status != null && view != null) {
				view.SetIdleAnimation(status.battleIdleAnim);
				view.ResetDefaultAnimation();
				view.PlayDefaultAnimation();
			}
		}
	}

	// ボス登場時巨大化アニメーション
	public bool PlayBossExpandAnimation(string monsterID, float time = 0f)
	{
		// 全モンスター検索
		var statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if (statusArray != null) {
			for( int i = 0; i < statusArray.Length; i++ ) {

				// モンスター未設定はスキップ
				if (statusArray[i] == null) {
					continue;
				}

				// 対象モンスターは, monsterIDかfloorMonsterIDの二種類の指定方法がある.
				if (statusArray[i].monsterID == monsterID || statusArray[i].floorMonsterID == monsterID ) {
					var view = GameViewController.GetInstance().GetMapView().GetMonsterView(statusArray[i].floorMonsterID);
					if (view != null) {
						float scale = 1.0f;
						var level = statusArray[i].monsterLevel;
						if( 2 <= level ) {
							// Scale grows 0.08 per three levels starting at level 2. Level 2 gives
							// 1.08, level 5 gives 1.16, level 8 gives 1.24, and level 20 gives
							// 1.56, which is clamped to 1.5. Levels below 2 stay at 1.0.
							scale += 0.08f * ( 1 + (level - 2) / 3 );
							if( scale > 1.5f ) scale = 1.5f;	// 最大1.5倍
						}

						if( 1f <= scale ) {// 1.0 未満はイベントバグなのでチェックする.
							// The scale is stored on the status, applied to the view over time,
							// and used to adjust the HP bar height for the monster's size. The
							// method returns true only on this path; otherwise it returns false.
							statusArray[i].ssObjectScale = scale;
							view.SetScale(scale, time );
							view.GetHPBarView().UpdateHPBarHeight(statusArray[i].monsterSize, scale);
							return true;
						}

					}
				}
			}
		}
		return false;
	}

	public void PlayBossMonsterFadeAnimation(string monsterID, string animName, int count, float time, float moveToPositionY)
	{
		var statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if (statusArray == null) {
			return;
		}
		foreach (var status in statusArray) {
			// Only monsterID is matched here, not floorMonsterID. Only the first match is handled,
			// even if it has no view.
			if (status != null && status.monsterID == monsterID) {
				var view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
				if (view != null) {
					var position = view.GetWorldPosition();
					var renderQueue = view.GetRenderQueue();
					var anim = (MonsterView.eAnim)Enum.Parse(typeof(MonsterView.eAnim), animName);
					view.PlayAnimation(anim);
					// An input of exactly 99999 is passed on to the map view as float.MinValue
					// instead.
					if (moveToPositionY == 99999f) {
						moveToPositionY = float.MinValue;
					}
					// The map view is given the monster's world position and render queue, and it
					// hides the original sprite when the fade finishes.
					GameViewController.GetInstance().GetMapView().PlayBossMonsterFadeAnimation(monsterID, animName, count, position, renderQueue, time, () => {
						view.SetActiveSprite(false);
					}, moveToPositionY);
				}
				break;
			}
		}
	}

	// モンスター・プレイヤースキル実行開始前のアニメ
	public void PlaySkillStartAnimation(string caller, string animName, bool isUseItem, string useSEName = null)
	{
		StartCoroutine(ExecutePlaySkillStartAnimation(caller, animName, isUseItem, useSEName));
	}

	[DoNotToLua]
	IEnumerator ExecutePlaySkillStartAnimation(string caller, string animName, bool isUseItem, string useSEName = null)
	{
		// Completion is signaled at the end on every path. If there is nothing to play, the
		// coroutine reaches OnCompleteFunction without yielding.
		ResetCompleteFunction ();
		if (caller == "Player") {
			var skill = GameState.GetInstance().GetPlayer().status.GetDuringExecutionSkillData();
			if (skill != null) {
				// Item use runs a fixed timeline. Magic takes 2.0 seconds: spell pose, item pose
				// with a spell effect, then the icon. Other attributes take 2.2 seconds: idle,
				// item-get pose, then the icon and its sound.
				if( isUseItem ){// skip可能なことを前提にしているので, skipの時はここで判定しない.
					if (skill.attribute == SkillMasterData.eAttribute.Magic) {
						PlaySingleAnim (caller, "Spell");
						PlaySingleSE ("dungeon_skill_player");
						yield return new WaitForSeconds (1.0f);
						PlaySingleAnim (caller, "ItemUse");
						if (!string.IsNullOrEmpty (useSEName)) {
							PlaySingleSE (useSEName);
						}
						PlaySpellEffect (caller, 1.0f);
						yield return new WaitForSeconds (0.2f);
						PlayUseItemIconAnimation (caller);
						yield return new WaitForSeconds (0.8f);
					} else {
						PlaySingleAnim (caller, "Idle");
						yield return new WaitForSeconds (1.0f);
						PlaySingleAnim (caller, "ItemGet");
						yield return new WaitForSeconds (0.2f);
						PlayUseItemIconAnimation (caller);
						PlaySingleSE ("dungeon_itemuse");
						yield return new WaitForSeconds (1.0f);
					}
				} else if (skill.attribute == SkillMasterData.eAttribute.Magic) {
					PlaySingleSE ("dungeon_skill_player");
					PlaySpellEffect (caller, 0.7f);
				}
			}
		}
		else {
			var status = GameState.GetInstance().GetFloorMonsterStatus(caller);
			if (status != null) {
				var skill = status.GetDuringExecutionSkillData();
				// Monsters get a wind-up only for magic skills, with an optional pose and a
				// 0.8-second wait.
				if (skill != null && skill.attribute == SkillMasterData.eAttribute.Magic) {
					if (!string.IsNullOrEmpty(animName)) {
						PlaySingleAnim(caller, animName);
					}
					PlaySpellEffect(caller, 1.0f);
					PlaySingleSE ("dungeon_skill_enemy");
					yield return new WaitForSeconds(0.8f);
				}
			}
		}
		OnCompleteFunction();
	}

	public void PlaySpellEffect(string target, float time)
	{
		BaseSSCharacterView view = null;
		if (target == "Player") {
			view = GameViewController.GetInstance().GetPlayerView();
		} else {
			view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
		}
		if (view != null) {
			// The UseSpell prefab is attached as an NGUI child of the character view and destroyed
			// after time seconds.
			var obj = FileUtility.LoadResource ("Prefabs/Game/UseSpell") as GameObject;
			var spellObject = NGUITools.AddChild(view.gameObject, obj);
			QUABERENActionDelay.Action (time).Play (() => {
				GameObject.Destroy(spellObject);
				spellObject = null;
			});
		}
	}

	// 攻撃シーケンスで演出良く攻撃の実行
	public void ExeAttack(string caller, string target, string range = null, string attackAnimName = null, string hitEffectName = null, int skillDamage = 0, string flyEffectName = null, float flyEffectSpeed = 0f, string attachEffectName = null, bool isSkipCriticalAnim = false)
	{
		// The range may be rewritten for a reflection skill before GameState runs the attack.
		// Passing OnCompleteFunction as the callback ends the sequence when the attack finishes.
		range = UpdateRangeWhenReflectionSkill (caller, range);
		ResetCompleteFunction ();
		GameState.GetInstance().ExeAttack(OnCompleteFunction, caller, target, range, attackAnimName, hitEffectName, skillDamage, flyEffectName, flyEffectSpeed, false, attachEffectName, isSkipCriticalAnim);
	}

	// 一方向に向かって線状に攻撃する
	public void ExeLineAttack(string caller, string target, string attackAnimName, string prefName, 
		                      string animName, bool isCalculateEndPosition = false, int skillDamage = 0, float time = 0f,
		                      bool isRoundTrip = false, float roundTripDelay = 0f, string seName = null)
	{
		// Both flags are cleared here because OnCompleteFirstAnimation waits until each has been
		// set again by this attack.
		ResetCompleteFunction();

		onCompleteFirstAttack = false;
		onCompleteFirstAnimation = false;

		bool isPerforate = false;
		var start = Vector2.zero;
		// The start tile and the piercing flag come from the caller's skill that is currently
		// executing. A missing monster status leaves the start at the zero vector.
		if (caller == "Player") {
			start = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
			var skill = GameState.GetInstance().GetPlayer().status.GetDuringExecutionSkillData();
			if (skill != null) {
				isPerforate = skill.isPerforate;
			}

		} else {
			var status = GameState.GetInstance().GetFloorMonsterStatus(caller);
			if (status != null) {
				start = status.GetCurrentIndex();
				var skill = status.GetDuringExecutionSkillData();
				if (skill != null) {
					isPerforate = skill.isPerforate;
				}
			}
		}

		var end = Vector2.zero;
		if (target == "Player") {
			end = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
		} else {
			var status = GameState.GetInstance().GetFloorMonsterStatus(target);
			if (status != null) {
				end = status.GetCurrentIndex();
			}
		}

		string range = "Line";
		if (isCalculateEndPosition) {
			range += "ToWallCollision";
		}
		// The range names the line shape and the target tile. A target at (3, 5) with end-position
		// calculation turned on gives "LineToWallCollision_3_5".
		range += string.Format("_{0}_{1}", end.x.ToString(), end.y.ToString());

		string key = null;
		var startPosition = Vector2.zero;
		var endPosition = Vector2.zero;
		Vector2[] hitRange = GameState.GetInstance().FindRange(range, caller, isPerforate);
		if (hitRange != null && hitRange.Length > 0) {
			startPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)start.y, (int)start.x);
			// The projectile ends on the last tile of the range GameState finds.
			// GetTileRootPosition takes row first, which is y, then column.
			endPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)hitRange[hitRange.Length - 1].y, (int)hitRange[hitRange.Length - 1].x);
		}
		// If nothing is hit, or the path ends on the start tile, the projectile only travels half
		// a tile toward the target, and a round trip returns after 0.1 seconds.
		if (hitRange == null || hitRange.Length == 0 || startPosition == endPosition) {
			startPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)start.y, (int)start.x);
			endPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)end.y, (int)end.x);

			var angle = Mathf.Atan2(endPosition.y - startPosition.y, endPosition.x - startPosition.x);
			endPosition.x = startPosition.x + (MapView.GetTileSize().x / 2.0f) * Mathf.Cos(angle);
			endPosition.y = startPosition.y + (MapView.GetTileSize().y / 2.0f) * Mathf.Sin(angle);

			roundTripDelay = 0.1f;
		}

		// The duration scales with distance in tile widths. A time of 0.1 over three tile widths
		// becomes 0.3 seconds, and a horizontal half-tile fallback halves it.
		time = time * ((startPosition - endPosition).magnitude) / MapView.GetTileSize().x;
		// The key made from caller and prefab name lets the return trip replay and finally remove
		// the same effect.
		key = string.Format("{0}_{1}", caller, prefName);

		var effectView = GameViewController.GetInstance().GetEffectParentView();
		// A one-way shot accelerates toward the target; a shot that returns decelerates.
		var animationCurveKey = isRoundTrip ? "easeOutQuart" : "easeInQuart";
		effectView.AddEffect(key, prefName, new Vector3(startPosition.x, startPosition.y, 0.0f));
		effectView.PlayEffect(key, animName, false, 0,
			() => {
				this.onCompleteFirstAnimation = true;
			},  null, null, EffectParentView.eMode.Top, startPosition, endPosition, time, 0.0f, false, true, 0.0f, 0.0f, animationCurveKey, 0.0f);
		if (!string.IsNullOrEmpty (seName)) {
			DRAudioManager.GetInstance().PlaySE(seName);
		}
		StartCoroutine(OnCompleteFirstAnimation(caller, target, range, attackAnimName, skillDamage, startPosition, endPosition, key, animName, time, isRoundTrip, roundTripDelay, seName));
	}

	[DoNotToLua]
	IEnumerator OnCompleteFirstAnimation(string caller, string target, string range, string attackAnimName, int skillDamage, Vector2 startPosition, Vector2 endPosition, string animationKey, string animName, float time = 0f, bool isRoundTrip = false, float roundTripDelay = 0f, string seName = null)
	{
		// The hit is applied after 20 percent of the travel time, so 0.06 seconds for a 0.3-second
		// flight.
		var attackInterval = time * 0.2f;
		var interval = 0.0f;
		while (interval < attackInterval) {
			interval += Time.deltaTime;
			yield return new WaitForSeconds (Time.deltaTime);
		}

		GameState.GetInstance().ExeAttack(() => {
			this.onCompleteFirstAttack = true;
		}, caller, target, range, attackAnimName, null, skillDamage, null, 0.0f, false, null, false); 

		// Completion waits for both the first attack's callback and the outward animation's
		// callback.
		while (!this.onCompleteFirstAttack || !this.onCompleteFirstAnimation) {
			yield return new WaitForSeconds (Time.deltaTime);
		}

		if (!isRoundTrip) {
			OnCompleteFunction ();
		} else {
			yield return new WaitForSeconds (roundTripDelay);

			if (!string.IsNullOrEmpty (animationKey)) {
				var effectView = GameViewController.GetInstance ().GetEffectParentView ();
				// The return flight reuses the same effect from end to start and removes it when
				// it finishes.
				effectView.PlayEffect (animationKey, animName, false, 0,
					() => {
						effectView.RemoveEffect (animationKey);
					}, null, null, EffectParentView.eMode.Top, endPosition, startPosition, time, 0.0f, false, true, 0.0f, 0.0f, "easeOutQuart", 0.0f);

				if (!string.IsNullOrEmpty (seName)) {
					DRAudioManager.GetInstance().PlaySE(seName);
				}
			}

			interval = 0.0f;
			while (interval < attackInterval) {
				interval += Time.deltaTime;
				yield return new WaitForSeconds (Time.deltaTime);
			}

			// The second hit uses the "None_PlayInterval" animation name and then signals
			// completion for the whole line attack.
			GameState.GetInstance ().ExeAttack (() => {
				OnCompleteFunction ();
			}, caller, target, range, "None_PlayInterval", null, skillDamage, null, 0.0f, false, null, false); 
		}
	}

	// 演出をスキップした状態で攻撃を実行する
	public void ExeSkipAnimationAttack(string caller, string target, string range = null, string hitEffectName = null, int skillDamage = 0, string flyEffectName = null, float flyEffectSpeed = 0f)
	{
		range = UpdateRangeWhenReflectionSkill (caller, range);
		ResetCompleteFunction ();
		// Same as ExeAttack but with the "None" animation, the boolean set to true, and no
		// attached effect.
		GameState.GetInstance().ExeAttack(OnCompleteFunction, caller, target, range, "None", hitEffectName, skillDamage, flyEffectName, flyEffectSpeed, true, null, false);
	}

	// 演出をスキップして方向を指定して近くにいるキャラクターに攻撃を実行する
	public void ExeSkipAnimationAttackForNearbyTarget(string caller, string target, string direction, string range = null, string hitEffectName = null, int skillDamage = 0, string flyEffectName = null, float flyEffectSpeed = 0.0f)
	{
		range = UpdateRangeWhenReflectionSkill (caller, range);

		var position = Vector2.zero;
		if (target == "Player") {
			position = GameState.GetInstance ().GetPlayer ().status.GetCurrentIndex ();
		} else {
			var status = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (status != null) {
				position = status.GetCurrentIndex ();
			}
		}

		// Rows grow downward, so Up subtracts 1 from y. An unknown direction leaves the offset at
		// zero and checks the target's own tile.
		var add = Vector2.zero;
		if (direction == "Up") {
			add = new Vector2 (0, -1);
		} else if (direction == "Down") {
			add = new Vector2 (0, 1);
		} else if (direction == "Left") {
			add = new Vector2 (-1, 0);
		} else if (direction == "Right") {
			add = new Vector2 (1, 0);
		}
		position += add;

		var tileData = GameState.GetInstance ().GetCurrentMapData ();
		int row = tileData.GetLength (0);
		int col = tileData.GetLength (1);
		// Tiles outside the map are ignored. In that case, or when no one stands on the tile,
		// nothing is attacked and OnCompleteFunction is not called from here.
		if (position.x >= 0 && position.x < col && position.y >= 0 && position.y < row) {
			var info = tileData [(int)position.y, (int)position.x];
			// A monster tile is attacked through its floor monster ID. Any other tile is attacked
			// only when the player stands on it.
			if (info.type == TileInfo.eType.Monster) {
				var enemy = info.objectInfo as TileEnemyInfo;
				if (enemy != null && enemy.status != null) {
					ExeSkipAnimationAttack (caller, enemy.status.floorMonsterID, range, hitEffectName, skillDamage, flyEffectName, flyEffectSpeed); 
				}
			} else {
				if (GameState.GetInstance ().GetPlayer ().status.GetCurrentIndex () == position) {
					ExeSkipAnimationAttack (caller, "Player", range, hitEffectName, skillDamage, flyEffectName, flyEffectSpeed); 
				}
			}
		}
	}
}
