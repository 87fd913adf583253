/*
 * Helper methods that Lua skill scripts call through SLua; the ones marked DoNotToLua are internal
 * helpers that SLua does not export. They read and change shared game state: the GameState
 * singleton, each status's unique data dictionary, the current map tile grid and several views.
 * Most take a target name, resolve it with GetTargetStatus, and return false, 0, null or an empty
 * string when it does not resolve. Lists passed in and out as strings use "|" as the separator.
 * ShowThiefSatoWindow and UpdatePlayerLevel call ResetCompleteFunction before starting work that
 * finishes later, and call OnCompleteFunction from the completion callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SLua;

//ゲーム中の処理で必要な汎用処理を記載
public partial class GameSkillFunctions : MonoBehaviour {
	/// <summary>
	/// 所持アイテムに対応する任務タグ情報が含まれているかどうか
	/// </summary>
	/// <returns><c>true</c>, if contains mission tag was ised, <c>false</c> otherwise.</returns>
	/// <param name="missonTagInfo">Misson tag info.</param>
	/// <param name="category">エディタで指定されているアイテムのカテゴリ</param>
	public bool IsContainsMissionTag(string missonTagInfo, string category){
		// ret stays false unless a tag from the list is found on an equipment slot the category
		// allows. A null or empty argument skips the whole check.
		bool ret = false;
		
		if(!string.IsNullOrEmpty(missonTagInfo) && !string.IsNullOrEmpty(category)){
			string[] splitter = {"|"};
			// RemoveEmptyEntries makes "tagA||tagB" give two tags, not three.
			string[] splittedMissionTagInfo = missonTagInfo.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
			if(splittedMissionTagInfo != null && splittedMissionTagInfo.Length > 0){
				//所持アイテムに対応した情報をマスタから取得
				string weaponID = SaveDataManager.GetInstance().PlayerParams.weapon;
				string shieldID = SaveDataManager.GetInstance().PlayerParams.shield;
				string armorID = SaveDataManager.GetInstance().PlayerParams.armor;
				string helmetID = SaveDataManager.GetInstance().PlayerParams.helmet;
				
				string[] weaponMissionTagArray = EquipmentsMasterManager.GetInstance().GetMasterData(weaponID).GetMissionTagArray();
				string[] shieldMissionTagArray = EquipmentsMasterManager.GetInstance().GetMasterData(shieldID).GetMissionTagArray();
				string[] armorMissionTagArray = EquipmentsMasterManager.GetInstance().GetMasterData(armorID).GetMissionTagArray();
				string[] helmetMissionTagArray = EquipmentsMasterManager.GetInstance().GetMasterData(helmetID).GetMissionTagArray();
				
				foreach(string target in splittedMissionTagInfo){
					
					//エディタからのカテゴリ指定で調べるアイテムを決めている
					if (category == "All"){
						//全アイテムを調べる
						if (weaponMissionTagArray.Contains(target) || shieldMissionTagArray.Contains(target) || armorMissionTagArray.Contains(target) || helmetMissionTagArray.Contains(target)){
							ret = true;
							break;
						}
					}
					else{
						if(category.Contains("weapon") && weaponMissionTagArray.Contains(target)){
							ret = true;
							break;
						}
						else if(category.Contains("shield") && shieldMissionTagArray.Contains(target)){
							ret = true;
							break;
						}
						else if(category.Contains("armor") && armorMissionTagArray.Contains(target)){
							ret = true;
							break;
						}
						else if(category.Contains("helmet") && helmetMissionTagArray.Contains(target)){
							ret = true;
							break;
						}
					}
					
				}
			}
		}
		
		return ret;
	}
	
	//盗賊の里（オフラインイベント 2016/11/24）
	public void ShowThiefSatoWindow(float highSpecMinSpeed, float highSpecMaxSpeed, float goldModeSpeedRate, float lowSpecMinSpeed = 0f, float lowSpecMaxSpeed = 0f)
	{
		GameBaseStatus targetStatus = GameState.GetInstance().GetPlayer().status;
		//効果発動回数 0:最初 1:2回目...
		int useCount = targetStatus.GetUniqueDataDictionaryIntValue( "ThiefSatoUseCount" );
		// Clears any earlier completion handler before the window starts. The callback below later
		// calls OnCompleteFunction to tell the waiting script the window has closed.
		ResetCompleteFunction();
		//カメラがいる場所に近いターゲットを取得（出現していないモンスターは除く）
		string objName = CalculateCloseToTarget("Player", false, true);
		// The flag stays true while the view is open and is cleared in the close callback.
		GameState.GetInstance().isShowThiefSato = true;
		// Low-spec speeds apply only on a low-spec device and only when the value is above 0. With
		// the default 0, a low-spec device still uses highSpecMinSpeed.
		float minSpeed = !Utility.IsLowSpecDevice() || lowSpecMinSpeed <= 0f ? highSpecMinSpeed : lowSpecMinSpeed;
		float maxSpeed = !Utility.IsLowSpecDevice() || lowSpecMaxSpeed <= 0f ? highSpecMaxSpeed : lowSpecMaxSpeed;
		// The close callback runs in this order: store the use count, clear the flag, remove the
		// view, signal completion.
		ThiefSatoView thiefSatoView = GameViewController.GetInstance().GetGameUIView().AddThiefSatoView(objName, minSpeed, maxSpeed, goldModeSpeedRate, ()=>{
			// 使用回数をカウントアップする
			targetStatus.AddUniqueDataDictionaryIntValue( "ThiefSatoUseCount" , useCount+1 );
			GameState.GetInstance().isShowThiefSato = false;
			GameViewController.GetInstance().GetGameUIView().RemoveThiefSatoView();
			OnCompleteFunction();
		});
	}

	public void RemoveAllGoodPhaseChange_IgnoreOption(string target, string ignorePhaseChanges, string range = null)
	{
		string[] ignorePhaseChangeArray = null;
		// A null ignore string means nothing is excluded. The split keeps empty entries, so a
		// trailing "|" passes an empty name to GetGoodPhaseChangeList.
		if (ignorePhaseChanges != null)
		{
			char[] seps = { '|' };
			ignorePhaseChangeArray = ignorePhaseChanges.Split(seps);
		}
		// Each good phase change that is not excluded is removed from the target, passing range
		// through unchanged.
		List<PhaseChangeMasterData.ePhaseChange> goodPhaseChangeList = GetGoodPhaseChangeList(ignorePhaseChangeArray);
		foreach (PhaseChangeMasterData.ePhaseChange phaseChangeType in goodPhaseChangeList)
		{
			RemovePhaseChange(target, phaseChangeType.ToString(), range);
		}
	}
	
	public bool HasGoodPhaseChange_IgnoreOption(string target, string ignorePhaseChanges, bool isContainPermanence)
	{
		// Returns true at the first good, non-ignored phase change the target has. A target that
		// does not resolve gives false.
		GameBaseStatus targetStatus = GetTargetStatus(target);
		if (targetStatus != null)
		{
			string[] ignorePhaseChangeArray = null;
			if (ignorePhaseChanges != null)
			{
				char[] seps = { '|' };
				ignorePhaseChangeArray = ignorePhaseChanges.Split(seps);
			}
			
			List<PhaseChangeMasterData.ePhaseChange> goodPhaseChangeList = GetGoodPhaseChangeList(ignorePhaseChangeArray);
			foreach (PhaseChangeMasterData.ePhaseChange phaseChangeType in goodPhaseChangeList)
			{
				if (targetStatus.HasPhaseChange(phaseChangeType, isContainPermanence))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public string CopyGoodPhaseChange_IgnoreOption(string caller, string target, string ignorePhaseChanges, bool isContainPermanence)
	{
		string ret = string.Empty;
		
		GameBaseStatus targetStatus = GetTargetStatus(target);
		// A target that does not resolve gives an empty string, not null.
		if (targetStatus == null)
		{
			return ret;
		}
		
		string[] ignorePhaseChangeArray = null;
		if (ignorePhaseChanges != null)
		{
			char[] seps = { '|' };
			ignorePhaseChangeArray = ignorePhaseChanges.Split(seps);
		}
		
		List<PhaseChangeMasterData.ePhaseChange> goodPhaseChangeList = GetGoodPhaseChangeList(ignorePhaseChangeArray);
		foreach (PhaseChangeMasterData.ePhaseChange phaseChangeType in goodPhaseChangeList)
		{
			if (targetStatus.HasPhaseChange(phaseChangeType, isContainPermanence))
			{
				// Ghost and Small are never copied and never listed, even when the target has
				// them.
				if(phaseChangeType == PhaseChangeMasterData.ePhaseChange.Ghost || phaseChangeType == PhaseChangeMasterData.ePhaseChange.Small)
					continue;
				
				string phaseChangeName = phaseChangeType.ToString();
				// Names are joined with "|". For example, two copied changes A and B give "A|B".
				if (!string.IsNullOrEmpty(ret))
				{
					ret += "|";
				}
				ret += phaseChangeName;
				// caller is passed as both source and recipient, so the caller applies each copied
				// change to itself.
				AddPhaseChange(caller, caller, phaseChangeName, null);
			}
		}
		return ret;
	}
	
	public void SetDarknessRestTurn(int restTurn, string seName = null, string bgmName = null)
	{
		// The SE and BGM names are stored only when non-empty, so passing null leaves any earlier
		// stored name in place.
		GameState.GetInstance().darknessRestTurn = restTurn;
		GameBaseStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		if (!string.IsNullOrEmpty(seName))
		{
			playerStatus.AddUniqueDataDictionaryStringValue ("DarknessSe", seName);
		}
		if (!string.IsNullOrEmpty(bgmName))
		{
			playerStatus.AddUniqueDataDictionaryStringValue ("DarknessBgm", bgmName);
		}
	}
	
	public void SetFieldEffect(string path, int index = 0)
	{
		GameBaseStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		// The key is "FieldEffectPath" plus the index. It is stored in the player's dictionary and
		// also handed to the view, so the same index addresses both.
		string key = GetFieldEffectKey(index);
		playerStatus.AddUniqueDataDictionaryStringValue (key, path);
		GameViewController.GetInstance().SetFieldEffect(path, key);
	}
	
	public void RemoveFieldEffect(int index = 0)
	{
		GameBaseStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		string key = GetFieldEffectKey(index);
		// keyは残すようにして、Destroyを通る条件を変える
		playerStatus.AddUniqueDataDictionaryStringValue (key, null);
		// The view removes by the same key that SetFieldEffect registered.
		GameViewController.GetInstance().RemoveFieldEffect(key);
	}
	
	[DoNotToLua]
	public string GetFieldEffectKey(int index)
	{
		// An out-of-range index is only logged, and the key is still built. For example, 12 gives
		// "FieldEffectPath12".
		if(index < 0 || index > 9)
		{
			Debug.LogError("Error FieldEffect Index : index=" + index);
		}
		return "FieldEffectPath" + index;
	}
	
	public int GetInventoryItemCount(string itemID)
	{
		// Counts matching list entries, one per entry.
		return GameState.GetInstance().GetPlayer().GetInventoryItemInfoList().Count(x => x.itemID == itemID);
	}
	
	public void RemoveInventoryItem(string itemID, bool isAll = false)
	{
		bool isRemoved = false;
		List<InventoryItemInfo> inventoryItemInfoList =  GameState.GetInstance().GetPlayer().GetInventoryItemInfoList();
		// Only the first matching entry is removed per call. The loop breaks right after the
		// removal so it does not keep enumerating the list that was just changed.
		foreach(InventoryItemInfo inventoryItemInfo in inventoryItemInfoList)
		{
			if(inventoryItemInfo.itemID == itemID)
			{
				GameState.GetInstance().RemoveInventoryItem(inventoryItemInfoList.IndexOf(inventoryItemInfo));
				isRemoved = true;
				break;
			}
		}
		if(isRemoved)
		{
			if(isAll)
			{
				// With isAll the method recurses, fetching the list again each time, until a call
				// finds no match. For example, three matching entries take four calls.
				RemoveInventoryItem(itemID, isAll);
			}
		}
	}
	
	public void CreatePrefabObjectTargetPos(string path, float time, float x, float y)
	{
		// The position is the only non-default argument. The path is spawned there for the given
		// time.
		Vector2? position = new Vector2(x, y);
		GameState.GetInstance().CreatePrefabObject(path, time, null, null, false, null, null, false, null, position );
	}
	
	//ターゲットのAttackResultにタグ、もしくは属性があるかどうか
	public bool IsContainTagOrTypeInAttackResult(string tag = null, string type = null)
	{
		GameBaseStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		MonsterMasterData.eType charType = MonsterMasterData.eType.None;
		// The type is parsed only when given. System.Enum.Parse throws for a name that is not an
		// eType member.
		if(!string.IsNullOrEmpty(type))
		{
			charType = (MonsterMasterData.eType)System.Enum.Parse(typeof(MonsterMasterData.eType), type);
		}
		// Returns true as soon as any attack result's target matches the tag or the type. With
		// neither given, the result is false.
		if(playerStatus != null && playerStatus.battleInfo.attackResultList.Count > 0)
		{
			foreach(AttackResult attackResult in playerStatus.battleInfo.attackResultList)
			{
				//タグ
				if(!string.IsNullOrEmpty(tag))
				{
					bool isContainsTag = attackResult.attackTargetStatus.IsWeakSkillTag(tag);
					if(isContainsTag)
					{
						return true;
					}
				}
				//属性
				if(!string.IsNullOrEmpty(type))
				{
					if(charType == attackResult.attackTargetStatus.type)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public void SetDeadEffect(string target, string path, float time, string effectTarget)
	{
		// Dead effects are refused for the player and only logged.
		if(target == "Player")
		{
			Debug.LogError("Cannot SetDeadEffect for Player.");
			return;
		}
		GameBaseStatus status = GetTargetStatus(target);
		if(status != null)
		{
			// The three values sit under fixed keys in the target's dictionary, for reading when
			// the target dies.
			status.AddUniqueDataDictionaryStringValue ("SKillDeadEffectPath", path);
			status.AddUniqueDataDictionaryFloatValue ("SKillDeadEffectTime", time);
			status.AddUniqueDataDictionaryStringValue ("SKillDeadEffectTarget", effectTarget);
		}
	}
	
	public void SetStayTrapSkillId(string skillId)
	{
		GameBaseStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		playerStatus.AddUniqueDataDictionaryStringValue ("StayTrapSkillID", skillId);
	}
	
	//指定したターゲットの、置き換え用スキルダメージを設定する
	public void SetReplaceSkillDamage(string target, int skillDamage)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status != null)
		{
			// The value is stored on the target's status and is not applied here.
			status.replaceSkillDamage = skillDamage;
		}
	}
	
	public void MoveToReuseEffect(string key, string animName, int playTimes, int fromX, int fromY, int toX, int toY, float time, int addRenderQueue = 0, string easeType = "linear")
	{
		EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
		// Does nothing unless an effect is already registered under this key.
		if (!effectParentView.IsContainsKey(key))
		{
			return;
		}
		Vector2 fromPoint = new Vector2(fromX, fromY);
		Vector2 toPoint = new Vector2(toX, toY);
		// Plays the effect from the from point to the to point over time in Top mode. The integer
		// coordinates are converted to Vector2.
		effectParentView.PlayEffect(key, animName, false, playTimes, null, null, null, EffectParentView.eMode.Top, fromPoint, toPoint, time, addRenderQueue: addRenderQueue, easeType: easeType);
	}
	
	public void ResetDamageInfoElement(string target)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null)
		{
			return;
		}
		// Clears only the element of the stored damage info.
		status.damageInfo.element = ElementMasterData.eType.None;
	}
	
	public bool IsBigMonster(string target)
	{
		List<Vector2> indexs = GetMonsterIndexList(target);
		// True when the monster covers more than one tile. A target that does not resolve gives an
		// empty list, so the result is false.
		return indexs.Count > 1;
	}
	
	[DoNotToLua]
	public List<Vector2> GetMonsterIndexList(string target)
	{
		List<Vector2> indexList = new List<Vector2>();
		
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null)
		{
			return indexList;
		}
		
		// The grid is indexed [row, column], that is [y, x]. Result vectors store (column, row).
		TileInfo[,] mapDatas = GameState.GetInstance().GetCurrentMapData();
		int x = (int)status.GetCurrentIndex().x;
		int y = (int)status.GetCurrentIndex().y;
		// -1 means no big-monster group. The ID is read only when the current tile is a Monster
		// tile.
		int bigMonsterID = -1;
		TileInfo info = mapDatas[y, x];
		if(info.type == TileInfo.eType.Monster)
		{
			bigMonsterID = info.bigMonsterID;
		}
		
		// Scans the whole grid for Monster tiles with the same group ID. For example, a 2x2
		// monster in rows 3-4 and columns 5-6 gives (5,3), (6,3), (5,4) and (6,4).
		if(bigMonsterID >= 0)
		{
			int iMax = mapDatas.GetLength(0);
			int jMax = mapDatas.GetLength(1);
			for(int i = 0; i < iMax; i++)
			{
				for(int j = 0; j < jMax; j++)
				{
					TileInfo addTargetInfo = mapDatas[i,j];
					if(addTargetInfo.type == TileInfo.eType.Monster && addTargetInfo.bigMonsterID == bigMonsterID)
					{
						indexList.Add(new Vector2(j, i));
					}
				}
			}
		}
		else
		{
			// A normal monster, or one whose tile is not marked Monster, gives just its current
			// index.
			indexList.Add(status.GetCurrentIndex());
		}
		
		return indexList;
	}
	
	/// <summary>
	/// 指定した2体の間に位置するモンスターの文字列を取得する。|区切りで複数体数いた場合も命令文扱いで番号を返していく
	/// </summary>
	/// <param name="includeObstacle">障害物扱いのモンスターを含めるには true</param>
	public string GetBetweenTargets(string caller, string target, bool includeObstacle, bool includeInvisible = false)
	{
		string retTargetName = null;
		GameBaseStatus callerParameter = GetTargetStatus(caller);
		GameBaseStatus targetParameter = GetTargetStatus(target);
		if( callerParameter == null || targetParameter == null ) 
		{
			return retTargetName;
		}
		
		// Tiles between the two are collected only when they share a column or a row, and both
		// endpoints are excluded. For example, caller (2,5) and target (2,1) give (2,2), (2,3),
		// (2,4). Adjacent or unaligned pairs give no tiles, so the result is null.
		Vector2 current1Index = callerParameter.GetCurrentIndex();
		Vector2 current2Index = targetParameter.GetCurrentIndex();
		Vector2 upperLeft = new Vector2( Mathf.Min(current1Index.x, current2Index.x), Mathf.Min(current1Index.y, current2Index.y) );
		Vector2 lowerRight = new Vector2( Mathf.Max(current1Index.x, current2Index.x), Mathf.Max(current1Index.y, current2Index.y) );
		List<Vector2> betweenIndexList = new List<Vector2>();
	
		if ( current1Index.x == current2Index.x ) {
			for( int i=(int)upperLeft.y+1; i<(int)lowerRight.y; ++i ){
				betweenIndexList.Add( new Vector2(current1Index.x, i ) );
			}
		}
		else if ( current1Index.y == current2Index.y ) {
			for( int i=(int)upperLeft.x+1; i<(int)lowerRight.x; ++i ){
				betweenIndexList.Add( new Vector2( i, current1Index.y ) );
			}
		}
		
		List<string> retTargetList = new List<string>();
		GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if( monsterStatusArray != null ) {
			foreach( GameEnemyStatus status in monsterStatusArray ) {
				// Keeps only living, appeared monsters. Invisible ones count only with
				// includeInvisible, and obstacles only with includeObstacle.
				if( status.IsDead() == false && status.isAppear ) {
					if( (!includeInvisible && status.isInvisible) == false ) {
						if( (!includeObstacle && status.isObstacle) == false ) {
							// Matches when a between tile equals this monster's current index.
							bool pred(Vector2 pos) { return pos.x == status.GetCurrentIndex().x && pos.y == status.GetCurrentIndex().y; }
							bool isExist = betweenIndexList.Any(pred);
							if( isExist == true ) {
								retTargetList.Add( status.floorMonsterID );
							}
						}
					}
				}
			}
		}
		
		// IDs are joined with "|" in the order of the monster status array. The result stays null
		// when no monster is found.
		foreach( string t in retTargetList ) {
			if( string.IsNullOrEmpty( retTargetName ) == true ) {
				retTargetName = t;
			} else {
				retTargetName += "|"+t;
			}
		}
		
		return retTargetName;
	}
	
	public string GetAroundEmptyTileIndexStr(string target, bool isCheckWall = false, bool isCheckWater = true)
	{
		string retPos = null;
		// A negative coordinate means no empty tile was found, and the result is null. Otherwise
		// the result is "x|y", for example "3|7".
		Vector2 pos = GetAroundEmptyTileIndex( target, isCheckWall, isCheckWater );
		if( pos.x >= 0 && pos.y >= 0 ) {
			retPos = pos.x+"|"+pos.y;
		}
		
		return retPos;
	}
	
	/// <summary>
	/// 指定したターゲットを、移動させる
	/// </summary>
	/// <param name="target">移動させるモンスター名</param>
	/// <param name="tileIndexStr">移動目標(fromX+"|"+fromY の形式で指定)</param>
	/// <param name="time">移動時間</param>
	/// <param name="isRotate">移動中に向き変更を行うか</param>
	/// <param name="isNotAnimation">アニメーションを行わない事</param>
	public void MoveToTargetTileIndex(string target, string tileIndexStr, float time, bool isRotate = false, bool isNotAnimation = false)
	{
		// The target is looked up only as a floor monster, and nothing happens when it is not
		// found or the string is empty.
		GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
		if(status != null && !string.IsNullOrEmpty(tileIndexStr))
		{
			// tileIndexStrを2次元配列に
			Vector2 targetPos = status.GetCurrentIndex();
			
			//配列の作成
			string[] splitter = {"|"};
			// Expects "x|y", column then row, the format GetAroundEmptyTileIndexStr returns. With
			// fewer than two parts, indexing splitPos throws.
			string[] splitPos = tileIndexStr.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
			
			Vector2 movePos = new Vector2( float.Parse(splitPos[0]), float.Parse(splitPos[1]));
			// The last argument is the inverse of isNotAnimation.
			MoveToTargetIndex(targetPos, movePos, time, isRotate, !isNotAnimation);
		}
	}
	
	/// <summary>
	/// 指定したターゲットの周りにtileIndexStrで指定した座標が存在するかどうか
	/// </summary>
	/// <returns><c>true</c>, if around target tile index was ised, <c>false</c> otherwise.</returns>
	/// <param name="target">ターゲット</param>
	/// <param name="tileIndexStr">tileIndexStr</param>
	/// <param name="isCheckWall">壁を調べるかどうか</param>
	/// <param name="isCheckWater">水面を調べるかどうか</param>
	public bool IsAroundTargetTileIndex(string target, string tileIndexStr, bool isCheckWall = false, bool isCheckWater = true)
	{
		//配列の作成
		string[] splitter = {"|"};
		string[] splitCheckIndex = tileIndexStr.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
		// Uses the same "x|y" format and checks it against the empty tiles around the target.
		Vector2 checkIndex = new Vector2(float.Parse(splitCheckIndex[0]), float.Parse(splitCheckIndex[1]));
		List<Vector2> indexList = GetAroundEmptyTileIndexList(target, isCheckWall, isCheckWater);
		return indexList.Any (pos => { return pos.x == checkIndex.x && pos.y == checkIndex.y; } );
	}
	
	/// <summary>
	/// 前回選択時に経過したターンで回復したHP量を取得する
	/// </summary>
	/// <returns></returns>
	/// <param name="target"></param>
	public int GetLastHealValue(string target)
	{
		// A target that does not resolve gives 0.
		GameBaseStatus status = GetTargetStatus( target );
		if ( status != null ) {
			return status.lastHealValue;
		}
		return 0;
	}
	
	/// <summary>
	/// LastHealValueの値をリセットする
	/// </summary>
	/// <param name="target"></param>
	public void ResetLastHealValue( string target )
	{
		GameBaseStatus status = GetTargetStatus( target );
		if ( status != null ) {
			status.lastHealValue = 0;
		}
	}
	
	/// <summary>
	/// 全モンスターのLastHealValueの値をリセットする
	/// </summary>
	public void ResetLastHealValueAllMonster()
	{
		// Resets only the monster array for the current floor, not the player.
		GameEnemyStatus[] monsterList = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if ( monsterList != null ) {
			foreach ( GameEnemyStatus status in monsterList ) {
				status.lastHealValue = 0;
			}
		}
	}
	
	/// <summary>
	/// 指定したターゲット群の中からランダムで選択し、IDを返す。
	/// </summary>
	/// <param name="floorMonsterIDs"></param>
	/// <param name="includeObstacle"></param>
	public string SelectRandomTarget(string floorMonsterIDs, bool includeObstacle)
	{
		// Returns null for empty input, or when every listed ID is missing, dead, or an excluded
		// obstacle.
		if(string.IsNullOrEmpty(floorMonsterIDs))
		{
			return null;
		}
		string[] splitter = {"|"};
		string[] splitIDs = floorMonsterIDs.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
		List<string> monsterIDs = new List<string>();
		foreach (string id in splitIDs)
		{
			GameBaseStatus status = GetTargetStatus(id);
			if(status != null)
			{
				if (!status.IsDead())
				{
					if( (!includeObstacle && status.isObstacle) == false )
					{
						monsterIDs.Add(id);
					}
				}
			}
		}
		if(monsterIDs.Count > 0)
		{
			// UnityEngine.Random.Range with int arguments excludes the maximum, so the index falls
			// in 0..Count-1. For example, "m1|m2|m3" with m2 dead picks m1 or m3.
			int rand = Random.Range(0, monsterIDs.Count);
			return monsterIDs [rand];
		}
		return null;
	}
	
	/// <summary>
	/// 指定フロアスキルを設定する
	/// </summary>
	/// <param name="skillName"></param>
	/// <param name="initialStepTurn"></param>
	/// <param name="nextStepTurn"></param>
	public void SetFloorSkill(string skillName, int initialStepTurn, int nextStepTurn)
	{
		// -1は回数無限
		FloorSkillInfo info = new FloorSkillInfo(skillName, initialStepTurn, nextStepTurn, -1, false);
		// Appends, so calling again adds a second entry rather than replacing the first.
		GameState.GetInstance().floorSkillInfoList.Add(info);
	}
	
	public int GetTileDesignIndexRow(int designID)
	{
		// 見つからなかった場合は0
		int retI = 0;
		Vector2 pos = GetTileInfoByDesignID( designID );
		if ( pos.x >= 0 && pos.y >= 0 ) {
			retI = (int)pos.y;
		}
		return retI;
	}
	
	public int GetTileDesignIndexColumn(int designID)
	{
		// 見つからなかった場合は0
		int retJ = 0;
		Vector2 pos = GetTileInfoByDesignID( designID );
		if ( pos.x >= 0 && pos.y >= 0 ) {
			retJ = (int)pos.x;
		}
		return retJ;
	}
	
	public float GetTileDesignPosition(int designID, string coordinate)
	{
		Vector2 pos = GetTileInfoByDesignID( designID );
		if ( pos.x >= 0 && pos.y >= 0 ) {
			int i = (int)pos.y;
			int j = (int)pos.x;
			// Returns the tile root position from the map view. The axis name must be "x"/"X" or
			// "y"/"Y"; anything else gives 0.
			Vector2 rootPos = GameViewController.GetInstance().GetMapView().GetTileRootPosition( i, j );
			if ( coordinate == "x" || coordinate == "X" ) {
				return rootPos.x;
			} else if ( coordinate == "y" || coordinate == "Y" ) {
				return rootPos.y;
			}
		}
		// "x"、"y"以外が指定された場合は 0 を返す
		return 0;
	}
	
	/// <summary>
	/// ビーストが倒したモンスターを記録する
	/// </summary>
	/// <param name="monsterId">記録するモンスターのID</param>
	/// <param name="count">内部で記録している倒した回数に足す数</param>
	public void AddBeatMonsterHistory(string monsterId, int count)
	{
		GamePlayer player = GameState.GetInstance().GetPlayer();
		// count is added to the stored tally for monsterId.
		player.UpdateBeatMonsterHistoryDictionary(monsterId, count);
	}
	
	/// <summary>
	/// 指定したターゲットが指定した変化タイプを保持しているかどうか
	/// </summary>
	/// <returns><c>true</c>, if phase type was owned, <c>false</c> otherwise.</returns>
	/// <param name="target">Target.</param>
	/// <param name="name">名前</param>
	/// <param name="isContainPermanence">永続性のものを含むかどうか</param>
	public bool HasPhaseType(string target, string name, bool isContainPermanence = true)
	{
		// The name is parsed before the target lookup, so a name that is not an eType member
		// throws even when the target is missing.
		PhaseChangeMasterData.eType type = (PhaseChangeMasterData.eType)System.Enum.Parse(typeof(PhaseChangeMasterData.eType), name);
		GameBaseStatus targetStatus = GetTargetStatus(target);
		return targetStatus != null && targetStatus.HasPhaseType(type, isContainPermanence);
	}
	
	/// <summary>
	/// 特殊攻撃が有効かどうか
	/// </summary>
	/// <returns><c>true</c>, if enable death monster was ised, <c>false</c> otherwise.</returns>
	/// <param name="target">Target.</param>
	public bool IsEnableDeathMonster(string target)
	{
		GameBaseStatus status = GetTargetStatus(target);
		// A target that does not resolve gives false.
		return status != null && status.isEnableDeath;
	}
	
	// フロアに特殊攻撃可能な対象がいるか
	public bool IsExistEnableDeathMonster(bool includeInvisibleMonster = false)
	{
		GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		// Counts a monster only if it is alive, appeared, not an obstacle, visible (or invisible
		// monsters are included) and isEnableDeath.
		return monsterStatusArray != null && monsterStatusArray.Any(
			status => !status.IsDead() && status.isAppear && !status.isObstacle && (includeInvisibleMonster || !status.isInvisible) && status.isEnableDeath);
	}
	
	public int GetCurrentFloorSubTheme()
	{
		return GameState.GetInstance().currentSubTheme;
	}
	
	public string GetCurrentFloorBottomBGName()
	{
		// The background name saved in the floor design wins when present. Otherwise it comes from
		// the dungeon master for the current floor, floor type and special floor.
		string bgName = GameState.GetInstance().GetFloorDesignSaveData().bgName;
		if( string.IsNullOrEmpty(bgName) == false ) {
			return bgName;
		}
		GamePlayer player = GameState.GetInstance().GetPlayer();
		DungeonsMasterData dungeonMaster = PlayerParamsManager.GetInstance ().getDungeonMaster();
		string backName = dungeonMaster.GetCurrentFloorBottomBG( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
		return backName;
	}
	
	/// <summary>
	/// 攻撃で与えたダメージ量の中で最大のものを返す
	/// </summary>
	/// <returns></returns>
	/// <param name="isCriticalOnly">クリティカルのみ対象</param>
	public int GetMaxDamageValue( bool isCriticalOnly )
	{
		GamePlayer player = GameState.GetInstance().GetPlayer();
		GameBaseStatus status = player.status;
		
		// With isCriticalOnly false every entry counts. The result is 0 when no entry is left.
		List<DamageInfo> damageInfoListForSkill = status.battleInfo.damageInfoListForSkill.Where( x => !isCriticalOnly || x.isCritical ).ToList();
		
		int maxValue = 0;
		if( damageInfoListForSkill.Count > 0 ) {
			maxValue = damageInfoListForSkill.Max( x => x.value );
		}
		return maxValue;
	}
	
	/// <summary>
	/// DamageInfoListをクリアする
	/// </summary>
	public void ClearDamageInfoList()
	{
		GamePlayer player = GameState.GetInstance().GetPlayer();
		GameBaseStatus status = player.status;
		// Clearing here means later GetMaxDamageValue calls see only damage recorded after this
		// point.
		status.battleInfo.damageInfoListForSkill.Clear();
	}
	
	/// <summary>
	/// スピードと命中が下がっている状態かどうか
	/// </summary>
	/// <returns></returns>
	public bool CanExecZeroGravity()
	{
		int speed = GetTargetStatus("Player", "speed");
		int accuracy = GetTargetStatus("Player", "accuracy");
		// The ability counts as usable when speed is below 0 or accuracy is below 100.
		return ( speed < 0 || accuracy < 100 );
	}
	
	/// <summary>
	/// 無重力発動。
	/// 通常スピードとあたり判定に＋/-する
	/// </summary>
	public void ExecZeroGravity()
	{
		int speed = GetTargetStatus("Player", "speed");
		int accuracy = GetTargetStatus("Player", "accuracy");
		
		// Adds just enough to cancel each penalty. For example, speed -2 adds 2 and accuracy 70
		// adds 30, while stats already at 0 or 100 are left alone.
		if( speed < 0 ) {
			AddUniqueDataDictionaryIntValue("Player", "AddSpeedValue", -speed); // 減っている分、絶対値に変換して足す
		}
		if ( accuracy < 100 ) {
			AddUniqueDataDictionaryIntValue("Player", "AddAccuracyValue", 100-accuracy); // 100に戻す分を足す
		}
	}
	
	/// <summary>
	/// プレイヤーをレベルアップアニメ付きでレベルアップさせる
	/// </summary>
	/// <param name="addLevel">上がるレベル数</param>
	public void UpdatePlayerLevel( int addLevel = 1 )
	{
		// The early returns come before ResetCompleteFunction, so no completion callback is set up
		// on those paths.
		if (IsMaxLevel ()) {
			return;
		}
		
		GamePlayerStatus status = GameState.GetInstance().GetPlayer().status;
		InGamePlayerStatusMaster statusMaster = InGamePlayerStatusMaster.GetInstance();
		// The goal is the table entry for current level plus addLevel. A missing entry is logged
		// and nothing changes.
		InGameExpTableInfo goalPlayerExpData = statusMaster.GetPlayerStatusWithLevel( status.level+addLevel );
		if ( goalPlayerExpData == null ) {
			UnityEngine.Debug.LogError ( "Not Found InGameExpTableInfo : " + ( status.level+addLevel ) );
			return;
		}

		// Needed exp is the goal exp minus both saved exp and exp already pending this session.
		// For example, goal 500, saved 300 and pending 50 give 150.
		int addExp = goalPlayerExpData.exp - ( status.exp + GameState.GetInstance().acquiredPlayerExp );
		if ( addExp <= 0 ) {
			return;
		}

		// The exp is added to the pending total first, then GameState plays the level-up and calls
		// back to signal completion.
		GameState.GetInstance().acquiredPlayerExp += addExp;
		ResetCompleteFunction();
		GameState.GetInstance().UpdatePlayerLevel(() => OnCompleteFunction());
	}
	
	public bool IsMaxLevel()
	{
		GamePlayerStatus status = GameState.GetInstance().GetPlayer().status;
		// A level at or above the master's max counts as max.
		return status.level >= InGamePlayerStatusMaster.GetInstance().GetMaxLevel();
	}
	
	/// <summary>
	/// 攻撃必中になるエクステンションバフ
	/// </summary>
	/// <param name="target"></param>
	/// <param name="turn"></param>
	public void SetForceHitMode(string target, int turn)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null)
		{
			return;
		}
		
		// Sets a ForceHit buff on the target for the given turns. A target that does not resolve
		// is ignored.
		ExtensionBuff.SetExtensionBuff(status, ExtensionBuff.eType.ForceHit, turn, string.Empty);
	}
	
	/// <summary>
	/// 常時クリティカルになるエクステンションバフ
	/// </summary>
	/// <param name="target">対象</param>
	/// <param name="turn">ターン数</param>
	public void SetCriticalMode(string target, int turn)
	{
		GameBaseStatus status = GetTargetStatus(target);
		if(status == null)
		{
			return;
		}
		
		// Sets a ForceCritical buff the same way as SetForceHitMode.
		ExtensionBuff.SetExtensionBuff(status, ExtensionBuff.eType.ForceCritical, turn, string.Empty);
	}
	
	/// <summary>
	/// 装備中の武器の種別を返す
	/// </summary>
	/// <returns>武器種別</returns>
	public string GetWeaponSortType()
	{
		PlayerEquipments equip = GameState.GetInstance().GetPlayer().playerEquipments;
		EquipmentsMasterData weaponMaster = EquipmentsMasterManager.GetInstance().GetMasterData(equip.weapon);
		// When no weapon master data is found, the method returns "none" instead of a sort type.
		if(weaponMaster == null)
		{
			// 装備していなかったので
			return "none";
		}
		return weaponMaster.sort;
	}
	
	/// <summary>
	/// 空いているタイルにトラップを生成する。
	/// </summary>
	/// <param name="trapId">生成するトラップID</param>
	/// <param name="isCheckWater">水タイルを調べるかどうか</param>
	/// <param name="subType">特定のsubType限定で調べる</param>
	/// <returns>生成したトラップオブジェクトID</returns>
	public string CreateTrapEmptyTile(string trapId, bool isCheckWater = false, string subType = null)
	{
		// Negative coordinates mean no empty tile was found. CreateTrap takes row (y) before
		// column (x). The result is the created object ID, or null.
		Vector2 checkIndex = GetEmptyTileIndex( isCheckWater, subType );
		if ( checkIndex.x >= 0 && checkIndex.y >= 0 ) {
			return GameState.GetInstance().CreateTrap( trapId, (int)checkIndex.y, (int)checkIndex.x, true );
		}
		return null;
	}
	
	/// <summary>
	/// 危険地帯かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsDanger()
	{
		GamePlayer player = GameState.GetInstance().GetPlayer();
		DungeonsMasterData dungeonMaster = PlayerParamsManager.GetInstance().getDungeonMaster();
		// The danger flag comes from the dungeon master for the current floor, floor type and
		// special floor.
		return dungeonMaster.IsCurrentFloorDanger( player.GetCurrentFloor(), player.floorType, player.specialFloorID);
	}
	
	/// <summary>
	/// GuerrillaDoor（時限扉）の追加
	/// </summary>
	/// <param name="row">追加先の座標</param>
	/// <param name="col">追加先の座標</param>
	/// <param name="designId">扉が消えたときに通路になるタイルマップチップの座標</param>
	/// <param name="specialFloorId">扉の先の特殊フロアID</param>
	/// <param name="doorTypeStr">'Default', 'Guerrilla', 'Bonus'</param>
	/// <returns>正しく追加した場合true</returns>
	public bool AddGuerrillaDoorView(int row, int col, int designId, string specialFloorId = null, string doorTypeStr = null)
	{
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		// The door can go only on a Normal tile, and only when no guerrilla door view exists yet.
		// Either failure is logged and returns false.
		if (mapData[row, col].type != TileInfo.eType.Normal)
		{
			Debug.LogError(string.Format("[GameSkillFunctions.AddGuerrillaDoorView] mapData[{0},{1}].type != Normal type:{2}", row, col, mapData[row, col].type));
			return false;
		}
		
		DoorView doorView = GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView();
		if (doorView != null)
		{
			Debug.LogError("[GameSkillFunctions.AddGuerrillaDoorView] GuerrillaDoorView already exists.");
			return false;
		}
		
		GameViewController.GetInstance().GetMapView().AddGuerrillaDoorViewFromScript(row, col, designId, specialFloorId, doorTypeStr);
		doorView = GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView();
		// The type defaults to Guerrilla and is parsed from doorTypeStr only when the view was
		// created. Enum.Parse throws for an unknown name.
		DoorView.eDoorType eDoorType = DoorView.eDoorType.Guerrilla;
		if (doorView != null)
		{
			if (string.IsNullOrEmpty(doorTypeStr) == false)
			{
				eDoorType = (DoorView.eDoorType)System.Enum.Parse(typeof(DoorView.eDoorType), doorTypeStr);
			}
			doorView.SetDoorType(eDoorType);
			doorView.PlayAnimation(DoorView.eAnim.Close, null);
		}
		
		// The tile data changes only when a special floor is given. The tile becomes Guerrilla
		// with object ID "floorId:DoorType", for example "X:Bonus", reusing any existing
		// objectInfo.
		if (string.IsNullOrEmpty(specialFloorId) == false)
		{
			mapData[row, col].type = TileInfo.eType.Guerrilla;
			string objectId = specialFloorId + ":" + eDoorType;
			if (mapData[row, col].objectInfo == null)
			{
				mapData[row, col].objectInfo = new TileObjectInfo( objectId );
			}
			else
			{
				mapData[row, col].objectInfo.objectID = objectId;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// 空いているタイルのIndex情報を取得する
	/// </summary>
	/// <param name="isCheckWater">水タイルを調べるかどうか</param>
	/// <param name="subType">SubType</param>
	public string GetEmptyTileIndexStr(bool isCheckWater = false, string subType = null)
	{
		Vector2 checkIndex = GetEmptyTileIndex(isCheckWater, subType);
		// Null is returned only when both coordinates are negative. Otherwise the result is
		// "column|row", the format MoveToTargetTileIndex reads.
		if (checkIndex.x < 0f && checkIndex.y < 0f)
		{
			return null;
		}
		int x = (int)checkIndex.x;
		return x.ToString() + "|" + ((int)checkIndex.y).ToString();
	}
	
	public bool HasSkill(string skillId)
	{
		// 2つ同じスキルをつけられない仕様なので、Distinctはいらないけど一応。
		List<string> skillIDList = new List<string>();
		// Collects skill IDs from the equipped item of each category in
		// PlayerStatusWindowView.EQUIP_CATEGORY, skipping null arrays.
		foreach(string category in PlayerStatusWindowView.EQUIP_CATEGORY)
		{
			string[] currentSkillIDs = UserItemsManager.GetInstance().GetEquipedData(category).skillIDs;
			if(currentSkillIDs != null)
			{
				skillIDList.AddRange(currentSkillIDs);
			}
		}
		return skillIDList.Any(x => x == skillId);
	}
	
	public string GetCurrentSpecialFloorID()
	{
		GamePlayer player = GameState.GetInstance().GetPlayer();
		return player.specialFloorID;
	}
	
	/// <summary>
	/// 指定した WeakSkillTag の弱点を持つモンスターがいるか
	/// </summary>
	/// <param name="weakSkillTag">WeakSkillTag/例: flame</param>
	/// <param name="includeObstacle">障害物扱いのモンスターを含めるか</param>
	/// <param name="includeInvisibleMonster">非表示のモンスターを含めるか</param>
	public bool IsExistMonsterHasWeakSkillTag( string weakSkillTag, bool includeObstacle = false, bool includeInvisibleMonster = false )
	{
		// True when GetMonsterListHasWeakSkillTag finds at least one monster under the same
		// obstacle and visibility filters.
		List<GameEnemyStatus> targetMonsterList = GetMonsterListHasWeakSkillTag(weakSkillTag, includeObstacle, includeInvisibleMonster);
		return targetMonsterList.Count > 0;
	}
}
