/*
 * Builds and animates a dungeon floor laid out as a 5×5 grid. InitBaseMapObject loads the per-map
 * frame and puts one tile under every numerically named child of each pivot. It also creates
 * hidden start and goal doors. UpdateMap then takes a TileInfo grid and uses it to activate and
 * skin those tiles and to add walls, doors, spawn pipes, monsters, items and water, roof or pipe
 * overlays. Those objects are kept in per-kind arrays, lists, dictionaries and door fields, which
 * the lookup, animation and Remove… methods work from. InitBaseMapObject must run before
 * UpdateMap, and SetSubTypePanel must run before any overlay is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapView : MonoBehaviour
{
	/// <summary>
	/// Number of break frames that ExecuteWallBreakAnimation steps through, giving sprite names
	/// such as "Bottom_Break0000" up to "Bottom_Break0013".
	/// </summary>
	private const int WALL_BREAK_ANIM_FRAME = 14;
	
	/// <summary>
	/// Width and height that GetTileSize falls back to while the static _tileSize is still zero,
	/// that is, before any UpdateMap has measured a real grid.
	/// </summary>
	private const float DEFAULT_TILE_SIZE = 24.0f;
	
	/// <summary>
	/// The frame and wall paths are prefixes: InitBaseMapObject appends the map ID string, so map 7
	/// with sub ID 3 loads "Prefabs/Game/Frame07_3". The water, roof and pipe paths get a two-digit
	/// theme or design suffix, and the spawn pipe gets "_" plus a direction.
	/// </summary>
	private const string FRAME_PREF_NAME = "Prefabs/Game/Frame";
	private const string TILE_PREF_NAME = "Prefabs/Game/FloorPanel";
	private const string WALL_PREF_NAME = "Prefabs/Game/DungeonCommonParts";
	private const string START_PREF_NAME = "Prefabs/Game/FloorObject_Start";
	private const string GOAL_PREF_NAME = "Prefabs/Game/FloorObject_Goal";
	private const string MONSTER_PIPE_PREF_NAME = "Prefabs/Game/ClayPipeForEnemy";
	private const string ITEM_PREF_NAME = "Prefabs/Game/FloorObject_Item";
	private const string MONSTER_PREF_NAME = "Prefabs/Game/Monster";
	private const string WATER_PREF_NAME = "Prefabs/Game/WaterCover";
	private const string ICE_PREF_NAME = "Prefabs/Game/IceCover";
	private const string ROOF_PREF_NAME = "Prefabs/Game/DungeonOverlay";
	private const string PIPE_PREF_NAME = "Prefabs/Game/ClayPipe";
	private const string ROOF_EFFECT_PREF_NAME = "Particles/LeafEffect";
	private const string BOSS_MONSTER_FADE_PREF_NAME = "Prefabs/Game/FadeMonsterBase";
	private const string BOSS_TREASURE_DROP_PREF_NAME = "Prefabs/Game/BossTreasureDropAnim";
	private const string WALL_EFFECT_PREF_NAME = "Particles/Effect_WallBreak";
	
	/// <summary>
	/// One pivot per value of the first grid index. Each child whose name parses as an integer is
	/// the anchor of the cell whose second index is that integer. The parent of pivot 0 is treated
	/// as the root of the whole floor panel.
	/// </summary>
	[SerializeField]
	private List<GameObject> pivotObjectList;

	/// <summary>
	/// Kept from the last InitBaseMapObject call and handed to every TileView, so tile design
	/// lookups use the same map as the loaded frame.
	/// </summary>
	private int mapObjectID;
	private int mapSubObjectID;

	private GameObject framePref;
	private GameObject tilePref;
	private GameObject wallPref;
	private GameObject startPref;
	private GameObject goalPref;
	private GameObject itemPref;

	/// <summary>
	/// Instance of the per-map frame prefab. Later methods search it by child name for "Pillers",
	/// "SpecialObjects00" and "Cover" sprites.
	/// </summary>
	private GameObject _frameObject;
	private GameObject _pillersParent;
	/// <summary>
	/// Tiles indexed [pivot index, anchor name]. The array is null before InitBaseMapObject and
	/// after RemoveBaseMapObject.
	/// </summary>
	private GameObject[,] _tileArray;
	/// <summary>
	/// Wall objects per cell, built by AddObjectsWithMapData. UpdateMap reads a non-null value as
	/// the sign that the previous floor's objects must be removed first.
	/// </summary>
	private List<GameObject>[,] _wallListArray;
	private DungeonWallView _dungeonWallView;
	private DoorView _startDoorView;
	private DoorView _goalDoorView;
	/// <summary>
	/// Special doors are keyed by special floor ID and skip doors by skip-count string, so several
	/// of each can exist. Escape, guerrilla and elevator doors are single fields.
	/// </summary>
	private Dictionary<string, DoorView> _specialDoorViewDictionary = new Dictionary<string, DoorView>();
	private DoorView _escapeDoorView;
	private Dictionary<string, DoorView> _skipDoorViewDictionary = new Dictionary<string, DoorView>();
	private DoorView _guerrillaDoorView;
	private DoorView _elevatorDoorView;
	/// <summary>
	/// NGUI depth given to every wall sprite. It is serialized, so the inspector value replaces the
	/// default of 2.
	/// </summary>
	[SerializeField]
	private int WALL_GUI_DEPTH = 2;
	/// <summary>
	/// Objects created per floor, recorded so RemoveObjects can destroy them and the cell or ID
	/// lookups can find them. Each record carries its grid cell.
	/// </summary>
	private List<GameObject> monsterCreatePipeObjectList = new List<GameObject>();
	private List<MapObjectInfo> mapMonsterInfoList = new List<MapObjectInfo>();
	private List<MapObjectInfo> mapItemInfoList = new List<MapObjectInfo>();
	private List<MapSubTypeObjectInfo> mapSubTypeObjectInfoList = new List<MapSubTypeObjectInfo>();

	/// <summary>
	/// Held because iTween reports completion by calling OnCompleteShakeMapAnimation by name. Only
	/// the latest callback is kept, so a second shake started before the first ends replaces it.
	/// </summary>
	private Action shakeMapAnimationCallback = null;

	/// <summary>
	/// Cache from monster ID to prefab name. It is filled by AddMonster and read by
	/// PlayBossMonsterFadeAnimation, which refuses IDs not cached since the last
	/// AddObjectsWithMapData cleared it.
	/// </summary>
	private Dictionary<string, string> monsterPrefNameDict = new Dictionary<string, string>();

	/// <summary>
	/// Companion caches for the attach-effect path and parts. AddMonster uses the cache only when
	/// all three dictionaries hold the ID; otherwise it reads master data again.
	/// </summary>
	private Dictionary<string, string> monsterAttachEffectPathDict = new Dictionary<string, string>();
	private Dictionary<string, string> monsterAttachEffectPartsDict = new Dictionary<string, string>();

	/// <summary>
	/// Target panels for overlays. Water covers go under subTypePanelArray at the cell's first
	/// index. Roof and pipe tops go under the top panel, and the second pipe copy goes under the
	/// bottom panel.
	/// </summary>
	private UIPanel subTypeBottomPanel = null;
	private UIPanel[] subTypePanelArray = null;
	private UIPanel subTypeTopPanel = null;

	/// <summary>
	/// bossTreasureDropView exists from the first delayed step of PlayDropBossContentsAnimation
	/// until PlayGetBossContentsAnimation finishes. A non-null bossMonsterFadeAnimationView blocks
	/// a second fade.
	/// </summary>
	private BossTreasureDropView bossTreasureDropView = null;
	private BossMonsterFadeAnimationView bossMonsterFadeAnimationView = null;

	/// <summary>
	/// Handle kept so StopLoopCoverAnimation can stop exactly the coroutine that
	/// PlayLoopCoverAnimation started.
	/// </summary>
	private IEnumerator loopCoverAnimationCoroutine = null;

	/// <summary>
	/// Loads the prefabs that do not depend on the map. The frame and wall prefabs are loaded per
	/// map in InitBaseMapObject. goalPref is also instantiated for every special, escape, skip,
	/// guerrilla and elevator door.
	/// </summary>
	void Awake()
	{
		tilePref = FileUtility.LoadResource(TILE_PREF_NAME) as GameObject;
		startPref = FileUtility.LoadResource(START_PREF_NAME) as GameObject;
		goalPref = FileUtility.LoadResource(GOAL_PREF_NAME) as GameObject;
		itemPref = FileUtility.LoadResource(ITEM_PREF_NAME) as GameObject;
	}

	/// <summary>
	/// Tears down any earlier base objects first, so repeated calls do not stack frames or doors.
	/// The tiles are created inactive and only become visible when AddObjectsWithMapData or an
	/// Add…DoorView method activates them.
	/// </summary>
	public void InitBaseMapObject(int mID, int sID = 0, List<int> ignoreTileDesignIDList = null)
	{
		if (_tileArray != null || _frameObject != null || _startDoorView != null || _goalDoorView != null) {
			RemoveBaseMapObject();
		}

		mapObjectID = mID;
		mapSubObjectID = sID;

		_tileArray = new GameObject[5, 5];

		// The map ID is padded to two digits but the sub ID is not. For example, mID 7 and sID 0
		// give "07", while mID 7 and sID 12 give "07_12".
		string mapIDStr = mapObjectID.ToString("D2");
		if (sID != 0) {
			mapIDStr = mapIDStr + "_" + sID.ToString();
		}

		framePref = FileUtility.LoadResource(FRAME_PREF_NAME + mapIDStr) as GameObject;
		wallPref = FileUtility.LoadResource(WALL_PREF_NAME + mapIDStr) as GameObject;

		// Frame
		_frameObject = NGUITools.AddChild(gameObject, framePref);
		_frameObject.transform.localPosition = Vector3.zero;
		_dungeonWallView = _frameObject.GetComponent<DungeonWallView>();

		// Tile of init
		for (int col = 0; col < 5; col++) {
			// GetComponentsInChildren returns the pivot itself as well as inactive-excluded
			// descendants, which is why the pivot is skipped by reference. Children whose names do
			// not parse, or parse outside 0–4, get no tile.
			Transform[] parentsArray = pivotObjectList[col].GetComponentsInChildren<Transform>();
			foreach (Transform parentObject in parentsArray) {
				int row = 0;
				bool isNum = int.TryParse(parentObject.gameObject.name, out row);
				if (isNum && row >= 0 && row < 5 && pivotObjectList[col] != parentObject.gameObject) {
					GameObject tileObject = NGUITools.AddChild(parentObject.gameObject, tilePref);
					tileObject.transform.localPosition = Vector3.zero;
					_tileArray[col, row] = tileObject;

					TileView tileView = tileObject.GetComponent<TileView>();
					tileView.InitTileObject(mapObjectID, mapSubObjectID, ignoreTileDesignIDList);

					// Touch callbacks are registered only while the App's current sub-state is
					// GameState; in any other state the tiles stay without a hover target.
					if (IsGameStateValid()) {
						tileView.SetTouchCallback(GameState.GetInstance().gameObject, "OnTileHover");
					}

					// Hidden until map data decides what the cell shows. A cell that
					// AddObjectsWithMapData never visits stays inactive.
					tileObject.SetActive(false);
				}
			}
		}

		{
			// Start
			GameObject startObject = GameObject.Instantiate(startPref) as GameObject;
			_startDoorView = startObject.GetComponent<DoorView>();

			if (IsGameStateValid()) {
				_startDoorView.SetTouchCallback(GameState.GetInstance().gameObject, "OnStartTouch");
			}
			// The click handler checks IsGameStateValid again at click time, because the sub-state
			// can change after the door was built.
			_startDoorView.SetOnClickCallback(()=>{
				if (IsGameStateValid()) {
					GameState.GetInstance().OnStartClick();
				}
			});
			startObject.SetActive(false);
			
			// Goal
			GameObject goalObject = GameObject.Instantiate(goalPref) as GameObject;
			_goalDoorView = goalObject.GetComponent<DoorView>();
			
			if (IsGameStateValid()) {
				_goalDoorView.SetTouchCallback(GameState.GetInstance().gameObject, "OnGoalHover");
			}
			goalObject.SetActive(false);
		}

	}

	/// <summary>
	/// Undoes InitBaseMapObject only: it removes the frame, tiles and start and goal doors. Walls,
	/// monsters, items, overlays and the other door kinds are left to RemoveObjects and their own
	/// Remove methods. The cover animation is stopped first, with the cover sprites reset to black,
	/// because that coroutine reads the frame.
	/// </summary>
	public void RemoveBaseMapObject()
	{
		if (_frameObject != null) {
			StopLoopCoverAnimation (Color.black);
			GameObject.Destroy(_frameObject);
		}
		if (_tileArray != null) {
			// The bounds come from the array itself, so every cell is visited whatever the loop
			// variables are called.
			int rows = _tileArray.GetLength (0);
			int cols = _tileArray.GetLength (1);
			
			for (int row = 0; row < rows; row++) {
				for (int col = 0; col < cols; col++) {
					GameObject tileObject = _tileArray [row, col];
					
					if (tileObject != null) {
						GameObject.Destroy (tileObject);
						_tileArray [row, col] = null;
					}
				}
			}
			
			_tileArray = null;
		}

		if (_startDoorView != null) {
			GameObject.Destroy(_startDoorView.gameObject);
			_startDoorView = null;
		}
		if (_goalDoorView != null) {
			GameObject.Destroy(_goalDoorView.gameObject);
			_goalDoorView = null;
		}
	}

	/// <summary>
	/// True only when all four base pieces exist. It is false as soon as RemoveBaseMapObject has
	/// run or after a partial setup.
	/// </summary>
	public bool IsInitBaseMapObject()
	{
		return _frameObject != null && _tileArray != null && _startDoorView != null && _goalDoorView != null;
	}

	/// <summary>
	/// Clears the previous floor's objects if walls were built, then measures the tile size from
	/// the tile grid, then fills it from mapData. ignoreMonster leaves existing monster views and
	/// their records alone.
	/// </summary>
	public void UpdateMap(TileInfo[,] mapData, bool ignoreMonster = false, DungeonsMasterData.eTheme floorTheme = DungeonsMasterData.eTheme.Normal, int subTheme = 0)
	{
		////////////////////////////////////////
		// tilePanel
		if (_wallListArray != null) {
			RemoveObjects(ignoreMonster);
		}

		// Width is the local x gap between the anchors of cells [0,0] and [0,1]. Height is the
		// local y gap between the pivots of cells [0,0] and [1,0]. Anchors at x 0 and 96 with
		// pivots at y 0 and -96 give a size of (96, 96).
		Vector3 tile00WorldPos = _tileArray [0, 0].transform.parent.localPosition;
		Vector3 tile01WorldPos = _tileArray [0, 1].transform.parent.localPosition;
		Vector3 tile00ParentWorldPos = _tileArray [0, 0].transform.parent.parent.localPosition;
		Vector3 tile01ParentWorldPos = _tileArray [1, 0].transform.parent.parent.localPosition;

		_tileSize = new Vector2 (tile01WorldPos.x - tile00WorldPos.x, tile00ParentWorldPos.y - tile01ParentWorldPos.y);

		AddObjectsWithMapData(mapData, floorTheme, subTheme);

	}

	/// <summary>
	/// Walks the same pivot and anchor hierarchy as InitBaseMapObject, bounded by mapData's
	/// dimensions. For each cell it chooses the tile sprite and touch state, then adds walls,
	/// doors, spawn pipes, monsters and items. Big monsters are collected during the walk and added
	/// only after it.
	/// </summary>
	private void AddObjectsWithMapData(TileInfo[,] mapData, DungeonsMasterData.eTheme floorTheme = DungeonsMasterData.eTheme.Normal, int subTheme = 0)
	{
		int rows = mapData.GetLength(0);
		int cols = mapData.GetLength(1);

		_wallListArray = new List<GameObject>[rows, cols];

		monsterPrefNameDict.Clear();
		monsterAttachEffectPathDict.Clear();

		// 大型モンスター
		Dictionary<int, Vector2> drawIndexDictionary = new Dictionary<int, Vector2>();

		// Here "col" is the first index (the pivot) and "row" is the anchor name, so mapData[col,
		// row] follows [first, second] like _tileArray.
		for (int col = 0; col < rows; col++) {
			Transform[] parentsArray = pivotObjectList[col].GetComponentsInChildren<Transform>();
			foreach (Transform parentObject in parentsArray) {
				int row;
				bool isNum = int.TryParse(parentObject.gameObject.name, out row);
				if (isNum && row >= 0 && row < cols
				    && pivotObjectList[col] != parentObject.gameObject) {
					_tileArray[col, row].SetActive(true);
					TileView tileView = _tileArray [col, row].GetComponent<TileView> ();
					
					// Door-type cells show the door sprite and ignore touches, because the door
					// view on top handles them. Block cells stay touchable.
					if (mapData [col, row].type == TileInfo.eType.Start || mapData [col, row].type == TileInfo.eType.Goal || mapData [col, row].type == TileInfo.eType.SelectDoor) {
						tileView.SetSpriteWithType(TileView.eType.Door, mapData[col, row].designID);
						tileView.SetEnabledTouch(false);
					} else if (mapData [col, row].type == TileInfo.eType.Block) {
						tileView.SetSpriteWithType(TileView.eType.Block, mapData[col, row].designID);
						tileView.SetEnabledTouch(true);
					} else {
						// draw sub type object
						if (mapData [col, row].subType == TileInfo.eSubType.Water) {
							// water
							tileView.SetSpriteWithType(TileView.eType.Water, mapData [col, row].designID);
							
							// On the LonelyIsland theme water gets no cover object, and the tile's
							// loop animation runs with a null view. Elsewhere CreateSubTypeObject
							// builds the cover and starts the loop animation with it.
							if (floorTheme != DungeonsMasterData.eTheme.LonelyIsland) {
								CreateSubTypeObject (col, row, mapData [col, row].subType, tileView, mapData, floorTheme, subTheme);
							} else {
								tileView.PlayLoopAnimation (null);
							}
						} else if (mapData [col, row].subType == TileInfo.eSubType.Roof || mapData [col, row].subType == TileInfo.eSubType.Pipe) {
							// tile and roof or pipe
							tileView.SetSpriteWithType (TileView.eType.Tile, mapData [col, row].designID);
							
							// Roof and pipe overlays are always built with the Normal theme and
							// subTheme 0, since the theme only selects the water prefab.
							CreateSubTypeObject (col, row, mapData [col, row].subType, tileView, mapData, DungeonsMasterData.eTheme.Normal, 0);
						} else if (mapData [col, row].subType == TileInfo.eSubType.Submerge) {
							// submerge
							tileView.SetSpriteWithType(TileView.eType.Submerge, mapData [col, row].designID);
						} else if (mapData [col, row].subType == TileInfo.eSubType.Ice) {
							// ice
							tileView.SetSpriteWithType(TileView.eType.Ice, mapData [col, row].designID);
						} else {
							// tile
							tileView.SetSpriteWithType(TileView.eType.Tile, mapData [col, row].designID);
						}
						
						tileView.SetEnabledTouch(true);
					}

					// A list is created for every visited cell, even one without walls, so
					// RemoveObjects and the wall animations always find a list rather than null.
					_wallListArray[col, row] = new List<GameObject>();

					// Each cell draws only its own bottom and right edges, which is why the wall
					// animations look one cell up or left for "Top" and "Left". Pipe cells get no
					// walls. An edge whose neighbour is a pipe, or that lies on the last row or
					// column, is also skipped.
					if (mapData [col, row].subType != TileInfo.eSubType.Pipe) {

						// wall
						if (mapData [col, row].bottom == TileInfo.eWall.Blocked || (mapData [col, row].bottom == TileInfo.eWall.Blocked && mapData [col, row].bottomDesign == TileInfo.eWallDesign.Crazing)) {
							if (col + 1 < rows && mapData [col + 1, row].subType != TileInfo.eSubType.Pipe) {
								GameObject createWallBottom = NGUITools.AddChild (parentObject.gameObject, wallPref);
								createWallBottom.transform.localPosition = Vector3.zero;
								_wallListArray [col, row].Add (createWallBottom);
								
								UISprite wallSprite = createWallBottom.GetComponent<UISprite> ();
								wallSprite.depth = WALL_GUI_DEPTH;
								
								// Both sprite names contain "Bottom", so PlayWallAnimation and
								// PlayWallCreateAnimation find cracked and plain walls alike.
								wallSprite.spriteName = (mapData [col, row].bottomDesign == TileInfo.eWallDesign.Crazing) ? "Bottom_Cracked" : "Bottom";
								wallSprite.MakePixelPerfect ();
							}
						}
						if (mapData [col, row].right == TileInfo.eWall.Blocked || (mapData [col, row].right == TileInfo.eWall.Blocked && mapData [col, row].rightDesign == TileInfo.eWallDesign.Crazing)) {
							if (row + 1 < cols && mapData [col, row + 1].subType != TileInfo.eSubType.Pipe) {
								GameObject createWallRight = NGUITools.AddChild (parentObject.gameObject, wallPref);
								createWallRight.transform.localPosition = Vector3.zero;
								_wallListArray [col, row].Add (createWallRight);
								
								UISprite wallSprite = createWallRight.GetComponent<UISprite> ();
								wallSprite.depth = WALL_GUI_DEPTH;
								
								wallSprite.spriteName = (mapData [col, row].rightDesign == TileInfo.eWallDesign.Crazing) ? "Right_Cracked" : "Right";
								wallSprite.MakePixelPerfect ();
							}
						}
					}
					
					// object on map
					if (mapData [col, row].type == TileInfo.eType.Start && _startDoorView != null) {
						_startDoorView.GetTextView().ShowText();

						GameObject playerObject = _startDoorView.gameObject;
						Vector3 scale = playerObject.transform.localScale;
						playerObject.transform.parent = parentObject.gameObject.transform;
						playerObject.transform.localPosition = Vector3.zero;
						playerObject.transform.localScale = scale;

						playerObject.SetActive(true);

						Vector3 tileGlobalPosition = GetTileRootPosition(col, row);
						_startDoorView.GetTextView().SetPosition(tileGlobalPosition.x, tileGlobalPosition.y);
					}
					
					// goal
					if (mapData [col, row].type == TileInfo.eType.Goal || mapData [col, row].type == TileInfo.eType.SelectDoor) {
						if (_goalDoorView != null) {
							_goalDoorView.GetTextView().ShowText();

							GameObject goalObject = _goalDoorView.gameObject;
							Vector3 scale = goalObject.transform.localScale;
							goalObject.transform.parent = parentObject.gameObject.transform;
							goalObject.transform.localPosition = Vector3.zero;
							goalObject.transform.localScale = scale;

							goalObject.SetActive (true);

							Vector3 tileGlobalPosition = GetTileRootPosition (col, row);
							_goalDoorView.GetTextView().SetPosition(tileGlobalPosition.x, tileGlobalPosition.y);
						}
					}
					
					// special
					if (mapData [col, row].type == TileInfo.eType.Special) {
						// The cell's object ID becomes the special floor ID, or null when the cell
						// has no object info. The subtype is passed by name so AddSpecialDoorView
						// can compare it with the Ice and Water names.
						AddSpecialDoorView (parentObject, col, row, mapData [col, row].designID, floorTheme, (mapData [col, row].objectInfo == null) ? null : mapData [col, row].objectInfo.objectID, mapData [col, row].subType.ToString ());
					}
					
					// escape
					if (mapData [col, row].type == TileInfo.eType.Escape && _escapeDoorView == null) {
						AddEscapeDoorView (col, row, null, mapData [col, row].designID, mapData [col, row].subType.ToString ());
					}
					
					// skip
					if (mapData [col, row].type == TileInfo.eType.Skip) {
						AddSkipDoorView (parentObject, col, row, mapData [col, row].designID, (mapData [col, row].objectInfo == null) ? null : mapData [col, row].objectInfo.objectID, mapData [col, row].subType.ToString ());
					}
					
					// guerrilla
					if (mapData [col, row].type == TileInfo.eType.Guerrilla && _guerrillaDoorView == null) {
						AddGuerrillaDoorView (parentObject, col, row, mapData [col, row].designID, (mapData [col, row].objectInfo == null) ? null : mapData [col, row].objectInfo.objectID);
					}
					
					// elevator
					if (mapData [col, row].type == TileInfo.eType.Elevator && _elevatorDoorView == null) {
						AddElevatorDoorView (parentObject, col, row, mapData [col, row].designID);
					}
					
					// monsterCreatePipe
					if (mapData [col, row].pipeObject != null) {
						// Spawn pipes are only placed on border cells; a pipeObject on an interior
						// cell produces nothing. The prefab name ends in "_" plus the pipe's
						// direction value.
						if (col == 0 || col == rows - 1 || row == 0 || row == cols - 1) {
							GameObject pipeObj = FileUtility.LoadResource (MONSTER_PIPE_PREF_NAME + "_" + mapData [col, row].pipeObject.direction) as GameObject;
							GameObject pipeObject = NGUITools.AddChild (parentObject.gameObject, pipeObj);
							
							monsterCreatePipeObjectList.Add (pipeObject);
						}
					}
					
					// monster
					if (mapData [col, row].type == TileInfo.eType.Monster) {

						// 大型モンスターは配置番号を-1にしているのでそれ以外は生成する。
						if (mapData [col, row].bigMonsterID < 0) {
							TileEnemyInfo info = mapData [col, row].objectInfo as TileEnemyInfo;
							AddMonster (col, row, info);
						} else {
							if (!drawIndexDictionary.ContainsKey (mapData [col, row].bigMonsterID)) {
								// 大型モンスターは配置番号で重複したら表示しないようにしないといけない。
								// ついでに描画位置も記録
								drawIndexDictionary.Add (mapData [col, row].bigMonsterID, new Vector2 (row, col));
							}
						}

					}
					
					// item
					if (mapData [col, row].type == TileInfo.eType.Item || mapData [col, row].type == TileInfo.eType.Treasure || mapData [col, row].type == TileInfo.eType.Trap) {
						// Item, Treasure and Trap cells all go through AddItem. The floor theme is
						// passed because it selects the treasure animation variant.
						AddItem (col, row, mapData [col, row], floorTheme);
					}
				}
			}
		}

		// 大型モンスター
		if (drawIndexDictionary.Count > 0) {
			// Each big monster is created from the info on its recorded cell, using that cell's
			// drawIndex as its draw position. The index can be fractional; AddMonster uses it to
			// shift the monster half a tile.
			foreach (int bigMonsterID in drawIndexDictionary.Keys) {
				Vector2 drawIndex = drawIndexDictionary [bigMonsterID];
				TileEnemyInfo info = mapData [(int)drawIndex.y, (int)drawIndex.x].objectInfo as TileEnemyInfo;
				AddMonster ((int)drawIndex.y, (int)drawIndex.x, info, true, mapData [(int)drawIndex.y, (int)drawIndex.x].drawIndex);
			}
		}
	}

	/// <summary>
	/// Destroys what AddObjectsWithMapData built, apart from tiles and doors. That covers walls,
	/// spawn pipes, monsters unless ignoreMonster is set, items and overlays. Each tile's loop
	/// animation is also stopped so water cells stop animating. When monsters are kept, their
	/// records stay, so AddMonster will refuse a new monster on a cell they already occupy.
	/// </summary>
	public void RemoveObjects(bool ignoreMonster = false)
	{
		if (_wallListArray != null) {
			int rows = _wallListArray.GetLength(0);
			int cols = _wallListArray.GetLength(1);

			for (int row = 0; row < rows; row++) {
				for (int col = 0; col < cols; col++) {
					List<GameObject> wallList = _wallListArray[row, col];
					if (wallList != null) {
						foreach (GameObject wallObject in wallList) {
							if (wallObject != null) {
								GameObject.Destroy(wallObject);
							}
						}
					}
					
					// This tile loop runs only while a wall array exists, which is the case
					// exactly when a map has been built by AddObjectsWithMapData.
					if (_tileArray[row, col] != null) {
						TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
						tileView.StopLoopAnimation ();
					}
					
				}
			}

			_wallListArray = null;
		}

		// monsterCreatePipe
		if (monsterCreatePipeObjectList.Count > 0) {
			foreach (GameObject pipeObject in monsterCreatePipeObjectList) {
				GameObject.Destroy(pipeObject);
			}
			monsterCreatePipeObjectList.Clear();
		}

		// monster
		if (mapMonsterInfoList.Count > 0 && !ignoreMonster) {
			foreach (MapObjectInfo mapObjectInfo in mapMonsterInfoList) {
                MonsterView monsterView = mapObjectInfo.mapObject.GetComponent<MonsterView>();
                if (monsterView != null)
                {
                    // The darkness circle and overlay are reset before the monster object is
                    // destroyed, in the same order RemoveMonster uses.
                    monsterView.UpdateDarknessCircleRange(0.0f);
                    monsterView.RemoveDarknessOverlayObject(false, Vector3.zero, Vector3.zero, 0.0f);
                }
                GameObject.Destroy(mapObjectInfo.mapObject);
                mapObjectInfo.mapObject = null;
			}
			mapMonsterInfoList.Clear();
		}

		// item
		if (mapItemInfoList.Count > 0) {
			foreach (MapObjectInfo mapObjectInfo in mapItemInfoList) {
				GameObject.Destroy(mapObjectInfo.mapObject);
				mapObjectInfo.mapObject = null;
			}
			mapItemInfoList.Clear();
		}

		// subType
		if (mapSubTypeObjectInfoList.Count > 0) {
			foreach (MapSubTypeObjectInfo mapObjectInfo in mapSubTypeObjectInfoList) {
				GameObject.Destroy(mapObjectInfo.mapObject);
				if (mapObjectInfo.bottomObject != null) {
					GameObject.Destroy(mapObjectInfo.bottomObject);
					mapObjectInfo.bottomObject = null;
				}
			}
			mapSubTypeObjectInfoList.Clear();
		}

	}

	/// <summary>
	/// Returns the anchor's local x together with its pivot's local y, which is the cell's position
	/// inside the grid. An index at or past the array size logs an error and returns Vector2.zero.
	/// </summary>
	public Vector2 GetTilePosition(int row, int col)
	{
		int rows = _tileArray.GetLength (0);
		int cols = _tileArray.GetLength (1);
		if (row >= rows || col >= cols) {
			Debug.LogError ("MapView GetTilePosition out of index row:" + row + " col:" + col);
			return Vector2.zero;
		}
		
		Vector3 tWorldPos = _tileArray [row, col].transform.parent.localPosition;
		Vector3 tParentsWorldPos = _tileArray [row, col].transform.parent.parent.localPosition;
		return new Vector2 (tWorldPos.x, tParentsWorldPos.y);
	}

	// tileの描画左上ポジション
	public Vector2 GetTileRootPosition(int row, int col)
	{
		// Adds MapView's own local position and the local position of the pivots' parent to the
		// cell position. For example, cell (40, -80), map at (0, 100) and pivot parent at (-120,
		// 120) give (-80, 140). Monsters, items, overlays and door texts are placed with this
		// value.
		Vector2 position = GetTilePosition(row, col);
		
		Vector3 mapPivotPosition = gameObject.transform.localPosition;
		Vector3 tilePivotPosition = pivotObjectList [0].transform.parent.localPosition;
		position.x += mapPivotPosition.x + tilePivotPosition.x;
		position.y += mapPivotPosition.y + tilePivotPosition.y;
		
		return position;
	}

	// tileの中央グローバルポジション
	public Vector2 GetTileGlobalPosition(int row, int col)
	{
		int rows = _tileArray.GetLength (0);
		int cols = _tileArray.GetLength (1);
		if (row >= rows || col >= cols) {
			Debug.LogError ("MapView GetTileGlobalPosition out of index row:" + row + " col:" + col);
			return Vector2.zero;
		}
		
		// Unlike the other position methods, this reads the anchor's world position, so the result
		// is in scene space.
		Vector3 tWorldPos = _tileArray [row, col].transform.parent.position;
		return new Vector2 (tWorldPos.x, tWorldPos.y);
	}

	/// <summary>
	/// Static, so it is shared by every MapView and persists after one is destroyed. Each UpdateMap
	/// overwrites it. If the measured size is exactly zero, GetTileSize replaces it with 24×24.
	/// </summary>
	private static Vector2 _tileSize = Vector2.zero;
	public static Vector2 GetTileSize()
	{
		if (_tileSize == Vector2.zero) {
			_tileSize = new Vector2(DEFAULT_TILE_SIZE,DEFAULT_TILE_SIZE);
		}
		return _tileSize;
	}

	/// <summary>
	/// For a plain tile this only swaps the sprite. For a door tile it sets the door sprite and
	/// updates the matching door view: the sprite is hidden under Water, the door is frozen under
	/// Ice, and its animation is replayed. Special and skip doors are found by doorID. Finally, the
	/// old overlay is removed and CreateSubTypeObject is called without map data, so only a Water
	/// subtype gets a new cover, built with the Normal theme.
	/// </summary>
	public void SetTileSpriteWithType(int row, int col, TileView.eType t, TileInfo.eSubType st, int tid = 0, bool isDoorTile = false, TileInfo.eType type = TileInfo.eType.None, string doorID = null)
	{
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		if (tileView != null) {
			if(!isDoorTile) {
				tileView.SetSpriteWithType (t, tid);
			} else {
				tileView.SetSpriteWithType(TileView.eType.Door, tid, st.ToString());
				bool isActiveSprite = (st != TileInfo.eSubType.Water);
				if (type == TileInfo.eType.Start) {
					if (_startDoorView != null) {
						_startDoorView.SetActiveDoorSprite (isActiveSprite);
						_startDoorView.isFrozenDoor = (st == TileInfo.eSubType.Ice);
						_startDoorView.ReplayAnimation ();
					} else {
						Debug.LogError("MapView SetTileSpriteWithType _startDoorView is null.");
					}
				} else if (type == TileInfo.eType.Goal || type == TileInfo.eType.SelectDoor) {
					if (_goalDoorView != null) {
						_goalDoorView.SetActiveDoorSprite (isActiveSprite);
						_goalDoorView.isFrozenDoor = (st == TileInfo.eSubType.Ice);
						_goalDoorView.ReplayAnimation ();
					} else {
						Debug.LogError("MapView SetTileSpriteWithType _goalDoorView is null.");
					}
				} else if (type == TileInfo.eType.Escape) {
					if (_escapeDoorView != null) {
						_escapeDoorView.SetActiveDoorSprite (isActiveSprite);
						_escapeDoorView.isFrozenDoor = (st == TileInfo.eSubType.Ice);
						_escapeDoorView.ReplayAnimation ();
					} else {
						Debug.LogError("MapView SetTileSpriteWithType _escapeDoorView is null.");
					}
				} else if (type == TileInfo.eType.Special) {
					DoorView specialDoorView = null;
					if (!string.IsNullOrEmpty(doorID) && _specialDoorViewDictionary != null && _specialDoorViewDictionary.ContainsKey(doorID)) {
						specialDoorView = _specialDoorViewDictionary [doorID];
					}
					if (specialDoorView != null) {
						specialDoorView.SetActiveDoorSprite (isActiveSprite);
						specialDoorView.isFrozenDoor = (st == TileInfo.eSubType.Ice);
						specialDoorView.ReplayAnimation ();
					} else {
						Debug.LogError("MapView SetTileSpriteWithType specialDoorView is null. doorID:" + doorID);
					}
				} else if (type == TileInfo.eType.Skip) {
					DoorView skipDoorView = null;
					if (!string.IsNullOrEmpty(doorID) && _skipDoorViewDictionary != null && _skipDoorViewDictionary.ContainsKey(doorID)) {
						skipDoorView = _skipDoorViewDictionary [doorID];
					}
					if (skipDoorView != null) {
						skipDoorView.SetActiveDoorSprite (isActiveSprite);
						skipDoorView.isFrozenDoor = (st == TileInfo.eSubType.Ice);
						skipDoorView.ReplayAnimation ();
					} else {
						Debug.LogError("MapView SetTileSpriteWithType skipDoorView is null. doorID:" + doorID);
					}
				}
			}

			tileView.StopLoopAnimation ();

			RemoveSubTypeObject (row, col, tileView);
			CreateSubTypeObject (row, col, st, tileView, null);
		}
	}
	
	public void ResetTileColliderSize(int row, int col)
	{
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		if (tileView != null) {
			tileView.ResetColliderSize ();
		}
	}
	
	public void ChangeTileGoalColliderSize(int row, int col)
	{
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		if (tileView != null) {
			tileView.ChangeGoalColliderSize ();
		}
	}

	/// <summary>
	/// Must be called before UpdateMap builds any overlay. The panel array must have an entry for
	/// every first grid index that can hold water.
	/// </summary>
	public void SetSubTypePanel(UIPanel bottom, UIPanel[] panels, UIPanel top)
	{
		subTypeBottomPanel = bottom;
		subTypePanelArray = panels;
		subTypeTopPanel = top;
	}

	/// <summary>
	/// Water covers are chosen by floor theme and optional sub-theme and parented to the panel of
	/// their first index. Roofs always use design 00 on the top panel. Pipes use the cell's design
	/// and are instantiated twice, once on the top panel and once on the bottom panel. Each created
	/// overlay is recorded with its cell and group, and its SubTypeView is initialised and placed
	/// on the tile.
	/// </summary>
	private void CreateSubTypeObject(int row, int col, TileInfo.eSubType subType, TileView tileView, TileInfo[,] mapData = null, DungeonsMasterData.eTheme floorTheme = DungeonsMasterData.eTheme.Normal, int subTheme = 0)
	{
		GameObject pref = null;
		GameObject createObject = null;     // top用
		GameObject createBottomObject = null;   // bottom用

		int designID = 0;
		int groupID = 0;
		string prefName;
		if (subType == TileInfo.eSubType.Water) {
			prefName = WATER_PREF_NAME + ((int)floorTheme).ToString("D2");

			// With theme value 3 and subTheme 2 this tries "Prefabs/Game/WaterCover03_2" first,
			// then falls back to "Prefabs/Game/WaterCover03".
			if (subTheme > 0) {
				pref = FileUtility.LoadResource (prefName + "_" + subTheme.ToString()) as GameObject;
			}
			if (pref == null) {
				pref = FileUtility.LoadResource (prefName) as GameObject;
			}
			if (pref == null) {
				Debug.LogError ("MapView CreateSubTypeObject subTypePref is null. floorTheme:" + floorTheme + " subTheme:" + subTheme);
			}

			createObject = NGUITools.AddChild (subTypePanelArray [row].gameObject, pref);
		} else if (mapData != null) {
			// Design and group come only from map data, so a caller without mapData gets design 0
			// and group 0, and only the water branch can create anything.
			designID = mapData [row, col].subDesignID;
			groupID = mapData [row, col].subTypeGroupID;
			if (subType == TileInfo.eSubType.Roof) {
				designID = 0;
				pref = FileUtility.LoadResource (ROOF_PREF_NAME + designID.ToString("D2")) as GameObject;
				createObject = NGUITools.AddChild (subTypeTopPanel.gameObject, pref);
			} else if (subType == TileInfo.eSubType.Pipe) {
				pref = FileUtility.LoadResource (PIPE_PREF_NAME + designID.ToString("D2")) as GameObject;
				createObject = NGUITools.AddChild (subTypeTopPanel.gameObject, pref);
				createBottomObject = NGUITools.AddChild (subTypeBottomPanel.gameObject, pref);

			}
		}

		SubTypeView subTypeView = null;
		if (createObject != null) {
			MapSubTypeObjectInfo subTypeObjectInfo = new MapSubTypeObjectInfo ();
			subTypeObjectInfo.mapObject = createObject;
			subTypeObjectInfo.bottomObject = createBottomObject;
			subTypeObjectInfo.row = row;
			subTypeObjectInfo.col = col;
			subTypeObjectInfo.subType = subType;
			subTypeObjectInfo.subTypeGroupID = groupID;
			mapSubTypeObjectInfoList.Add (subTypeObjectInfo);

			subTypeView = subTypeObjectInfo.mapObject.GetComponent<SubTypeView> ();
			subTypeView.InitSubTypeView(subType, designID, groupID, mapData, row, col);
			subTypeView.SetPosition (GetTileRootPosition (row, col));

			// The bottom pipe copy gets its own SubTypeView, initialised with the extra flag set
			// to true, at the same tile position.
			if (subTypeObjectInfo.bottomObject != null) {
				subTypeView = subTypeObjectInfo.bottomObject.GetComponent<SubTypeView> ();
				subTypeView.InitSubTypeView(subType, designID, groupID, mapData, row, col, true);
				subTypeView.SetPosition (GetTileRootPosition (row, col));
			}
		}

		// For water, the top cover's view drives the tile's loop animation; the view is null when
		// no cover was created.
		if (subType == TileInfo.eSubType.Water) {
			tileView.PlayLoopAnimation (subTypeView);
			
		}
	}

	/// <summary>
	/// Returns true only when at least one overlay matches both subtype and group and every
	/// matching overlay reports its top object active. No match gives false.
	/// </summary>
	public bool IsActiveSubTypeTopObjectWithGroup(TileInfo.eSubType subType, int group)
	{
		bool result = false;
		List<SubTypeView> resultList = new List<SubTypeView> ();
		foreach (MapSubTypeObjectInfo info in mapSubTypeObjectInfoList) {
			if (info.subType == subType && info.subTypeGroupID == group) {
				SubTypeView subTypeView = info.mapObject.GetComponent<SubTypeView> ();
				resultList.Add(subTypeView);
			}
		}
		if (resultList.Count > 0) {
			result = true;
			foreach (SubTypeView subTypeView in resultList) {
				if (!subTypeView.IsActiveTopObject()) {
					result = false;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Plays the show or hide animation on every matching overlay that has not fallen. With
	/// isPlayRoofEffect set, each roof overlay also gets a leaf particle effect at its position,
	/// which is destroyed two seconds later.
	/// </summary>
	public void SetActiveSubTypeTopObjectWithGroup(TileInfo.eSubType subType, int group, bool active, bool isPlayRoofEffect = false)
	{
		foreach (MapSubTypeObjectInfo info in mapSubTypeObjectInfoList) {
			if (info.subType == subType && info.subTypeGroupID == group) {
				SubTypeView subTypeView = info.mapObject.GetComponent<SubTypeView> ();
				if(!subTypeView.isFall) {
					subTypeView.PlayShowTopAnimation (active);
					if(isPlayRoofEffect && info.subType == TileInfo.eSubType.Roof) {
						GameObject pref = FileUtility.LoadResource (ROOF_EFFECT_PREF_NAME) as GameObject;
						GameObject createObject = NGUITools.AddChild (gameObject, pref);
						createObject.transform.localPosition = subTypeView.GetPosition();

						ParticleSystem[] lineParticleArray = createObject.GetComponentsInChildren<ParticleSystem>();
						if(lineParticleArray != null) {
							foreach(ParticleSystem item in lineParticleArray) {
								// ロード直後なので対象背景よりも前面に表示
								Material tmpMaterial = new Material(item.GetComponent<Renderer>().material);
								tmpMaterial.renderQueue = 3200;
								item.GetComponent<Renderer>().material = tmpMaterial;
							}
						}

						float time = 2.0f;
						StartCoroutine(DelayRemoveRoofEffectObject(createObject, time));
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine on MapView, so the effect is destroyed only if MapView stays active for
	/// the whole delay.
	/// </summary>
	private IEnumerator DelayRemoveRoofEffectObject(GameObject effectObject, float delay)
	{
		yield return new WaitForSeconds (delay);
		
		GameObject.Destroy (effectObject);
	}

	/// <summary>
	/// Removes the whole matching overlay, including the bottom pipe copy, not just its top part.
	/// Matches are collected first because removing from a List while iterating it with foreach
	/// throws.
	/// </summary>
	public void RemoveSubTypeTopObjectWithGroup(TileInfo.eSubType subType, int group)
	{
		List<MapSubTypeObjectInfo> removeList = new List<MapSubTypeObjectInfo> ();
		foreach (MapSubTypeObjectInfo info in mapSubTypeObjectInfoList) {
			if (info.subType == subType && info.subTypeGroupID == group) {
				GameObject.Destroy (info.mapObject);
				if (info.bottomObject != null) {
					GameObject.Destroy (info.bottomObject);
				}
				removeList.Add (info);
			}
		}
		if (removeList.Count > 0) {
			MapSubTypeObjectInfo[] infos = removeList.ToArray ();
			for (int i = 0; i < infos.Length; i++) {
				if (mapSubTypeObjectInfoList.Contains (infos [i])) {
					mapSubTypeObjectInfoList.Remove (infos [i]);
				}
			}
		}
	}

	/// <summary>
	/// Affects every roof and pipe overlay that has not fallen, regardless of group; water covers
	/// are not touched.
	/// </summary>
	public void SetActiveSubTypeTopObject(bool active)
	{
		foreach (MapSubTypeObjectInfo info in mapSubTypeObjectInfoList) {
			if(info.subType == TileInfo.eSubType.Roof || info.subType == TileInfo.eSubType.Pipe) {
				SubTypeView subTypeView = info.mapObject.GetComponent<SubTypeView> ();
				if(!subTypeView.isFall) {
					subTypeView.PlayShowTopAnimation (active);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses only the first overlay recorded on the cell. Only roof and pipe overlays fall, and both
	/// the top and bottom copies play the fall animation.
	/// </summary>
	public void PlaySubTypeFallAnimation(int row, int col)
	{
		MapSubTypeObjectInfo info = mapSubTypeObjectInfoList.Find(i => (i.row == row && i.col == col));
		if (info != null) {
			if(info.subType == TileInfo.eSubType.Roof || info.subType == TileInfo.eSubType.Pipe) {
				if(info.mapObject != null) {
					SubTypeView subTypeView = info.mapObject.GetComponent<SubTypeView>();
					subTypeView.PlayFallAnimation ();
				}
				if(info.bottomObject != null) {
					SubTypeView subTypeView = info.bottomObject.GetComponent<SubTypeView>();
					subTypeView.PlayFallAnimation ();
				}
			}
		}
	}

	/// <summary>
	/// Removes only the first overlay record on the cell and stops the tile's loop animation, so a
	/// water cell also stops animating.
	/// </summary>
	private void RemoveSubTypeObject(int row, int col, TileView tileView)
	{
		MapSubTypeObjectInfo info = mapSubTypeObjectInfoList.Find(i => (i.row == row && i.col == col));
		if (info != null) {
			mapSubTypeObjectInfoList.Remove(info);
			GameObject.Destroy(info.mapObject);
			if (info.bottomObject != null) {
				GameObject.Destroy(info.bottomObject);
				info.bottomObject = null;
			}
			tileView.StopLoopAnimation ();
		}
	}

	/// <summary>
	/// Scans every cell, and a single Submerge tile anywhere is enough to switch the outer frame's
	/// view. A null mapData does nothing. The frame must exist.
	/// </summary>
	public void UpdateOuterFrameView(TileInfo[,] mapData)
	{
		if (mapData == null) {
			return;
		}

		int rows = mapData.GetLength (0);
		int cols = mapData.GetLength (1);

		bool existSubmergeTile = false;
		for (int col = 0; col < rows; col++) {
			for (int row = 0; row < cols; row++) {
				if (mapData [col, row].subType == TileInfo.eSubType.Submerge) {
					existSubmergeTile = true;
				}
			}
		}

		OuterFrameView outFrameView = _frameObject.GetComponent <OuterFrameView>();
		if (outFrameView != null) {
			outFrameView.UpdateOuterFrame(existSubmergeTile);
		}

	}
	
	/// <summary>
	/// The tile falls, a trap on that cell is hidden (other item types on it stay visible), and any
	/// roof or pipe overlay on the cell falls with it.
	/// </summary>
	public void PlayTileAnimation(int row, int col, bool isSkipAnimation = false)
	{
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		if (tileView != null) {
			tileView.PlayFallAnimation(isSkipAnimation);
			SetActiveItem (row, col, false, TileInfo.eType.Trap);
		}
		
		PlaySubTypeFallAnimation (row, col);
	}
	
	public void PlayTileCreateAnimation(int row, int col)
	{
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		if (tileView != null) {
			tileView.PlayCreateAnimation ();
		}
	}
	
	/// <summary>
	/// The direction is given from this cell's side. Because each cell only owns bottom and right
	/// walls, "Top" uses the bottom wall of the cell above and "Left" uses the right wall of the
	/// cell to the left. For example, row 2, col 3, "Left" reads _wallListArray[2, 2] with the
	/// sprite "Right". Edges of the grid and unknown directions do nothing.
	/// </summary>
	public void PlayWallAnimation(int row, int col, string direction, bool skipEffectAnim = false)
	{
		int rows = _wallListArray.GetLength(0);
		int cols = _wallListArray.GetLength(1);

		if (row < 0 || row >= rows || col < 0 || col >= cols) {
			return;
		}

		UISprite createWallSprite = null;
		List<GameObject> wallList = null;
		string spriteName = null;

		if (direction == "Top") {
			if (row == 0) {
				return;
			}
			wallList = _wallListArray [row - 1, col];
			spriteName = "Bottom";

		} else if (direction == "Bottom") {
			if (row == rows - 1) {
				return;
			}
			wallList = _wallListArray [row, col];
			spriteName = "Bottom";

		} else if (direction == "Left") {
			if (col == 0) {
				return;
			}
			wallList = _wallListArray [row, col - 1];
			spriteName = "Right";

		} else if (direction == "Right") {
			if (col == cols - 1) {
				return;
			}
			wallList = _wallListArray [row, col];
			spriteName = "Right";

		}

		// Only the first wall whose sprite name contains the base name breaks. Matching by
		// substring catches cracked walls and walls already showing break frames.
		if (wallList != null && wallList.Count > 0 && !string.IsNullOrEmpty(spriteName)) {
			foreach (GameObject wallObject in wallList) {
				createWallSprite = wallObject.GetComponent<UISprite> ();
				if (createWallSprite.spriteName.Contains (spriteName)) {
					StartCoroutine (ExecuteWallBreakAnimation (createWallSprite, spriteName));
					if (!skipEffectAnim) {
						PlayWallEffect (wallObject, spriteName);
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the 14 frames "Base_Break0000" to "Base_Break0013", each for twice the current frame
	/// time, and leaves the sprite on the last frame. If the wall is destroyed midway, the null
	/// checks skip the sprite changes while the loop keeps counting.
	/// </summary>
	private IEnumerator ExecuteWallBreakAnimation(UISprite wallSprite, string baseSpriteName)
	{
		int count = 0;
		while (count < WALL_BREAK_ANIM_FRAME) {
			string name = baseSpriteName + "_Break" + count.ToString ("D4");

			if (wallSprite != null && wallSprite.gameObject != null) {
				wallSprite.spriteName = name;
				wallSprite.MakePixelPerfect ();
			}
			
			yield return new WaitForSeconds (Time.deltaTime * 2.0f);
			count++;
		}
	}
	
	/// <summary>
	/// The particle effect is attached to the wall and rotated 180° for a bottom wall or -90° for a
	/// right wall. It is destroyed 1.5 seconds later through the delayed action.
	/// </summary>
	private void PlayWallEffect(GameObject parentObject, string baseSpriteName)
	{
		GameObject pref = FileUtility.LoadResource (WALL_EFFECT_PREF_NAME) as GameObject;
		GameObject effectObject = NGUITools.AddChild (parentObject, pref);
		effectObject.transform.localPosition = Vector3.zero;
		if (baseSpriteName == "Bottom") {
			effectObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 180.0f);
		} else if (baseSpriteName == "Right") {
			effectObject.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, -90.0f);
		}

		// ロード直後なので対象背景よりも前面に表示
		ParticleSystem[] lineParticleArray = effectObject.GetComponentsInChildren<ParticleSystem>();
		if (lineParticleArray != null && lineParticleArray.Length > 0) {
			foreach (ParticleSystem item in lineParticleArray) {
				Material tmpMaterial = new Material (item.GetComponent<Renderer> ().material);
				tmpMaterial.renderQueue = 3200;
				item.GetComponent<Renderer> ().material = tmpMaterial;
			}
		}
		
		float time = 1.5f;
		QUABERENActionDelay.Action (time).Play (() => {
			GameObject.Destroy(effectObject);
		});
	}

	/// <summary>
	/// Finds the wall with the same neighbour rules as PlayWallAnimation and plays the respawn
	/// frames on the first wall whose name matches.
	/// </summary>
	public void PlayWallCreateAnimation(int row, int col, string direction)
	{
		int rows = _wallListArray.GetLength(0);
		int cols = _wallListArray.GetLength(1);
		
		if (row < 0 || row >= rows || col < 0 || col >= cols) {
			return;
		}
		
		UISprite createWallSprite = null;
		List<GameObject> wallList = null;
		string spriteName = null;
		
		if (direction == "Top") {
			if (row == 0) {
				return;
			}
			wallList = _wallListArray [row - 1, col];
			spriteName = "Bottom";
			
		} else if (direction == "Bottom") {
			if (row == rows - 1) {
				return;
			}
			wallList = _wallListArray [row, col];
			spriteName = "Bottom";
			
		} else if (direction == "Left") {
			if (col == 0) {
				return;
			}
			wallList = _wallListArray [row, col - 1];
			spriteName = "Right";
			
		} else if (direction == "Right") {
			if (col == cols - 1) {
				return;
			}
			wallList = _wallListArray [row, col];
			spriteName = "Right";
			
		}
		
		if (wallList != null && wallList.Count > 0 && !string.IsNullOrEmpty(spriteName)) {
			foreach (GameObject wallObject in wallList) {
				createWallSprite = wallObject.GetComponent<UISprite> ();
				if (createWallSprite.spriteName.Contains (spriteName)) {
					StartCoroutine( ExecuteWallCreateAnimation(createWallSprite) );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Steps through "Base_Respawn0000", "Base_Respawn0001" and so on for as long as the atlas has
	/// a sprite of that name, one frame time each. It then puts the sprite back to its starting
	/// name. If the first frame is missing, the sprite is restored at once.
	/// </summary>
	private IEnumerator ExecuteWallCreateAnimation(UISprite wallSprite)
	{
		string baseSpriteName = wallSprite.spriteName;
		int count = 0;
		bool isPlaying = true;
		while (isPlaying) {
			string name = baseSpriteName + "_Respawn" + count.ToString ("D4");
			if (wallSprite.atlas.GetSprite(name) == null) {
				isPlaying = false;
				break;
			}

			wallSprite.spriteName = name;
			wallSprite.MakePixelPerfect ();
			
			yield return new WaitForSeconds (Time.deltaTime);
			count++;
		}
		wallSprite.spriteName = baseSpriteName;
		wallSprite.MakePixelPerfect ();
	}
	

	// Monster
	public List<MapObjectInfo> GetMapMonsterInfoList()
	{
		return mapMonsterInfoList;
	}

	/// <summary>
	/// Finds the first monster record on the cell. Big monsters are recorded at the floored cell of
	/// their draw index.
	/// </summary>
	public MapObjectInfo GetMapMonsterInfo(int row, int col)
	{
		return mapMonsterInfoList.Find(i => (i.row == row && i.col == col));
	}

	/// <summary>
	/// Looks the monster up through its MonsterView's floorMonsterID and returns null when no view
	/// matches.
	/// </summary>
	public MapObjectInfo GetMapMonsterInfo(string fid)
	{
		foreach (MapObjectInfo info in mapMonsterInfoList) {
			MonsterView monsterView = info.mapObject.GetComponent<MonsterView>();
			if(monsterView != null && monsterView.floorMonsterID == fid) {
				return info;
			}
		}
		return null;
	}

	public MonsterView GetMonsterView(int row, int col)
	{
		MapObjectInfo info = mapMonsterInfoList.Find (i => (i.row == row && i.col == col));
		if (info != null) {
			MonsterView monsterView = info.mapObject.GetComponent<MonsterView> ();
			if (monsterView != null) {
				return monsterView;
			}
		}
		return null;
	}

	public MonsterView GetMonsterView(string fid)
	{
		foreach (MapObjectInfo info in mapMonsterInfoList) {
			MonsterView monsterView = info.mapObject.GetComponent<MonsterView>();
			if(monsterView != null && monsterView.floorMonsterID == fid) {
				return monsterView;
			}
		}
		return null;
	}

	/// <summary>
	/// マップにモンスターを追加表示する
	/// </summary>
	/// <param name="row">Row.</param>
	/// <param name="col">Col.</param>
	/// <param name="monsterInfo">Monster info.</param>
	/// <param name="isBigMonster">Is big monster.</param>
	/// <param name="drawIndex">Draw index.</param>
	public void AddMonster(int row, int col, TileEnemyInfo monsterInfo, bool isBigMonster = false, Vector2 drawIndex = default(Vector2))
	{
		// Rejects, in order: a null info, an occupied cell, an empty monster ID, and a follower
		// whose floor monster ID is already shown. An occupied cell is logged as an error unless
		// the existing ID contains "TakeoverStatus".
		if (monsterInfo == null) {
			Debug.LogError("MapView AddMonster monsterInfo is null.");
			return;
		}
		if (GetMonsterView (row, col) != null) {
			MonsterView exMonster = GetMonsterView(row, col);
			if(!exMonster.floorMonsterID.Contains("TakeoverStatus")) {
				Debug.LogError("MapView AddMonster monster is exist. row:" + row + " col:" + col + " floorMonsterID:" + exMonster.floorMonsterID);
			}
			return;
		}
		
		string monsterID = monsterInfo.objectID;
		if (monsterID == null || monsterID.Length == 0) {
			Debug.LogError ("MapView AddMonster monsterID is null.");
			return;
		}
		
		// 重複防止（召喚フォロー中）
		foreach (MapObjectInfo tmpMapObjectInfo in mapMonsterInfoList) {
			MonsterView tmpMonsterView = tmpMapObjectInfo.mapObject.GetComponent<MonsterView>();
			if(tmpMonsterView != null && tmpMonsterView.floorMonsterID == monsterInfo.status.floorMonsterID) {
				if(monsterInfo.status.isTakeoverStatus) {
					// フォロー中なのでマップ表示しない対象
					return;
				}
			}
		}
		
		GameObject pref = FileUtility.LoadResource (MONSTER_PREF_NAME) as GameObject;
		GameObject createObject = NGUITools.AddChild (gameObject, pref);
		
		MonsterView monsterView = createObject.GetComponent<MonsterView>();
		
		string monsterPrefName;
		string attachEffectPath;
		string attachEffectParts;
		// Master data is read only on a cache miss. Each cache is then filled independently, so a
		// missing entry in one dictionary does not duplicate keys in the others.
		if (monsterPrefNameDict.ContainsKey (monsterID) && monsterAttachEffectPathDict.ContainsKey(monsterID) && monsterAttachEffectPartsDict.ContainsKey(monsterID)) {
			monsterPrefName = monsterPrefNameDict [monsterID];
			attachEffectPath = monsterAttachEffectPathDict[monsterID];
			attachEffectParts = monsterAttachEffectPartsDict[monsterID];
		} else {
			MonsterMasterData monsterMasterData = MonsterMasterManager.GetInstance().GetMasterData(monsterID);
			monsterPrefName = App.GetInstance().ConvertMonsterPrefabName(monsterMasterData.prefab, false);
			attachEffectPath = monsterMasterData.attachEffectPath;
			attachEffectParts = monsterMasterData.attachEffectParts;
			
			if(!monsterPrefNameDict.ContainsKey (monsterID)) {
				monsterPrefNameDict.Add(monsterID, monsterPrefName);
			}
			
			if(!monsterAttachEffectPathDict.ContainsKey(monsterID)) {
				monsterAttachEffectPathDict.Add(monsterID, monsterMasterData.attachEffectPath);
			}
			
			if(!monsterAttachEffectPartsDict.ContainsKey(monsterID)) {
				monsterAttachEffectPartsDict.Add(monsterID, monsterMasterData.attachEffectParts);
			}
		}
		
		monsterView.InitMonsterView(monsterPrefName, monsterInfo.status.floorMonsterID, 
		                            monsterInfo.status.monsterSize, attachEffectPath, attachEffectParts);
		if(monsterInfo.status.type == MonsterMasterData.eType.Flight) {
			monsterView.SetFlightType(true);
		}
		
		if (!isBigMonster) {
			monsterView.SetPosition (GetTileRootPosition (row, col));
		} else {
			// For a big monster, a fractional x in drawIndex shifts it half a tile right.
			// drawIndex (2.5, 1) places it at cell [1, 2] plus _tileSize.x / 2, which is 48 for
			// 96-wide tiles. The record then uses cell [1, 2].
			int x = Mathf.FloorToInt (drawIndex.x);
			Vector2 position = GetTileRootPosition ((int)drawIndex.y, x);
			if (x < drawIndex.x) {
				position.x = position.x + (_tileSize.x / 2.0f);
			}
			monsterView.SetPosition (position);
			// マップ上の座標を計算に使っているのでモンスターと同じにします。
			row = Mathf.FloorToInt(drawIndex.y);
			col = Mathf.FloorToInt(drawIndex.x);
		}
		if (IsGameStateValid()) {
			monsterView.SetTouchCallback(GameState.GetInstance().gameObject, "OnMonsterTouch");
		}
		
		MapObjectInfo mapObjectInfo = new MapObjectInfo();
		mapObjectInfo.mapObject = createObject;
		mapObjectInfo.row = row;
		mapObjectInfo.col = col;
		mapMonsterInfoList.Add(mapObjectInfo);

	}

	/// <summary>
	/// Only the first monster with the given floor ID is removed. The loop breaks right after
	/// List.Remove, since continuing the foreach over a modified list would throw.
	/// </summary>
	public void RemoveMonster(string fid)
	{
		foreach (MapObjectInfo info in mapMonsterInfoList) {
			MonsterView monsterView = info.mapObject.GetComponent<MonsterView>();
			if(monsterView != null && monsterView.floorMonsterID == fid) {

                monsterView.UpdateDarknessCircleRange(0.0f);
                monsterView.RemoveDarknessOverlayObject(false, Vector3.zero, Vector3.zero, 0.0f);
                monsterView.ResetAllAnimationFrameEnd();
                
				GameObject removeObject = info.mapObject;
				mapMonsterInfoList.Remove(info);
				GameObject.Destroy(removeObject);
				break;
			}
		}
	}
	
	// Item
	public List<MapObjectInfo> GetMapItemInfoList()
	{
		return mapItemInfoList;
	}

	/// <summary>
	/// The item object and its record are created before the type is checked, so a record exists
	/// even for a tile type that none of the branches handle.
	/// </summary>
	public void AddItem(int row, int col, TileInfo tileInfo, DungeonsMasterData.eTheme theme = DungeonsMasterData.eTheme.Normal) {
		GameObject createObject = NGUITools.AddChild(gameObject, itemPref);

		MapObjectInfo mapObjectInfo = new MapObjectInfo ();
		mapObjectInfo.mapObject = createObject;
		mapObjectInfo.row = row;
		mapObjectInfo.col = col;
		mapItemInfoList.Add (mapObjectInfo);

		if (tileInfo.type == TileInfo.eType.Item) {
			TileItemInfo info = tileInfo.objectInfo as TileItemInfo;
			MapItemView mapItemView = createObject.GetComponent<MapItemView>();
			mapItemView.InitSSObject(info.itemParam.master.anim);
			mapItemView.SetPosition(GetTileRootPosition(row, col));
			mapObjectInfo.type = TileInfo.eType.Item;
			if(IsGameStateValid()) {
				mapItemView.SetTouchCallback(GameState.GetInstance().gameObject, "OnItemTouch");
			}
			mapItemView.SetTouchItemName(info.itemParam.master.GetLocalizedName());
			mapItemView.SetTouchItemDescription(info.itemParam.master.GetLocalizedDescription());
			// The sound is chosen in order: "coin" for gold above 0, then "heal" for immediate
			// items with hp above 0, otherwise "item".
			if(info.itemParam.master.gold > 0) {
				mapItemView.SetTouchItemSEName("dungeon_hitofude_coin");
			} else if(info.itemParam.master.hp > 0 && info.itemParam.master.category == ItemMasterData.eCategory.Immediately) {
				mapItemView.SetTouchItemSEName("dungeon_hitofude_heal");
			} else {
				mapItemView.SetTouchItemSEName("dungeon_hitofude_item");
			}
			mapItemView.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
		} else if (tileInfo.type == TileInfo.eType.Treasure) {
			TileTreasureInfo info = tileInfo.objectInfo as TileTreasureInfo;
			MapItemView mapItemView = createObject.GetComponent<MapItemView>();
			string animName = info.animName;
			
			// 8bit_dungeon
			if(theme == DungeonsMasterData.eTheme.LonelyIsland || theme == DungeonsMasterData.eTheme.Shrine) {
				animName += "8bit";
			}
			
			mapItemView.InitSSObject(animName);
			mapItemView.SetPosition(GetTileRootPosition(row, col));
			mapObjectInfo.type = TileInfo.eType.Treasure;
			if(IsGameStateValid()) {
				mapItemView.SetTouchCallback(GameState.GetInstance().gameObject, "OnItemTouch");
			}
			// The localization keys use rare + 1 padded to three digits, so rare 0 reads
			// "Game_DungeonText_TreasureName_001".
			string description = LocalizedStringManager.GetInstance().getLocalizedString ("Game_DungeonText_TreasureName_" + ((int)(info.rare + 1)).ToString("D3"), true);
			mapItemView.SetTouchItemName(description);
			string touchDescription = LocalizedStringManager.GetInstance().getLocalizedString ("Game_DungeonText_TouchTreasure_" + ((int)(info.rare + 1)).ToString("D3"), true);
			mapItemView.SetTouchItemDescription(touchDescription);
			mapItemView.SetTouchItemSEName("dungeon_hitofude_box");
            // Contents are attached only when their type is known, and they replace the chest
            // animation only when isShowContents is set.
            if(info.contentsType != TileTreasureInfo.eContentsType.Unknown) {
				mapItemView.AddTreasureContents(info.contentsIconName, info.contentsType, true);
				mapItemView.SetTouchTreasureContentsName(info.contentsName);
				mapItemView.SetTouchTreasureContentsDescription(info.contentsDescription);
				if(info.isShowContents) {
					mapItemView.ShowTreasureContentsAndHideSSObject();
				}
			}
		} else if (tileInfo.type == TileInfo.eType.Trap) {
			TileTrapInfo info = tileInfo.objectInfo as TileTrapInfo;
			MapItemView mapItemView = createObject.GetComponent<MapItemView>();
			mapItemView.InitSSObject(info.master.anim);
			mapItemView.SetPosition(GetTileRootPosition(row, col));
			// Hidden traps are created inactive but still recorded with their floorTrapID, so
			// GetMapTrapView can reveal them later.
			mapItemView.SetActive(!info.isHidden);
			mapObjectInfo.type = TileInfo.eType.Trap;
			mapObjectInfo.id = info.floorTrapID;
			if(IsGameStateValid()) {
				mapItemView.SetTouchCallback(GameState.GetInstance().gameObject, "OnItemTouch");
			}
			mapItemView.SetTouchItemName(info.master.name);
			mapItemView.SetTouchItemDescription(info.master.touchDescription);
			mapItemView.SetTouchItemSEName("dungeon_hitofude_trap");
		}
	}
	
	/// <summary>
	/// These play methods act through GetMapItemView and do nothing beyond its error log when no
	/// visible item is on the cell.
	/// </summary>
	public void PlayTouchItem(int row, int col)
	{
		MapItemView mapItemView = GetMapItemView(row, col);
		if (mapItemView != null) {
			mapItemView.PlayTouchAction();
		}
	}
	
	public void PlayIdle(int row, int col, Action callback = null)
	{
		MapItemView mapItemView = GetMapItemView(row, col);
		if (mapItemView != null) {
			mapItemView.PlayAnimation(MapItemView.eAnim.Idle, callback, false, false, 1.0f);
		}
	}
	
	public void PlayHalfOpened(int row, int col, Action callback = null)
	{
		MapItemView mapItemView = GetMapItemView(row, col);
		if (mapItemView != null) {
			mapItemView.PlayAnimation(MapItemView.eAnim.HalfOpened, callback, false, false, 1.0f);
		}
	}

	/// <summary>
	/// After 0.5 seconds the drop view is created on the cell. After a further 1.0 second the chest
	/// effect "Particles/TreasureChestEffect" plus the rare value padded to two digits is added and
	/// the callback runs. The callback therefore fires about 1.5 seconds after the call.
	/// </summary>
	public void PlayDropBossContentsAnimation(int row, int col, int rare, string iconName, TileTreasureInfo.eContentsType type, DungeonsMasterData.eTheme theme = DungeonsMasterData.eTheme.Normal, Action callback = null)
	{
		float delay = 0.5f;
		QUABERENActionDelay.Action(delay).Play(() => {
			GameObject pref = FileUtility.LoadResource(BOSS_TREASURE_DROP_PREF_NAME) as GameObject;
			GameObject createObject = NGUITools.AddChild(gameObject, pref);
			bossTreasureDropView = createObject.GetComponent<BossTreasureDropView>();
			bossTreasureDropView.InitContentsView(col, rare, iconName, itemPref, type, theme);
			bossTreasureDropView.transform.localPosition = GetTileRootPosition(row, col);

			float anotherDelay = 1.0f;
			QUABERENActionDelay.Action(anotherDelay).Play(()=>{
				bossTreasureDropView.GetDropBossContentsView().AddEffectObject("Particles/TreasureChestEffect" + rare.ToString("D2"));
				if(callback != null) {
					callback();
				}
			});
		});
	}
	
	/// <summary>
	/// Needs the drop view, which does not exist yet during the first 0.5 seconds after
	/// PlayDropBossContentsAnimation.
	/// </summary>
	public void PlayShowBossContentsAnimation()
	{
		if (bossTreasureDropView == null) {
			Debug.LogError("MapView PlayShowBossContentsAnimation bossTreasureDropView is null.");
			return;
		}
		bossTreasureDropView.GetDropBossContentsView().ShowTreasureContents();
	}

	/// <summary>
	/// The callback runs even when no drop view exists, so a caller's chain continues. Otherwise it
	/// runs only after the Out animation ends and the view has been destroyed.
	/// </summary>
	public void PlayGetBossContentsAnimation(Action callback = null)
	{
		if (bossTreasureDropView == null) {
			Debug.LogError("MapView PlayGetBossContentsAnimation bossTreasureDropView is null.");
			if (callback != null) {
				callback();
			}
			return;
		}

		bossTreasureDropView.GetDropBossContentsView().HideTreasureContents();

		float delay = 0.5f;
		QUABERENActionDelay.Action(delay).Play(()=>{
			bossTreasureDropView.GetDropBossContentsView().PlayAnimation (MapItemView.eAnim.Out, () => {
				GameObject.Destroy (bossTreasureDropView.gameObject);
				bossTreasureDropView = null;
				if (callback != null) {
					callback ();
				}
			}, true, true, 1.0f);
		});
	}

	/// <summary>
	/// Only one fade can play at a time, and monsterID must be in the prefab-name cache filled by
	/// AddMonster. The completion handler destroys the view and clears the field, which allows the
	/// next fade.
	/// </summary>
	public void PlayBossMonsterFadeAnimation(string monsterID, string animName, int count, Vector3 position, int renderQueue, float time, Action startCallback, float moveToPositionY = float.MinValue)
	{
		if (bossMonsterFadeAnimationView != null) {
			Debug.LogError("MapView PlayBossMonsterFadeAnimation bossMonsterFadeAnimationView are already exist.");
			return;
		}

		if (!monsterPrefNameDict.ContainsKey (monsterID)) {
			Debug.LogError ("MapView PlayBossMonsterFadeAnimation !monsterPrefNameDict.ContainsKey monsterID:" + monsterID);
			return;
		}
		
		GameObject pref = FileUtility.LoadResource (BOSS_MONSTER_FADE_PREF_NAME) as GameObject;
		GameObject createObject = NGUITools.AddChild (gameObject, pref);
		bossMonsterFadeAnimationView = createObject.GetComponent<BossMonsterFadeAnimationView> ();

		string monsterPrefName = monsterPrefNameDict [monsterID];
		
		bossMonsterFadeAnimationView.Play(monsterPrefName, animName, count, position, renderQueue, time, ()=> {
			if(startCallback != null) {
				startCallback();
			}
		}, ()=> {
			GameObject.Destroy(bossMonsterFadeAnimationView.gameObject);
			bossMonsterFadeAnimationView = null;
		}, moveToPositionY);
	}

	public void PlayGetItem(int row, int col)
	{
		PlayGetItem (row, col, null);
	}

	public void PlayGetItem(int row, int col, Action callback)
	{
		MapItemView mapItemView = GetMapItemView(row, col);
		if (mapItemView != null) {
			mapItemView.PlayAnimation(MapItemView.eAnim.Out, callback, true, true, 1.0f);
		}
	}

	/// <summary>
	/// Returns the first item record on the cell, whatever its type, scale or state.
	/// </summary>
	public MapObjectInfo GetMapObjectInfo(int row, int col)
	{
		MapObjectInfo info = mapItemInfoList.Find(i => (i.row == row && i.col == col));
		return info;
	}

	public MapItemView GetMapItemView(int row, int col)
	{
		// Skips records whose object is gone or whose x scale is 0.01 or below, so a shrunk item
		// counts as absent and logs an error.
		MapObjectInfo info = mapItemInfoList.Find(i => (i.row == row && i.col == col && i.mapObject != null && i.mapObject.transform.localScale.x > 0.01f));
		if (info != null) {
			MapItemView mapItemView = info.mapObject.GetComponent<MapItemView>();
			return mapItemView;
		}
		Debug.LogError ("MapView GetMapItemView info is null. row:" + row + " col:" + col);
		return null;
	}

	/// <summary>
	/// Returns false both when the cell has no item and when the item object has no MapItemView.
	/// </summary>
	public bool GetActiveItem(int row, int col)
	{
		MapObjectInfo info = mapItemInfoList.Find(i => (i.row == row && i.col == col));
		if (info != null) {
			MapItemView mapItemView = info.mapObject.GetComponent<MapItemView>();
			if (mapItemView != null) {
				return mapItemView.GetActive();
			}
		}
		return false;
	}

	/// <summary>
	/// eType.None matches any item type. Otherwise only a record of that type is changed;
	/// PlayTileAnimation uses this to hide traps only. Only the first record on the cell is
	/// considered.
	/// </summary>
	public void SetActiveItem(int row, int col, bool isActive, TileInfo.eType type = TileInfo.eType.None)
	{
		MapObjectInfo info = mapItemInfoList.Find(i => (i.row == row && i.col == col));
		if (info != null) {
			if(type == TileInfo.eType.None || info.type == type) {
				MapItemView mapItemView = info.mapObject.GetComponent<MapItemView>();
				if (mapItemView != null) {
					mapItemView.SetActive (isActive);
				}
			}
		}
	}

	/// <summary>
	/// Trap records are matched by the floorTrapID that AddItem stored as the record's id.
	/// </summary>
	public MapItemView GetMapTrapView(string floorTrapID)
	{
		foreach (MapObjectInfo info in mapItemInfoList) {
			if(info.type == TileInfo.eType.Trap && info.id == floorTrapID) {
				MapItemView mapItemView = info.mapObject.GetComponent<MapItemView>();
				return mapItemView;
			}
		}
		return null;
	}
	
	public MapObjectInfo GetMapTrapInfo(string floorTrapID)
	{
		foreach (MapObjectInfo info in mapItemInfoList) {
			if(info.type == TileInfo.eType.Trap && info.id == floorTrapID) {
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Removes and destroys only the first item record on the cell.
	/// </summary>
	public void RemoveMapObjectInfo(int row, int col)
	{
		MapObjectInfo info = GetMapObjectInfo(row, col);
		if (info != null) {
			mapItemInfoList.Remove(info);
			if (info.mapObject != null) {
				GameObject.Destroy (info.mapObject);
				info.mapObject = null;
			}
		}
	}

	public DoorView GetStartDoorView()
	{
		return _startDoorView;
	}

	public DoorView GetGoalDoorView()
	{
		return _goalDoorView;
	}

	/// <summary>
	/// Uses activeSelf, so a goal door that is enabled but under an inactive parent still counts as
	/// active.
	/// </summary>
	public bool IsActiveGoalDoor()
	{
		return (_goalDoorView != null && _goalDoorView.gameObject.activeSelf);
	}
	
	/// <summary>
	/// An empty ID returns null without logging. An unknown ID logs a warning and returns null.
	/// </summary>
	public DoorView GetSpecialDoorView(string specialFloorID)
	{
		if (!string.IsNullOrEmpty(specialFloorID)) {
			if (_specialDoorViewDictionary.ContainsKey(specialFloorID)) {
				return _specialDoorViewDictionary[specialFloorID];
			} else {
				Debug.LogWarning("MapView GetSpecialDoorView _specialDoorViewDictionary[specialFloorID] is null. specialFloorID:" + specialFloorID);
			}
		}
		return null;
	}

	/// <summary>
	/// Returns a copy of the keys, or null when there are none, so RemoveAllSpecialDoorView can
	/// delete entries while looping over it.
	/// </summary>
	public string[] GetSpecialDoorKeys()
	{
		if (_specialDoorViewDictionary.Count > 0) {
			string[] array = new string[_specialDoorViewDictionary.Count];
			_specialDoorViewDictionary.Keys.CopyTo(array, 0);
			return array;
		}
		return null;
	}
	
	public bool IsExistSpecialDoorView(string specialFloorID)
	{
		return (_specialDoorViewDictionary.Count > 0 && _specialDoorViewDictionary.ContainsKey(specialFloorID));
	}

	public DoorView GetEscapeDoorView()
	{
		return _escapeDoorView;
	}

	public DoorView GetSkipDoorView(string skipFloorCountStr)
	{
		if (!string.IsNullOrEmpty(skipFloorCountStr)) {
			if (_skipDoorViewDictionary.ContainsKey(skipFloorCountStr)) {
				return _skipDoorViewDictionary[skipFloorCountStr];
			} else {
				Debug.LogWarning("MapView GetSkipDoorView _skipDoorViewDictionary[skipFloorCountStr] is null. skipFloorCountStr:" + skipFloorCountStr);
			}
		}
		return null;
	}

	public string[] GetSkipDoorKeys()
	{
		if (_skipDoorViewDictionary.Count > 0) {
			string[] array = new string[_skipDoorViewDictionary.Count];
			_skipDoorViewDictionary.Keys.CopyTo(array, 0);
			return array;
		}
		return null;
	}
	
	public DoorView GetGuerrillaDoorView()
	{
		return _guerrillaDoorView;
	}

	public DoorView GetElevatorDoorView()
	{
		return _elevatorDoorView;
	}

	public DungeonWallView GetDungeonWallView()
	{
		return _dungeonWallView;
	}

	/// <summary>
	/// Finds the anchor named col under pivot row and adds the door there with the Normal theme. If
	/// no anchor has that name, nothing is added.
	/// </summary>
	public void AddSpecialDoorViewFromScript(int row, int col, int designID, string specialFloorID, string subType = null)
	{
		Transform[] parentsArray = pivotObjectList[row].GetComponentsInChildren<Transform>();
		foreach (Transform parentObject in parentsArray) {
			if (pivotObjectList[row].transform != parentObject) {
				int c;
				bool isNum = int.TryParse(parentObject.gameObject.name, out c);
				if (isNum && col == c) {
					AddSpecialDoorView(parentObject, row, col, designID, DungeonsMasterData.eTheme.Normal, specialFloorID, subType);
					break;
				}
			}
		}
	}
	
	private void AddSpecialDoorView(Transform pivot, int row, int col, int designID, DungeonsMasterData.eTheme floorTheme = DungeonsMasterData.eTheme.Normal, string specialFloorID = null, string subType = null)
	{
		// Outside LonelyIsland a second door with an existing ID is ignored with a plain log.
		if (floorTheme != DungeonsMasterData.eTheme.LonelyIsland && _specialDoorViewDictionary.ContainsKey(specialFloorID)) {
			Debug.Log("MapView AddSpecialDoorView specialFloorID are already exist. specialFloorID:" + specialFloorID);
			return;
		}

		// LonelyIslandは別ドアだがspecialと同じ処理
		if (floorTheme == DungeonsMasterData.eTheme.LonelyIsland && string.IsNullOrEmpty(specialFloorID)) {
			specialFloorID = "LonelyIsland";
		}

		// Every special door is a goal-prefab instance attached to the cell anchor, with the
		// prefab's local scale restored after reparenting.
		GameObject specialDoor = GameObject.Instantiate(goalPref) as GameObject;
		DoorView special = specialDoor.GetComponent<DoorView>();
		special.specialFloorID = specialFloorID;
		special.isFrozenDoor = (subType == TileInfo.eSubType.Ice.ToString());
		Vector3 scale = specialDoor.transform.localScale;
		specialDoor.transform.parent = pivot;
		specialDoor.transform.localPosition = Vector3.zero;
		specialDoor.transform.localScale = scale;
		if (IsGameStateValid()) {
			special.SetTouchCallback(GameState.GetInstance().gameObject, "OnGoalHover");
		}
		
		_tileArray[row, col].SetActive(true);
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		// On LonelyIsland the tile keeps a plain tile sprite with design 0. Elsewhere it shows the
		// door sprite, and a water subtype hides the door's own sprite.
		if (floorTheme != DungeonsMasterData.eTheme.LonelyIsland) {
			tileView.SetSpriteWithType (TileView.eType.Door, designID, subType);
			
			if (subType == TileInfo.eSubType.Water.ToString ()) {
				special.SetActiveDoorSprite (false);
			}
		} else {
			// ドア関連の画像は除外する
			tileView.SetSpriteWithType (TileView.eType.Tile, 0);
		}
		
		tileView.SetEnabledTouch (false);
		
		_specialDoorViewDictionary.Add (specialFloorID, special);
	}
	
	public void SetSpecialDoorText(DoorTextView view, string specialFloorID)
	{
		if (string.IsNullOrEmpty (specialFloorID) || !_specialDoorViewDictionary.ContainsKey (specialFloorID)) {
			Debug.LogError("MapView SetSpecialDoorText _specialDoorViewDictionary[specialFloorID] is null. specialFloorID:" + specialFloorID);
			return;
		}
		
		// The cell is read back from the hierarchy: the anchor's name gives the second index and
		// its parent pivot's name gives the first. int.Parse throws if the door is not directly
		// under an anchor that sits under a numerically named pivot.
		int row = int.Parse(_specialDoorViewDictionary[specialFloorID].transform.parent.parent.gameObject.name);
		int col = int.Parse(_specialDoorViewDictionary[specialFloorID].transform.parent.gameObject.name);
		
		_specialDoorViewDictionary [specialFloorID].SetTextView (view);
		Vector3 tileGlobalPosition = GetTileRootPosition (row, col);
		_specialDoorViewDictionary [specialFloorID].GetTextView().SetPosition(tileGlobalPosition.x, tileGlobalPosition.y);
	}
	
	/// <summary>
	/// Builds the escape door on the anchor named col under pivot row and marks it frozen for Ice.
	/// The text view is attached only when one is given. With isActive false the door is built and
	/// then hidden. If no anchor matches, the field is left unchanged.
	/// </summary>
	public void AddEscapeDoorView(int row, int col, DoorTextView view, int designID, string subType = null, bool isActive = true)
	{
		Transform[] parentsArray = pivotObjectList[row].GetComponentsInChildren<Transform>();
		foreach (Transform parentObject in parentsArray) {
			if (pivotObjectList[row].transform != parentObject) {
				int c;
				bool isNum = int.TryParse(parentObject.gameObject.name, out c);
				if (isNum && col == c) {
					GameObject escapeObject = GameObject.Instantiate(goalPref) as GameObject;
					_escapeDoorView = escapeObject.GetComponent<DoorView>();
					_escapeDoorView.isFrozenDoor = (subType == TileInfo.eSubType.Ice.ToString());
					Vector3 scale = escapeObject.transform.localScale;
					escapeObject.transform.parent = parentObject.gameObject.transform;
					escapeObject.transform.localPosition = Vector3.zero;
					escapeObject.transform.localScale = scale;
					
					if (view != null) {
						SetEscapeDoorText (view);
					}
					
					if (IsGameStateValid()) {
						_escapeDoorView.SetTouchCallback(GameState.GetInstance().gameObject, "OnGoalHover");
					}
					
					_tileArray[row, col].SetActive(true);
					TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
					tileView.SetSpriteWithType (TileView.eType.Door, designID, subType);
					
					if (subType == TileInfo.eSubType.Water.ToString ()) {
						_escapeDoorView.SetActiveDoorSprite (false);
					}
					
					tileView.SetEnabledTouch (false);
					
					if (!isActive) {
						_escapeDoorView.gameObject.SetActive (false);
					}		
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Needs an existing escape door placed under an anchor and pivot with numeric names; the cell
	/// is parsed from those names as for special doors.
	/// </summary>
	public void SetEscapeDoorText(DoorTextView view)
	{	
		int row = int.Parse (_escapeDoorView.transform.parent.parent.gameObject.name);
		int col = int.Parse (_escapeDoorView.transform.parent.gameObject.name);
		
		_escapeDoorView.SetTextView (view);
		Vector3 tileGlobalPosition = GetTileRootPosition (row, col);
		_escapeDoorView.GetTextView().SetPosition(tileGlobalPosition.x, tileGlobalPosition.y);
	}
	
	/// <summary>
	/// A count string that is already a key is ignored. A string that does not parse gives a count
	/// of 1 and logs an error.
	/// </summary>
	private void AddSkipDoorView(Transform pivot, int row, int col, int designID, string skipFloorCountStr, string subType = null)
	{
		if (_skipDoorViewDictionary.ContainsKey (skipFloorCountStr)) {
			Debug.Log ("MapView AddSkipDoorView skipFloorCount are already exist. skipFloorCountStr:" + skipFloorCountStr);
			return;
		}
		
		GameObject skipDoor = GameObject.Instantiate(goalPref) as GameObject;
		DoorView skip = skipDoor.GetComponent<DoorView>();
		int cnt;
		bool isNum = int.TryParse (skipFloorCountStr, out cnt);
		if (isNum) {
			skip.skipFloorCount = cnt;
		} else {
			Debug.LogError("MapView AddSkipDoorView TryParse Error skipFloorCount:" + cnt);
			skip.skipFloorCount = 1;
		}
		skip.isFrozenDoor = (subType == TileInfo.eSubType.Ice.ToString());
		Vector3 scale = skipDoor.transform.localScale;
		skipDoor.transform.parent = pivot;
		skipDoor.transform.localPosition = Vector3.zero;
		skipDoor.transform.localScale = scale;
		if (IsGameStateValid()) {
			skip.SetTouchCallback(GameState.GetInstance().gameObject, "OnGoalHover");
		}
		
		_tileArray[row, col].SetActive(true);
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		tileView.SetSpriteWithType (TileView.eType.Door, designID, subType);
		
		if (subType == TileInfo.eSubType.Water.ToString ()) {
			skip.SetActiveDoorSprite (false);
		}

		tileView.SetEnabledTouch (false);
		
		// ドアタイプを出口にして個別に表示タイプを変化させる為設定
		skip.SetDoorType (DoorView.eDoorType.Goal);
		
		// 最低でも閉じられる
		skip.PlayAnimation (DoorView.eAnim.Close, null, int.MinValue);
		
		_skipDoorViewDictionary.Add (skipFloorCountStr, skip);

	}

	/// <summary>
	/// Public entry that finds the anchor named col under pivot row. The subtype is left null, so
	/// the door is neither frozen nor hidden for water.
	/// </summary>
	public void AddSkipDoorView(int row, int col, int designID, string skipFloorCountStr)
	{		
		Transform[] parentsArray = pivotObjectList[row].GetComponentsInChildren<Transform>();
		foreach (Transform parentObject in parentsArray) {
			if (pivotObjectList[row].transform != parentObject) {
				int c;
				bool isNum = int.TryParse(parentObject.gameObject.name, out c);
				if (isNum && col == c) {
					AddSkipDoorView(parentObject, row, col, designID, skipFloorCountStr);
					break;
				}
			}
		}
	}
	
	public void SetSkipDoorText(DoorTextView view, string skipFloorCountStr)
	{
		if (string.IsNullOrEmpty (skipFloorCountStr) || !_skipDoorViewDictionary.ContainsKey (skipFloorCountStr)) {
			Debug.LogError("MapView SetSkipDoorText _skipDoorViewDictionary[skipFloorCountStr] is null. skipFloorCountStr:" + skipFloorCountStr);
			return;
		}
		
		int row = int.Parse(_skipDoorViewDictionary[skipFloorCountStr].transform.parent.parent.gameObject.name);
		int col = int.Parse(_skipDoorViewDictionary[skipFloorCountStr].transform.parent.gameObject.name);
		
		_skipDoorViewDictionary [skipFloorCountStr].SetTextView (view);
		Vector3 tileGlobalPosition = GetTileRootPosition (row, col);
		_skipDoorViewDictionary [skipFloorCountStr].GetTextView().SetPosition(tileGlobalPosition.x, tileGlobalPosition.y);
	}

	/// <summary>
	/// Joins the two parts with a colon. Floor "F" and type "T" give "F:T", only the type gives
	/// ":T", and only the floor gives "F".
	/// </summary>
	public void AddGuerrillaDoorViewFromScript(int row, int col, int designId, string specialFloorId = null, string doorTypeStr = null)
	{
		Transform[] parentsArray = pivotObjectList[row].GetComponentsInChildren<Transform>();
		foreach (Transform parentObject in parentsArray) {
			if (pivotObjectList[row].transform != parentObject) {
				int c;
				bool isNum = int.TryParse(parentObject.gameObject.name, out c);
				if (isNum && col == c) {
					string objectID = null;
					if(!string.IsNullOrEmpty(specialFloorId)) {
						objectID = specialFloorId;
					}
					if(!string.IsNullOrEmpty(doorTypeStr)) {
						objectID = objectID + ":" + doorTypeStr;
					}
					AddGuerrillaDoorView(parentObject, row, col, designId, objectID);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// objectID has the form "specialFloorID:doorType". An empty part counts as absent, so ":Foo"
	/// gives no floor ID and door type Foo. Enum.Parse throws on an unknown door type.
	/// </summary>
	private void AddGuerrillaDoorView(Transform pivot, int row, int col, int designID, string objectID = null)
	{
		string specialFloorID = null;
		string doorTypeStr = null;
		if(!string.IsNullOrEmpty(objectID)) {
			// The split keeps empty parts. Only the first two parts are read, so "a:b:c" gives
			// floor "a" and type "b".
			string[] dateArray = objectID.Split(new char[] {':'}, System.StringSplitOptions.None);
			specialFloorID = (dateArray.Length >= 1 && dateArray[0].Length > 0) ? dateArray[0] : null;
			doorTypeStr = (dateArray.Length >= 2) ? dateArray[1] : null;
		}
		
		GameObject specialDoor = GameObject.Instantiate(goalPref) as GameObject;
		_guerrillaDoorView = specialDoor.GetComponent<DoorView>();
		_guerrillaDoorView.specialFloorID = specialFloorID;
		Vector3 scale = specialDoor.transform.localScale;
		specialDoor.transform.parent = pivot;
		specialDoor.transform.localPosition = Vector3.zero;
		specialDoor.transform.localScale = scale;
		if (IsGameStateValid()) {
			_guerrillaDoorView.SetTouchCallback(GameState.GetInstance().gameObject, "OnGoalHover");
		}
		
		// The door type defaults to Guerrilla. Like skip and elevator doors, the door starts on
		// its Close animation, and its tile keeps a plain tile sprite rather than a door sprite.
		DoorView.eDoorType type = DoorView.eDoorType.Guerrilla;
		if(!string.IsNullOrEmpty(doorTypeStr)) {
			type = (DoorView.eDoorType)(System.Enum.Parse(typeof(DoorView.eDoorType), doorTypeStr));
		}
		_guerrillaDoorView.SetDoorType(type);
		_guerrillaDoorView.PlayAnimation (DoorView.eAnim.Close, null, int.MinValue);
		
		_tileArray[row, col].SetActive(true);
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		tileView.SetSpriteWithType (TileView.eType.Tile, designID);
		
		tileView.SetEnabledTouch (false);
	}
	
	/// <summary>
	/// Builds the single elevator door on the given anchor. Its tile gets the plain tile sprite and
	/// stops taking touches, so the door handles the hover.
	/// </summary>
	private void AddElevatorDoorView(Transform pivot, int row, int col, int designID)
	{
		GameObject elevatorDoor = GameObject.Instantiate(goalPref) as GameObject;
		_elevatorDoorView = elevatorDoor.GetComponent<DoorView>();
		Vector3 scale = elevatorDoor.transform.localScale;
		elevatorDoor.transform.parent = pivot;
		elevatorDoor.transform.localPosition = Vector3.zero;
		elevatorDoor.transform.localScale = scale;
		if (IsGameStateValid()) {
			_elevatorDoorView.SetTouchCallback(GameState.GetInstance().gameObject, "OnGoalHover");
		}

		_elevatorDoorView.SetDoorType(DoorView.eDoorType.Elevator);
		_elevatorDoorView.PlayAnimation (DoorView.eAnim.Close, null, int.MinValue);
		
		_tileArray[row, col].SetActive(true);
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		tileView.SetSpriteWithType (TileView.eType.Tile, designID);
		
		tileView.SetEnabledTouch (false);
		
	}
	
	/// <summary>
	/// Destroys the door and drops its key; the tile's door sprite stays as it is. Empty or unknown
	/// IDs do nothing.
	/// </summary>
	public void RemoveSpecialDoorView(string specialFloorID)
	{
		if (!string.IsNullOrEmpty (specialFloorID) && _specialDoorViewDictionary.ContainsKey (specialFloorID)) {
			GameObject.Destroy (_specialDoorViewDictionary [specialFloorID].gameObject);
			_specialDoorViewDictionary [specialFloorID] = null;
			_specialDoorViewDictionary.Remove (specialFloorID);
		}
	}

	/// <summary>
	/// Walks a copy of the keys so each removal can change the dictionary safely, then clears
	/// whatever remains.
	/// </summary>
	public void RemoveAllSpecialDoorView()
	{
		string[] keys = GetSpecialDoorKeys();
		if (keys != null && keys.Length > 0) {
			foreach (string key in keys) {
				RemoveSpecialDoorView(key);
			}
		}
		_specialDoorViewDictionary.Clear();
	}

	public void RemoveEscapeDoorView()
	{
		if (_escapeDoorView != null) {
			GameObject.Destroy (_escapeDoorView.gameObject);
			_escapeDoorView = null;
		}
	}
	
	public void RemoveSkipDoorView(string skipFloorCountStr)
	{
		if (!string.IsNullOrEmpty (skipFloorCountStr) && _skipDoorViewDictionary.ContainsKey (skipFloorCountStr)) {
			GameObject.Destroy (_skipDoorViewDictionary [skipFloorCountStr].gameObject);
			_skipDoorViewDictionary [skipFloorCountStr] = null;
			_skipDoorViewDictionary.Remove (skipFloorCountStr);
		}
	}
	
	public void RemoveAllSkipDoorView()
	{
		string[] keys = GetSkipDoorKeys();
		if (keys != null && keys.Length > 0) {
			foreach (string key in keys) {
				RemoveSkipDoorView(key);
			}
		}
		_skipDoorViewDictionary.Clear();
	}

	public void RemoveGuerrillaDoorView()
	{
		if (_guerrillaDoorView != null) {
			GameObject.Destroy (_guerrillaDoorView.gameObject);
			_guerrillaDoorView = null;
		}
	}

	public void RemoveElevatorDoorView()
	{
		if (_elevatorDoorView != null) {
			GameObject.Destroy (_elevatorDoorView.gameObject);
			_elevatorDoorView = null;
		}
	}
	
	/// <summary>
	/// Shakes MapView's local position for the given time. iTween calls OnCompleteShakeMapAnimation
	/// by name on this GameObject when the shake ends.
	/// </summary>
	public void PlayShakeMapAnimation(float x, float y, float time, Action callback = null)
	{
		shakeMapAnimationCallback = callback;
		iTween.ShakePosition(base.gameObject, iTween.Hash("x", x, "y", y, "islocal", true, "time", time, "oncomplete", "OnCompleteShakeMapAnimation"));
	}
	
	private void OnCompleteShakeMapAnimation()
	{
		if (shakeMapAnimationCallback != null) {
			shakeMapAnimationCallback ();
		}
	}

	/// <summary>
	/// "Pillers" is looked up among active children only, so once it is disabled it cannot be found
	/// again. The cached _pillersParent is how it gets re-enabled. The whole floor panel follows
	/// the same flag.
	/// </summary>
	public void SetActiveMapObject(bool isActive)
	{
		if (_frameObject != null) {
			Transform[] objArray = _frameObject.GetComponentsInChildren<Transform> ();
			foreach (Transform item in objArray) {
				if (item.gameObject.name == "Pillers") {
					item.gameObject.SetActive(isActive);
					_pillersParent = item.gameObject;
					break;
				}
			}

			if (isActive && _pillersParent != null) {
				_pillersParent.SetActive(isActive);
			}
		}

		SetActiveAllFloorPanel(isActive);
	}

	public void SetActiveMapSpecialObject(bool isActive)
	{
		if (_frameObject != null) {
			// Includes inactive children, so "SpecialObjects00" can be switched back on after
			// being hidden.
			Transform[] objArray = _frameObject.GetComponentsInChildren<Transform> (true);
			foreach (Transform item in objArray) {
				if (item.gameObject.name == "SpecialObjects00") {
					item.gameObject.SetActive(isActive);
                    break;
				}
			}
		}
	}

	/// <summary>
	/// The parent of pivot 0 holds every pivot, so toggling it shows or hides all tiles and
	/// everything anchored to them.
	/// </summary>
	public void SetActiveAllFloorPanel(bool isActive)
	{
		if (pivotObjectList != null && pivotObjectList.Count > 0) {
			pivotObjectList [0].transform.parent.gameObject.SetActive (isActive);
		}
	}

	/// <summary>
	/// Keeps the tile's current type and swaps only its design.
	/// </summary>
	public void UpdateTitleDesign(int designID, int row, int col)
	{
		TileView tileView = _tileArray [row, col].GetComponent<TileView> ();
		if (tileView != null) {
			tileView.SetSpriteWithType (tileView.type, designID);
		}
	}

	/// <summary>
	/// Collects the UISprite of every active frame child whose parent is named "Cover" and starts
	/// the pulse only when there is at least one.
	/// </summary>
	public void PlayLoopCoverAnimation(Color from, Color to, float time)
	{
		if (_frameObject != null) {
			List<UISprite> coverSpriteList = new List<UISprite>();
			Transform[] objArray = _frameObject.GetComponentsInChildren<Transform> ();
			foreach (Transform transItem in objArray) {
				if (transItem.parent.gameObject.name == "Cover") {
					UISprite sprite = transItem.gameObject.GetComponent<UISprite>();
					coverSpriteList.Add(sprite);
				}
			}
			
			if (coverSpriteList.Count > 0) {
				loopCoverAnimationCoroutine = ExecutePlayLoopCoverAnimation(from, to, time, coverSpriteList.ToArray());
				StartCoroutine (loopCoverAnimationCoroutine);
			}
		}
	}

	/// <summary>
	/// The phase wraps at time, and Lerp uses sin(π·t/time), so the colour goes from → to → from
	/// once per period. With time 2, t = 0.5 gives 0.707, t = 1 gives fully "to", and t = 2 wraps
	/// back to "from".
	/// </summary>
	private IEnumerator ExecutePlayLoopCoverAnimation(Color from, Color to, float time, UISprite[] coverSprites)
	{
		float currentTime = 0.0f;
		
		bool isPlayingLoopAnimation = true;
		while (isPlayingLoopAnimation) {
      // Unity's overloaded comparison makes this true once MapView is destroyed, so the loop ends
      // instead of touching a dead frame.
      if(this == null || _frameObject == null){
        isPlayingLoopAnimation = false;
        break;
      }

			currentTime += Time.deltaTime;
			if (currentTime > time) {
				currentTime -= time;
			}
			
			float value = Mathf.Sin (Mathf.PI * (currentTime / time));
			Color currentColor = Color.Lerp (from, to, value);
			foreach (UISprite sprite in coverSprites) {
				// Inactive or destroyed cover sprites are skipped but stay in the array, so they
				// resume pulsing if re-enabled.
				if (sprite != null && sprite.gameObject.activeSelf) {
					sprite.color = currentColor;
				}
			}
			
			yield return new WaitForSeconds (Time.deltaTime);
		}
	}

	/// <summary>
	/// Does nothing when no pulse is running. Otherwise it resets every Cover sprite in the frame
	/// to defaultColor and then stops the coroutine, so the frame must still exist at that point.
	/// </summary>
	public void StopLoopCoverAnimation(Color defaultColor)
	{
		if (loopCoverAnimationCoroutine != null) {
			Transform[] objArray = _frameObject.GetComponentsInChildren<Transform> ();
			foreach (Transform transItem in objArray) {
				if (transItem.parent.gameObject.name == "Cover") {
					UISprite sprite = transItem.gameObject.GetComponent<UISprite>();
					if(sprite != null) {
						sprite.color = defaultColor;
					}
				}
			}
			
			StopCoroutine (loopCoverAnimationCoroutine);
			loopCoverAnimationCoroutine = null;
		}
	}

	/// <summary>
	/// Rotates every RotateTarget under MapView, not only those in the frame, but only while a
	/// frame exists.
	/// </summary>
	public void RotationBg(float angle, float time)
	{
		if (_frameObject != null) {
			RotateTarget[] objArray = GetComponentsInChildren<RotateTarget> ();
			foreach (RotateTarget item in objArray) {
				item.Rotation(angle, time);
			}
		}
	}

	/// <summary>
	/// Only clears references; nothing is destroyed here.
	/// </summary>
	void OnDestroy()
	{
		_frameObject = null;
		_pillersParent = null;

		_tileArray = null;
		_wallListArray = null;
		_dungeonWallView = null;
		_startDoorView = null;
		_goalDoorView = null;
		_specialDoorViewDictionary = null;
		_escapeDoorView = null;
		_skipDoorViewDictionary = null;
		_guerrillaDoorView = null;
		_elevatorDoorView = null;

		monsterCreatePipeObjectList = null;
		mapMonsterInfoList = null;
		mapItemInfoList = null;
		mapSubTypeObjectInfoList = null;
		shakeMapAnimationCallback = null;
		monsterPrefNameDict = null;
		monsterAttachEffectPathDict = null;

		subTypeBottomPanel = null;
		subTypePanelArray = null;
		subTypeTopPanel = null;
		
		bossTreasureDropView = null;
		bossMonsterFadeAnimationView = null;
		
		loopCoverAnimationCoroutine = null;

		framePref = null;
		tilePref = null;
		wallPref = null;
		startPref = null;
		goalPref = null;
		itemPref = null;
	}

	/// <summary>
	/// The App's current sub-state must be named "GameState". This gates every touch callback and
	/// the start-door click.
	/// </summary>
	private bool IsGameStateValid()
	{
		return (App.GetInstance().GetCurrentSubState().name == "GameState");
	}
}
