/*
 * Holds one dungeon tile's type, sub-type, passability and design for each wall, floor design IDs
 * and an optional attached object. The constructor casts plain integers to the enums and turns any
 * wall value above Blocked into a passable cracked wall. SetupTileObjectInfo then attaches the
 * object model matching the tile type.
 */
using UnityEngine;

// タイル情報管理クラス
public class TileInfo
{
	// 種別
	public enum eType {
		None = -1,			// 無し
		Normal = 0,			// 通常の床タイル
		Start,				// 開始地点
		Goal,				// ゴール
		Monster,			// モンスター
		Item,				// アイテム
		Treasure,			// 宝箱
		Trap,				// トラップ
		Escape,				// 教会
		Block,				// 宿屋
		Special,			// 特殊（別パターン）
		Skip,				// スキップ
		Guerrilla,			// ゲリラ
		Elevator,			// エレベーター
		SelectDoor,			// 選択肢
	}
	public enum eSubType {
		None = -1,
		Water = 0,
		Submerge = 1,
        Roof = 2,
        Pipe = 3,
        Ice = 4,
        Road = 5
	}
	
	// 壁のタイプ
	public enum eWall {
		Pass = 0,			// 通れる
		Blocked = 1			// 通れない
	}
	// 壁のデザイン
	public enum eWallDesign {
		None = 0,
		Crazing = 1			// ひびが入っている
	}

	// 種別
	public eType	type;		// 種別
    /// <summary>
    /// The default is replaced in the constructor by the cast of st, whose default of -1 also
    /// yields None.
    /// </summary>
    public eSubType subType = eSubType.None;	// サブ種別
	// 壁の通行可能性
	public eWall 	top;
	public eWall 	bottom;
	public eWall 	left;
	public eWall 	right;
	// 壁のデザイン
	public eWallDesign 	topDesign;
	public eWallDesign 	bottomDesign;
	public eWallDesign 	leftDesign;
	public eWallDesign 	rightDesign;
	// タイルオブジェクト情報
	public TileObjectInfo objectInfo;
	// 床のデザインID
	public int designID;
	// 床のサブデザインID
	public int subDesignID;
	// 床のデザインサブタイプグループID
	public int subTypeGroupID;
	// 配管オブジェクト
	public PipeObjectInfo pipeObject;
	// 大型モンスター専用の情報を保持
	public int bigMonsterID;
	// 描画する際のインデックス
	public Vector2 drawIndex;
    // ランダムアイテム配置された階層かどうか
    public bool isDeployRandomItem;

	
	public TileInfo(
		int t,				// タイプ
		int tp,				// 壁のタイプ
		int bt,
		int lf,
		int rt,
		int dID = -1,		// 床のデザインID 
        int st = -1,        // サブ種別
		PipeObjectInfo pipe = null, // 配管オブジェクト情報
		int sdID = 0,	 	// 床のサブデザインID
		int sgID = 0,		// 床のデザインサブタイプグループID
		int bid = -1,		// 大型モンスター専用のID
		Vector2 didx = new Vector2(),	// 描画する際のインデックス
		int tpd = 0,		// 壁のデザイン
		int btd = 0,		// 壁のデザイン
		int lfd = 0,		// 壁のデザイン
		int rtd = 0,			// 壁のデザイン
		bool dri = true			// ランダムアイテム配置かどうか
		) {

		// タイプ
		type = (TileInfo.eType)t;

        // サブ種別
        subType = (eSubType)st;

		// 壁情報
		if( tp <= (int)eWall.Blocked ) {
			// A wall value of 0 or 1 is used as given together with its design argument. Any
			// larger value, for example 2, becomes Pass with Crazing and ignores the design
			// argument.
			top = (eWall)tp;
			topDesign = (eWallDesign)tpd;
		} else {
			top = eWall.Pass;
			topDesign = eWallDesign.Crazing;
		}
		if( bt <= (int)eWall.Blocked ) {
			bottom = (eWall)bt;
			bottomDesign = (eWallDesign)btd;
		} else {
			bottom = eWall.Pass;
			bottomDesign = eWallDesign.Crazing;
		}
		if( lf <= (int)eWall.Blocked ) {
			left = (eWall)lf;
			leftDesign = (eWallDesign)lfd;
		} else {
			left = eWall.Pass;
			leftDesign = eWallDesign.Crazing;
		}
		if( rt <= (int)eWall.Blocked ) {
			right = (eWall)rt;
			rightDesign = (eWallDesign)rtd;
		} else {
			right = eWall.Pass;
			rightDesign = eWallDesign.Crazing;
		}

		// タイルオブジェクト情報
		objectInfo = null;

		// デザインID
		designID = dID;
		subDesignID = sdID;
		subTypeGroupID = sgID;
		
		// 配管設定
		pipeObject = pipe;
		// 大型モンスター専用のIDを保持
		bigMonsterID = bid;
		
		// 描画する際のインデックス
		drawIndex = didx;

        // ランダムアイテム配置かどうか
        isDeployRandomItem = dri;
	}
	
	// タイルオブジェクト情報格納
	public void SetupTileObjectInfo( string objID, string fID, string dungeonID, string hidden = null, string removeContentsID = null ) {

		// Monster and Trap tiles use fID, and only Treasure tiles use dungeonID and
		// removeContentsID. Types without a branch here, such as Normal, Start, Goal or Elevator,
		// keep their current objectInfo, which the constructor sets to null.
		if( type == eType.Monster ) {
			TileEnemyInfo tmpObj = new TileEnemyInfo( objID, fID );
			objectInfo = tmpObj;
		}
		else if( type == eType.Item ) {
			TileItemInfo tmpObj = new TileItemInfo( objID );
			objectInfo = tmpObj;
		}
		else if( type == eType.Treasure ) {
			TileTreasureInfo tmpObj = new TileTreasureInfo( objID, dungeonID, removeContentsID );		// 宝箱
			objectInfo = tmpObj;
		}
		else if( type == eType.Trap ) {
			TileTrapInfo tmpObj = new TileTrapInfo( objID, fID, hidden);		// トラップ
			objectInfo = tmpObj;
		} else if( ( type == eType.Special ) || ( type == eType.Skip ) || ( type == eType.Guerrilla )) {
			objectInfo = new TileObjectInfo( objID );
		}
	}

	// ドア属性（特殊な接続先）判定
	public bool IsDoorTile() {
		// Start, Goal, Escape, Special, Skip and SelectDoor count as doors. Elevator and Guerrilla
		// tiles do not.
		return ( type == eType.Start || type == eType.Goal || type == eType.Escape || type == eType.Special || type == eType.Skip || type == eType.SelectDoor );
	}
	

}
