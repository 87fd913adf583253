/*
 * Lets skill scripts run actions on the current floor: they can move monsters to empty tiles or
 * tiles with a given design, play travelling effects and character effects, and query or change
 * targets, elements, phase changes and drop items. Most methods look up a target through
 * GameState, where the string "Player" means the player and any other string is looked up as a
 * floor monster. Methods that scripts wait on call ResetCompleteFunction before the work starts
 * and OnCompleteFunction once it has finished. Several effect and sound settings are also written
 * into the target's unique data dictionary, so they can be applied again later. Lists of IDs go in
 * and out as strings joined with "|".
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


//====================================================
// Class: GameSkillFunctions
// Desc : スキルスクリプトから使用されるメソッドの定義を行っています。
//        ファイル内のメソッドは、スキルスクリプトから直接アクセスされます。
//====================================================
public partial class GameSkillFunctions : MonoBehaviour
{
	/// <summary>
	/// ターゲット周辺の空タイルに対して、アニメーションを再生しながら移動する
	/// </summary>
	public void MoveToAroundEmptyTileWithAnimation(string target, float time, string animationPrefix)
	{
		// 引数が敵IDの場合は、対象が固定物orランダム移動オブジェクトじゃないかチェック
		if(target != "Player")
		{
			// Only floor monsters can move here. For "Player", or for an ID that has no floor
			// monster, the method does nothing at all, and it does not call the complete functions
			// either.
			GameEnemyStatus floorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
			if(floorMonsterStatus != null)
			{
				Vector2 currentIndex = floorMonsterStatus.GetCurrentIndex();
				// A destination with a negative component means no free neighbouring tile was
				// found. The check further down skips the move in that case.
				Vector2 nextIndex = GetAroundEmptyTileIndex(target, true, true);
				// This only logs the case and does not stop the move. A single orthogonal step,
				// for example from (3,4) to (4,4), has a magnitude of 1 and is not logged.
				if((currentIndex - nextIndex).magnitude > 1f)
				{
					Debug.LogError ("MoveToAroundEmptyTileWithAnimation currentIndex:" + currentIndex + " nextIndex:" + nextIndex); 
				}
				
				if(nextIndex.x >= 0 && nextIndex.y >= 0)
				{
					// The completion state is reset only once a move is certain, because the tween
					// callback below is what reports completion.
					ResetCompleteFunction();
					
					// The animation name is the prefix followed by the facing direction. For
					// example, the prefix "Jump_" plus a direction named Down plays "Jump_Down".
					string directionStr = GameState.GetInstance().GetTargetIndexDirection(target, nextIndex).ToString();
					PlaySingleAnim(target, animationPrefix + directionStr);
					
					GameState.GetInstance().ReplaceMapObject(currentIndex,
					                                         nextIndex,
					                                         true,
					                                         delegate{
						// These refreshes run inside the tween callback, so monster positions and
						// item ranges are read again only after the animated move has finished.
						GameState.GetInstance().UpdateCurrentMonsterStatusArray();
						GameState.GetInstance().UpdateItemRange();
						OnCompleteFunction();
					},
					iTween.EaseType.easeOutCubic,
					time);
				}
			}
		}
	}
	
	#region TileDesignID周り
	/// <summary>
	/// タイルデザインID取得
	/// </summary>
	/// <returns>
	/// 指定した位置のタイルデザインIDを返す
	/// </returns>
	/// <param name='row'>行</param>
	/// <param name='col'>列</param>
	public int GetTileDesignID(int row, int col)
	{
		// The map array is indexed as [row, col], so callers pass the row first. No bounds check
		// is made, so indices outside the map throw.
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		TileInfo tileInfo   = mapData[row, col];
		return tileInfo.designID;
	}
	
	/// <summary>
	/// タイルデザインID検査
	/// </summary>
	/// <returns>
	/// 指定したタイルデザインのタイルが存在しているか
	/// </returns>
	/// <param name='designID'>タイルデザインID</param>
	public bool IsExistTileDesign(int designID)
	{
		// This uses the first match found by the row-major scan. Any tile that is not a block and
		// has not been moved still counts.
		Vector2 index = GetTileInfoByDesignID(designID);
		if(index.x >= 0 && index.y >=0) return true;
		
		return false;
	}
	
	/// <summary>
	/// タイルデザインIDに対応するタイル位置定義を返す
	/// </summary>
	[SLua.DoNotToLua]
	private Vector2 GetTileInfoByDesignID(int designID)
	{
		List<Vector2> designIDNearestIndexList = GetTileInfoListByDesignID(designID);
		// The result (-1,-1) is the "not found" value that every caller checks for with x >= 0 &&
		// y >= 0.
		if(designIDNearestIndexList.Count == 0) return new Vector2(-1f, -1f);
		
		// Because the scan is row-major, First() returns the match in the lowest row, and within
		// that row the lowest column.
		return designIDNearestIndexList.First();
	}

	[SLua.DoNotToLua]
	private List<Vector2> GetTileInfoListByDesignID(int designID)
	{
		List<Vector2> designIDNearestIndexList = new List<Vector2>();
		
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		
		int rowLength = mapData.GetLength (0);
		int colLength = mapData.GetLength (1);
		
		// 対象タイルの検索
		for(int row=0; row < rowLength; row++)
		{
			for(int col=0; col < colLength; col++)
			{
				TileInfo tileInfo   = mapData[row, col];
				// Positions are stored as (x = col, y = row). Callers that need a row therefore
				// read .y; CreateItemEmptyTileWithOption, for example, passes (int)index.y as the
				// row.
				Vector2  tilePosition = new Vector2(col, row);
				// 移動済みは対象外
				if(GameState.GetInstance().IsMovedTile(tilePosition))
				{
					// Tiles marked as moved are skipped before the design is compared, so a design
					// whose only tiles have all been moved counts as absent.
					continue;
				}
				// 壁は対象外
				if(tileInfo.type == TileInfo.eType.Block)
				{
					continue;
				}
				if(tileInfo.designID == designID)
				{
					designIDNearestIndexList.Add(tilePosition);
				}
			}
		}
		return designIDNearestIndexList;
	}
	#endregion
	
	/// <summary>
	/// 空いているタイルへ即移動
	/// </summary>
	public void MoveToEmptyTileImmediate(string target, bool isCheckWater = false)
	{
		// Every branch below ends in OnCompleteFunction, so a script waiting on this call
		// continues even when the target is missing or no tile is free.
		ResetCompleteFunction();
		GameEnemyStatus floorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(floorMonsterStatus != null)
		{
			Vector2 currentIndex = floorMonsterStatus.GetCurrentIndex();
			Vector2 nextIndex = GetEmptyTileIndex(isCheckWater);
			
			if(nextIndex.x >= 0 && nextIndex.y >= 0)
			{
				// With no callback and a duration of 0, the move is immediate. The monster array
				// and item range can therefore be refreshed straight afterwards instead of in a
				// callback.
				GameState.GetInstance().ReplaceMapObject(currentIndex,
				                                         nextIndex,
				                                         false,
				                                         null,
				                                         iTween.EaseType.linear,
				                                         0);
				GameState.GetInstance().UpdateCurrentMonsterStatusArray();
				GameState.GetInstance().UpdateItemRange();
				OnCompleteFunction();
			}
			else
			{
				OnCompleteFunction();
			}
		}
		else
		{
			OnCompleteFunction();
		}
	}
	
	/// <summary>
	/// 指定タイルデザインへ即移動
	/// </summary>
	public void MoveToTileDesignImmediate(string target, int designID)
	{
		// This works like MoveToEmptyTileImmediate, but the destination is the first tile with the
		// requested design instead of an empty tile.
		ResetCompleteFunction();
		GameEnemyStatus floorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(floorMonsterStatus != null)
		{
			Vector2 currentIndex = floorMonsterStatus.GetCurrentIndex();
			Vector2 tileIndex = GetTileInfoByDesignID(designID);
			
			if(tileIndex.x >= 0 && tileIndex.y >= 0)
			{
				GameState.GetInstance().ReplaceMapObject(currentIndex,
				                                         tileIndex,
				                                         false,
				                                         null,
				                                         iTween.EaseType.linear,
				                                         0);
				GameState.GetInstance().UpdateCurrentMonsterStatusArray();
				GameState.GetInstance().UpdateItemRange();
				OnCompleteFunction();
			}
			else
			{
				OnCompleteFunction();
			}
		}
		else
		{
			OnCompleteFunction();
		}
	}
	
	/// <summary>
	/// エフェクトアニメを再生する
	/// 
	/// prefName resourcesにあるprefabPath ex: MegaMagicCircle/MegaMagicCircle.prefab
	/// animName ssaeにある再生するアニメ名前 ex: MegaMagicCircle_1001_3
	/// </summary>
	public void PlayMoveToEffectAnimationByPosition(
		float fromX,
		float fromY,
		float toX,
		float toY,
		string prefName,
		string animName,
		float time = 0f,
		float delay = 0f,
		float darknessCircleRange = 0f,
		float removeDelayCircleTime = 0f,
		string easeType = "easeInCubic",
		int addRenderQueue = 0
	)
	{
		// Passing a null callback makes the private method treat the call as a script action, so
		// it resets and then reports completion through the complete functions.
		ExecutePlayMoveToEffectAnimationByPosition(fromX, fromY, toX, toY, prefName, animName, time, delay, darknessCircleRange, removeDelayCircleTime, easeType, null, 0, addRenderQueue);
	}
	
	[SLua.DoNotToLua]
	private void ExecutePlayMoveToEffectAnimationByPosition(
		float fromX,
		float fromY,
		float toX,
		float toY,
		string prefName,
		string animName,
		float time = 0f,
		float delay = 0f,
		float darknessCircleRange = 0f,
		float removeDelayCircleTime = 0f,
		string easeType = "easeInCubic",
		System.Action callback = null,
		float hitDelayTime = 0f,
		int addRenderQueue = 0
	)
	{
		// A null or empty ease name falls back to easeInCubic, the same value as the parameter
		// default.
		if(string.IsNullOrEmpty(easeType)) easeType = "easeInCubic";
		bool isTurnMoveToEffect = true;
		Vector2 fromPosition = new Vector2(fromX, fromY);
		Vector2 toPosition = new Vector2(toX, toY);
		
		// ReuseKey対応
		string ReuseKeyPrefix = "ReuseKey=";
		string reuseKey = null;
		// A prefName such as "ReuseKey=abc|false" gives the reuse key "abc" and sets the turning
		// flag to false. Because bool.TryParse writes false when parsing fails, any second part
		// other than a valid bool also turns the flag off.
		if (prefName.StartsWith(ReuseKeyPrefix)) {
			string[] separateter = {"|"};
			string[] reuseKeys = prefName.Split(separateter, System.StringSplitOptions.RemoveEmptyEntries);
			if (reuseKeys.Length > 0) {
				reuseKey = reuseKeys [0].Replace (ReuseKeyPrefix, string.Empty);
			}
			if (reuseKeys.Length > 1) {
				bool.TryParse (reuseKeys [1], out isTurnMoveToEffect);
			}
		}
		
		// The positions are rounded to whole numbers for the key. For example, from (1.4, 2.6) to
		// (5, 0) with prefName "Fx/Ball" gives "MoveTo_1_3_5_0_Fx/Ball".
		string key = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", "MoveTo", Mathf.RoundToInt(fromX), Mathf.RoundToInt(fromY), Mathf.RoundToInt(toX), Mathf.RoundToInt(toY), prefName);
		EffectParentView effectView = GameViewController.GetInstance().GetEffectParentView();
		
		// エフィールドではない場合は暗闇オプションは無効にする
		if(darknessCircleRange > 0f && !GameState.GetInstance().isDarknessFloor) darknessCircleRange = 0;
		// When the start and end are the same, the end point is nudged by 0.01 on each axis so
		// that the two points are never equal.
		if(fromPosition == toPosition) toPosition += new Vector2(.01f, .01f);
		
		// コールバックがない場合SkillFunctionから実行されていると判断する
		if(callback == null) ResetCompleteFunction();
		
		if (!string.IsNullOrEmpty(reuseKey)) {
			// A reuse key makes the effect play under that existing key, and no new effect is
			// added for it. The completion delegate removes it like any other.
			key = reuseKey;
		} else {
			effectView.AddEffect(key, prefName, new Vector3(fromX, fromY, 0f));
		}
		effectView.PlayEffect(key, animName
			                      ,false, 0, delegate {
				// The effect is removed before completion is reported, so the caller's
				// continuation never sees the finished effect still registered.
				effectView.RemoveEffect(key);
				if(callback == null)
				{
					OnCompleteFunction();
				}
				else
				{
					callback();
				}
			},
			null,
			null,
			EffectParentView.eMode.Top,
			fromPosition,
			toPosition,
			time,
			delay,
			false,
			isTurnMoveToEffect,
			darknessCircleRange,
			removeDelayCircleTime,
			easeType,
			hitDelayTime,
			delegate {
				// do nothing
			},
			addRenderQueue
		);
	}
	
	/// <summary>
	/// 現在のフロアIDを取得する
	/// </summary>
	public string GetCurrentFloorID()
	{
		// The current floor is taken to be the last entry in the list of read floor IDs. The
		// method returns null when that list is missing or empty.
		List<string> history = GameState.GetInstance().GetPlayer().GetReadFloorIDs();
		if(history != null && history.Count > 0) return history.Last();
		
		return null;
	}
	
	/// <summary>
	/// ターゲットの属性が弱点か
	/// </summary>
	public bool IsWeakElement(string target, string elementStr)
	{
		GameBaseStatus status = null;
		if(target == "Player")
		{
			status = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if(status != null)
		{
			try
			{
				// Enum.Parse throws when the name is unknown. The catch logs the name and the
				// method returns false, so a typo in a script reads as "not weak".
				ElementMasterData.eType element = (ElementMasterData.eType)System.Enum.Parse(typeof(ElementMasterData.eType), elementStr);
				return status.IsWeakElement(element);
			}
			catch(System.Exception e)
			{
				Debug.LogError("GameSkillFunctions IsWeakElement error:" + e.Message + " elementStr:" + elementStr);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// ターゲットのモンスターIDを取得する。モンスターでない場合はnull
	/// </summary>
	public string GetTargetMasterID(string target)
	{
		if(target == "Player")
		{
			// For the player, the string "Player" itself is returned in place of a monster ID.
			return target;
		}
		
		GameEnemyStatus floorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(floorMonsterStatus != null)
		{
			return floorMonsterStatus.monsterID;
		}
		
		return null;
	}
	
	/// <summary>
	/// ターゲットのモンスターIDが含まれているか
	/// </summary>
	public bool ContainsMasterID(string target, string id)
	{
		string monsterID = GetTargetMasterID(target);
		if(string.IsNullOrEmpty(monsterID))
		{
			return false;
		}
		
		// This is a substring test. For example, an id of "100" matches a monster ID of "1001".
		return monsterID.Contains(id);
	}
	
	/// <summary>
	/// オリジナル特殊扉の追加
	/// </summary>
	public void AddSpecialDoorView(int row, int col, int designID, string specialFloorID, string subType = null)
	{
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		// A door can only go on a Normal tile, and the special floor ID must not already have a
		// door view. Both failures only log an error.
		if(mapData[row, col].type == TileInfo.eType.Normal)
		{
			if(!GameViewController.GetInstance().GetMapView().IsExistSpecialDoorView(specialFloorID))
			{
				GameViewController.GetInstance().GetMapView().AddSpecialDoorViewFromScript(row, col, designID, specialFloorID, subType);
				// データ更新
				mapData[row, col].type = TileInfo.eType.Special;
				if(mapData[row, col].objectInfo == null)
				{
					mapData[row, col].objectInfo = new TileObjectInfo(specialFloorID);
				}
				else
				{
					mapData[row, col].objectInfo.objectID = specialFloorID;
				}
				// 閉じた状態で表示
				DoorView doorView = GameViewController.GetInstance().GetMapView().GetSpecialDoorView(specialFloorID);
				if(doorView != null)
				{
					doorView.SetDoorType(DoorView.eDoorType.Special);
					// The door is set to the Special type and plays its Close animation, so a
					// newly added door starts out closed.
					doorView.PlayAnimation(DoorView.eAnim.Close, null);
				}
			}
			else
			{
				Debug.LogError(string.Format("GameSkillFunctions AddSpecialDoorView specialFloorID:{0} are already exist.", specialFloorID));
			}
		}
		else
		{
			Debug.LogError(string.Format("GameSkillFunctions AddSpecialDoorView mapData[{0},{1}].type != Normal type:{2}", row.ToString(), col.ToString(), mapData[row, col].type.ToString()));
		}
	}
	
	/// <summary>
	/// オリジナル特殊扉を保有するかのチェック
	/// </summary>
	public bool IsExistSpecialDoorView(string specialFloorID)
	{
		return GameViewController.GetInstance().GetMapView().IsExistSpecialDoorView(specialFloorID);
	}
	
	/// <summary>
	/// 指定ターゲットが持つ良いフェイズチェンジを削除
	/// </summary>
	public void RemoveAllGoodPhaseChange(string target, string range = null)
	{
		// A null option is passed here, so nothing is exempted from the removal.
		RemoveAllGoodPhaseChange_IgnoreOption(target, null, range);
	}
	
	/// <summary>
	/// 指定ターゲットが持つフェイズチェンジ判定
	/// </summary>
	public bool HasGoodPhaseChange(string target, bool isContainPermanence)
	{
		return HasGoodPhaseChange_IgnoreOption(target, null, isContainPermanence);
	}
	
	public void CreateItemEmptyTileWithOption(string itemID, bool isCheckSubType = false, bool isPlayDropAnimation = false, bool isTreasure = false)
	{
		// 空き配置箇所の取得
		Vector2 index = GetEmptyTileIndex(true);
		
		if(index.x >= 0 && index.y >= 0)
		{
			if(isTreasure)
			{
				GameState.GetInstance().CreateTreasure(itemID, (int)index.y, (int)index.x, isCheckSubType, isPlayDropAnimation);
			}
			else
			{
				CreateItemWithOption(itemID, (int)index.y, (int)index.x, isCheckSubType, isPlayDropAnimation);
			}
		}
	}
	
	public void CreateBulletPrefabObject(string path, float time, string caller, string target = null)
	{
		GameObject rootObj = GameState.GetInstance().CreatePrefabObject(path, time, caller);
		if(rootObj != null)
		{
			// 指定があれば角度指定
			if(target != null)
			{
				Vector2 callerPos = GetTargetPosition(caller);
				Vector2 targetPos = GetTargetPosition(target);
				// Atan2 measures the angle from the +x axis, and 90 degrees are subtracted from
				// it. A target straight above gives 0 and a target straight to the right gives
				// -90.
				float angle = Mathf.Atan2(targetPos.y - callerPos.y, targetPos.x - callerPos.x) * Mathf.Rad2Deg - 90;
				// Every linear and random shot component under the prefab gets the same aim.
				// Without a target, their own angles are left unchanged.
				UbhLinearShot[] linears = rootObj.GetComponentsInChildren<UbhLinearShot>();
				foreach(UbhLinearShot linear in linears)
				{
					linear.m_angle = angle;
				}
				UbhRandomShot[] randoms = rootObj.GetComponentsInChildren<UbhRandomShot>();
				foreach(UbhRandomShot ran in randoms)
				{
					ran.m_randomCenterAngle = angle;
				}
			}
		}
	}
	
	public void RemoveAllPhaseChange(string target, string range = null)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status != null)
		{
			// Each phase change is removed by its enum name through RemovePhaseChange, with the
			// same range passed on.
			PhaseChangeMasterData.ePhaseChange[] array = status.GetPhaseChangeArray();
			if(array != null)
			{
				foreach(PhaseChangeMasterData.ePhaseChange ePhaseChange in array)
				{
					RemovePhaseChange(target, ePhaseChange.ToString(), range);
				}
			}
		}
	}
	
	public void SetEnableCountdownAction(string target, bool isEnable)
	{
		 // 対象は敵モンスターのみ
		if(target == "Player") return;
		
		GameEnemyStatus floorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(floorMonsterStatus != null)
		{
			floorMonsterStatus.isEnableCountdown = isEnable;
		}
	}
	
	/// <summary>
	/// 不可侵状態の解除エフェクトを指定する。象徴スキルでの使用を想定しています。
	/// 不可侵状態の剥がれる時のみ再生されるエフェクトです
	/// </summary>
	public void SetInvincibleEffectInfo(string target, float time = 0f, string prefName = null, string animName = null)
	{
		// These values are only stored in the target's unique data dictionary. Elsewhere they are
		// meant to be used when the invincible state is removed.
		AddUniqueDataDictionaryFloatValue(target, "InvincibleEffectTime", time);
		AddUniqueDataDictionaryStringValue(target, "InvincibleEffectPref", prefName);
		AddUniqueDataDictionaryStringValue(target, "InvincibleEffectAnim", animName);
	}

	/// <summary>
	/// 不可侵状態の解除エフェクトの設定値をリセット
	/// </summary>
	public void ResetInvincibleEffectInfo(string target)
	{
		// Resetting writes 0 and nulls under the same three keys instead of deleting them.
		AddUniqueDataDictionaryFloatValue(target, "InvincibleEffectTime", 0f);
		AddUniqueDataDictionaryStringValue(target, "InvincibleEffectPref", null);
		AddUniqueDataDictionaryStringValue(target, "InvincibleEffectAnim", null);
	}

	/// <summary>
	/// 現在のフロア上に存在するモンスターのFloorMonsterIDを文字列で取得
	/// </summary>
	public string GetFloorMonsterIDsByMonsterIDs(string targetMonsterIDs)
	{
		List<string> floorMonsterIDs = new List<string>();
		// Empty parts are dropped, so "m1||m2" gives two IDs.
		string[] monsterIDs = targetMonsterIDs.Split(new string[]{"|"}, System.StringSplitOptions.RemoveEmptyEntries);
		
		GameEnemyStatus[] monstersStatus = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if(monstersStatus != null && monstersStatus.Length > 0)
		{
			foreach(GameEnemyStatus enemyStatus in monstersStatus)
			{
				foreach(string monsterID in monsterIDs)
				{
					// Master monster IDs are mapped to floor instance IDs with no duplicates. For
					// example, "m1" with instances f3 and f5 on the floor gives "f3|f5".
					if(enemyStatus.monsterID == monsterID && !floorMonsterIDs.Contains(enemyStatus.floorMonsterID))
					{
						floorMonsterIDs.Add(enemyStatus.floorMonsterID);
					}
				}
			}
		}
		
		// The result stays null when nothing matches, not an empty string, so scripts have to test
		// for null.
		string retStr = null;
		if(floorMonsterIDs.Count > 0)
		{
			foreach(string id in floorMonsterIDs)
			{
				if(string.IsNullOrEmpty(retStr))
				{
					retStr = id;
				}
				else
				{
					retStr += "|" + id;
				}
			}
		}
		
		return retStr;
	}

	/// <summary>
	/// ターゲットの周辺にいるモンスターのID（固有）を全て文字列「|」区切りで取得
	/// </summary>
	public string GetAroundTargets(
		string targetFloorMonsterIDs, 
		bool includeTargetMonster, 
		bool includeObstacle, 
		bool includeInvisible = false,
		bool isCross = false,
		bool includePlayer = false)
	{
		// 対象のMonsterIDsのリスト
		string[] targets = targetFloorMonsterIDs.Split(new string[]{"|"}, System.StringSplitOptions.RemoveEmptyEntries);
		
		List<string> around = new List<string>();

		GameEnemyStatus[] monsterStatus = GameState.GetInstance().GetCurrentMonsterStatusArray();
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;

		foreach(string target in targets)
		{
			// ターゲットの周辺位置のリスト
			List<Vector2> aroundList = GetAroundTileIndexList(target, isCross);
			foreach(GameEnemyStatus status in monsterStatus)
			{
				if(status.IsDead()) continue;
				
				// 移動中を除く
				if(!status.isAppear) continue;
				
				// 障害物を含まない場合
				if(!includeObstacle && status.isObstacle) continue;
				
				// 不可視を含まない場合
				if(!includeInvisible && status.isInvisible) continue;
				
				// 既に含まれているモンスターは対象外
				if(around.Contains(status.floorMonsterID)) continue;
				
				// ターゲットモンスターを含まない場合
				if(!includeTargetMonster && targets.Contains(status.floorMonsterID)) continue;
				
				// A monster can cover several tiles. It counts as around the target if any one of
				// its tiles lies on a neighbouring tile.
				List<Vector2> indexs = GetMonsterIndexList(status.floorUniqueID);
				
				// それぞれのタイルインデックスを比較
				foreach(Vector2 around_ in aroundList)
				{
					// Both positions are cast to int before they are compared, so fractional parts
					// are ignored.
					bool isMatch = indexs.Any(pos => (int)pos.x == (int)around_.x && (int)pos.y == (int)around_.y);
					if(isMatch)
					{
						around.Add(status.floorMonsterID);
						break;
					}
				}
			}
			
			// プレイヤーの位置もチェック
			if(includePlayer)
			{
				foreach(Vector2 around_ in aroundList)
				{
                    // The player's index is compared the same way. "Player" is added at most once
                    // for each target, when the player stands next to that target.
                    Vector2 playerIndex = playerStatus.GetCurrentIndex();
					if((int)playerIndex.x == (int)around_.x && (int)playerIndex.y == (int)around_.y)
					{
						around.Add("Player");
						break;
					}
				}
			}
		}
		
		// 文字列結合
		string retStr = null;
		// The IDs are joined with "|" in the order they were found, and the result is null when
		// the list is empty.
		if(around != null && around.Count > 0)
		{
			foreach(string id in around)
			{
				if(string.IsNullOrEmpty(retStr))
				{
					retStr = id;
				}
				else
				{
					retStr += "|" + id;
				}
			}
		}

		return retStr;
	}
	
	/// <summary>
	/// キャラエフェクトの表示
	/// </summary>
	public void SetCharaEffect(string target, string prefName, string animName)
	{
		// If the target has no character view, the method returns early and nothing is written to
		// the dictionary.
		BaseSSCharacterView baseSSCharaView = GetTargetBaseSSCharacterView(target);
		if(baseSSCharaView == null) return;
		
		baseSSCharaView.AddCharaEffect(prefName, animName);
		
		// Jsonへ保存
		AddUniqueDataDictionaryStringValue(target, "CharaEffectPref", prefName);
		// The prefab and animation are stored under CharaEffectPref and CharaEffectAnim so the
		// effect can be set up again from saved data.
		AddUniqueDataDictionaryStringValue(target, "CharaEffectAnim", animName);
	}
	
	/// <summary>
	/// キャラエフェクトの再生
	/// </summary>
	public void PlayCharaEffect(string target, string animName, string afterAnimName = null)
	{
		BaseSSCharacterView baseSSCharaView = GetTargetBaseSSCharacterView(target);
		if(baseSSCharaView == null) return;
		
		// When an afterAnimName is given, it is the animation that is left playing, so that is the
		// name recorded. Otherwise animName itself is recorded.
		if(afterAnimName != null)
		{
			baseSSCharaView.PlayCharaEffectAnimation(animName, afterAnimName);
			
			// Jsonへ保存
			AddUniqueDataDictionaryStringValue(target, "CharaEffectAnim", afterAnimName);
		}
		else
		{
			baseSSCharaView.PlayCharaEffectAnimation(animName, false);
			
			// Jsonへ保存
			AddUniqueDataDictionaryStringValue(target, "CharaEffectAnim", animName);
		}
	}
	
	/// <summary>
	/// キャラエフェクトの削除
	/// 
	/// animNameを指定した場合は、隠しアニメ再生後に
	/// オブジェクトの削除を行います。
	/// </summary>
	public void RemoveCharaEffect(string target, string animName = null)
	{
		BaseSSCharacterView baseSSCharaView = GetTargetBaseSSCharacterView(target);
		if(baseSSCharaView == null) return;
		
		if(animName != null)
		{
			// When animName is given, the effect is removed only after that hiding animation has
			// played. Both saved keys are cleared right away in either case.
			baseSSCharaView.PlayCharaEffectAnimation(animName, true);
		}
		else
		{
			baseSSCharaView.RemoveCharaEffect();
		}
		
		// Jsonへ保存
		AddUniqueDataDictionaryStringValue(target, "CharaEffectPref", null);
		AddUniqueDataDictionaryStringValue(target, "CharaEffectAnim", null);
	}
	
	/// <summary>
	/// モンスターIDからそのモンスターが使用しているプレハブ名（パス）を取得
	/// </summary>
	public string GetTargetMonsterPrefabName(string monsterID)
	{
		MonsterMasterData monsterMasterData = MonsterMasterManager.GetInstance().GetMasterData(monsterID);
		if(monsterMasterData != null)
		{
			// If there is no master data, the method logs an error and returns null.
			return monsterMasterData.prefab;
		}
		Debug.LogError("GetTargetMonsterPrefabName master is null. monsterID:" + monsterID);
		return null;
	}
	
	/// <summary>
	/// ２つの対象が何タイル離れているかを算出
	/// </summary>
	public float GetDistance(string caller, string target)
	{
		Vector2 from = GetTargetPosition(caller);
		Vector2 to   = GetTargetPosition(target);
		float distance;
		
		// ピクセル距離
		distance = (from - to).magnitude;
		
		// ピクセルからタイル数へ変換
		return distance / MapView.GetTileSize().x;
	}
	
	/// <summary>
	/// 指定ターゲットのスプライト表示指定
	/// </summary>
	public void DelaySetActiveSprite(string target, bool active, float delay)
	{
		// The delay action calls SetActiveSprite after delay seconds. If the target is gone by
		// then, that call has to deal with it.
		AbsGameAction itwn = QUABERENActionDelay.Action (delay);
		itwn.Play (() => {
			SetActiveSprite(target, active);
		});
	}
	
	/// <summary>
	/// 指定ターゲットの表情差分を表示クロスフェードする
	/// delay秒後に再生する
	/// </summary>
	public void DelayPlaySingleAnim(string target, string anim, float delay)
	{
		AbsGameAction itwn = QUABERENActionDelay.Action (delay);
		itwn.Play (() => {
			PlaySingleAnim(target, anim);
		});
	}

	/// <summary>
	/// 指定した中からランダムに１つのIDを取得。
	/// inputIDsは文字列「|」区切りで指定してください。
	/// ignoreIDsはランダムでの除外にしたいIDが存在する場合は、指定してください。
	/// </summary>
	public string SelectRandomID(string inputIDs, string ignoreIDs = null)
	{
		// 入力の分解
		string[] ids = inputIDs.Split(new string[]{"|"}, System.StringSplitOptions.RemoveEmptyEntries);
		// 除外指定IDの分解
		string[] ignores = new string[0];
		if(ignoreIDs != null)
		{
			// Without ignoreIDs, the exclusion list is empty and every input ID is a candidate.
			ignores = ignoreIDs.Split(new string[]{"|"}, System.StringSplitOptions.RemoveEmptyEntries);
		}
		// 取得候補
		List<string> targets = new List<string>();
		string retStr = null; // 取得値
		
		foreach(string id in ids)
		{
			if(ignores.Contains(id)) continue;
			targets.Add(id);
		}
		if(targets.Count > 0)
		{
			// Random.Range with ints does not include its maximum, so the index runs from 0 to
			// Count - 1. For example, "a|b|c" with "b" ignored picks a or c. When nothing is left,
			// the result is null.
			int randomIndex = Random.Range(0, targets.Count);
			retStr = targets[randomIndex];
		}
		
		return retStr;
	}

	/// <summary>
	/// 指定した中からcallerから一番近いIDを取得。
	/// inputIDsは文字列「|」区切りで指定してください。
	/// ignoreIDsは除外にしたいIDが存在する場合は、指定してください。
	/// </summary>
	public string SelectNearestID(string caller, string inputIDs, string ignoreIDs = null)
	{
		// 入力の分解
		string[] ids = inputIDs.Split(new string[]{"|"}, System.StringSplitOptions.RemoveEmptyEntries);
		// 除外指定IDの分解
		string[] ignores = new string[0];
		if(ignoreIDs != null)
		{
			ignores = ignoreIDs.Split(new string[]{"|"}, System.StringSplitOptions.RemoveEmptyEntries);
		}

		GameBaseStatus callerStatus = GetTargetStatus(caller);
		// The method returns null when the caller has no status, because there is no position to
		// measure from.
		if(callerStatus == null) return null;
		GameBaseStatus targetStatus;
		Vector2 tgtPos;
		Vector2 callerPos = callerStatus.GetCurrentIndex();
		string retStr = null; // 取得値（一番近いID）
		float min = float.MaxValue;
		float distancesq;

		foreach(string id in ids)
		{
			// The caller's own ID is always skipped, and so are IDs that have no status.
			if(id == caller || ignores.Contains(id)) continue;

			targetStatus = GetTargetStatus(id);
			if(targetStatus == null) continue;

			tgtPos = targetStatus.GetCurrentIndex();
			// Squared grid distance is enough for comparing. The strict > keeps the earlier ID
			// when two are equally far away.
			distancesq = (tgtPos - callerPos).sqrMagnitude;
			if(min > distancesq)
			{
				min = distancesq;
				retStr = id;
			}
		}

		return retStr;
	}
	
	/// <summary>
	/// ダメージ音の入れ替え設定
	/// </summary>
	public void ReplaceDamageSound(string target, string soundName)
	{
		// A null sound name clears the replacement, and that is what ResetDamageSound writes.
		AddUniqueDataDictionaryStringValue(target, "replaceDamageSoundName", soundName);
	}
	
	/// <summary>
	/// ダメージ音の入れ替え設定を解除
	/// </summary>
	public void ResetDamageSound(string target)
	{
		AddUniqueDataDictionaryStringValue(target, "replaceDamageSoundName", null);
	}
	
	/// <summary>
	/// 現在のフロア数を取得
	/// </summary>
	public int GetCurrentFloorCount()
	{
		return GameState.GetInstance().GetPlayer().GetCurrentFloor();
	}

	
	/// <summary>
	/// 回転打撃エフェクト
	/// </summary>
	public void PlayRotateEffect(string target, string path, int num, float rad, float speed, string subPartsName = null)
	{
		BaseSSCharacterView baseSSCharaView = GetTargetBaseSSCharacterView(target);
		if(baseSSCharaView == null) return;
		// All the rotation parameters are stored under the RotEff keys so the effect can be
		// rebuilt later.
		baseSSCharaView.PlayRotateEffect(path, num, rad, speed, subPartsName);
		
		// 回収用に保存
		AddUniqueDataDictionaryStringValue(target, "RotEffPath", path);
		AddUniqueDataDictionaryIntValue(target, "RotEffNum", num);
		AddUniqueDataDictionaryFloatValue(target, "RotEffRad", rad);
		AddUniqueDataDictionaryFloatValue(target, "RotEffSpeed", speed);
		AddUniqueDataDictionaryStringValue(target, "RotEffSubParts", subPartsName);
	}
	public void FireRotateEffect(string target, float moveSpeed, float fadeTime)
	{
		BaseSSCharacterView baseSSCharaView = GetTargetBaseSSCharacterView(target);
		if(baseSSCharaView == null) return;
		baseSSCharaView.FireRotateEffect(moveSpeed, fadeTime);
		// Firing only clears RotEffPath, and the other RotEff values stay stored.
		AddUniqueDataDictionaryStringValue(target, "RotEffPath", null);
	}
	public void ReleaseRotateEffect(string target, float fadeTime, float minX = 0.1f, float maxX = 0.3f, float minY = 0.5f, float maxY = 1.0f, float addY = 0.1f)
	{
		BaseSSCharacterView baseSSCharaView = GetTargetBaseSSCharacterView(target);
		if(baseSSCharaView == null) return;
		baseSSCharaView.ReleaseRotateEffect(fadeTime, minX, maxX, minY, maxY, addY);
		// Releasing also clears only RotEffPath, the same as firing does.
		AddUniqueDataDictionaryStringValue(target, "RotEffPath", null);
	}


	/// <summary>
	/// from→toの良いフェイズチェンジをコピー
	/// </summary>
	public string CopyGoodPhaseChange(string caller, string target, bool isContainPermanence)
	{
		return CopyGoodPhaseChange_IgnoreOption(caller, target, null, isContainPermanence);
	}
	
	/// <summary>
	/// 指定ターゲットのダメージ方向（opponent）の取得
	/// </summary>
	public string GetDamageInfoOpponent(string target)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null) return null;
		// The method returns null when the target has no status. Otherwise it returns the opponent
		// recorded in its damage info, which may also be null.
		return status.damageInfo.opponent;
	}
	
	/// <summary>
	/// モンスターのドロップアイテムをレア度に紐ずくドロップ確率でヒット
	/// </summary>
	public void UpgradeTargetDropItem(string target)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null) return;
		// Only enemies have drop information, so the player and unknown targets are ignored.
		if(!(status is GameEnemyStatus)) return;
		
		GameEnemyStatus enemyStatus = status as GameEnemyStatus;		
		GameState gameState = GameState.GetInstance();
		gameState.UpgradeMonsterDropInfo(enemyStatus);
		enemyStatus.isLuckySpellMode = true;
		
		// ボス係数込みのドロップ抽選
		if(enemyStatus.type == MonsterMasterData.eType.Boss && enemyStatus.IsCompleteBossDropLottery(true))
		{
			enemyStatus.isForceBossDropItem = true;
		}
	}
	
	/// <summary>
	/// 対象モンスターからターゲット方向への角度を算出
	/// </summary>
	public float CalcTargetAngle(string caller, string target, float callerOffsetX = 0f, float callerOffsetY = 0f, float targetOffsetX = 0f, float targetOffsetY = 0f)
	{
		// target方向への角度計算
		Vector2 callerPos = GetTargetPosition(caller) + new Vector2(callerOffsetX, callerOffsetY);
		Vector2 targetPos = GetTargetPosition(target) + new Vector2(targetOffsetX, targetOffsetY);
		
		// Unlike CreateBulletPrefabObject, no 90-degree shift is applied here. A target straight
		// to the right gives 0 and one straight above gives 90.
		float rad = Mathf.Atan2(targetPos.y - callerPos.y, targetPos.x - callerPos.x);
		float angle = rad * Mathf.Rad2Deg;
		
		return angle;
	}
	
	/// <summary>
	/// プレハブを再生（指定角度回転オプション付き）
	/// </summary>
	public void CreatePrefabObjectWithRotation(string path, float time, string target, float angle, string subPartsName = null, string direction = null, bool useUICamera = false, string range = null, bool ignoreObstacle = false)
	{
		GameObject obj = GameState.GetInstance().CreatePrefabObject(path, time, target, direction, useUICamera, null, range, ignoreObstacle, subPartsName);
		if(obj != null)
		{
			// The angle is set as a local Z rotation after the prefab has been created with its
			// normal options.
			obj.transform.SetLocalEulerAnglesZ(angle);
		}
	}
	
	/// <summary>
	/// default無効、あるいは、Original無効を判定
	/// </summary>
	public bool HasInvalidPhaseChanges(string target, string phaseChange, bool containAttach)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null) return false;
		
		// Enum.Parse throws an ArgumentException for an unknown phase change name. No catch is
		// used here, unlike in IsWeakElement.
		PhaseChangeMasterData.ePhaseChange _phaseChange = (PhaseChangeMasterData.ePhaseChange)System.Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), phaseChange);
		bool result = false;	
		if(containAttach)
		{
			result = status.IsContainAttachInvalidPhaseChanges(_phaseChange);
		}
		// Attach-based invalidity is only considered when containAttach is true, and the result is
		// ORed with the status's own invalid check.
		return status.IsInvalidPhaseChange(_phaseChange) || result;
	}
	
	/// <summary>
	/// 食べるアニメーションを再生
	/// </summary>
	public void PlayEatAnimation(string caller, string target, float time, int renderQueue, string type = "linear")
	{
		if(string.IsNullOrEmpty(type)) type = "linear";
		
		BaseSSCharacterView callerView = GetTargetBaseSSCharacterView(caller);
		BaseSSCharacterView targetView = GetTargetBaseSSCharacterView(target);
		// When either view is missing, the method returns before ResetCompleteFunction, so no
		// completion is reported.
		if(targetView == null || callerView == null) return;
		
		ResetCompleteFunction();
		// The ease type is parsed by its iTween enum name, and an unknown name throws.
		iTween.EaseType _ease = (iTween.EaseType)System.Enum.Parse(typeof(iTween.EaseType), type);
		Vector2 callerPos = callerView.GetPosition();
		// The target is moved to a point 3.8 units below the caller's position.
		Vector2 to = callerPos - Vector2.up * 3.8f;
		targetView.PlayEatAnimation(to, delegate {
			OnCompleteFunction();
		}, _ease, time, renderQueue);
	}
	
	public void PlayEatItemIconAnimation(string caller)
	{
		if(caller == "Player")
		{
			// Only the player has an item icon to animate, so any other caller does nothing.
			GameViewController.GetInstance().GetPlayerView().GetTempItemView().PlayUseAnimation(2);
		}
	}
	
	/// <summary>
	/// ビッグダメージフォントの表示形式を変更
	/// </summary>
	public void SetBigDamageFontMode(bool isActive)
	{
		GameState.GetInstance().isBigDamageFontMode = isActive;
	}
	
	/// <summary>
	/// 指定ターゲットのダメージ方向（opponent）のリセット
	/// </summary>
	public void ResetDamageInfoOpponent(string target)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null) return;
		status.damageInfo.opponent = null;
	}

	public void ShowMessageDialogWithVoice(string text, string actorName, string position = "bottom")
	{
		ResetCompleteFunction();
		
		GameState.GetInstance().WaitHideItemDescription(
			delegate {
				// Actor作成ハックコード
				string luaActorName = (actorName ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
				MelteRen.GetInstance().luaContext.doString(QUABERENLuaManager.CSharpToLuaStringConverter("CreateActorLocal(\"" + luaActorName
				                                               + "\",\"" + "yamadaroom" 
				                                               + "\",0,999,999)"));
				Actor actor = ActorManager.GetInstance().GetActor(actorName);
				// The actor is created through Lua and then hidden, so that the dialog window can
				// refer to it by name.
				actor.SetActorActive(false);
				
				string str = LocalizedStringManager.GetInstance().getLocalizedString(text, true);
				CSharpEvent.StartSerifWindow(
					actorName,
					"Talk_Down",
					"Idle_Down",
					str,
					"1",
					position,
					false);
				// A null callback is passed here, so no mouth-movement callback runs for each
				// typed character.
				DialogController.GetInstance().dialogUI.AddTypoCallbackForKutipakuEffect(null);
				
				// Completion is reported only after the coroutine finishes, and the voice effect
				// is stopped first.
				StartCoroutine(OnCompleteShowMessageDialog(delegate{
					CSharpEvent.FinishVoiceEffect();
					OnCompleteFunction();
				}));
			},
			false
		);
	}

	public void SetActiveEffect(string target, bool isActive)
	{
		BaseSSCharacterView baseSSCharaView = GetTargetBaseSSCharacterView(target);
		if(baseSSCharaView != null)
		{
			// If the target has no character view, nothing happens.
			baseSSCharaView.SetActiveEffectObject(isActive);
		}
	}
}
