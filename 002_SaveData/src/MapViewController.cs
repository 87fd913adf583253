/*
 * Builds, runs and tears down the in-game map scene as a MonoBehaviour singleton. It loads prefabs
 * from resources, parents them under NGUI panels and keeps the resulting view components in
 * fields. The expected call order is ReadyForStart to create the views and turn the map camera on,
 * then SetDungeonInfo or SetLockedDungeonInfo to record the dungeon, floor and equipment, then
 * LoadFloor. LoadFloor builds the tile grid through MapLoader and configures doors, monsters and
 * the background shader from it. FinishThenRelease turns the camera off and destroys everything in
 * roughly reverse order. Every step after ReadyForStart reads the shared view fields and the
 * loaded tile grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapViewController : MonoBehaviour
{
    /// <summary>
    /// Resource paths passed to FileUtility.LoadResource; each Add method loads one or two of these
    /// and instantiates the result.
    /// </summary>
    private const string MAP_PREF_NAME = "Prefabs/Game/FloorObject_Bg";
    private const string PLAYER_PREF_NAME = "Prefabs/Game/Player";
    private const string GAME_UI_PREF_NAME = "Prefabs/Game/GameUIBase";
    private const string DARKNESS_PREF_NAME = "Prefabs/Game/DarknessFloorBase";
    private const string DARKNESS_TEXTURE_ROOT_PREF_NAME = "Prefabs/Game/DarknessTextureRoot";
    private const string GAME_BG_PREF_NAME = "Prefabs/Game/GameBGRoot";
    private const string DUNGEON_BG_PREF_NAME = "Prefabs/Game/DungeonBG";

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so GetInstance returns whichever instance woke
    /// last, or null after it is destroyed.
    /// </summary>
    public static MapViewController instance;

    [SerializeField]
    private GameObject mapCameraObject;

    [SerializeField]
    private UIPanel bottomUIPanel;

    [SerializeField]
    private UIPanel bgUIPanel;

    [SerializeField]
    private UIPanel playerUIPanel;

    [SerializeField]
    private UIPanel uIUIPanel;

    [SerializeField]
    private UIPanel subTypeBottomPanel;

    /// <summary>
    /// Handed to the map view only when the array has at least one entry; the bottom and top
    /// sub-type panels go with it in the same call.
    /// </summary>
    [SerializeField]
    private UIPanel[] subTypePanelArray;

    [SerializeField]
    private UIPanel subTypeTopPanel;

    [SerializeField]
    private UIPanel darknessPanel;

    /// <summary>
    /// Cached prefab references from the last load; OnDestroy nulls them but does not destroy the
    /// instantiated objects.
    /// </summary>
    private GameObject mapPref;
    private GameObject playerPref;
    private GameObject gameUIPref;
    private GameObject darknessPref;
    private GameObject darknessTextureRootPref;
    private GameObject gameBGPref;
    private GameObject bgTexturePref;

    /// <summary>
    /// Live view components. Each Add method refuses to run while its field is set, and each
    /// Destroy method logs an error when its field is null, so Add and Destroy calls must
    /// alternate.
    /// </summary>
    private MapView _mapView;
    private PlayerView _playerView;
    private GameUIView _gameUIView;
    private DarknessFloorView _darknessFloorView;
    private GameObject _darknessTextureRootObject;
    private RenderBottomBGView _renderBottomBGView;
    private UITexture _dungeonBGTexture;
    private GameObject _gameBGRootObject;

    /// <summary>
    /// Passed to MapLoader both as a list and through an update callback. Nothing here clears it,
    /// so it grows across every LoadFloor call on this instance.
    /// </summary>
    private List<string> _player_readFloorIDs = new List<string>(); // ダンジョン攻略中に読み込んだフロアを記録しているリスト.

    /// <summary>
    /// Set together by SetDungeonInfo and read by LoadFloor and CreateBaseMapObject.
    /// </summary>
    private DungeonsMasterData _master;
    private string _dungeonID;
    private MapLoader.eFloorType _floorType;
    private int _floorNo;
    private int _floorMax;

    private DungeonsMasterData.eTheme _currentFloorTheme;
    private int _currentSubTheme;

    #region Equipments

    // 現在の装備
    private string _weaponID;
    private string _shieldID;
    private string _armorID;
    private string _helmetID;

    #endregion equipments

    #region MapData

    /// <summary>
    /// Tile grid indexed [row, col], replaced on each LoadFloor. The scanning loops take their
    /// bounds from GetLength(0) and GetLength(1).
    /// </summary>
    private TileInfo[,] _currentMapData;
    private Vector2 _currentSelectTileIndex;
    private Vector2 _lastSelectTileIndex;
    private GameEnemyStatus[] _currentMonsterStatusArray;
    /// <summary>
    /// Both values are passed unchanged to the dungeon wall view's SetActiveWall in LoadFloor.
    /// </summary>
    private bool _isActiveDungeonWall;
    private int _dungeonWallIndex;

    #endregion MapData

    void Awake()
    {
        instance = this;
    }

    public static MapViewController GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// ReadyForStart turns this camera on only after all views exist, and FinishThenRelease turns
    /// it off before anything is destroyed.
    /// </summary>
    public void SetActiveMapViewCamera(bool active)
    {
        mapCameraObject.SetActive(active);
    }

    #region MapView

    /// <summary>
    /// Instantiates the floor prefab under bgUIPanel at the panel origin.
    /// SetRenderBottomBGParameter later reads bgUIPanel's scale as the scale the map is drawn at.
    /// </summary>
    private void AddMapView()
    {
        if (_mapView != null)
        {
            Debug.LogError("MapViewController AddMapView _mapView is exist.");
            return;
        }

        mapPref = FileUtility.LoadResource(MAP_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(bgUIPanel.gameObject, mapPref);
        obj.transform.localPosition = Vector3.zero;

        _mapView = obj.GetComponent<MapView>();

        if (subTypePanelArray != null && 0 < subTypePanelArray.Length)
        {
            _mapView.SetSubTypePanel(subTypeBottomPanel, subTypePanelArray, subTypeTopPanel);
        }
    }

    private void DestroyMapView()
    {
        if (_mapView == null)
        {
            Debug.LogError("MapViewController DestroyMapView _mapView is null.");
            return;
        }

        // Map objects are removed through the view before its root GameObject is destroyed.
        _mapView.RemoveObjects(false);

        Destroy(_mapView.gameObject);
        _mapView = null;
    }

    #endregion MapView

    #region PlayerView

    /// <summary>
    /// Instantiates the player under its own panel, initialises it, then adds 1 to its render
    /// queue.
    /// </summary>
    private void AddPlayer()
    {
        if (_playerView != null)
        {
            Debug.LogError("MapViewController AddPlayer _playerView is exist.");
            return;
        }

        playerPref = FileUtility.LoadResource(PLAYER_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(playerUIPanel.gameObject, playerPref);
        obj.transform.localPosition = Vector3.zero;

        _playerView = obj.GetComponent<PlayerView>();
        _playerView.InitPlayerView();
        _playerView.SetAddRenderQueue(1);
    }

    private void DestroyPlayerView()
    {
        if (_playerView == null)
        {
            Debug.LogError("MapViewController MoveToPlayer _playerView is null");
            return;
        }

        Destroy(_playerView.gameObject);
        _playerView = null;
    }

    #endregion PlayerView

    #region GameUIView

    /// <summary>
    /// Instantiates the game UI root under the UI panel. Door texts, HP bars and other overlays are
    /// added to it later by other methods.
    /// </summary>
    private void AddGameUIView()
    {
        if (_gameUIView != null)
        {
            Debug.LogError("MapViewController AddGameUI _gameUIView is exist.");
            return;
        }

        gameUIPref = FileUtility.LoadResource(GAME_UI_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(uIUIPanel.gameObject, gameUIPref);
        obj.transform.localPosition = Vector3.zero;
        _gameUIView = obj.GetComponent<GameUIView>();
    }

    private void DestroyGameUIView()
    {
        if (_gameUIView == null)
        {
            Debug.LogError("MapViewController DestroyGameUIView _gameUIView is null.");
            return;
        }

        // Each UI element created through the view is removed one by one before the root object is
        // destroyed.
        _gameUIView.RemoveUITop();
        _gameUIView.RemoveUIBottom();
        _gameUIView.RemovePlayerHPBar();
        _gameUIView.RemoveAllMonsterHPBar();
        _gameUIView.RemovePlayerTempItem();
        _gameUIView.RemovePlayerTempStar();
        _gameUIView.RemoveStartDoorText();
        _gameUIView.RemoveGoalDoorText();
        _gameUIView.RevomeAllMonsterTimeCount();
        _gameUIView.RemoveEscapeDoorText();
        _gameUIView.RemoveFloorPerfectClear();
        _gameUIView.RemoveOverlay();

        Destroy(_gameUIView.gameObject);
        _gameUIView = null;
    }

    #endregion GameUIView

    #region FloorDarkness

    /// <summary>
    /// Creates two separate objects. The darkness view goes under darknessPanel, while the
    /// render-texture root is instantiated with no parent, so it must be destroyed on its own.
    /// </summary>
    private void AddDarknessFloorView()
    {
        if (_darknessFloorView != null)
        {
            Debug.LogError("MapViewController AddDarknessFloorView _darknessFloorView is exist.");
            return;
        }

        darknessPref = FileUtility.LoadResource(DARKNESS_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(darknessPanel.gameObject, darknessPref);
        obj.transform.localPosition = Vector3.zero;

        // 明暗ファイルモードのダンジョンに必要なレンダーテクスチャのプレハブを取得しインスタンスを生成.
        darknessTextureRootPref = FileUtility.LoadResource(DARKNESS_TEXTURE_ROOT_PREF_NAME) as GameObject;
        _darknessTextureRootObject = GameObject.Instantiate(darknessTextureRootPref) as GameObject;

        // 明暗ファイルモードようの壁を生成するビューのレンダーテクスチャ用UIパネルの取得.
        var panel = _darknessTextureRootObject.GetComponentInChildren<UIPanel>();

        // 明暗ファイルモードのダンジョン演出用のコンポーネントを取得.
        _darknessFloorView = obj.GetComponent<DarknessFloorView>();

        // 明暗ファイルモードのダンジョンに必要なレンダーテクスチャのUIパネルに必要なバラメータを設定.
        _darknessFloorView.SetDarknessGuidePanel(panel);
    }

    /// <summary>
    /// The guide wall is removed before the view is destroyed. The texture root is then destroyed
    /// separately because it is not a child of the view.
    /// </summary>
    private void DestroyDarknessFloorView()
    {
        if (_darknessFloorView == null)
        {
            Debug.LogError("MapViewController DestroyDarknessFloorView _darknessFloorView is null.");
            return;
        }

        _darknessFloorView.RemoveGuideWall();
        Destroy(_darknessFloorView.gameObject);
        _darknessFloorView = null;

        if (_darknessTextureRootObject == null)
        {
            Debug.LogError("MapViewController DestroyDarknessFloorView _darknessTextureRootObject is null.");
            return;
        }

        Destroy(_darknessTextureRootObject);
        _darknessTextureRootObject = null;
    }

    #endregion FloorDarkness

    #region RenderBottomBGView

    /// <summary>
    /// Loads the background model root, which is instantiated with no parent, and the background
    /// texture, which goes under bottomUIPanel. SetDungeonInfo reads _gameBGRootObject for lock
    /// dungeons, so this must run first in that case.
    /// </summary>
    public void AddGameBGRoot()
    {
        if (_renderBottomBGView != null)
        {
            Debug.LogError("MapViewController AddGameBGRoot _renderBottomBGView is exist.");
            return;
        }

        // ゲーム背景モデル表示用のシーンを呼んでおく.
        gameBGPref = FileUtility.LoadResource(GAME_BG_PREF_NAME) as GameObject;
        _gameBGRootObject = GameObject.Instantiate(gameBGPref) as GameObject;
        _renderBottomBGView = _gameBGRootObject.GetComponent<RenderBottomBGView>();

        // ゲーム背景テクスチャ表示用のシーンを呼んでおく.
        bgTexturePref = FileUtility.LoadResource(DUNGEON_BG_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(bottomUIPanel.gameObject, bgTexturePref);
        _dungeonBGTexture = obj.GetComponent<UITexture>();
    }

    /// <summary>
    /// Switches the background model, then writes shader parameters for all four door keys. Special
    /// and Escape are reset with clipping off, which gives them a size of 0; LoadFloor re-enables
    /// Special afterwards when the floor has one.
    /// </summary>
    public void UpdateRenderBottomBGObject(string bgName, Vector2 stratPosition, Vector2 exitPosition,
        bool isClippingStartDoor = true,
        bool isClippingGoalDoor = true)
    {
        if (_renderBottomBGView == null)
        {
            Debug.LogError("MapViewController UpdateRenderBottomBGObject _renderBottomBGView is null.");
            return;
        }

        _renderBottomBGView.UpdateRenderBottomBGObject(bgName);
        SetRenderBottomBGParameter("Start", stratPosition, isClippingStartDoor);
        SetRenderBottomBGParameter("Goal", exitPosition, isClippingGoalDoor);
        SetRenderBottomBGParameter("Special", Vector2.zero, false);
        SetRenderBottomBGParameter("Escape", Vector2.zero, false);
    }

    /// <summary>
    /// Converts a map-space door position into UV-like values for the background shader. Example:
    /// width 1024, bgUIPanel scale 2 and bottomUIPanel scale 1 give scaleX 2. Position (100,-50)
    /// becomes (200,-100), then (712,412) after adding the 512 centre offset, then (0.6953125,
    /// 0.40234375) after dividing by 1024. A tile size of 80 becomes 160, then 0.15625.
    /// </summary>
    public void SetRenderBottomBGParameter(string key, Vector2 position, bool isClipping)
    {
        // UITextureのサイズ（幅=高さとする.)
        var size = _dungeonBGTexture.width;

        // パス内壁有りバトルゲームの時はタイルも拡大.
        var parentScale = bgUIPanel.transform.localScale;
        var scaleX = parentScale.x / bottomUIPanel.transform.localScale.x;
        position *= scaleX;

        var tileSize = MapView.GetTileSize().x * scaleX;

        // UITextureの中心座標.
        position += new Vector2(size / 2f, size / 2f);

        // テクスチャ表示サイズの補正値を算出.
        tileSize /= size;

        // テクスチャ表示位置の補正値を算出.
        position /= size;

        // UITextureのマテリアルにパラメータを設定.
        Material tempMaterial = null;
        // Reuses the draw call's dynamic material when there is one. Otherwise it assigns a copy
        // of the texture's material, so the parameters set below do not land on the shared
        // material asset.
        if (_dungeonBGTexture.drawCall != null && _dungeonBGTexture.drawCall.dynamicMaterial != null)
        {
            tempMaterial = _dungeonBGTexture.drawCall.dynamicMaterial;
        }
        else
        {
            tempMaterial = new Material(_dungeonBGTexture.material);
            _dungeonBGTexture.material = tempMaterial;
        }

        if (tempMaterial != null)
        {
            // ドアの大きさ設定.
            var doorSize = string.Format("_{0}DoorSize", key);
            // Clipping off writes a size of 0. Clipping on writes 95% of the normalised tile size,
            // for example 0.15625 * 0.95 = 0.1484375.
            tempMaterial.SetFloat(doorSize, (!isClipping) ? 0 : tileSize * 0.95f);

            // ドアの位置設定.
            var doorPosition = string.Format("_{0}Position", key);
            tempMaterial.SetVector(doorPosition, new Vector4(position.x, position.y, 0, 0));
        }
    }

    /// <summary>
    /// Destroys the background model root first, then the texture. If the model view is already
    /// null, the method returns early and the texture is left in place.
    /// </summary>
    public void DestroyGameBGRoot()
    {
        if (_renderBottomBGView == null)
        {
            Debug.LogError("MapViewController RemoveGameBGRoot _renderBottomBGView is null.");
            return;
        }

        Destroy(_renderBottomBGView.gameObject);
        _renderBottomBGView = null;

        if (_dungeonBGTexture == null)
        {
            Debug.LogError("MapViewController RemoveGameBGRoot _dungeonBGTexture is null.");
            return;
        }

        Destroy(_dungeonBGTexture.gameObject);
        _dungeonBGTexture = null;
    }

    #endregion RenderBottomBGView

    #region All Destroy

    /// <summary>
    /// Calls methods on the map, player and UI views without null checks, so it has to run while
    /// all three exist. That is why FinishThenRelease calls it before any Destroy method.
    /// </summary>
    private void DestroyFloorObject()
    {
        _mapView.RemoveObjects(false);
        _playerView.RemoveAllPhaseChangeAnimation(false);
        _mapView.RemoveAllSpecialDoorView();
        _mapView.RemoveEscapeDoorView();
        _gameUIView.RemoveEscapeDoorText();
    }

    #endregion All Destroy

    #region 

    /// <summary>
    /// Creates every view, then turns on the map camera; a second call before FinishThenRelease
    /// only logs an error for each view that already exists.
    /// </summary>
    public void ReadyForStart()
    {
        AddMapView();
        AddPlayer();
        AddGameUIView();
        AddDarknessFloorView();
        AddGameBGRoot();

        SetActiveMapViewCamera(true);
    }

    /// <summary>
    /// Clears floor objects while the views still exist, then removes the background, darkness and
    /// UI views, and finally the player and map views.
    /// </summary>
    public void FinishThenRelease()
    {
        SetActiveMapViewCamera(false);

        // floor
        DestroyFloorObject();
        DestroyGameBGRoot();
        DestroyDarknessFloorView();
        DestroyGameUIView();

        // object
        DestroyPlayerView();
        DestroyMapView();
    }

    /// <summary>
    /// Stores the dungeon ID in PlayerParamsManager and fetches its master data, then caches the
    /// floor, theme and sub-theme. Equipment comes from the saved player parameters.
    /// </summary>
    public void SetDungeonInfo(string dungeonID)
    {
        PlayerParamsManager.GetInstance().setDungeonID(dungeonID);
        _master = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);

        _dungeonID = dungeonID;
        // Both values come from the same call, so the _floorNo >= _floorMax checks in LoadFloor
        // hold unless something else changes these fields.
        _floorNo = _master.GetCurrentFloorMax();
        _floorMax = _master.GetCurrentFloorMax();
        _floorType = MapLoader.eFloorType.Normal;
        _currentFloorTheme = _master.GetCurrentFloorTheme(_floorNo, _floorType);
        _currentSubTheme = _master.GetCurrentFloorSubTheme(_floorNo, _floorType);

        _weaponID = SaveDataManager.GetInstance().PlayerParams.weapon;
        _helmetID = SaveDataManager.GetInstance().PlayerParams.helmet;
        _armorID = SaveDataManager.GetInstance().PlayerParams.armor;
        _shieldID = SaveDataManager.GetInstance().PlayerParams.shield;

        // ロックダンジョン(新塔)のダンジョン背景カメラにゲーム画面カリングマスクがなかったらOnにする.
        if (_dungeonID.StartsWith("Dungeon_Lock_45"))
        {
            var components = _gameBGRootObject.GetComponentsInChildren<Component>();
            foreach (var com in components)
            {
                if (com.name == "Camera")
                {
                    var bgCamera = com.gameObject.GetComponent<Camera>();

                    if (bgCamera != null)
                    {
                        var layerMask = LayerMask.NameToLayer("GameMain");
                        var layerMaskFlag = 1 << layerMask;
                        if ((bgCamera.cullingMask & layerMaskFlag) == 0)
                        {
                            bgCamera.cullingMask |= layerMaskFlag;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the normal setup first, then overwrites the four equipment IDs read from save data with
    /// the ones in lddata.
    /// </summary>
    public void SetLockedDungeonInfo(LockDungeonItemData lddata)
    {
        SetDungeonInfo(lddata.dungeonMasterID);

        _weaponID = lddata.weaponID;
        _shieldID = lddata.shieldID;
        _armorID = lddata.armorID;
        _helmetID = lddata.helmetID;
    }

    /// <summary>
    /// Requires ReadyForStart and SetDungeonInfo to have run. It loads the grid, caches the monster
    /// statuses, redraws the map, resets darkness, then sets door types, monster appearance, goal
    /// door state and background clipping from a scan of the grid. Finally it hides pipe objects
    /// and treasure boxes.
    /// </summary>
    public void LoadFloor()
    {
        CreateBaseMapObject();

        // MapLoader receives the running list of read floor IDs and a callback that appends new
        // IDs to it without duplicates.
        _currentMapData = MapLoader.GetInstance().LoadMapData(
            _dungeonID,
            _floorNo,
            _floorType,
            null,
            player_UpdateReadFloorIDs,
            player_GetReadFloorIDs());
        // Must run before the goal door section, which reads _currentMonsterStatusArray when no
        // goal tile exists.
        UpdateCurrentMonsterStatusArray();

        if (_gameUIView.GetStartDoorTextView() != null)
        {
            _gameUIView.GetStartDoorTextView().SetDoorText(string.Empty);
        }

        if (_gameUIView.GetGoalDoorTextView() != null)
        {
            _gameUIView.GetGoalDoorTextView().SetDoorText("GOAL");
            _gameUIView.GetGoalDoorTextView().SetExitDoorText("EXIT");
        }

        // Still false when passed to UpdateMap; the tile scan below may set it to true afterwards.
        var isActiveGoalDoor = false;

        // Falls back to the Normal theme and sub-theme 0 when there is no master data.
        var dungeonTheme = (_master == null) ? DungeonsMasterData.eTheme.Normal : _master.GetCurrentFloorTheme(_floorNo, _floorType);
        var dungeonSubTheme = (_master == null) ? 0 : _master.GetCurrentFloorSubTheme(_floorNo, _floorType);
        _mapView.UpdateMap(_currentMapData, isActiveGoalDoor, dungeonTheme, dungeonSubTheme);
        if (dungeonTheme == DungeonsMasterData.eTheme.LonelyIsland)
        {
            _mapView.UpdateOuterFrameView(_currentMapData);
        }

        // Has no body, so this call does nothing.
        ResetActivePipeObjectIndexArray();

        {

            // Escape door text is created and attached only when the map view has an escape door,
            // which is then typed as a Goal door with its exit text on.
            if (_mapView.GetEscapeDoorView() != null)
            {
                var view = _gameUIView.AddEscapeDoorText();
                _mapView.SetEscapeDoorText(view);
                _mapView.GetEscapeDoorView().GetTextView().SetEnabledExitText(true);
                _mapView.GetEscapeDoorView().SetDoorType(DoorView.eDoorType.Goal);
            }
        }

        // Darkness effects are switched off and the player's darkness link is cleared on every
        // floor load.
        _darknessFloorView.SetActiveDarknessCircle(false);
        _darknessFloorView.RemoveGuideWall();
        _playerView.SetDarknessFloorView(null, 0f);

        // 特殊扉のタイプを設定
        var specialDoorKeys = _mapView.GetSpecialDoorKeys();
        if (specialDoorKeys != null && specialDoorKeys.Length > 0)
        {
            foreach (string key in specialDoorKeys)
            {
                var view = _mapView.GetSpecialDoorView(key);
                if (view != null)
                {
                    // Warp floors give special doors the WarpSpecial type; every other floor type
                    // uses Special. Both start closed.
                    if (_floorType == MapLoader.eFloorType.Warp)
                    {
                        view.SetDoorType(DoorView.eDoorType.WarpSpecial);
                        view.PlayAnimation(DoorView.eAnim.Close, null);
                    }
                    else
                    {
                        view.SetDoorType(DoorView.eDoorType.Special);
                        view.PlayAnimation(DoorView.eAnim.Close, null);
                    }
                }
            }
        }

        #region Set Start Door and Goal Door Position

        var startPosition = Vector2.zero;
        var goalPosition = Vector2.zero;
        var specialPosition = Vector2.zero;
        var isActiveSpecialDoor = false;

        // Scans every tile. If several tiles share a type, the last one in row-major order wins;
        // the player is moved on each Start tile found. SelectDoor tiles count as the goal.
        int rowCount = _currentMapData.GetLength(0);
        int colCount = _currentMapData.GetLength(1);
        for (int r = 0; r < rowCount; ++r)
        {
            for (int c = 0; c < colCount; ++c)
            {
                if (_currentMapData[r, c].type == TileInfo.eType.Start)
                {
                    startPosition = _mapView.GetTileRootPosition(r, c);
                    _playerView.SetPosition(startPosition);
                }
                else if (_currentMapData[r, c].type == TileInfo.eType.Goal ||
                    _currentMapData[r, c].type == TileInfo.eType.SelectDoor)
                {
                    goalPosition = _mapView.GetTileRootPosition(r, c);
                    isActiveGoalDoor = true;
                }
                else if (_currentMapData[r, c].type == TileInfo.eType.Special)
                {
                    specialPosition = _mapView.GetTileRootPosition(r, c);
                    isActiveSpecialDoor = true;
                }
            }
        }

        #endregion Set Start Door and Goal Door Position

        #region Update Monster View

        // A fresh GamePlayer builds the equipment set from the four cached IDs, and the player
        // view is dressed from it.
        var playerEquipments = new GamePlayer();
        playerEquipments.UpdatePlayerEquipments(_weaponID, _shieldID, _armorID, _helmetID);

        var equipments = playerEquipments.playerEquipments;
        _playerView.ChangePlayerEquipment(equipments);

        var monsterInfoList = _mapView.GetMapMonsterInfoList();

        // Each listed monster's tile must hold a TileEnemyInfo. Its scale is ssObjectScale times
        // scaleRate, for example 1.5 * 0.8 = 1.2.
        foreach (var monsterInfo in monsterInfoList)
        {
            var enemyInfo = _currentMapData[monsterInfo.row, monsterInfo.col].objectInfo as TileEnemyInfo;
            var enemyStatus = enemyInfo.status;

            var monsterView = _mapView.GetMonsterView(monsterInfo.row, monsterInfo.col);
            monsterView.SetScale(enemyStatus.ssObjectScale * enemyStatus.scaleRate, 0);

            if (!string.IsNullOrEmpty(enemyStatus.ssDarknessOverlayPartsName))
            {
                monsterView.CreateDarknessOverlayObject(enemyStatus.ssDarknessOverlayPartsName);
            }

            if (!string.IsNullOrEmpty(enemyStatus.idleAnimName))
            {
                // Enum.Parse throws when idleAnimName is not a MonsterView.eAnim member name; an
                // empty name skips the idle animation entirely.
                var animType = (MonsterView.eAnim)System.Enum.Parse(typeof(MonsterView.eAnim), enemyStatus.idleAnimName);
                monsterView.SetIdleAnimation(animType);
                monsterView.ResetDefaultAnimation();
                monsterView.PlayDefaultAnimation();
            }

            // Stores the monster's grid position in its status.
            enemyStatus.SetCurrentIndex(monsterInfo.row, monsterInfo.col);
        }

        #endregion Update Monster View

        #region Adjust Goal Door

        // With no goal tile found, the goal door and its text are hidden. The goal position is
        // taken from the last monster whose status has isEndPoint set.
        if (isActiveGoalDoor)
        {
            _mapView.GetGoalDoorView().gameObject.SetActive(true);
            _mapView.GetGoalDoorView().GetTextView().gameObject.SetActive(true);
        }
        else
        {
            _mapView.GetGoalDoorView().GetTextView().gameObject.SetActive(false);
            _mapView.GetGoalDoorView().gameObject.SetActive(false);

            // SSFloorに"IsEndPoint"が指定されているモンスターが存在する場合.
            if (_currentMonsterStatusArray != null && 0 < _currentMonsterStatusArray.Length)
            {
                foreach (var status in _currentMonsterStatusArray)
                {
                    if (status.isEndPoint)
                    {
                        var monsterView = _mapView.GetMonsterView(status.floorMonsterID);
                        goalPosition = monsterView.GetPosition();
                    }
                }
            }
        }

        // A design ID above 0 gives the goal door a custom design. Otherwise it becomes a Goal
        // door only on the last floor, and in other cases its type is left unchanged.
        if (_mapView.IsActiveGoalDoor())
        {
            var designID = _master.GetCurrentFloorGoalDoorDesign(_floorNo, _floorType);
            if (designID > 0)
            {
                _mapView.GetGoalDoorView().SetDoorType(DoorView.eDoorType.Custom, designID);
                _mapView.GetGoalDoorView().PlayAnimation(DoorView.eAnim.Close, null);
            }
            else if (_floorNo >= _floorMax)
            {
                _mapView.GetGoalDoorView().SetDoorType(DoorView.eDoorType.Goal);
                _mapView.GetGoalDoorView().PlayAnimation(DoorView.eAnim.Close, null);
            }

            // Only LonelyIsland and Shrine themes share the custom design with the start door;
            // other themes always use a Normal start door.
            if (dungeonTheme == DungeonsMasterData.eTheme.LonelyIsland || dungeonTheme == DungeonsMasterData.eTheme.Shrine)
            {
                if (designID > 0)
                {
                    _mapView.GetStartDoorView().SetDoorType(DoorView.eDoorType.Custom, designID);
                    _mapView.GetStartDoorView().PlayAnimation(DoorView.eAnim.Close, null);
                }
                else
                {
                    _mapView.GetStartDoorView().SetDoorType(DoorView.eDoorType.Normal);
                    _mapView.GetStartDoorView().PlayAnimation(DoorView.eAnim.Close, null);
                }
            }
            else
            {
                _mapView.GetStartDoorView().SetDoorType(DoorView.eDoorType.Normal);
                _mapView.GetStartDoorView().PlayAnimation(DoorView.eAnim.Close, null);
            }

            // The exit text is enabled on the goal door only when this is treated as the last
            // floor.
            if (_floorNo >= _floorMax)
            {
                _mapView.GetGoalDoorView().GetTextView().SetEnabledExitText(true);
            }
        }

        #endregion Adjust Goal Door

        // The start door is always clipped. The goal door is clipped only when a goal tile was
        // found, though its position is still written when the end-point monster supplied it.
        var bg = _master.GetCurrentFloorBottomBG(_floorNo, _floorType);
        bool isClippingStartDoor = true;
        var isClippingGoalDoor = isActiveGoalDoor;
        UpdateRenderBottomBGObject(bg, startPosition, goalPosition, isClippingStartDoor, isClippingGoalDoor);

        // 特殊扉は必ずクリッピングする.
        if (isActiveSpecialDoor)
        {
            SetRenderBottomBGParameter("Special", specialPosition, true);
        }

        // Applies the stored wall state only when the map has a dungeon wall view.
        var dungeonWall = _mapView.GetDungeonWallView();
        if (dungeonWall != null)
        {
            dungeonWall.SetActiveWall(_isActiveDungeonWall, false, 0, _dungeonWallIndex);
        }

        // パイプ上のオブジェクトを非表示にする
        SetActiveSubTypeObjectsWithGroup(TileInfo.eSubType.Pipe, -1, false);

        HideAllTreasureBox();
    }

    /// <summary>
    /// Shows the map object and builds the base map only when IsInitBaseMapObject reports it is not
    /// built yet. Start and goal door text views are created and attached only in that same branch.
    /// </summary>
    private void CreateBaseMapObject()
    {
        var master = DungeonsMasterManager.GetInstance().GetMasterData(_dungeonID);

        _mapView.SetActiveMapObject(true);

        if (!_mapView.IsInitBaseMapObject())
        {
            _mapView.RemoveBaseMapObject();
            // With no master data, null is passed as the ignored tile design list.
            var commonMasterData = (master == null) ? null : DungeonsMasterManager.GetInstance().GetCommonMasterData().GetIgnoreTileDesignIDList(_currentFloorTheme, _currentSubTheme);
            _mapView.InitBaseMapObject((int)_currentFloorTheme, _currentSubTheme, commonMasterData);

            var startDoorText = _gameUIView.AddStartDoorText();
            _mapView.GetStartDoorView().SetTextView(startDoorText);

            var doorText = _gameUIView.AddGoalDoorText();
            _mapView.GetGoalDoorView().SetTextView(doorText);
        }
    }

    /// <summary>
    /// Collects each monster tile's status into an array, skipping any status already in the list.
    /// A Monster tile with a null status is logged with its row and column and left out.
    /// </summary>
    private void UpdateCurrentMonsterStatusArray()
    {
        List<GameEnemyStatus> statusList = new List<GameEnemyStatus>();

        TileInfo[,] tileInfo = _currentMapData;
        var rowCount = tileInfo.GetLength(0);
        var colCount = tileInfo.GetLength(1);
        for (int r = 0; r < rowCount; ++r)
        {
            for (int c = 0; c < colCount; ++c)
            {
                if (tileInfo[r, c].type == TileInfo.eType.Monster)
                {
                    var enemyInfo = tileInfo[r, c].objectInfo as TileEnemyInfo;
                    var status = enemyInfo.status;
                    if (status != null && !statusList.Contains(status))
                    {
                        statusList.Add(status);
                    }
                    else if (status == null)
                    {
                        Debug.LogError("UpdateCurrentMonsterStatusArray status is null. r:" + r + " c:" + c);
                    }
                }
            }
        }

        _currentMonsterStatusArray = statusList.ToArray();
    }

    #endregion

    #region マップ読み込みに使用する変数

    /// <summary>
    /// Adds a floor ID only if it is not already recorded.
    /// </summary>
    private void player_UpdateReadFloorIDs(string floorID)
    {
        if (!_player_readFloorIDs.Contains(floorID))
        {
            _player_readFloorIDs.Add(floorID);
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so MapLoader sees every later addition.
    /// </summary>
    private List<string> player_GetReadFloorIDs()
    {
        return _player_readFloorIDs;
    }

    #endregion マップ読み込みに使用する変数

    private void ResetActivePipeObjectIndexArray()
    {
        // 処理なし
    }

    /// <summary>
    /// Only Roof and Pipe tiles are considered. subType None matches both, and group -1 matches any
    /// group. Monsters are found by floorMonsterID, while items, treasure and traps are found by
    /// row and column; missing views are skipped.
    /// </summary>
    private void SetActiveSubTypeObjectsWithGroup(TileInfo.eSubType subType, int group, bool active)
    {
        int rowCount = _currentMapData.GetLength(0);
        int colCount = _currentMapData.GetLength(1);
        for (int r = 0; r < rowCount; ++r)
        {
            for (int c = 0; c < colCount; ++c)
            {
                TileInfo info = _currentMapData[r, c];
                if (info.subType != TileInfo.eSubType.Roof && info.subType != TileInfo.eSubType.Pipe)
                {
                    continue;
                }

                if (info.subType != subType && subType != TileInfo.eSubType.None)
                {
                    continue;
                }

                if (info.subTypeGroupID != group && group != -1)
                {
                    continue;
                }

                if (info.type == TileInfo.eType.Monster && info.objectInfo != null)
                {
                    var enemy = info.objectInfo as TileEnemyInfo;
                    if (enemy.status != null)
                    {
                        var monsterView = _mapView.GetMonsterView(enemy.status.floorMonsterID);
                        if (monsterView != null)
                        {
                            monsterView.SetActiveSprite(active);
                        }
                    }
                }
                else if (info.type == TileInfo.eType.Item || info.type == TileInfo.eType.Treasure || info.type == TileInfo.eType.Trap)
                {
                    var item = _mapView.GetMapItemView(r, c);
                    if (item != null)
                    {
                        item.SetActive(active);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deactivates the item view on every Treasure tile that has one.
    /// </summary>
    private void HideAllTreasureBox()
    {
        int rowCount = _currentMapData.GetLength(0);
        int colCount = _currentMapData.GetLength(1);
        for (int r = 0; r < rowCount; ++r)
        {
            for (int c = 0; c < colCount; ++c)
            {
                TileInfo info = _currentMapData[r, c];
                if (info.type != TileInfo.eType.Treasure)
                {
                    continue;
                }

                var treasure = _mapView.GetMapItemView(r, c);
                if (treasure != null)
                {
                    treasure.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Drops the prefab references and the static instance; the views themselves are released only
    /// by FinishThenRelease.
    /// </summary>
    void OnDestroy()
    {
        mapPref = null;
        playerPref = null;
        gameUIPref = null;
        darknessPref = null;
        darknessTextureRootPref = null;
        gameBGPref = null;
        bgTexturePref = null;
        instance = null;
    }
}
