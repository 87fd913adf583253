/*
 * Helpers for skill scripts, exposed to Lua through SLua; the methods marked DoNotToLua stay
 * internal. Most public methods take a target string, which is either "Player" or a floor monster
 * ID. They resolve it through GameState for status and map data, or through GameViewController for
 * views and effects. The file covers monster counting and spawning, parabola and bounce
 * animations, a skip-door coroutine, equipment and battle-info checks, keyed effect playback, and
 * swapping a monster for other contents under a seeded random stream. It also holds event flags,
 * where the dungeon stack list in GameState is read and written before falling back to save data,
 * and HideGameUI records what was visible in this class's redisplay fields before hiding it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour
{
	/// <summary>
	/// Counts monsters that are alive, have appeared and have monsterLevel of at least level.
	/// Invisible monsters count only when includeInvisibleMonster is true, and obstacles count
	/// unless includeObstacle is false. A null status array gives 0. Example: living, appeared
	/// monsters of levels 3, 5 and 7 with level 5 give 2.
	/// </summary>
	public int GetTargetLevelMonsterCount(int level, bool includeInvisibleMonster, bool includeObstacle = true)
	{
		int ret = 0;

		GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();

		if(monsterStatusArray != null)
		{
			foreach(GameEnemyStatus status in monsterStatusArray)
			{
				if(status.IsDead() == false && status.isAppear)
				{
					if(includeInvisibleMonster || status.isInvisible == false)
					{
						if(includeObstacle || status.isObstacle == false)
						{
							if(status.monsterLevel >= level)
							{
								ret ++;
							}
						}
					}
				}
			}
		}

		return ret;
	}

	public float GetAttackAnimationTime(string target)
	{
		GameBaseStatus targetStatus = null;
		// Only the exact string "Player" selects the player; any other value is looked up as a
		// floor monster ID.
		if(target == "Player")
		{
			targetStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		// An unknown target logs an error and yields 0 rather than throwing, so callers cannot
		// tell this apart from a real zero animation time.
		if(targetStatus == null)
		{
			Debug.LogError("GameSkillFunctions GetAttackAnimationTime targetStatus is null. target:" + target);
			return 0.0f;
		}

		return targetStatus.attackAnimationTime;
	}

	public string CreateMonsterEmptyTile(string monsterID)
	{
		// GetEmptyTileIndex returns the column in x and the row in y, and a negative coordinate
		// means no tile qualified. The first argument here is true, while
		// IsExistFloorEmptyTileWithIgnoreSubType defaults the same parameter to false.
		Vector2 emptyTileIndex = GetEmptyTileIndex(true, null);

		if(emptyTileIndex.x >= 0.0f && emptyTileIndex.y >= 0.0f)
		{
			// CreateMonster takes the row before the column, so y is passed first. Its string
			// result is returned to the script as is.
			return CreateMonster(monsterID, (int)emptyTileIndex.y, (int)emptyTileIndex.x, false);
		}

		Debug.LogError("GameSkillFunctions CreateMonsterEmptyTile empty tile is not exist.");
		return null;
	}

	public string GetTileSubTypeAtTarget(string target)
	{
		// Stays None when the target cannot be resolved, so the script receives "None" instead of
		// an error.
		TileInfo.eSubType tileSubType = TileInfo.eSubType.None;

		GameBaseStatus targetStatus = null;
		if(target == "Player")
		{
			targetStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		if(targetStatus != null)
		{
			Vector2 index = targetStatus.GetCurrentIndex();
			TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
			// The map array is indexed [row, column], which is why index.y comes first.
			TileInfo tile = mapData[(int)index.y, (int)index.x];
			tileSubType = tile.subType;
		}

		return tileSubType.ToString();
	}

	public bool IsTargetObstacle(string target)
	{
		// Looks only among floor monsters, so "Player" yields false unless a monster is registered
		// under that ID.
		GameEnemyStatus monsterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		return (monsterStatus != null && monsterStatus.isObstacle);
	}

	public bool IsWeakSkillTag(string target, string tag)
	{
		GameBaseStatus targetStatus = null;
		if(target == "Player")
		{
			targetStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		return (targetStatus != null && targetStatus.IsWeakSkillTag(tag));
	}

	public string GetAttackDirection(string caller, string target)
	{
		return GameState.GetInstance().GetAttackDirection(caller, target).ToString();
	}

	public void PlayParabolaCurrentPositionAnimation(string target, float x, float y, float h, float time, bool isReferringDistance, string type = "linear")
	{
		// A render queue of -1 is passed for this variant; the WithRenderQ variant forwards the
		// caller's value instead.
		ExecutePlayParabolaCurrentPositionAnimationWithRenderQ(target, x, y, h, time, isReferringDistance, -1, type);
	}

	[DoNotToLua()]
	void ExecutePlayParabolaCurrentPositionAnimationWithRenderQ(string target, float x, float y, float h, float time, bool isReferringDistance, int renderQueue, string type = "linear")
	{
		// A null or empty easing name falls back to "linear". A name that is not an
		// iTween.EaseType member makes Enum.Parse throw, and the match is case-sensitive.
		if(string.IsNullOrEmpty(type))
		{
			type = "linear";
		}

		//対象取得
		BaseSSCharacterView view = null;
		if(target == "Player")
		{
			view = GameViewController.GetInstance().GetPlayerView();
		}
		else
		{
			view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
		}

		if(view != null)
		{
			//コンプリートリセット
			ResetCompleteFunction();

			//easeType変換
			iTween.EaseType easeType = (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), type);

			//現在位置取得
			Vector2 nowPosition = view.GetPosition();
			Vector2 targetPosition = new Vector2(x, y);

			//距離参照フラグがtrue場合、1タイル距離当たりのかかる時間に直して補正する
			if(isReferringDistance)
			{
				// Distance is measured in pixels between the current and the target position.
				float distance = (nowPosition - targetPosition).magnitude;
				// Turns time into a per-tile duration. Example: a 200-pixel move with a 100-pixel
				// tile width and time 0.5 gives 1.0 seconds. A zero-length move gives 0.
				time *= (distance / MapView.GetTileSize().x);
			}

			//目的地に一度移動
			view.SetPosition(targetPosition);

			//現在位置からアニメーション
			view.Parabola(nowPosition, h, (result) =>
			              {
				OnCompleteFunction();
			},
			              easeType, time, isSetRenderQueue:false, renderQueue:renderQueue);
		}
	}

	public void PlayBounceAnimation(string target, float h, float time)
	{
		BaseSSCharacterView monsterView = null;
		if(target == "Player")
		{
			monsterView = GameViewController.GetInstance().GetPlayerView();
		}
		else
		{
			monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
		}
		// When no character view matches, target is treated as a "row-column" tile index string
		// for a map item view.
		if(monsterView != null)
		{
			monsterView.Bounce(h, null, time);
		}
		else
		{
			MapItemView itemView = GetMapItemViewFromIndexStr(target);
			if(itemView != null)
			{
				itemView.Bounce(h, null, time);
			}
		}
	}

	[DoNotToLua()]
	MapItemView GetMapItemViewFromIndexStr(string indexStr)
	{
		MapItemView ret = null;

		// "3-5" gives row 3, column 5. Because empty entries are removed, "3--5" splits the same
		// way.
		string[] indexSplit = indexStr.Split(new [] { "-" }, StringSplitOptions.RemoveEmptyEntries);

		if(indexSplit.Length == 2)
		{
			int indexY = -1;
			int indexX = -1;
			// TryParse writes 0 on failure, so a non-numeric part becomes index 0 rather than
			// keeping the -1 default.
			int.TryParse(indexSplit[0], out indexY);
			int.TryParse(indexSplit[1], out indexX);
			ret = GameViewController.GetInstance().GetMapView().GetMapItemView(indexY, indexX);
		}

		return ret;
	}

	public void CreateSkipDoor(string range, string prefName, string animName, int skipFloorCount, float createInterval = 0.0f, float openInterval = 0.0f)
	{
		// Candidate tiles come from the escape-door range calculation, and one is picked uniformly
		// at random. Random.Range with ints excludes the upper bound. If there are no candidates,
		// nothing happens.
		Vector2[] seekIndexArray = CalculateSetEscapeDoorIndexArray(range);
		if(seekIndexArray != null && seekIndexArray.Length > 0)
		{
			int index = UnityEngine.Random.Range(0, seekIndexArray.Length);
			Vector2 setIndex = seekIndexArray[index];

			StartCoroutine(ExecuteCreateSkipDoor(setIndex, prefName, animName, skipFloorCount, createInterval, openInterval));
		}
	}

	[DoNotToLua()]
	IEnumerator ExecuteCreateSkipDoor(Vector2 doorIndex, string prefName, string animName, int skipFloorCount, float createInterval = 0.0f, float openInterval = 0.0f)
	{
		// The effect plays only when both names are given. The createInterval wait is inside this
		// branch, so it is skipped when no effect plays.
		if(string.IsNullOrEmpty(prefName) == false && string.IsNullOrEmpty(animName) == false)
		{
			// The effect is positioned at the tile's root position in view coordinates, not at the
			// tile index.
			Vector2 pos = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)doorIndex.y, (int)doorIndex.x);
			PlayEffect(prefName, animName, (int)pos.x, (int)pos.y, null);

			//エフェクトを表示してからスキップ扉を表示させたい場合の演出
			//時間が来るまで表示しないようにする
			if(createInterval > 0.0f)
			{
				yield return new WaitForSeconds(createInterval);
			}
		}

		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();

		//表示物生成
		GameViewController.GetInstance().GetMapView().AddSkipDoorView((int)doorIndex.y, (int)doorIndex.x, mapData[(int)doorIndex.y, (int)doorIndex.x].designID, skipFloorCount.ToString());

		//説明文生成
		DoorTextView skipDoorText = GameViewController.GetInstance().GetGameUIView().AddSkipDoorText(skipFloorCount.ToString());
		GameViewController.GetInstance().GetMapView().SetSkipDoorText(skipDoorText, skipFloorCount.ToString());

		// An item lying on the chosen tile has its view deactivated before the tile type is
		// overwritten, because after the overwrite the tile no longer reads as an item.
		if(mapData[(int)doorIndex.y, (int)doorIndex.x].type == TileInfo.eType.Item)
		{
			GameViewController.GetInstance().GetMapView().SetActiveItem((int)doorIndex.y, (int)doorIndex.x, false, TileInfo.eType.None);
		}
		// From this point the tile's logical type is Skip, even while the opening animation is
		// still pending.
		mapData[(int)doorIndex.y, (int)doorIndex.x].type = TileInfo.eType.Skip;

		//扉を開けるモーションを挟む
		if(openInterval > 0.0f)
		{
			yield return new WaitForSeconds(openInterval);
		}

		// Plays the opening motion first, then switches to the open state from its completion
		// callback.
		GameViewController.GetInstance().GetMapView().GetSkipDoorView(skipFloorCount.ToString()).PlayAnimation(DoorView.eAnim.Opening, ()=>
		                                                                                                       {
			GameViewController.GetInstance().GetMapView().GetSkipDoorView(skipFloorCount.ToString()).PlayAnimation(DoorView.eAnim.Open, null, int.MinValue);
		}, int.MinValue);
	}

	/// <summary>
	/// contentsInfo is a "|"-separated list of content IDs, and the result is true as soon as any
	/// one of them is equipped. Category "All" checks all four slots. Any other category is matched
	/// by substring, so "weapon|shield" checks the weapon and shield slots only. Empty or null
	/// inputs give false.
	/// </summary>
	public bool IsEquipedContents(string contentsInfo, string category)
	{
		bool isEquiped = false;

		if(string.IsNullOrEmpty(contentsInfo) == false && string.IsNullOrEmpty(category) == false)
		{
			string[] fildSplit = contentsInfo.Split(new [] { "|" }, StringSplitOptions.RemoveEmptyEntries);

			if(fildSplit != null && fildSplit.Length > 0)
			{
				PlayerEquipments playerEquipments = GameState.GetInstance().GetPlayer().playerEquipments;

				foreach(string contentsID in fildSplit)
				{
					if(category == "All")
					{
						if(playerEquipments.weapon.Contains(contentsID) ||
						   playerEquipments.armor.Contains(contentsID) ||
						   playerEquipments.helmet.Contains(contentsID) ||
						   playerEquipments.shield.Contains(contentsID))
						{
							isEquiped = true;
							break;
						}
					}
					else
					{
						// Slot checks use substring tests on category, so one call can ask about
						// several slots at once.
						if(category.Contains("weapon") && playerEquipments.weapon.Contains(contentsID))
						{
							isEquiped = true;
							break;
						}
						if(category.Contains("armor") && playerEquipments.armor.Contains(contentsID))
						{
							isEquiped = true;
							break;
						}
						if(category.Contains("helmet") && playerEquipments.helmet.Contains(contentsID))
						{
							isEquiped = true;
							break;
						}
						if(category.Contains("shield") && playerEquipments.shield.Contains(contentsID))
						{
							isEquiped = true;
							break;
						}
					}
				}
			}
		}

		return isEquiped;
	}

	/// <summary>
	/// Uses the same category rules as IsEquipedContents: substring tests, with an exact "All"
	/// clearing every group. Unknown targets are ignored.
	/// </summary>
	public void ResetBattleInfo(string target, string category)
	{
		GameBaseStatus targetStatus = null;
		if(target == "Player")
		{
			targetStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		if(targetStatus != null)
		{
			if(category.Contains("skillID") || category == "All")
			{
				// Besides clearing the skill ID, this sets isResetSkill and returns the action
				// type to Normal.
				targetStatus.battleInfo.isResetSkill = true;
				targetStatus.battleInfo.skillID = null;
				targetStatus.battleInfo.actionType = BattleInfo.eActionType.Normal;
			}

			if(category.Contains("itemID") || category == "All")
			{
				targetStatus.battleInfo.itemID = null;
				targetStatus.battleInfo.actualItemID = null;
			}

			// Both target lists are cleared together.
			if(category.Contains("targetMonsterList") || category == "All")
			{
				targetStatus.battleInfo.targetMonsterList.Clear();
				targetStatus.battleInfo.targetFloorMonsterIDList.Clear();
			}
		}
	}

	public void PlayParabolaCurrentPositionAnimationWithRenderQ(string target, float x, float y, float h, float time, bool isReferringDistance, int renderQueue, string type = "linear")
	{
		ExecutePlayParabolaCurrentPositionAnimationWithRenderQ(target, x, y, h, time, isReferringDistance, renderQueue, type);
	}

	/// <summary>
	/// True when GetEmptyTileIndex finds a tile while ignoring the given sub type. Negative
	/// coordinates mean none was found.
	/// </summary>
	public bool IsExistFloorEmptyTileWithIgnoreSubType(string subType, bool isCheckWater = false)
	{
		Vector2 emptyTileIndex = GetEmptyTileIndex(isCheckWater, subType);

		if(emptyTileIndex.x >= 0.0f && emptyTileIndex.y >= 0.0f)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same as CreateMonsterEmptyTile, with the empty-tile search also given a sub type to ignore.
	/// The error text is shared with that method.
	/// </summary>
	public string CreateMonsterEmptyTileWithIgnoreSubType(string monsterID, string subType)
	{
		Vector2 emptyTileIndex = GetEmptyTileIndex(true, subType);

		if(emptyTileIndex.x >= 0.0f && emptyTileIndex.y >= 0.0f)
		{
			return CreateMonster(monsterID, (int)emptyTileIndex.y, (int)emptyTileIndex.x, false);
		}

		Debug.LogError("GameSkillFunctions CreateMonsterEmptyTile empty tile is not exist.");
		return null;
	}

	public void PlayEffectWithAddRenderQ(string prefName, string animName, int addRenderQueue, int x = 0, int y = 0, string direction = null)
	{
		EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();

		// Builds a key that is not yet used: prefName, then prefName_1, prefName_2 and so on. Each
		// call therefore adds a new effect instead of restarting one already playing. Example:
		// with "Hit" and "Hit_1" present, the new key is "Hit_2".
		string effectName = prefName;
		int addCount = 0;
		while(effectParentView.IsContainsKey(effectName, false))
		{
			addCount ++;
			effectName = string.Format("{0}_{1}", prefName, addCount.ToString());
		}

		effectParentView.AddEffect(effectName, prefName, new Vector3(x, y, 0.0f));

		effectParentView.PlayEffect(effectName, animName, true, 1, null, direction:direction, addRenderQueue:addRenderQueue);
	}

	public void PlaySingleTargetEffectWithAddRenderQ(string target, string prefName, string animName, int addRenderQueue, string range = null, string layer = "Top", string targetTypeString = "All", string caller = null, string reuseFlyEffectTarget = null)
	{
		// The range may be rewritten by UpdateRangeWhenReflectionSkill based on the caller before
		// targets are resolved. Empty layer and target type fall back to "Top" and "All".
		range = UpdateRangeWhenReflectionSkill(caller, range);
		if(string.IsNullOrEmpty(layer))
			layer = "Top";
		if(string.IsNullOrEmpty(targetTypeString))
			targetTypeString = "All";

		string reuseFlagEffectKey = null;
		if(string.IsNullOrEmpty(reuseFlyEffectTarget) == false)
		{
			// When reuseFlyEffectTarget is given, the effect key becomes prefName_target and is
			// passed on to PlaySingleEffect. Without it the key stays null.
			reuseFlagEffectKey = prefName + "_" + reuseFlyEffectTarget;
		}

		if(target == "Player")
		{
			Vector3 position = (Vector3)GameViewController.GetInstance().GetPlayerView().GetPosition();

			PlaySingleEffect(prefName, position, animName, layer, reuseFlagEffectKey, addRenderQueue);
		}
		else
		{
			// For monster targets, every status inside range around target gets its own effect at
			// its view position. Statuses without a view are skipped.
			GameBaseStatus[] targets = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(range, target, false, targetTypeString, "Player", false, false);
			for(int i = 0;i < targets.Length;i ++)
			{
				GameBaseStatus monster = targets[i];
				if(monster != null)
				{
					MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monster.floorUniqueID);
					if(monsterView != null)
					{
						Vector3 position = (Vector3)monsterView.GetPosition();

						PlaySingleEffect(prefName, position, animName, layer, reuseFlagEffectKey, addRenderQueue);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces a monster with the "|"-separated contents in contentsID. Each entry is
	/// "Monster=ID", "Item=ID" or "Treasure=ID". Returns true only when the monster exists and
	/// contentsID has at least one entry. The monster is removed whenever it exists, even if
	/// contentsID turns out empty and false is returned.
	/// </summary>
	public bool ChangeContents(string currentFloorMonsterID, string contentsID, bool isCheckSubType, bool isPlayDropAnimation)
	{
		GameEnemyStatus monsterStatus = GameState.GetInstance().GetFloorMonsterStatus(currentFloorMonsterID);
		if(monsterStatus != null)
		{
			Vector2 index = monsterStatus.GetCurrentIndex();

			//こだわりがない場合は、自分が居るタイルのみ、ボスは同じbigMonsterIDのタイルも探索して差し替える
			List<Vector2> removeTargetList = new List<Vector2>();
			{
				TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
				// A monster spanning several tiles is found through its bigMonsterID. Every
				// Monster tile sharing that ID is collected row by row, left to right. The stored
				// vectors hold the column in x and the row in y.
				TileEnemyInfo enemyInfo = mapData[(int)index.y, (int)index.x].objectInfo as TileEnemyInfo;
				if(enemyInfo != null)
				{
					int bigMonsterID = mapData[(int)index.y, (int)index.x].bigMonsterID;
					if(bigMonsterID >= 0)
					{
						int heightCount = mapData.GetLength(0);
						int widthCount = mapData.GetLength(1);
						for(int h = 0;h < heightCount;h ++)
						{
							for(int w = 0;w < widthCount;w ++)
							{
								if(mapData[h, w].type == TileInfo.eType.Monster && mapData[h, w].bigMonsterID == bigMonsterID)
								{
									removeTargetList.Add(new Vector2(w, h));
								}
							}
						}
					}
				}
			}
			// An ordinary monster, or a tile without enemy info, falls back to just the monster's
			// own tile.
			if(removeTargetList.Count == 0)
			{
				removeTargetList.Add(index);
			}

			bool isUseTreasureContentsSeed = false;
			int treasureContentsSeed = 0;
			// The treasure seed is read from the drop info before RemoveMonster runs.
			if(monsterStatus.dropInfo != null){
				isUseTreasureContentsSeed = true;
				treasureContentsSeed = monsterStatus.dropInfo.treasureContentsSeed;
			}
			RemoveMonster(currentFloorMonsterID);

			string[] contentsIdSplit = contentsID.Split(new [] { "|" }, StringSplitOptions.RemoveEmptyEntries);
			if(contentsIdSplit != null && contentsIdSplit.Length > 0)
			{
				//生成前の状態にシードを戻してからシード管理に入る
				int originalSeed = UnityEngine.Random.seed;
				if(isUseTreasureContentsSeed)
				{
					GameState.GetInstance().SetRandomSeed(treasureContentsSeed);
				}
				for(int i = 0;i < removeTargetList.Count;i ++)
				{
					// The i-th entry goes to the i-th collected tile. Example: a boss on four
					// tiles with "Item=a|Item=b" gets items on the first two tiles in scan order,
					// and the other two stay empty. Entries beyond the tile count are ignored.
					if(i < contentsIdSplit.Length)
					{
						int targetY = (int)removeTargetList[i].y;
						int targetX = (int)removeTargetList[i].x;
						// The ID is the text after the prefix length, so the prefix is expected at
						// the start of the entry. Entries matching none of the three prefixes are
						// skipped.
						if(contentsIdSplit[i].Contains("Monster="))
						{
							string monsterStatusID = "Monster=";
							string monsterID = contentsIdSplit[i].Substring(monsterStatusID.Length);
							GameState.GetInstance().CreateMonster(monsterID, targetY, targetX, isCheckSubType, isPlayDropAnimation);
						} else if(contentsIdSplit[i].Contains("Item=")){
							string itemStatusID = "Item=";
							string itemID = contentsIdSplit[i].Substring(itemStatusID.Length);
							GameState.GetInstance().CreateItem(itemID, targetY, targetX, isCheckSubType, isPlayDropAnimation);
						}else if(contentsIdSplit[i].Contains("Treasure=")){
							string treasureStatusID = "Treasure=";
							string treasureID = contentsIdSplit[i].Substring(treasureStatusID.Length);
							GameState.GetInstance().CreateTreasure(treasureID, targetY, targetX, isCheckSubType, isPlayDropAnimation);
						}
					}
				}
				// The original seed is restored only when it was replaced, so an unseeded run
				// leaves the stream where generation left it.
				if(isUseTreasureContentsSeed)
				{
					GameState.GetInstance().SetRandomSeed(originalSeed);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads the shared flag on GameState, which SetForceStartTimeCount writes.
	/// </summary>
	public bool IsForceStartTimeCount()
	{
		return GameState.GetInstance().isForceStartTimeCount;
	}

	public void SetForceStartTimeCount(bool val)
	{
		GameState.GetInstance().isForceStartTimeCount = val;
	}

	/// <summary>
	/// Picks a random neighbouring monster and returns its floorUniqueID, or null. With
	/// isPerforate, the results of four one-tile box ranges around the caller are combined.
	/// Otherwise the "Route_1" range is used.
	/// </summary>
	public string FindNeighborMonsterWithDirection(string caller, string monsterID, bool fuzzySearch, bool isPerforate, bool includeInvisible, string direction)
	{
		List<GameBaseStatus> seekTargetMonsterStatusList = new List<GameBaseStatus>();
		List<GameBaseStatus> targetMonsterStatusCandidate = new List<GameBaseStatus>();

		//検索に使うターゲット
		if(isPerforate)
		{
			//上下左右1マス
			string[] seekRangeArray = new[]{"BoxUp_1_1", "BoxDown_1_1", "BoxLeft_1_1", "BoxRight_1_1"};
			for(int i = 0;i < seekRangeArray.Length;i ++)
			{
				GameBaseStatus[] targetStatusArray = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(seekRangeArray[i], null, true, "All", caller, false, includeInvisible);
				if(targetStatusArray != null && targetStatusArray.Length > 0)
				{
					seekTargetMonsterStatusList.AddRange(targetStatusArray);
				}
			}
		}
		else
		{
			//ルートを使用
			string seekRange = "Route_1";
			GameBaseStatus[] targetStatusArray = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(seekRange, null, false, "All", caller, false, includeInvisible);
			if(targetStatusArray != null && targetStatusArray.Length > 0)
			{
				seekTargetMonsterStatusList.AddRange(targetStatusArray);
			}
		}

		//条件絞り込み
		if(seekTargetMonsterStatusList.Count > 0)
		{
			foreach(GameBaseStatus status in seekTargetMonsterStatusList)
			{
				//MonsterIDチェック
				if(monsterID == "All" || string.IsNullOrEmpty(status.monsterID) == false)
				{
					//MonsterIDを含んでいるかチェック
					if(monsterID == "All" || status.monsterID == monsterID || (fuzzySearch && (status.monsterID.Contains(monsterID))))
					{
						//方向が合有効確認
						if(string.IsNullOrEmpty(direction) || direction.Contains(GetAttackDirection(caller, status.floorUniqueID)))
						{
							targetMonsterStatusCandidate.Add(status);
						}
					}
				}
			}
		}

		string ret = null;

		//ランダムで候補のMonsterのIDを取得する
		if(targetMonsterStatusCandidate.Count > 0)
		{
			// Uniform pick among candidates, which consumes a value from the shared Unity random
			// stream.
			int index = UnityEngine.Random.Range(0, targetMonsterStatusCandidate.Count);
			ret = targetMonsterStatusCandidate[index].floorUniqueID;
		}

		return ret;
	}

	public bool IsExistNeighborMonsterWithDirection(string caller, string monsterID, bool fuzzySearch, bool isPerforate, bool includeInvisible, string direction)
	{
		// Runs the full search, including its random pick, and only checks whether an ID came
		// back.
		return (string.IsNullOrEmpty(FindNeighborMonsterWithDirection(caller, monsterID, fuzzySearch, isPerforate, includeInvisible, direction)) == false);
	}

	public void PlayReuseEffect(string key, string prefName, string animName, int addRenderQueue, int x = 0, int y = 0, string layer = "Top", string direction = null)
	{
		EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();

		if(string.IsNullOrEmpty(layer))
			layer = "Top";

		// layer must name an EffectParentView.eMode member, otherwise Enum.Parse throws. Empty
		// falls back to "Top".
		EffectParentView.eMode layerMode = (EffectParentView.eMode)Enum.Parse(typeof(EffectParentView.eMode), layer);

		//既存エフェクトが終了していなくても、今回のタイミングで再生したいので再生ごとに管理させとく
		if(effectParentView.IsContainsKey(key, false) == false)
		{
			effectParentView.AddEffect(key, prefName, new Vector3(x, y, 0.0f));
		}

		effectParentView.PlayEffect(key, animName, false, 1, null, direction:direction, mode:layerMode, addRenderQueue:addRenderQueue);
	}

	/// <summary>
	/// For the player, the key is used as given. Each monster target uses key + floorUniqueID, so
	/// every monster keeps its own reusable effect. Positions are truncated to ints before the
	/// call.
	/// </summary>
	public void PlaySingleTargetReuseEffect(string key, string target, string prefName, string animName, int addRenderQueue, string range = null, string layer = "Top", string targetTypeString = "All", string caller = null)
	{
		range = UpdateRangeWhenReflectionSkill(caller, range);
		if(string.IsNullOrEmpty(layer))
			layer = "Top";
		if(string.IsNullOrEmpty(targetTypeString))
			targetTypeString = "All";

		if(target == "Player")
		{
			Vector3 position = (Vector3)GameViewController.GetInstance().GetPlayerView().GetPosition();

			PlayReuseEffect(key, prefName, animName, addRenderQueue, (int)position.x, (int)position.y, layer);
		}
		else
		{
			GameBaseStatus[] targets = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(range, target, false, targetTypeString, "Player", false, false);
			for(int i = 0;i < targets.Length;i ++)
			{
				GameBaseStatus monster = targets[i];
				if(monster != null)
				{
					MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monster.floorUniqueID);
					if(monsterView != null)
					{
						Vector3 position = (Vector3)monsterView.GetPosition();

						PlayReuseEffect(key + monster.floorUniqueID, prefName, animName, addRenderQueue, (int)position.x, (int)position.y, layer);
					}
				}
			}
		}
	}

	/// <summary>
	/// An exact removal needs the full key, which for monster targets of
	/// PlaySingleTargetReuseEffect includes the floorUniqueID suffix. With fuzzySearch true, the
	/// key goes to RemoveTargetEffects instead.
	/// </summary>
	public void RemoveReuseEffect(string key, bool fuzzySearch)
	{
		EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();

		if(fuzzySearch == false)
		{
			effectParentView.RemoveEffect(key);
		}
		else
		{
			effectParentView.RemoveTargetEffects(key);
		}
	}

	/// <summary>
	/// Returns 0 when the monster or its drop info is missing.
	/// </summary>
	public int GetDropInfoUseCount(string target)
	{
		int ret = 0;

		GameEnemyStatus targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(targetStatus != null)
		{
			MonsterDropInfo monsterDropInfo = targetStatus.dropInfo;
			if(monsterDropInfo != null)
			{
				ret = monsterDropInfo.useCount;
			}
		}

		return ret;
	}

	/// <summary>
	/// Looks up the drop value as an item master ID. The result is false when the monster, the drop
	/// info or the master entry is missing. Otherwise ItemHistorySaveDataManager.IsOverBroken
	/// decides from the item's turn value and the drop's use count.
	/// </summary>
	public bool IsBrokenDropItem(string target)
	{
		ItemMasterData validDropTargetItem = null;
		int useCount = 0;

		GameEnemyStatus targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(targetStatus != null)
		{
			MonsterDropInfo monsterDropInfo = targetStatus.dropInfo;
			if(monsterDropInfo != null)
			{
				useCount = monsterDropInfo.useCount;
				validDropTargetItem = ItemMasterManager.GetInstance().GetMasterData(monsterDropInfo.dropValue);
			}
		}

		return (validDropTargetItem != null && ItemHistorySaveDataManager.IsOverBroken(validDropTargetItem.turn, useCount, false));
	}

	public void SetDropInfo(string target, string typeStr, string objectID, int useCount = 0)
	{
		GameEnemyStatus targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(targetStatus != null)
		{
			// typeStr must be an eDropType member name, or Enum.Parse throws. Unknown targets are
			// ignored before parsing.
			MonsterDropInfo.eDropType type = (MonsterDropInfo.eDropType)Enum.Parse(typeof(MonsterDropInfo.eDropType), typeStr);
			targetStatus.SetDropInfo(type, objectID, useCount);
		}
	}

	/// <summary>
	/// A missing or empty flag reads as 0, and a non-numeric value makes int.Parse throw.
	/// </summary>
	public int GetEventFlagIntValueContainsDungeonStack(string key)
	{
		string val = GetEventFlagContainsDungeonStack(key);

		if(string.IsNullOrEmpty(val) == false)
		{
			return int.Parse(val);
		}
		return 0;
	}

	public float GetEventFlagFloatValueContainsDungeonStack(string key)
	{
		string val = GetEventFlagContainsDungeonStack(key);

		if (string.IsNullOrEmpty(val) == false)
		{
			// float.Parse uses the current culture, as does the ToString in
			// SetStackEventFlagInfoFloatValue, so stored values read back under the same culture.
			return float.Parse(val);
		}
		return 0.0f;
	}

	public bool GetEventFlagBoolValueContainsDungeonStack(string key)
	{
		string val = GetEventFlagContainsDungeonStack(key);

		// bool.Parse accepts "True" or "False" in any case, which is what bool.ToString writes in
		// the setter. Missing flags read as false.
		return (string.IsNullOrEmpty(val) == false && bool.Parse(val));
	}

	public string GetEventFlagStringValueContainsDungeonStack(string key)
	{
		string val = GetEventFlagContainsDungeonStack(key);

		// An empty stored value is returned as null, the same as a missing flag.
		if(string.IsNullOrEmpty(val) == false)
		{
			return val;
		}
		return null;
	}

	[DoNotToLua()]
	string GetEventFlagContainsDungeonStack(string key)
	{
		// The dungeon stack list in GameState takes priority: the first entry with a matching key
		// wins. Only when no entry matches is the saved flag value from SaveDataManager used.
		List<StackEventFlagInfo> stackEventFlagInfoList = GameState.GetInstance().stackEventFlagInfoList;
		if(stackEventFlagInfoList != null && stackEventFlagInfoList.Count > 0)
		{
			StackEventFlagInfo findFlag = stackEventFlagInfoList.Find((StackEventFlagInfo i) => { return i.key == key; });
			if(findFlag != null)
			{
				return findFlag.val;
			}
		}

		return SaveDataManager.GetInstance().Flag.getVal(key);
	}

	public void SetStackEventFlagInfoIntValue(string key, int val, string targetRewardName)
	{
		UpdateStackEventFlagInfoList(key, val.ToString(), targetRewardName);
	}

	public void SetStackEventFlagInfoFloatValue(string key, float val, string targetRewardName)
	{
		UpdateStackEventFlagInfoList(key, val.ToString(), targetRewardName);
	}

	public void SetStackEventFlagInfoBoolValue(string key, bool val, string targetRewardName)
	{
		UpdateStackEventFlagInfoList(key, val.ToString(), targetRewardName);
	}

	public void SetStackEventFlagInfoStringValue(string key, string val, string targetRewardName)
	{
		UpdateStackEventFlagInfoList(key, val, targetRewardName);
	}

	[DoNotToLua()]
	void UpdateStackEventFlagInfoList(string key, string val, string targetRewardName)
	{
		// targetRewardName is split on "|" into the reward names kept with the flag. It must not
		// be null, since Split is called on it directly.
		string[] splitRewardName = targetRewardName.Split(new [] { "|" }, StringSplitOptions.RemoveEmptyEntries);

		StackEventFlagInfo info = new StackEventFlagInfo();
		info.key = key;
		info.val = val;
		info.targetRewardNameArray = splitRewardName;

		List<StackEventFlagInfo> stackEventFlagInfoList = GameState.GetInstance().stackEventFlagInfoList;
		if(stackEventFlagInfoList != null)
		{
			if(stackEventFlagInfoList.Count > 0)
			{
				// Keeps at most one entry per key. An existing entry is replaced in place with the
				// new value and reward names, and a new key is appended. If GameState has no list,
				// nothing is stored.
				int index = stackEventFlagInfoList.FindIndex((StackEventFlagInfo i) => { return i.key == key; });
				if(index >= 0)
				{
					stackEventFlagInfoList[index] = info;
					return;
				}
			}

			stackEventFlagInfoList.Add(info);
		}
	}

	public void RemoveMonsterLeaveDropContents(string mID)
	{
		//複数の対象がいるので処理対象出す
		if(mID.Contains("Monster_"))
		{
			GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
			List<string> targetList = new List<string>();
			if(monsterStatusArray != null)
			{
				foreach(GameEnemyStatus status in monsterStatusArray)
				{
					if(status != null && status.monsterID.Contains(mID))
					{
						// Floor IDs are gathered first and removed afterwards, so the removals do
						// not happen during the scan of the status array.
						targetList.Add(status.floorMonsterID);
					}
				}

				if(targetList.Count > 0)
				{
					foreach(string fID in targetList)
					{
						RemoveMonsterWithFloorMonsterID(fID, true);
					}
				}
			}
		}
		else
		{
			//1つなのでそのまま突っ込む
			RemoveMonsterWithFloorMonsterID(mID, true);
		}
	}

	/// <summary>
	/// First records which parts are currently active: the six player and door UI pieces, each
	/// monster HP bar and each skip-door text. Then it deactivates exactly those. Recording must
	/// come before hiding. A second call while everything is hidden records all flags as false and
	/// clears both lists, so the earlier record is lost.
	/// </summary>
	public void HideGameUI()
	{
		GameUIView gameUIView = GameViewController.GetInstance().GetGameUIView();

		_isRedisplayPlayerHPBar = (gameUIView.GetPlayerHPBarView() != null && gameUIView.GetPlayerHPBarView().gameObject.activeSelf);
		_isRedisplayPlayerTempItem = (gameUIView.GetPlayerTempItemView() != null && gameUIView.GetPlayerTempItemView().gameObject.activeSelf);
		_isRedisplayStartDoorText = (gameUIView.GetStartDoorTextView() != null && gameUIView.GetStartDoorTextView().gameObject.activeSelf);
		_isRedisplayGoalDoorText = (gameUIView.GetGoalDoorTextView() != null && gameUIView.GetGoalDoorTextView().gameObject.activeSelf);
		_isRedisplaySpecialDoorText = (gameUIView.GetSpecialDoorTextView() != null && gameUIView.GetSpecialDoorTextView().gameObject.activeSelf);
		_isRedisplayEscapeDoorText = (gameUIView.GetEscapeDoorTextView() != null && gameUIView.GetEscapeDoorTextView().gameObject.activeSelf);

		// The lists are cleared on every call, so they only ever hold what was visible at the
		// latest call.
		_redisplayMonsterHPBarList.Clear();
		GameEnemyStatus[] statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if(statusArray != null && statusArray.Length > 0)
		{
			foreach(GameEnemyStatus status in statusArray)
			{
				if(status != null)
				{
					MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
					if(monsterView != null && monsterView.GetHPBarView() != null && monsterView.GetHPBarView().gameObject.activeSelf)
					{
						_redisplayMonsterHPBarList.Add(status.floorMonsterID);
					}
				}
			}
		}

		_redisplaySkipDoorTextList.Clear();
		string[] skipDoorKeys = GameViewController.GetInstance().GetMapView().GetSkipDoorKeys();
		if(skipDoorKeys != null && skipDoorKeys.Length > 0)
		{
			foreach(string key in skipDoorKeys)
			{
				DoorView doorView = GameViewController.GetInstance().GetMapView().GetSkipDoorView(key);
				if(doorView != null && doorView.GetTextView() != null && doorView.GetTextView().gameObject.activeSelf)
				{
					_redisplaySkipDoorTextList.Add(key);
				}
			}
		}

		if(_isRedisplayPlayerHPBar)
		{
			gameUIView.GetPlayerHPBarView().gameObject.SetActive(false);
		}
		if(_isRedisplayPlayerTempItem)
		{
			gameUIView.GetPlayerTempItemView().gameObject.SetActive(false);
		}
		if(_isRedisplayStartDoorText)
		{
			gameUIView.GetStartDoorTextView().gameObject.SetActive(false);
		}
		if(_isRedisplayGoalDoorText)
		{
			gameUIView.GetGoalDoorTextView().gameObject.SetActive(false);
		}
		if(_isRedisplaySpecialDoorText)
		{
			gameUIView.GetSpecialDoorTextView().gameObject.SetActive(false);
		}
		if(_isRedisplayEscapeDoorText)
		{
			gameUIView.GetEscapeDoorTextView().gameObject.SetActive(false);
		}
		// The views are fetched again by the recorded keys. Only views that passed the null and
		// active checks above were recorded.
		foreach(string mKey in _redisplayMonsterHPBarList)
		{
			MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(mKey);
			monsterView.GetHPBarView().gameObject.SetActive(false);
		}
		foreach(string sKey in _redisplaySkipDoorTextList)
		{
			DoorView doorView = GameViewController.GetInstance().GetMapView().GetSkipDoorView(sKey);
			doorView.GetTextView().gameObject.SetActive(false);
		}
	}
}
