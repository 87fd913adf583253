/*
 * Builds a floor's tile grid, either from master data or from saved tile records. The master path
 * picks candidate map IDs from the common warp settings or from the dungeon's floor info, applies
 * any caller overrides, and chooses a map ID that has not been read before. It then parses that
 * map's string into records and rewrites the records in place for doors, monsters, gold and
 * treasures. Finally it hands them to the record overload, which sizes a [row, col] grid and fills
 * cells with no record with empty tiles. MapLoader is a lazily created singleton reached through
 * GetInstance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// フロアのマップ読み込み。
/// マップデータ（DungeonMapManagerのマップ文字列）はダンジョンセーブの"floorMapData"と同じタイル記録の並び
/// （タイルは","区切り、項目は"|"区切りで col|row|type|top|bottom|left|right|objectID|fID|isHideTrap|designID|subType|
/// pipeDirection|pipeMonsterGroupID|pipeRate|subDesignID|subTypeGroupID|bigMonsterID|drawX|drawY|topDesign|bottomDesign|
/// leftDesign|rightDesign|isDeployRandomItem|dropGold|useCount、空欄は"null"）。
/// </summary>
public class MapLoader
{
	/// <summary>フロアの種類</summary>
	public enum eFloorType
	{
		Normal,
		Special,
		Warp,
		WarpSpecial,
		EventWarp,
		/// <summary>
		/// Dungeon has the same value as Normal, so comparisons treat them as one, and both cannot
		/// appear as labels in the same switch.
		/// </summary>
		Dungeon = Normal,	// ダンジョンの通常フロア（MelteRen.InitFloorがOnFloorInit<n>を呼ぶ種類）
	}

	private static MapLoader instance = null;

	public static MapLoader GetInstance()
	{
		if( instance == null )
		{
			instance = new MapLoader();
		}
		return instance;
	}

	/// <summary>
	/// マスターデータからフロアのマップを読み込む
	/// </summary>
	/// <param name="dungeonID">ダンジョンID</param>
	/// <param name="floor">現在階層(1から)</param>
	/// <param name="floorType">床タイプ</param>
	/// <param name="specialFloorID">特殊フロアID</param>
	/// <param name="updateReadFloorID">決定したマップIDの読込履歴を記録させる</param>
	/// <param name="readFloorIDs">過去に読み込んだマップID（候補が他にあれば選ばない）</param>
	/// <param name="floorID">読み込むマップIDを指定する場合</param>
	/// <param name="monsterGroupID">モンスターグループを指定する場合</param>
	/// <param name="monsterMax">モンスター数の上限を指定する場合（-1で指定なし）</param>
	/// <param name="goldMax">ゴールド数の上限を指定する場合（-1で指定なし）</param>
	/// <param name="shuffleRequest">モンスターの配置をシャッフルするか</param>
	/// <param name="isCreateGuerrillaFloor">ゲリラフロアの扉を出すか</param>
	/// <param name="isForceExistElevatorFloor">エレベーターフロアの扉を必ず出すか</param>
	/// <param name="replaceThemeCallback">背景テーマの書き換え（選んだマップIDを登録しているフロアのテーマ）</param>
	/// <param name="replaceSubThemeCallback">サブ背景テーマの書き換え（同上）</param>
	/// <param name="rewardTreasureBoxTableInfo">宝箱のテーブル情報（"Random"の宝箱のレアリティをここから引く）</param>
	/// <param name="dungeonLevel">ダンジョンレベル</param>
	public TileInfo[,] LoadMapData( string dungeonID, int floor, eFloorType floorType, string specialFloorID, Action<string> updateReadFloorID, List<string> readFloorIDs,
		string floorID = null, string monsterGroupID = null, int monsterMax = -1, int goldMax = -1, bool shuffleRequest = false,
		bool isCreateGuerrillaFloor = false, bool isForceExistElevatorFloor = false, Action<int> replaceThemeCallback = null, Action<int> replaceSubThemeCallback = null,
		SaveData.RewardTreasureBoxTableInfo rewardTreasureBoxTableInfo = null, int dungeonLevel = 0 )
	{
		// master may be null for an unknown dungeonID; every later use checks for that.
		DungeonsMasterData master = DungeonsMasterManager.GetInstance().GetMasterData( dungeonID );
		DungeonCommonMasterData common = DungeonsMasterManager.GetInstance().GetCommonMasterData();

		string mapIDs = null;
		string groupID = null;
		int maxMonster = -1;
		int maxGold = -1;
		// Floors count from 1 while the master arrays count from 0, so floor 1 reads index 0.
		int index = floor - 1;

		FloorInfo fi = null;
		// Warp floors take everything from the common master and leave fi null, so no floor theme
		// is looked up for them later.
		if( floorType == eFloorType.Warp )
		{
			mapIDs = common.floorWarpMapID;
			groupID = common.floorWarpMonsterGroupID;
			maxMonster = common.floorWarpMonsterMax;
			maxGold = common.floorWarpGoldMax;
		}
		else if( floorType == eFloorType.WarpSpecial )
		{
			mapIDs = common.floorWarpSpecialMapID;
			groupID = common.floorWarpSpecialMonsterGroupID;
			maxMonster = common.floorWarpSpecialMonsterMax;
			maxGold = common.floorWarpSpecialGoldMax;
		}
		else
		{
			// An event warp always reads the first floor of the dungeon named by specialFloorID,
			// whatever floor was passed.
			if( floorType == eFloorType.EventWarp )
			{
				// イベントワープは特殊フロアIDのダンジョンの1階
				DungeonsMasterData eventMaster = DungeonsMasterManager.GetInstance().GetMasterData( specialFloorID, true, 0 );
				fi = eventMaster == null ? null : eventMaster.GetFloorInfo();
				index = 0;
			}
			else if( master != null )
			{
				fi = master.GetFloorInfo( specialFloorID );
			}

			// If the index is out of range, for example floor 0 or a floor past the list, mapIDs
			// stays null and loading fails below unless floorID was given.
			if( fi != null && fi.floorMapIDs != null && index >= 0 && index < fi.floorMapIDs.Length )
			{
				mapIDs = fi.floorMapIDs[index];
				// Each parallel array is bounds-checked on its own. With five map entries but only
				// three monster caps, floor 5 keeps maxMonster at -1, which means no cap.
				if( fi.floorMonsterGroupIDs != null && index < fi.floorMonsterGroupIDs.Length ) groupID = fi.floorMonsterGroupIDs[index];
				if( fi.floorMonsterMaxArray != null && index < fi.floorMonsterMaxArray.Length ) maxMonster = fi.floorMonsterMaxArray[index];
				if( fi.floorGoldMaxArray != null && index < fi.floorGoldMaxArray.Length ) maxGold = fi.floorGoldMaxArray[index];
			}
		}

		// Caller overrides win; an empty group ID and negative limits count as not given.
		if( !string.IsNullOrEmpty( monsterGroupID ) ) groupID = monsterGroupID;
		if( monsterMax >= 0 ) maxMonster = monsterMax;
		if( goldMax >= 0 ) maxGold = goldMax;

		// An explicit floorID skips candidate selection and the read history.
		string mapID = string.IsNullOrEmpty( floorID ) ? SelectMapID( mapIDs, readFloorIDs ) : floorID;
		if( string.IsNullOrEmpty( mapID ) )
		{
			Debug.LogError( "MapLoader LoadMapData map id is null. dungeonID:" + dungeonID + " floor:" + floor + " floorType:" + floorType + " specialFloorID:" + specialFloorID );
			// An empty 0×0 array, not null, is returned on failure.
			return new TileInfo[0, 0];
		}
		// The read history is updated before the map data is fetched, so the ID is recorded even
		// if parsing then fails.
		if( updateReadFloorID != null ) updateReadFloorID( mapID );

		// 選んだマップIDを登録しているフロアの背景テーマ・サブ背景テーマにする（ワープのフロアは共通マスターのテーマのまま）
		int themeIndex = FindFloorIndexOfMapID( fi, mapID, index );
		// themeIndex is the floor whose candidate list contains the chosen map. A map found only
		// in floor 3's list gives floor 3's theme, even when loading another floor.
		if( themeIndex >= 0 )
		{
			// floorThemes holds enum values and is cast to int; floorSubThemes is passed as is.
			if( replaceThemeCallback != null && fi.floorThemes != null && themeIndex < fi.floorThemes.Length ) replaceThemeCallback( (int)fi.floorThemes[themeIndex] );
			if( replaceSubThemeCallback != null && fi.floorSubThemes != null && themeIndex < fi.floorSubThemes.Length ) replaceSubThemeCallback( fi.floorSubThemes[themeIndex] );
		}

		// ParseMapData returns null only for an empty map string.
		FloorMapSaveData[] floorMapData = ParseMapData( DungeonMapManager.GetInstance().GetMapDataString( mapID ) );
		if( floorMapData == null )
		{
			Debug.LogError( "MapLoader LoadMapData map data is null. mapID:" + mapID );
			return new TileInfo[0, 0];
		}

		// These steps change the parsed records in place before they become tiles.
		ArrangeDoors( floorMapData, master, isCreateGuerrillaFloor, isForceExistElevatorFloor );
		ArrangeMonsters( floorMapData, groupID, maxMonster, shuffleRequest );
		ArrangeGold( floorMapData, maxGold );
		ArrangeTreasures( floorMapData, rewardTreasureBoxTableInfo, dungeonID, dungeonLevel );

		// 罠の隠れ状態はマスターに従う（保存したタイルだけが自分の状態を持つ）
		TileInfo[,] tileInfoArray = LoadMapData( floorMapData, false );

		// ダンジョンレベルをモンスターのレベルに反映する
		if( dungeonLevel > 1 )
		{
			// Only runs for dungeon levels above 1; levels 0 and 1 keep the master status.
			foreach( TileInfo tileInfo in tileInfoArray )
			{
				TileEnemyInfo enemyInfo = tileInfo.objectInfo as TileEnemyInfo;
				// The as-cast yields null for tiles without an enemy, so only enemy tiles are
				// updated.
				if( enemyInfo != null && enemyInfo.status != null ) enemyInfo.status.UpdateMonsterLevel( dungeonLevel, true );
			}
		}
		return tileInfoArray;
	}

	/// <summary>
	/// 保存したタイル情報からマップを復元する
	/// </summary>
	/// <param name="isUseHideTrap">罠の隠れ状態をタイル記録から取る（falseならマスターのisHidden）</param>
	public TileInfo[,] LoadMapData( FloorMapSaveData[] floorMapData, bool isUseHideTrap = true )
	{
		// Null or empty input gives a 0×0 grid.
		if( floorMapData == null || floorMapData.Length == 0 ) return new TileInfo[0, 0];

		int rowMax = 0;
		int colMax = 0;
		foreach( FloorMapSaveData data in floorMapData )
		{
			// The grid size is the largest row and column plus one: records up to row 9 and column
			// 14 give a 10×15 array indexed [row, col].
			rowMax = Mathf.Max( rowMax, data.row + 1 );
			colMax = Mathf.Max( colMax, data.col + 1 );
		}

		// Objects are set up with the player's current dungeonID, not a value passed in.
		string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
		TileInfo[,] tileInfoArray = new TileInfo[rowMax, colMax];
		foreach( FloorMapSaveData data in floorMapData )
		{
			// A pipe object exists only when the record has a pipe direction.
			PipeObjectInfo pipe = string.IsNullOrEmpty( data.pipeDirection ) ? null : new PipeObjectInfo( data.pipeDirection, data.pipeMonsterGroupID, data.pipeRate );
			// 取ったアイテム・開けた宝箱（設置物無しで保存される）は何も無い床（RemoveObjectInfo( …, true )と同じ）
			if( string.IsNullOrEmpty( data.objectID ) && ( data.type == TileInfo.eType.Item || data.type == TileInfo.eType.Treasure ) ) data.type = TileInfo.eType.Normal;
			// The type change above is made on the caller's record itself, so it persists in the
			// passed array.
			TileInfo tileInfo = new TileInfo( (int)data.type, (int)data.top, (int)data.bottom, (int)data.left, (int)data.right,
				data.designID, (int)data.subType, pipe, data.subDesignID, data.subTypeGroupID, data.bigMonsterID, data.drawIndex,
				(int)data.topDesign, (int)data.bottomDesign, (int)data.leftDesign, (int)data.rightDesign, data.isDeployRandomItem );

			if( !string.IsNullOrEmpty( data.objectID ) )
			{
				// Without a saved fID, the key is row_col; row 3, column 5 gives "3_5".
				string fID = string.IsNullOrEmpty( data.fID ) ? string.Format( "{0}_{1}", data.row, data.col ) : data.fID;
				// Only trap tiles, and only when isUseHideTrap is true, pass the saved hidden flag
				// as "True" or "False"; otherwise null is passed.
				tileInfo.SetupTileObjectInfo( data.objectID, fID, dungeonID, ( data.type == TileInfo.eType.Trap && isUseHideTrap ) ? data.isHideTrap.ToString() : null );

				TileItemInfo itemInfo = tileInfo.objectInfo as TileItemInfo;
				// The saved use count is restored only for item objects.
				if( itemInfo != null ) itemInfo.useCount = data.useCount;
			}
			// If two records name the same cell, the later one replaces the earlier.
			tileInfoArray[data.row, data.col] = tileInfo;
		}

		// 記録の無いタイルは何も無い床
		for( int r = 0; r < rowMax; r++ )
		{
			for( int c = 0; c < colMax; c++ )
			{
				// Cells with no record become None tiles with all four walls 0.
				if( tileInfoArray[r, c] == null ) tileInfoArray[r, c] = new TileInfo( (int)TileInfo.eType.None, 0, 0, 0, 0 );
			}
		}
		return tileInfoArray;
	}

	/// <summary>候補（"|"区切り）から、読んだことの無いマップIDを選ぶ。全部読んでいればどれか</summary>
	private string SelectMapID( string mapIDs, List<string> readFloorIDs )
	{
		if( string.IsNullOrEmpty( mapIDs ) ) return null;
		// For "A|B|C" with A already read, the choice is B or C. If all three were read, any of
		// them can be picked; empty entries such as in "A||B" are dropped.
		string[] candidates = mapIDs.Split( new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries );
		if( candidates.Length == 0 ) return null;

		List<string> unread = new List<string>();
		foreach( string id in candidates )
		{
			if( readFloorIDs == null || !readFloorIDs.Contains( id ) ) unread.Add( id );
		}
		if( unread.Count == 0 ) unread.AddRange( candidates );
		// The integer Random.Range excludes its upper bound, so every index from 0 to Count-1 can
		// be chosen.
		return unread[UnityEngine.Random.Range( 0, unread.Count )];
	}

	/// <summary>マップIDを候補に含むフロアの添字。現在のフロアを優先し、無ければ-1</summary>
	private int FindFloorIndexOfMapID( FloorInfo fi, string mapID, int currentIndex )
	{
		if( fi == null || fi.floorMapIDs == null ) return -1;
		// The pass with n = -1 checks currentIndex first; then every index from 0 is scanned. With
		// currentIndex 2 and the map listed on floors 0 and 2, the result is 2.
		for( int n = -1; n < fi.floorMapIDs.Length; n++ )
		{
			int i = ( n < 0 ) ? currentIndex : n;
			if( i < 0 || i >= fi.floorMapIDs.Length || string.IsNullOrEmpty( fi.floorMapIDs[i] ) ) continue;
			// Only exact matches count, and the split here keeps empty entries, unlike
			// SelectMapID.
			if( Array.IndexOf( fi.floorMapIDs[i].Split( '|' ), mapID ) >= 0 ) return i;
		}
		return -1;
	}

	/// <summary>マップ文字列をタイル記録に分ける</summary>
	private FloorMapSaveData[] ParseMapData( string mapData )
	{
		if( string.IsNullOrEmpty( mapData ) ) return null;

		List<FloorMapSaveData> list = new List<FloorMapSaveData>();
		// Records may be separated by commas or line breaks.
		foreach( string record in mapData.Split( new char[] { ',', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries ) )
		{
			string[] sp = record.Trim().Split( new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries );
			// Records with fewer than seven fields, so without the four wall values, are skipped
			// silently.
			if( sp.Length < 7 ) continue;

			FloorMapSaveData data = new FloorMapSaveData();
			// Column comes before row in the record.
			data.col = int.Parse( sp[0] );
			data.row = int.Parse( sp[1] );
			// A bad number or enum name throws here; nothing in this method catches it, so one bad
			// record stops the whole parse.
			data.type = (TileInfo.eType)Enum.Parse( typeof( TileInfo.eType ), sp[2] );
			data.top = (TileInfo.eWall)Enum.Parse( typeof( TileInfo.eWall ), sp[3] );
			data.bottom = (TileInfo.eWall)Enum.Parse( typeof( TileInfo.eWall ), sp[4] );
			data.left = (TileInfo.eWall)Enum.Parse( typeof( TileInfo.eWall ), sp[5] );
			data.right = (TileInfo.eWall)Enum.Parse( typeof( TileInfo.eWall ), sp[6] );
			data.objectID = Field( sp, 7 );
			data.fID = Field( sp, 8 );
			data.isHideTrap = sp.Length > 9 && bool.Parse( sp[9] );
			data.designID = sp.Length > 10 ? int.Parse( sp[10] ) : 0;
			data.subType = sp.Length > 11 ? (TileInfo.eSubType)Enum.Parse( typeof( TileInfo.eSubType ), sp[11] ) : TileInfo.eSubType.None;
			data.pipeDirection = Field( sp, 12 );
			data.pipeMonsterGroupID = Field( sp, 13 );
			data.pipeRate = sp.Length > 14 ? int.Parse( sp[14] ) : 0;
			data.subDesignID = sp.Length > 15 ? int.Parse( sp[15] ) : 0;
			data.subTypeGroupID = sp.Length > 16 ? int.Parse( sp[16] ) : 0;
			// -1 means no big monster; shuffling later skips tiles with an ID of 0 or more.
			data.bigMonsterID = sp.Length > 17 ? int.Parse( sp[17] ) : -1;
			// The draw position is read only when both fields 18 and 19 exist; otherwise it is
			// zero.
			data.drawIndex = sp.Length > 19 ? new Vector2( float.Parse( sp[18] ), float.Parse( sp[19] ) ) : Vector2.zero;
			data.topDesign = sp.Length > 20 ? (TileInfo.eWallDesign)Enum.Parse( typeof( TileInfo.eWallDesign ), sp[20] ) : TileInfo.eWallDesign.None;
			data.bottomDesign = sp.Length > 21 ? (TileInfo.eWallDesign)Enum.Parse( typeof( TileInfo.eWallDesign ), sp[21] ) : TileInfo.eWallDesign.None;
			data.leftDesign = sp.Length > 22 ? (TileInfo.eWallDesign)Enum.Parse( typeof( TileInfo.eWallDesign ), sp[22] ) : TileInfo.eWallDesign.None;
			data.rightDesign = sp.Length > 23 ? (TileInfo.eWallDesign)Enum.Parse( typeof( TileInfo.eWallDesign ), sp[23] ) : TileInfo.eWallDesign.None;
			// A missing field 24 defaults to true.
			data.isDeployRandomItem = sp.Length <= 24 || bool.Parse( sp[24] );
			// A missing drop gold is -1, which ArrangeGold does not count as gold.
			data.dropGold = sp.Length > 25 ? int.Parse( sp[25] ) : -1;
			data.useCount = sp.Length > 26 ? int.Parse( sp[26] ) : 0;
			list.Add( data );
		}
		return list.ToArray();
	}

	private static string Field( string[] sp, int index )
	{
		// Both a missing field and the literal "null" give null.
		return ( sp.Length > index && sp[index] != "null" ) ? sp[index] : null;
	}

	/// <summary>
	/// ゲリラ・エレベーターの扉タイル。抽選に当たったゲリラ扉には行き先のゲリラフロアIDを入れ、
	/// エレベーター扉は出現させる場合だけ残す。それ以外は床に戻す。
	/// </summary>
	private void ArrangeDoors( FloorMapSaveData[] floorMapData, DungeonsMasterData master, bool isCreateGuerrillaFloor, bool isForceExistElevatorFloor )
	{
		foreach( FloorMapSaveData data in floorMapData )
		{
			if( data.type == TileInfo.eType.Guerrilla )
			{
				string guerrillaFloorID = null;
				if( isCreateGuerrillaFloor && master != null )
				{
					// The guerrilla history is passed when GameState exists, and null is passed
					// otherwise.
					List<string> history = GameState.GetInstance() == null ? null : GameState.GetInstance().guerrillaFloorIDHistoryList;
					guerrillaFloorID = master.CalculateGuerrillaFloorID( history == null ? null : history.ToArray() );
				}
				// A guerrilla door stays only when a floor ID was drawn; that ID goes into
				// objectID, and otherwise the tile becomes plain floor.
				if( string.IsNullOrEmpty( guerrillaFloorID ) ) data.type = TileInfo.eType.Normal;
				else data.objectID = guerrillaFloorID;
			}
			else if( data.type == TileInfo.eType.Elevator )
			{
				// Elevator doors stay only when forced and the master gives a floor ID.
				string elevatorFloorID = ( isForceExistElevatorFloor && master != null ) ? master.GetElevatorFloorID() : null;
				if( string.IsNullOrEmpty( elevatorFloorID ) ) data.type = TileInfo.eType.Normal;
				else data.objectID = elevatorFloorID;
			}
		}
	}

	/// <summary>
	/// モンスターIDの無いモンスタータイルにモンスターグループから抽選したモンスターを置く。
	/// 上限を超えたモンスターのタイルは床に戻す。シャッフル指定時はモンスターの位置を入れ替える。
	/// </summary>
	private void ArrangeMonsters( FloorMapSaveData[] floorMapData, string groupID, int maxMonster, bool shuffleRequest )
	{
		List<FloorMapSaveData> monsterTiles = new List<FloorMapSaveData>();
		foreach( FloorMapSaveData data in floorMapData )
		{
			if( data.type == TileInfo.eType.Monster ) monsterTiles.Add( data );
		}

		MonsterGroupMasterData groupData = string.IsNullOrEmpty( groupID ) ? null : MonsterGroupMasterManager.GetInstance().GetMasterData( groupID );
		int count = 0;
		foreach( FloorMapSaveData data in monsterTiles )
		{
			// Tiles that already have a monster ID keep it and count toward the cap, but they are
			// never removed by it.
			if( string.IsNullOrEmpty( data.objectID ) )
			{
				// With a cap of 3 and four empty monster tiles, the first three get monsters and
				// the fourth becomes floor. Without a group, every empty monster tile becomes
				// floor.
				if( groupData == null || ( maxMonster >= 0 && count >= maxMonster ) )
				{
					data.type = TileInfo.eType.Normal;
					continue;
				}
				data.objectID = groupData.GetMonsterID();
			}
			count++;
		}

		if( shuffleRequest )
		{
			// Only tiles that are still monsters and are not big monsters are shuffled.
			List<FloorMapSaveData> placed = monsterTiles.FindAll( x => x.type == TileInfo.eType.Monster && x.bigMonsterID < 0 );
			for( int n = placed.Count - 1; n > 0; n-- )
			{
				// This is a Fisher–Yates pass. It swaps only objectIDs, so positions and other
				// fields stay fixed.
				int k = UnityEngine.Random.Range( 0, n + 1 );
				string objectID = placed[k].objectID;
				placed[k].objectID = placed[n].objectID;
				placed[n].objectID = objectID;
			}
		}
	}

	/// <summary>"Random"の宝箱のレアリティを報酬宝箱のテーブルから引く（GameState.CreateTreasureと同じ）</summary>
	private void ArrangeTreasures( FloorMapSaveData[] floorMapData, SaveData.RewardTreasureBoxTableInfo rewardTreasureBoxTableInfo, string dungeonID, int dungeonLevel )
	{
		// Without a reward table, "Random" treasure tiles keep that ID.
		if( rewardTreasureBoxTableInfo == null ) return;
		foreach( FloorMapSaveData data in floorMapData )
		{
			if( data.type != TileInfo.eType.Treasure || data.objectID != "Random" ) continue;
			// The first argument is true for dungeon IDs that begin with "Dungeon_Lock_".
			int replaceTreasureNo = rewardTreasureBoxTableInfo.Pop( dungeonID.StartsWith( "Dungeon_Lock_" ), dungeonLevel );
			// Only values 0 to 3 are turned into an eRare name; any other value is logged and the
			// tile keeps "Random".
			if( replaceTreasureNo >= 0 && replaceTreasureNo <= 3 )
			{
				data.objectID = ( (TileTreasureInfo.eRare)replaceTreasureNo ).ToString();
			}
			else
			{
				Debug.LogError( "MapLoader ArrangeTreasures out of range. replaceTreasureNo:" + replaceTreasureNo );
			}
		}
	}

	/// <summary>ゴールドの上限を超えた分のゴールドのアイテムタイルを床に戻す</summary>
	private void ArrangeGold( FloorMapSaveData[] floorMapData, int maxGold )
	{
		// A negative cap means no limit; a cap of 0 removes every gold item.
		if( maxGold < 0 ) return;
		int count = 0;
		foreach( FloorMapSaveData data in floorMapData )
		{
			// Only item tiles with dropGold above 0 count as gold.
			if( data.type != TileInfo.eType.Item || data.dropGold <= 0 ) continue;
			if( count >= maxGold )
			{
				data.type = TileInfo.eType.Normal;
				// The tile becomes floor and its object ID is cleared.
				data.objectID = null;
				continue;
			}
			count++;
		}
	}
}
