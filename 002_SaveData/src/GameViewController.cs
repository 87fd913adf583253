/*
 * Builds and tears down the game screen's views by loading prefabs from resource paths and
 * parenting them under serialized NGUI panels. One reference is kept per view, so most Add methods
 * refuse a second copy and the Get and Destroy methods log an error when the view is missing.
 * Awake records the starting panel depths so callers can raise a panel and later reset it. Penalty
 * views are spawned, transformed and sent to attack one at a time through chained coroutines that
 * wait while a pause flag is set or a dialog window is showing, and a stop flag ends the chain
 * through a cancel callback. The class also shows dialogs, feeds door-window parameters to the
 * background material and tracks keyed field effects, and DestroyFloorObject and DestroyAll clear
 * state when leaving a floor or the scene.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲーム画面のView管理クラス
/// </summary>
public class GameViewController : MonoBehaviour
{
    #region デフォルトパス
    /// <summary>
    /// Resource paths passed to FileUtility.LoadResource; each Add method loads its prefab when it
    /// is called, not in Awake.
    /// </summary>
    private const string MAP_PREF_NAME = "Prefabs/Game/FloorObject_Bg";
    private const string PLAYER_PREF_NAME = "Prefabs/Game/Player";
    private const string PENALTY_PREF_NAME = "Prefabs/Game/Penalty";
    private const string DRAG_LINE_PREF_NAME = "Prefabs/Game/SeipeLineBase";
    private const string EFFECT_PREF_NAME = "Prefabs/Game/EffectParentBase";
    private const string GAME_UI_PREF_NAME = "Prefabs/Game/GameUIBase";
    private const string LOADING_PREF_NAME = "Prefabs/Common/Loading";
    private const string CONTINUE_PREF_NAME = "Prefabs/Game/Continue";
    private const string RANGE_DISPLAY_PREF_NAME = "Prefabs/Game/RangeDisplayBase";
    private const string DARKNESS_PREF_NAME = "Prefabs/Game/DarknessFloorBase";
    private const string DARKNESS_TEXTURE_ROOT_PREF_NAME = "Prefabs/Game/DarknessTextureRoot";
    private const string GAME_BG_PREF_NAME = "Prefabs/Game/GameBGRoot";
    private const string DUNGEON_BG_PREF_NAME = "Prefabs/Game/DungeonBG";
    private const string GAME_MAIN_BLACK_OUT_PREF_NAME = "Prefabs/Game/GameMainBlackOutPanel";
    #endregion

    /// <summary>
    /// These three waits pace the penalty chains: each spawn, each transformation and each attack
    /// waits its interval before acting on the next array element, so the total time grows with the
    /// number of penalties.
    /// </summary>
    private const float PENALTY_APPEAR_INTERVAL = 0.15f; // 対戦相手の登場演出の待機時間
    private const float PENALTY_CHANGE_INTERVAL = 0.1f; // 対戦相手が現れてから、召喚獣化するまでの待機時間
    private const float PENALTY_ATTACK_INTERVAL = 0.02f; // 対戦相手が召喚獣化してから、攻撃するまでの待機時間

    /// <summary>
    /// Used by both ShowDialogWindow overloads; the first overload replaces it with its
    /// additionalPos argument only when that argument is non-zero.
    /// </summary>
    private const int ADDITIONAL_DIALOG_POSITION_Y = -20; // 会話ウインドウのデフォルト値の位置からのオフセット値

    /// <summary>
    /// PlayGameBGEffect and RemoveGameBGEffect both pass this key to GameSkillFunctions, so they
    /// act on the same reusable effect, and PlayGameBGEffect also uses it to look up the created
    /// EffectView.
    /// </summary>
    private const string GAME_BG_EFFECT_KEY = "GameBgEffect"; // 背景エフェクトを管理するキー

    /// <summary>
    /// Loaded by AddShopLegalView and instantiated under uiItemDetailPanel.
    /// </summary>
    private const string shopLegalPrefName = "Prefabs/Common/ShopLegal";

    /// <summary>
    /// シングルトン参照用インスタンス
    /// </summary>
    public static GameViewController instance;

    /// <summary>
    /// Both camera objects are switched on and off together by SetActiveGameViewCamera, and each
    /// also serves as a parent: the black-out panel goes under the main camera and the
    /// mission-failed popup under the UI camera.
    /// </summary>
    [SerializeField]
    private GameObject gameMainCameraObject;
    [SerializeField]
    private GameObject gameUICameraObject;

    /// <summary>
    /// Scene panels used as parents for the instantiated views; which panel a view is added to sets
    /// its draw order and its scale relative to the others.
    /// </summary>
    [SerializeField]
    private UIPanel bottomUIPanel;
    [SerializeField]
    private UIPanel bgUIPanel;
    [SerializeField]
    private UIPanel playerUIPanel;
    [SerializeField]
    private UIPanel dragLineUIPanel;
    [SerializeField]
    private UIPanel effectUIPanel;
    [SerializeField]
    private UIPanel uIUIPanel;
    [SerializeField]
    private UIPanel uiDialogPanel;
    [SerializeField]
    private UIPanel uiPopupPanel;
    [SerializeField]
    private UIPanel uiInventryPanel;
    [SerializeField]
    private UIPanel uiItemDetailPanel;
    [SerializeField]
    private UIPanel subTypeBottomPanel;
    /// <summary>
    /// Handed to MapView in AddMapView only when the array is non-null and has at least one
    /// element.
    /// </summary>
    [SerializeField]
    private UIPanel[] subTypePanelArray;
    [SerializeField]
    private UIPanel subTypeTopPanel;
    [SerializeField]
    private UIPanel rangeDisplayPanel;
    [SerializeField]
    private UIPanel darknessPanel;
    [SerializeField]
    private UIPanel darknessGuidePanel;

    /// <summary>
    /// Filled in Awake from the serialized panels; the ResetCurrent...Depth methods write these
    /// values back after a caller has changed a depth.
    /// </summary>
    private int defaultBGPanelDepth = 0;
    private int defaultPlayerPanelDepth = 0;
    private int defaultDragLinePanelDepth = 0;
    private int defaultUIPanelDepth = 0;
    /// <summary>
    /// Each of these holds the prefab most recently loaded by the matching Add method, and
    /// DestroyAll sets them all to null.
    /// </summary>
    private GameObject mapPref;
    private GameObject playerPref;
    private GameObject penaltyPref;
    private GameObject dragLineUIPref;
    private GameObject effectPref;
    private GameObject gameUIPref;
    private GameObject darknessPref;
    private GameObject darknessTextureRootPref;
    private GameObject gameBGPref;
    private GameObject bgTexturePref;

    /// <summary>
    /// Live view references; a null entry means the view has not been added or has been destroyed,
    /// which is what the Add guards and the Get and Destroy guards test.
    /// </summary>
    private MapView _mapView;
    private PlayerView _playerView;
    private PenaltyView[] _penaltyViewArray;
    private DragLineView _dragLineView;
    private EffectParentView _effectParentView;
    private GameUIView _gameUIView;
    private RangeDisplayView _rangeDisplayView;
    private DarknessFloorView _darknessFloorView;
    private GameObject _darknessTextureRootObject;
    private RenderBottomBGView _renderBottomBGView;
    private UITexture _dungeonBGTexture;
    private GameObject _gameMainBlackOutPanelObject;
    private GameObject _loadingObject;
    private GameObject _continueObject;
    /// <summary>
    /// Maps a caller-chosen key to the field effect object instantiated under the effect panel, so
    /// RemoveFieldEffect can find it and duplicate keys can be rejected.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, GameObject> _fieldEffectDictionary = new System.Collections.Generic.Dictionary<string, GameObject>();
    /// <summary>
    /// Set by SuspendPenalty and cleared by ResumePenalty or at the end of an attack chain; while
    /// it is true, the attack coroutines keep polling instead of starting the next attack.
    /// </summary>
    private bool _isPausePenaltyRequest;
    /// <summary>
    /// Set by StopPenaltyRequest and read only in the MoveTo completion of the attack chain, which
    /// then takes the cancel path, destroys the remaining penalties and clears this flag again.
    /// </summary>
    private bool _isStopPenaltyRequest;
    /// <summary>
    /// When true, an open dialog window no longer holds back the attack coroutines; only the pause
    /// flag does.
    /// </summary>
    private bool _isIgnoreWaitPenaltyWhenDragLine; // DragLine時に、ペナルティを停止しないフラグ

    #region GameApiUtil.cs用
    /// <summary>
    /// Null until AddShopLegalView creates it; DestroyShopLegalView destroys it and clears it.
    /// </summary>
    private GameObject _shopLegalView;
    #endregion

    #region accessor
    /// <summary>
    /// Read-only outside; only SuspendPenalty, ResumePenalty, Awake and the end of the attack chain
    /// change the backing field.
    /// </summary>
    public bool isPausePenaltyRequest
    {
        get
        {
            return _isPausePenaltyRequest;
        }
    }

    /// <summary>
    /// Callers set this around drag-line handling; the three dialog-wait loops in the penalty
    /// coroutines read it on every poll.
    /// </summary>
    public bool isIgnoreWaitPenaltyWhenDragLine
    {
        get
        {
            return _isIgnoreWaitPenaltyWhenDragLine;
        }
        set
        {
            _isIgnoreWaitPenaltyWhenDragLine = value;
        }
    }
    #endregion

    /// <summary>
    /// 座標などをIniteするメソッド
    /// </summary>
    void Awake()
    {
        // The static reference points to the most recently awakened controller and is cleared
        // again in OnDestroy, so GetInstance returns null before Awake and after destruction.
        instance = this;

        // Both flags start cleared so a new scene never begins with penalties paused or stopped.
        _isPausePenaltyRequest = false;
        _isStopPenaltyRequest = false;

        // 深度を取得
        defaultBGPanelDepth = bgUIPanel.depth;
        defaultPlayerPanelDepth = playerUIPanel.depth;
        defaultDragLinePanelDepth = dragLineUIPanel.depth;
        defaultUIPanelDepth = uIUIPanel.depth;
    }

    /// <summary>
    /// GameViewController インスタンス取得
    /// </summary>
    /// <returns>GameViewController インスタンス</returns>
    public static GameViewController GetInstance()
    {
        // Returns the static field as is, so callers receive null when no controller has woken up
        // or after OnDestroy.
        return instance;
    }

    #region Camera
    /// <summary>
    /// ゲーム画面のカメラを有効化・無効化
    /// </summary>
    /// <param name="active">true:有効化, false:無効化</param>
    public void SetActiveGameViewCamera(bool active)
    {
        // The main and UI cameras are always toggled to the same state.
        gameMainCameraObject.SetActive(active);
        gameUICameraObject.SetActive(active);
    }

    /// <summary>
    /// GameMainCameraを返す
    /// </summary>
    /// <returns>GameMainCamera</returns>
    public GameObject GetGameMainCameraObject()
    {
        return gameMainCameraObject;
    }

    /// <summary>
    /// GameUICameraを返す
    /// </summary>
    /// <returns>GameUICamera</returns>
    public GameObject GetGameUICameraObject()
    {
        return gameUICameraObject;
    }
    #endregion

    /// <summary>
    /// GameUIのUIScaleを返す
    /// </summary>
    /// <returns>UIScale</returns>
    public static Vector3 GameUIScale()
    {
        // Static helper that reads the controller's own transform scale, so an instance must exist
        // when it is called.
        return GameViewController.GetInstance().transform.localScale;
    }

    #region MapView
    /// <summary>
    /// MapViewを追加
    /// </summary>
    public void AddMapView()
    {
        // Guard against a second map: the call logs and returns, leaving the existing view
        // untouched.
        if (_mapView != null)
        {
            Debug.LogError("GameViewController AddMapView _mapView is exist.");
            return;
        }

        // The prefab is instantiated as a child of the background panel at its local origin, and
        // the MapView component is taken from the new root object.
        mapPref = FileUtility.LoadResource(MAP_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(bgUIPanel.gameObject, mapPref);
        obj.transform.localPosition = Vector3.zero;
        _mapView = obj.GetComponent<MapView>();

        // サブタイプパネルを設定する
        if (subTypePanelArray != null && subTypePanelArray.Length > 0)
        {
            // Sub-type panels are passed only when the array has elements; otherwise MapView is
            // not given them at all.
            _mapView.SetSubTypePanel(subTypeBottomPanel, subTypePanelArray, subTypeTopPanel);
        }
    }

    /// <summary>
    /// MapViewを返す
    /// </summary>
    /// <returns>MapView</returns>
    public MapView GetMapView()
    {
        if (_mapView == null)
        {
            Debug.LogError("GameViewController GetMapView _mapView is null.");
            return null;
        }

        return _mapView;
    }

    /// <summary>
    /// MapViewを削除
    /// </summary>
    public void DestroyMapView()
    {
        if (_mapView == null)
        {
            Debug.LogError("GameViewController DestroyMapView _mapView is null.");
            return;
        }

        // The map's own objects are removed before its root is destroyed, and the field is then
        // cleared so AddMapView can run again.
        _mapView.RemoveObjects();
        UnityEngine.Object.Destroy(_mapView.gameObject);
        _mapView = null;
    }
    #endregion

    #region BGPanel
    /// <summary>
    /// デフォルトの深度を返す
    /// </summary>
    /// <returns>BGPanelのデフォルト深度</returns>
    public int GetDefaultBGPanelDepth()
    {
        // Value captured in Awake, not the current depth; see GetCurrentBGPanelDepth for the live
        // value.
        return defaultBGPanelDepth;
    }

    /// <summary>
    /// 現在の深度を返す
    /// </summary>
    /// <returns>BGPanelの現在の深度</returns>
    public int GetCurrentBGPanelDepth()
    {
        return bgUIPanel.depth;
    }

    /// <summary>
    /// 深度を設定する
    /// </summary>
    /// <param name="depth">BGPanelの深度</param>
    public void SetCurrentBGPanelDepth(int depth)
    {
        // Changes the live depth only; ResetCurrentBGPanelDepth restores the value recorded in
        // Awake.
        bgUIPanel.depth = depth;
    }

    /// <summary>
    /// BGPanelの深度をリセットする
    /// </summary>
    public void ResetCurrentBGPanelDepth()
    {
        bgUIPanel.depth = defaultBGPanelDepth;
    }

    /// <summary>
    /// UIPanelのスケールを返す
    /// </summary>
    /// <returns>UIPanelのスケール</returns>
    public Vector3 GetBGPanelScale()
    {
        // Local scale of the background panel, which SetRenderBottomBGParameter also divides by
        // the bottom panel scale.
        return bgUIPanel.transform.localScale;
    }
    #endregion

    #region PlayerView
    /// <summary>
    /// PlayerViewを追加
    /// </summary>
    public void AddPlayer()
    {
        if (_playerView != null)
        {
            Debug.LogError("GameViewController AddPlayer _playerView is exist.");
            return;
        }

        // The player prefab goes under the player panel at its local origin, is initialised, and
        // then given a render queue offset of 1 through SetAddRenderQueue.
        playerPref = FileUtility.LoadResource(PLAYER_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(playerUIPanel.gameObject, playerPref);
        obj.transform.localPosition = Vector3.zero;
        _playerView = obj.GetComponent<PlayerView>();
        _playerView.InitPlayerView();
        _playerView.SetAddRenderQueue(1);
    }

    /// <summary>
    /// PlayerViewを返す
    /// </summary>
    /// <returns>PlayerView</returns>
    public PlayerView GetPlayerView()
    {
        if (_playerView == null)
        {
            Debug.LogError("GameViewController GetPlayerView _playerView is null");
            return null;
        }

        return _playerView;
    }

    /// <summary>
    /// PlayerViewを削除
    /// </summary>
    public void DestroyPlayerView()
    {
        if (_playerView == null)
        {
            Debug.LogError("GameViewController MoveToPlayer _playerView is null");
            return;
        }

        // After the object is destroyed the field is cleared so AddPlayer's guard allows a new
        // player.
        UnityEngine.Object.Destroy(_playerView.gameObject);
        _playerView = null;
    }

    /// <summary>
    /// デフォルトの深度を返す
    /// </summary>
    /// <returns>PlayerView深度</returns>
    public int GetDefaultPlayerPanelDepth()
    {
        // Depth recorded in Awake for the player panel.
        return defaultPlayerPanelDepth;
    }

    /// <summary>
    /// 現在の深度を返す
    /// </summary>
    /// <returns>Player現在の深度</returns>
    public int GetCurrentPlayerPanelDepth()
    {
        return playerUIPanel.depth;
    }

    /// <summary>
    /// 深度を設定する
    /// </summary>
    /// <param name="depth">Player深度</param>
    public void SetCurrentPlayerPanelDepth(int depth)
    {
        // ResetCurrentPlayerPanelDepth writes back the Awake value.
        playerUIPanel.depth = depth;
    }

    /// <summary>
    /// Playerの深度をリセットする
    /// </summary>
    public void ResetCurrentPlayerPanelDepth()
    {
        playerUIPanel.depth = defaultPlayerPanelDepth;
    }
    #endregion

    #region PenaltyView
    /// <summary>
    /// ランダム召喚対戦相手のPenaltyViewを追加(配列)
    /// </summary>
    public void AddPenaltyViewWithArray(Vector2[] positions, System.Action callback, string penaltyPrefName)
    {
        // A fresh array sized to the position count replaces any previous one; slots are filled
        // one by one by the coroutine chain. With an empty positions array, the first coroutine
        // finds index 0 out of range and runs the callback at once, without waiting.
        _penaltyViewArray = new PenaltyView[positions.Length];

        // The chain starts at index 0; each step schedules the next through AddNextPenaltyView
        // instead of looping.
        StartCoroutine(AddPenaltyView(positions, 0, callback, penaltyPrefName));
    }

    /// <summary>
    /// ランダム召喚対戦相手のPenaltyViewを追加
    /// </summary>
    private IEnumerator AddPenaltyView(Vector2[] positions, int index, System.Action callback, string penaltyPrefName)
    {
        // 配列要素を作り終えたら、関数終了
        if (index >= _penaltyViewArray.Length)
        {
            // Reached when every slot has been filled, and the callback is the only signal that
            // spawning has finished.
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            // Each spawn waits 0.15 seconds first. For three positions the penalties appear at
            // about 0.15, 0.30 and 0.45 seconds, and the coroutine for index 3 then calls the
            // callback with no further wait.
            yield return new WaitForSeconds(PENALTY_APPEAR_INTERVAL);

            // Checked again after the wait because the array can be set to null in the meantime,
            // for example by DestroyAll or by the end of an attack chain; the callback still runs
            // in that case.
            if (_penaltyViewArray == null || index >= _penaltyViewArray.Length)
            {
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                // ペナルティを追加する
                penaltyPref = FileUtility.LoadResource(PENALTY_PREF_NAME) as GameObject;
                var penaltyObject = NGUITools.AddChild(playerUIPanel.gameObject, penaltyPref);
                // Positions are local coordinates of the player panel, because the penalty is its
                // child.
                penaltyObject.transform.localPosition = positions[index];
                _penaltyViewArray[index] = penaltyObject.GetComponent<PenaltyView>();
                _penaltyViewArray[index].InitPenaltyView(penaltyPrefName);

                // 次のペナルティを追加する
                int nextIndex = index + 1;
                // The next index is started as its own coroutine, so each step waits its own
                // interval.
                AddNextPenaltyView(positions, nextIndex, callback, penaltyPrefName);
            }
        }
    }

    /// <summary>
    /// 次のペナルティを追加するメソッドを呼ぶ
    /// </summary>
    private void AddNextPenaltyView(Vector2[] positions, int index, System.Action callback, string penaltyPrefName)
    {
        // Starts the next AddPenaltyView coroutine on this component, so the whole chain stops if
        // the component is disabled or destroyed.
        StartCoroutine(AddPenaltyView(positions, index, callback, penaltyPrefName));
    }

    /// <summary>
    /// すべてのペナルティビューを召喚獣化させる
    /// </summary>
    public void PlayAllPenaltyChangeAnimation(System.Action callback)
    {
        // Walks the array filled by AddPenaltyViewWithArray, so that array must be set before this
        // call.
        StartCoroutine(PlayPenaltyChangeAnimation(0, callback));
    }

    /// <summary>
    /// ペナルティビューを召喚獣化させる
    /// </summary>
    /// <param name="index">召喚獣化させるペナルティビューの添え字</param>
    private IEnumerator PlayPenaltyChangeAnimation(int index, System.Action callback)
    {
        // 配列要素を作り終えたら、関数終了
        if (index >= _penaltyViewArray.Length)
        {
            // Runs once the last penalty has started its transformation, not when the animations
            // finish.
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            // Each transformation waits 0.1 seconds; with three penalties they start at about 0.1,
            // 0.2 and 0.3 seconds after the call.
            yield return new WaitForSeconds(PENALTY_CHANGE_INTERVAL);

            // ペナルティビューを召喚獣化させる
            _penaltyViewArray[index].PlayAnimation(PenaltyView.eAnim.BecomeWisp);

            // 次のペナルティを召喚獣化させる
            int nextIndex = index + 1;
            // Chains to the next index in a new coroutine, mirroring the spawn chain.
            PlayNextPenaltyChangeAnimation(nextIndex, callback);
        }
    }

    /// <summary>
    /// 次のペナルティの召喚獣化アニメーションのメソッドを呼ぶ
    /// </summary>
    private void PlayNextPenaltyChangeAnimation(int index, System.Action callback)
    {
        StartCoroutine(PlayPenaltyChangeAnimation(index, callback));
    }

    /// <summary>
    /// ペナルティビューを一斉に攻撃させる
    /// </summary>
    /// <param name="playerPosition">目標とするプレイヤーの位置</param>
    /// <param name="attackCallback">１つのペナルティビューの攻撃が完了する度に呼ばれるコールバック</param>
    /// <param name="finishCallback">すべてのペナルティビューの攻撃が完了したら呼ばれるコールバック</param>
    public void PlayAllPenaltyAttackAnimation(
        Vector2 playerPosition, System.Action attackCallback, System.Action finishCallback, System.Action cancelCallback, float time = 0)
    {
        // Starts the attack chain at index 0; time is passed on to each MoveTo as the move
        // duration.
        StartCoroutine(PlayPenaltyAttackAnimation(0, playerPosition, attackCallback, finishCallback, cancelCallback, time));
    }

    /// <summary>
    /// ペナルティビューを攻撃させる
    /// </summary>
    /// <param name="index">攻撃させるペナルティビューの添え字</param>
    /// <param name="playerPosition">目標とするプレイヤーの位置</param>
    /// <param name="attackCallback">１つのペナルティビューの攻撃が完了する度に呼ばれるコールバック</param>
    /// <param name="finishCallback">すべてのペナルティビューの攻撃が完了したら呼ばれるコールバック</param>
    private IEnumerator PlayPenaltyAttackAnimation(
        int index, Vector2 playerPosition, System.Action attackCallback, System.Action finishCallback, System.Action cancelCallback, float time = 0)
    {
// Trace of which callbacks are present and of the pause state on each step of the chain.
Debug.Log("GameViewController PlayPenaltyAttackAnimation index:" + index + " (attackCallback != null):" + (attackCallback != null) + " (finishCallback != null):" + (finishCallback != null) + " (cancelCallback != null):" + (cancelCallback != null)
 + " _isPausePenaltyRequest:" + _isPausePenaltyRequest + " (_penaltyViewArray != null):" + (_penaltyViewArray != null));

        // ダイアログ処理を抜けるまでペナルティを停止
        while (_isPausePenaltyRequest || (DialogController.GetInstance().dialogUI.IsShowWindow() && _isIgnoreWaitPenaltyWhenDragLine == false))
        {
            // Waits roughly one frame per poll while paused, or while a dialog is open and the
            // drag-line exception is off.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Short 0.02 second gap before each attack starts.
        yield return new WaitForSeconds(PENALTY_ATTACK_INTERVAL);

        //サーバーからのレスポンスが帰る前に、一方的に送った場合はアサートで止まるのを回避
        if (_penaltyViewArray == null || index >= _penaltyViewArray.Length || (index < _penaltyViewArray.Length && _penaltyViewArray[index] == null))
        {
            // If the array or this slot has disappeared, cancelCallback takes priority and
            // finishCallback runs only when there is no cancel callback. This path returns without
            // clearing the array or the pause and stop flags.
            if (cancelCallback != null)
            {
                cancelCallback();
            }
            else if(finishCallback != null)
            {
                finishCallback();
            }
            Debug.LogError("GameViewController PlayPenaltyAttackAnimation _penaltyViewArray is null.");
            yield break;
        }

        // 攻撃を開始する
        _penaltyViewArray[index].PlayAnimation(PenaltyView.eAnim.Attack);
// Trace of the index that is about to move.
Debug.Log("GameViewController PlayPenaltyAttackAnimation MoveTo index:" + index);
        // The penalty plays its attack animation and moves to the player with easeInCubic over
        // time seconds; everything after that happens in the completion lambda.
        _penaltyViewArray[index].MoveTo(playerPosition,
            (name) =>
            {
                // まだ攻撃していないペナルティがある場合、次に攻撃させる
                if (index < _penaltyViewArray.Length - 1 && _isStopPenaltyRequest == false)
                {
// Non-final penalty with no stop request: it is destroyed and its slot cleared before the next one
// is queued.
Debug.Log("GameViewController PlayPenaltyAttackAnimation finish MoveTo index:" + index + " (attackCallback != null):" + (attackCallback != null));
                    if (_penaltyViewArray[index] != null)
                    {
                        GameObject.Destroy(_penaltyViewArray[index].gameObject);
                        _penaltyViewArray[index] = null;
                    }

                    // Hands over to the request coroutine, which waits out pauses and dialogs and
                    // calls attackCallback before attacking with the next index. For three
                    // penalties, attackCallback therefore runs twice, before the second and before
                    // the third attack, and not after the last.
                    StartCoroutine(PlayNextPenaltyAttackAnimationRequest(index, playerPosition, attackCallback, finishCallback, cancelCallback, time));
                }
                // 全てのペナルティを攻撃させ終えたら、関数終了
                else
                {
                    // Reached for the last penalty or whenever a stop was requested; the stop case
                    // wins even on the last penalty.
                    if (_isStopPenaltyRequest)
                    {
Debug.Log("GameViewController PlayPenaltyAttackAnimation finish MoveTo index:" + index + " (cancelCallback != null):" + (cancelCallback != null));
                        // On stop, cancelCallback runs and finishCallback is not called at all.
                        if (cancelCallback != null)
                        {
                            cancelCallback();
                        }
                        if (index < _penaltyViewArray.Length)
                        {
                            // Destroys this penalty and every later one that still exists,
                            // stopping their iTweens first so no tween keeps running on a
                            // destroyed object.
                            for(int i = index; i < _penaltyViewArray.Length; ++i)
                            {
                                if (_penaltyViewArray[i] != null)
                                {
                                    iTween.Stop(_penaltyViewArray[i].gameObject);
                                    GameObject.Destroy(_penaltyViewArray[i].gameObject);
                                    _penaltyViewArray[i] = null;
                                }
                            }
                        }
                    }
                    else
                    {
// Normal end: only the last penalty remains to destroy, and finishCallback is routed through the
// dialog wait.
Debug.Log("GameViewController PlayPenaltyAttackAnimation finish MoveTo index:" + index + " (finishCallback != null):" + (finishCallback != null));
                        if (_penaltyViewArray[index] != null)
                        {
                            GameObject.Destroy(_penaltyViewArray[index].gameObject);
                            _penaltyViewArray[index] = null;
                        }
                        // When no dialog is showing, the coroutine has no yield to reach, so
                        // finishCallback runs inside StartCoroutine, before the array and flags
                        // are cleared on the lines below.
                        StartCoroutine(CompletePenaltyAttackAnimationRequest(finishCallback));
                    }
                    // Clearing the array ends the chain, so IsExistPenaltyObject returns false
                    // from here on; both flags are reset for the next sequence.
                    _penaltyViewArray = null;
                    _isPausePenaltyRequest = false;
                    _isStopPenaltyRequest = false;
                }
            },
            iTween.EaseType.easeInCubic, time);
    }

    /// <summary>
    /// ダイアログ処理を抜けるまで待機した後、次のペナルティの攻撃アニメーションのメソッドを呼ぶ
    /// </summary>
    private IEnumerator PlayNextPenaltyAttackAnimationRequest(
        int index, Vector2 playerPosition, System.Action attackCallback, System.Action finishCallback, System.Action cancelCallback, float time = 0)
    {
        // ダイアログ処理を抜けるまでペナルティを停止
        while (_isPausePenaltyRequest || (DialogController.GetInstance().dialogUI.IsShowWindow() && _isIgnoreWaitPenaltyWhenDragLine == false))
        {
            // Same wait as at the start of an attack, placed here so that attackCallback is also
            // held back while paused or while a dialog is open.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // まだ攻撃させていないペナルティを攻撃させる
        if (attackCallback != null)
        {
            // Fires between attacks, after the previous penalty's move has finished and been
            // destroyed.
            attackCallback();
        }

        int nextIndex = index + 1;
        // The next index re-enters PlayPenaltyAttackAnimation, which waits and validates that slot
        // again.
        StartCoroutine(PlayPenaltyAttackAnimation(nextIndex, playerPosition, attackCallback, finishCallback, cancelCallback, time));
    }

    /// <summary>
    /// ダイアログ処理を抜けるまで待機した後、攻撃アニメーションの完了のメソッドを呼ぶ
    /// </summary>
    private IEnumerator CompletePenaltyAttackAnimationRequest(System.Action finishCallback)
    {
        // ダイアログ処理を抜けるまでペナルティを停止
        while (DialogController.GetInstance().dialogUI.IsShowWindow() && _isIgnoreWaitPenaltyWhenDragLine == false)
        {
            // Only the dialog condition is polled here; the pause flag is not checked in this
            // loop.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        if(finishCallback != null)
        {
            finishCallback();
        }
    }
    
    /// <summary>
    /// アニメーション中のペナルティを一時停止する
    /// </summary>
    public void SuspendPenalty()
    {
        // Does nothing when no penalties exist, so the pause flag is only set during a live
        // sequence.
        if (_penaltyViewArray != null && _penaltyViewArray.Length > 0)
        {
            _isPausePenaltyRequest = true;

            for (int i = 0; i < _penaltyViewArray.Length; ++i)
            {
                if (_penaltyViewArray[i] != null)
                {
                    // Freezes the iTween moves of the penalties that still exist; slots already
                    // destroyed are null and skipped.
                    iTween.Pause(_penaltyViewArray[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// アニメーション中のペナルティを再開
    /// </summary>
    public void ResumePenalty()
    {
        if (_penaltyViewArray != null && _penaltyViewArray.Length > 0)
        {
            // Clearing the flag lets the polling loops continue on their next check.
            _isPausePenaltyRequest = false;

            for (int i = 0; i < _penaltyViewArray.Length; ++i)
            {
                // Also skips entries whose GameObject reports null, for example after Unity has
                // destroyed the object.
                if (_penaltyViewArray[i] != null && _penaltyViewArray[i].gameObject != null)
                {
                    iTween.Resume(_penaltyViewArray[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// アニメーション中のペナルティの追撃を終了する
    /// </summary>
    public void StopPenaltyRequest()
    {
        //これを呼ぶ時点でポーズ状態なので、リスタートしないと、
        //アイテムモンスターなどのアニメーションが進まない。
        ResumePenalty();

        // The stop takes effect only when the penalty that is currently moving finishes its
        // MoveTo; a next attack that has already been queued still starts and is cancelled at its
        // own completion.
        _isStopPenaltyRequest = true;
    }

    /// <summary>
    /// PenaltyObjectが存在しているか
    /// </summary>
    public bool IsExistPenaltyObject()
    {
        // True whenever a penalty array of length one or more is set, even if all its slots have
        // already been destroyed and cleared; the array is only cleared at the end of an attack
        // chain or by DestroyAll.
        if (_penaltyViewArray == null || _penaltyViewArray.Length < 1)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region DragLineView
    /// <summary>
    /// DragLineViewを追加
    /// </summary>
    public void AddDragLineView()
    {
        if (_dragLineView != null)
        {
            Debug.LogError("GameViewController AddDragLineView _dragLineView is exist.");
            return;
        }

        // The drag line is added under its own panel at the local origin, and a second call is
        // refused by the guard above.
        dragLineUIPref = FileUtility.LoadResource(DRAG_LINE_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(dragLineUIPanel.gameObject, dragLineUIPref);
        obj.transform.localPosition = Vector3.zero;
        _dragLineView = obj.GetComponent<DragLineView>();
    }

    /// <summary>
    /// DragLineViewを返す
    /// </summary>
    /// <returns>DragLineView</returns>
    public DragLineView GetDragLineView()
    {
        if (_dragLineView == null)
        {
            Debug.LogError("GameViewController GetDragLineView _dragLineView is null.");
            return null;
        }

        return _dragLineView;
    }

    /// <summary>
    /// DragLineViewを削除
    /// </summary>
    public void DestroyDragLineView()
    {
        if (_dragLineView == null)
        {
            Debug.LogError("GameViewController DestroyDragLineView _dragLineView is null.");
            return;
        }

        // Clearing the field after destroying lets AddDragLineView create a new one.
        UnityEngine.Object.Destroy(_dragLineView.gameObject);
        _dragLineView = null;
    }

    /// <summary>
    /// デフォルトの深度を返す
    /// </summary>
    /// <returns>DragLine深度</returns>
    public int GetDefaultDragLinePanelDepth()
    {
        // Awake value for the drag-line panel depth.
        return defaultDragLinePanelDepth;
    }

    /// <summary>
    /// 現在の深度を返す
    /// </summary>
    /// <returns>DragLine現在の深度</returns>
    public int GetCurrentDragLinePanelDepth()
    {
        return dragLineUIPanel.depth;
    }

    /// <summary>
    /// 深度を設定する
    /// </summary>
    /// <param name="depth">DragLine深度</param>
    public void SetCurrentDragLinePanelDepth(int depth)
    {
        // ResetCurrentDragLinePanelDepth restores the Awake value.
        dragLineUIPanel.depth = depth;
    }

    /// <summary>
    /// DragLineの深度をリセットする
    /// </summary>
    public void ResetCurrentDragLinePanelDepth()
    {
        dragLineUIPanel.depth = defaultDragLinePanelDepth;
    }
    #endregion

    #region EffectParentView
    /// <summary>
    /// EffectParentViewを追加
    /// </summary>
    public void AddEffectParentView()
    {
        if (_effectParentView != null)
        {
            Debug.LogError("GameViewController AddEffectParentView _effectParentView is exist.");
            return;
        }

        // The effect root is added under the effect panel at its local origin.
        effectPref = FileUtility.LoadResource(EFFECT_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(effectUIPanel.gameObject, effectPref);
        obj.transform.localPosition = Vector3.zero;
        _effectParentView = obj.GetComponent<EffectParentView>();

        // The shared UbhObjectPool instance is moved under the effect panel with unit scale, so
        // pooled objects draw within this panel's scale; DestroyEffectParentView later finds it
        // there.
        UbhSingletonMonoBehavior<UbhObjectPool>.instance.transform.parent = effectUIPanel.transform;
        UbhSingletonMonoBehavior<UbhObjectPool>.instance.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// EffectParentViewを返す
    /// </summary>
    /// <returns>EffectParentView</returns>
    public EffectParentView GetEffectParentView()
    {
        if (_effectParentView == null)
        {
            Debug.LogError("GameViewController GetEffectParentView _effectParentView is null.");
            return null;
        }

        return _effectParentView;
    }

    /// <summary>
    /// EffectParentViewを削除
    /// </summary>
    public void DestroyEffectParentView()
    {
        if (_effectParentView == null)
        {
            Debug.LogError("GameViewController DestroyEffectParentView _effectParentView is null.");
            return;
        }

        // Effects are removed before the root is destroyed.
        _effectParentView.RemoveAllEffect();
        UnityEngine.Object.Destroy(_effectParentView.gameObject);
        _effectParentView = null;

        // 捨ててもよくないか？
        UbhObjectPool ubhObjectPool = effectUIPanel.GetComponentInChildren<UbhObjectPool>();
        // Looks for the pool among the effect panel's children, where AddEffectParentView put it,
        // and destroys its GameObject when one is found.
        if (ubhObjectPool != null)
        {
            UnityEngine.Object.Destroy(ubhObjectPool.gameObject);
        }
    }

    /// <summary>
    /// EffectのUIPanelを返す
    /// </summary>
    /// <returns>EffectのUIPanel</returns>
    public UIPanel GetEffectPanel()
    {
        // Also used by SetFieldEffect as the parent for field effects.
        return effectUIPanel;
    }
    #endregion

    #region GameUIView
    /// <summary>
    /// GameUIViewを追加
    /// </summary>
    public void AddGameUIView()
    {
        if (_gameUIView != null)
        {
            Debug.LogError("GameViewController AddGameUI _gameUIView is exist.");
            return;
        }

        // The game UI prefab goes under the main UI panel at its local origin.
        gameUIPref = FileUtility.LoadResource(GAME_UI_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(uIUIPanel.gameObject, gameUIPref);
        obj.transform.localPosition = Vector3.zero;
        _gameUIView = obj.GetComponent<GameUIView>();
    }

    /// <summary>
    /// GameUIViewを返す
    /// </summary>
    /// <returns>GameUIView</returns>
    public GameUIView GetGameUIView()
    {
        if (_gameUIView == null)
        {
            Debug.LogError("GameViewController GetGameUIView _gameUIView is null.");
            return null;
        }

        return _gameUIView;
    }

    /// <summary>
    /// GameUIViewを削除
    /// </summary>
    public void DestroyGameUIView()
    {
        if (_gameUIView == null)
        {
            Debug.LogError("GameViewController DestroyGameUIView _gameUIView is null.");
            return;
        }

        // Each UI part is removed explicitly before the root object is destroyed.
        _gameUIView.RemoveUITop();
        _gameUIView.RemoveUIBottom();
        _gameUIView.RemovePlayerHPBar();
        _gameUIView.RemoveAllMonsterHPBar();
        _gameUIView.RemovePlayerTempItem();
        _gameUIView.RemovePlayerTempStar();
        _gameUIView.RemoveStartDoorText();
        _gameUIView.RemoveGoalDoorText();
        _gameUIView.RevomeAllMonsterTimeCount();
        _gameUIView.RemoveSpecialDoorText();
        _gameUIView.RemoveEscapeDoorText();
        _gameUIView.RemoveAllSkipDoorText();
        _gameUIView.RemoveFloorPerfectClear();
        _gameUIView.RemoveOverlay();

        // Destroys the root and clears the field so AddGameUIView can create it again.
        UnityEngine.Object.Destroy(_gameUIView.gameObject);
        _gameUIView = null;
    }

    /// <summary>
    /// デフォルトの深度を返す
    /// </summary>
    /// <returns>UIPanelのデフォルト深度</returns>
    public int GetDefaultUIPanelDepth()
    {
        // Awake value for the main UI panel depth.
        return defaultUIPanelDepth;
    }

    /// <summary>
    /// UIPanelのUIPanelを返す
    /// </summary>
    /// <returns>UIPanel</returns>
    public UIPanel GetUIPanel()
    {
        return uIUIPanel;
    }

    /// <summary>
    /// 現在の深度を返す
    /// </summary>
    /// <returns>UIPanelの現在の深度</returns>
    public int GetCurrentUIPanelDepth()
    {
        // Live depth of the main UI panel; ShowSmallMessageWindow also uses this panel's scale.
        return uIUIPanel.depth;
    }

    /// <summary>
    /// 深度を設定する
    /// </summary>
    /// <param name="depth">UIPanelの深度</param>
    public void SetCurrentUIPanelDepth(int depth)
    {
        uIUIPanel.depth = depth;
    }

    /// <summary>
    /// UIPanelの深度をリセットする
    /// </summary>
    public void ResetCurrentUIPanelDepth()
    {
        // Restores the depth recorded in Awake.
        uIUIPanel.depth = defaultUIPanelDepth;
    }

    /// <summary>
    /// インベントリのUIPanelを返す
    /// </summary>
    /// <returns>UIPanel</returns>
    public UIPanel GetUIInventryPanel()
    {
        return uiInventryPanel;
    }

    /// <summary>
    /// アイテム詳細のUIPanelを返す
    /// </summary>
    /// <returns>UIPanel</returns>
    public UIPanel GetUIItemDetailPanel()
    {
        return uiItemDetailPanel;
    }
    #endregion

    #region GameApiUtil.cs用
    /// <summary>
    /// 法的ページビュー追加
    /// </summary>
    public void AddShopLegalView()
    {
        // Only creates the view when none exists; otherwise the call does nothing. The item detail
        // panel gets unit scale and a starting render queue of 4060 before the view is added under
        // it.
        if (_shopLegalView == null)
        {
            uiItemDetailPanel.transform.localScale = Vector3.one;
            uiItemDetailPanel.startingRenderQueue = 4060;
            var shopLegalPref = FileUtility.LoadResource(shopLegalPrefName) as GameObject;
            _shopLegalView = NGUITools.AddChild(uiItemDetailPanel.gameObject, shopLegalPref);
            // The web view is given the UI camera as its target camera.
            _shopLegalView.GetComponent<WebViewController>().TargetCamera = gameUICameraObject.GetComponent<Camera>();
        }
    }

    /// <summary>
    /// 法的ページビュー削除
    /// </summary>
    public void DestroyShopLegalView()
    {
        if (_shopLegalView != null)
        {
            // Destroys the view's root object and clears the field so AddShopLegalView can run
            // again.
            UnityEngine.Object.Destroy(_shopLegalView);
            _shopLegalView = null;
        }
    }
    #endregion

    #region Dialog
    /// <summary>
    /// Dialogウインドウの表示
    /// </summary>
    /// <param name="texts">テキスト</param>
    /// <param name="position">表示位置</param>
    /// <param name="callback">コールバック</param>
    public void ShowDialogWindow(string[] texts,string position, System.Action callback,bool isAnimate = true,int additionalPos = 0,bool enabledDeviceBackKey = false)
    {
        if (texts == null || texts.Length == 0)
        {
            Debug.LogError("GameUIView ShowDialogWindow texts is null.");
        }
        // The index is captured by the callback closure. With three texts, the first is shown now,
        // the first callback shows the second text, the second shows the third, and the third
        // hides the window and invokes callback.
        int now = 0;
        // The default vertical offset of -20 applies unless additionalPos is non-zero, so an
        // offset of exactly 0 cannot be requested through this parameter.
        int addtionalPosY = ADDITIONAL_DIALOG_POSITION_Y;
        if(additionalPos != 0)
        {
            addtionalPosY = additionalPos;
        }
        // The dialog is placed on the dialog panel; the trailing arguments pass true, isAnimate
        // and enabledDeviceBackKey to DialogController.
        DialogController.GetInstance().ShowCommonWindow(uiDialogPanel.gameObject, texts[now], position, addtionalPosY,() =>{
                now++;
                if (now >= texts.Length)
                {
                    DialogController.GetInstance().HideCommonWindow();
                    if (callback !=  null)
                    {
                        callback();
                    }
                }
                else
                {
                    DialogController.GetInstance().ShowNextCommonWindowMessage(texts[now]);
                }
            },true,isAnimate,enabledDeviceBackKey
        );

        // Shows the arrow on the message window right after opening, when a window view exists.
        MessageWindowView window = DialogController.GetInstance().dialogUI.GetMessageWindowView();
        if (window != null)
        {
            window.ShowArrow();
        }
    }

    //!< 待機時間指定版
    public void ShowDialogWindow(string[] texts, string position,float delay, System.Action callback)
    {
        // When texts is null or empty and a callback is given, the callback runs at once and the
        // method returns without opening a window.
        if (texts == null || texts.Length == 0)
        {
            Debug.LogError("GameUIView ShowDialogWindow texts is null. delay:" + delay);
            if (callback != null)
            {
                callback();
                return;
            }
        }

        // The whole array and the delay are handed to DialogController; the window is hidden
        // before the caller's callback runs.
        DialogController.GetInstance().ShowCommonWindow(uiDialogPanel.gameObject, texts, position, ADDITIONAL_DIALOG_POSITION_Y,true,delay,() => {
            DialogController.GetInstance().HideCommonWindow();
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// 小さめのメッセージウィンドウを表示する
    /// </summary>
    /// <param name="text">テキスト</param>
    /// <param name="position">表示位置</param>
    /// <param name="callback">終了時のコールバック</param>
    public void ShowSmallMessageWindow(string key, string text, Vector2 position, System.Action callback, float time = 0, bool hideCollider = false)
    {
        // Converts the position from the main UI panel's scale into the dialog panel's. With a UI
        // scale of 2 and a dialog scale of 1, a position of (10, 20) becomes (20, 40).
        position *= GetUIPanel().transform.localScale.x / uiDialogPanel.transform.localScale.x;
        DialogController.GetInstance().ShowSmallMessageWindow(uiDialogPanel.gameObject, key, text, position, callback, time, hideCollider);
    }

    /// <summary>
    /// UiDialogPanelを返す
    /// </summary>
    /// <returns>UiDialogPanel</returns>
    public GameObject GetUiDialogPanel()
    {
        // GameObject of the dialog panel that hosts the dialogs, small message windows and the
        // loading object.
        return uiDialogPanel.gameObject;
    }

    /// <summary>
    /// UiPopupPanelを返す
    /// </summary>
    /// <returns>UiPopupPanel</returns>
    public GameObject GetUiPopupPanel()
    {
        return uiPopupPanel.gameObject;
    }
    #endregion

    #region Object
    /// <summary>
    /// LoadingObjectを表示する
    /// </summary>
    public void ShowLoadingObject()
    {
        // Any existing loading object is destroyed first, so at most one is tracked.
        HideLoadingObject();

        var loadingPref = FileUtility.LoadResource(LOADING_PREF_NAME) as GameObject;
        // Added under the dialog panel.
        _loadingObject = NGUITools.AddChild(uiDialogPanel.gameObject, loadingPref);
    }

    /// <summary>
    /// LoadingObjectを非表示にする
    /// </summary>
    public void HideLoadingObject()
    {
        if(_loadingObject != null)
        {
            GameObject.Destroy(_loadingObject);
            _loadingObject = null;
        }
    }

    /// <summary>
    /// ContinueViewを追加する
    /// </summary>
    public void AddContinueView()
    {
        // The continue prefab is added under the main UI panel with its rice ball and select
        // window hidden, and its overlay moved to the player's local position, so the player view
        // must exist.
        var continuePref = FileUtility.LoadResource(CONTINUE_PREF_NAME) as GameObject;
        _continueObject = NGUITools.AddChild(uIUIPanel.gameObject, continuePref);
        ContinueView view = _continueObject.GetComponent<ContinueView>();
        view.riceBallObj.SetActive(false);
        view.selectWindow.SetActive(false);
        view.overlay.transform.localPosition = _playerView.transform.localPosition;
    }

    /// <summary>
    /// ContinueViewを返す
    /// </summary>
    /// <returns>ContinueView</returns>
    public ContinueView GetContinueView()
    {
        // Returns null when no continue view has been added.
        if (_continueObject != null)
        {
            return _continueObject.GetComponent<ContinueView>();
        }
        return null;
    }

    /// <summary>
    /// ContinueViewを削除
    /// </summary>
    public void DestroyContinueView()
    {
        if (_continueObject != null)
        {
            // Destroys the object and clears the field.
            GameObject.Destroy(_continueObject);
            _continueObject = null;
        }
    }

    /// <summary>
    /// RangeDisplayViewを追加
    /// </summary>
    public void AddRangeDisplayView()
    {
        if (_rangeDisplayView != null)
        {
            Debug.LogError("GameViewController AddRangeDisplayView _rangeDisplayView is exist.");
            return;
        }

        // The range display prefab goes under its panel at the local origin.
        var rangeDisplayPref = FileUtility.LoadResource(RANGE_DISPLAY_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(rangeDisplayPanel.gameObject, rangeDisplayPref);
        obj.transform.localPosition = Vector3.zero;
        _rangeDisplayView = obj.GetComponent<RangeDisplayView>();
    }

    /// <summary>
    /// RangeDisplayViewを返す
    /// </summary>
    /// <returns>RangeDisplayView</returns>
    public RangeDisplayView GetRangeDisplayView()
    {
        if (_rangeDisplayView == null)
        {
            Debug.LogError("GetRangeDisplayView GetRangeDisplayView _rangeDisplayView is null.");
            return null;
        }

        return _rangeDisplayView;
    }

    /// <summary>
    /// RangeDisplayViewを削除
    /// </summary>
    public void RemoveRangeDisplayView()
    {
        if (_rangeDisplayView == null)
        {
            Debug.LogError("GetRangeDisplayView RemoveRangeDisplayView _rangeDisplayView is null.");
            return;
        }

        // The range display is cleared before its root is destroyed.
        _rangeDisplayView.RemoveRangeDisplay();
        UnityEngine.Object.Destroy(_rangeDisplayView.gameObject);
        _rangeDisplayView = null;
    }

    /// <summary>
    /// DarknessFloorViewを追加
    /// </summary>
    public void AddDarknessFloorView()
    {
        if (_darknessFloorView != null)
        {
            Debug.LogError("GameViewController AddDarknessFloorView _darknessFloorView is exist.");
            return;
        }

        // The floor view is added under the darkness panel at the local origin.
        darknessPref = FileUtility.LoadResource(DARKNESS_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(darknessPanel.gameObject, darknessPref);
        obj.transform.localPosition = Vector3.zero;

        darknessTextureRootPref = FileUtility.LoadResource(DARKNESS_TEXTURE_ROOT_PREF_NAME) as GameObject;
        // The texture root is instantiated without a parent, and the first UIPanel found in it
        // becomes the floor view's guide panel.
        _darknessTextureRootObject = Object.Instantiate(darknessTextureRootPref);
        UIPanel darknessWallPanel = _darknessTextureRootObject.GetComponentInChildren<UIPanel>();

        _darknessFloorView = obj.GetComponent<DarknessFloorView>();
        _darknessFloorView.SetDarknessGuidePanel(darknessWallPanel);
    }

    /// <summary>
    /// DarknessFloorViewを返す
    /// </summary>
    /// <returns>DarknessFloorView</returns>
    public DarknessFloorView GetDarknessFloorView()
    {
        if (_darknessFloorView == null)
        {
            Debug.LogError("GameViewController GetDarknessFloorView _darknessFloorView is null.");
            return null;
        }

        return _darknessFloorView;
    }

    /// <summary>
    /// DarknessFloorViewを削除
    /// </summary>
    public void DestroyDarknessFloorView()
    {
        if (_darknessFloorView == null)
        {
            Debug.LogError("GameViewController DestroyDarknessFloorView _darknessFloorView is null.");
            return;
        }

        // Guide walls are removed before the floor view is destroyed; the separately instantiated
        // texture root is destroyed afterwards and only logs if it is missing.
        _darknessFloorView.RemoveGuideWall();
        UnityEngine.Object.Destroy(_darknessFloorView.gameObject);
        _darknessFloorView = null;

        if (_darknessTextureRootObject == null)
        {
            Debug.LogError("GameViewController DestroyDarknessFloorView _darknessTextureRootObject is null.");
            return;
        }

        UnityEngine.Object.Destroy(_darknessTextureRootObject);
        _darknessTextureRootObject = null;
    }

    /// <summary>
    /// GameMainの上に載っている黒塗りパネルを追加
    /// </summary>
    public void AddGameMainBlackOutPanel(float time)
    {
        // Only one black-out panel at a time; a second call logs and returns.
        if (_gameMainBlackOutPanelObject != null)
        {
            Debug.LogError("GameViewController AddGameMainBlackOutPanel _gameMainBlackOutPanelObject are already exist.");
            return;
        }

        var gameMainBlackOutPanelPref = FileUtility.LoadResource(GAME_MAIN_BLACK_OUT_PREF_NAME) as GameObject;
        // Parented to the main camera object, not to a UI panel.
        _gameMainBlackOutPanelObject = NGUITools.AddChild(gameMainCameraObject, gameMainBlackOutPanelPref);

        // With a positive time the texture starts fully transparent and fades in; with zero or a
        // negative time it keeps the prefab's own alpha.
        if (time > 0)
        {
            UITexture texture = _gameMainBlackOutPanelObject.GetComponentInChildren<UITexture>();
            texture.alpha = 0;
            StartCoroutine(PlayGameMainBlackOutPanelAnimation(time));
        }
    }

    /// <summary>
    /// GameMainの上に載っている黒塗りパネルが現れるアニメーション
    /// </summary>
    /// <param name="time">表示エフェクトにかける時間</param>
    private IEnumerator PlayGameMainBlackOutPanelAnimation(float time)
    {
        // Alpha follows elapsed time over total time, capped at 1. With time 0.5, after about 0.25
        // seconds alpha is 0.5, and the loop exits once the elapsed time passes 0.5, leaving alpha
        // at 1.
        float currentTime = 0f;
        while(currentTime <= time)
        {
            currentTime += Time.deltaTime;
            // Waits about one frame between updates; the elapsed time is advanced before the wait.
            yield return new WaitForSeconds(Time.deltaTime);
            float rate = Mathf.Min(currentTime / time, 1f);
            float alpha = Mathf.Lerp(0f, 1f, rate);

            // The texture is looked up again on each step, so the panel object must still exist
            // while the fade runs.
            UITexture texture = _gameMainBlackOutPanelObject.GetComponentInChildren<UITexture>();
            texture.alpha = alpha;
        }
    }

    /// <summary>
    /// GameMainの上に載っている黒塗りパネルを削除
    /// </summary>
    public void DestroyGameMainBlackOutPanel()
    {
        if (_gameMainBlackOutPanelObject != null)
        {
            // Destroys the panel object; DestroyAll clears the reference afterwards.
            Destroy(_gameMainBlackOutPanelObject);
        }
    }

    /// <summary>
    /// チャレンジミッション失敗時の演出
    /// </summary>
    public void ShowChallengeMissionFailedView(System.Action completeCallback, ChallengeMissionMasterData master
        , System.Action startTextAnimCallback, System.Action startFinishAnimCallback)
    {
        // 失敗演出用の親Object表示
        var pref = FileUtility.LoadResource("Prefabs/Game/PopUp_MissionFailed") as GameObject;
        // The popup is added under the UI camera object and scaled by 5 on x and y, then given the
        // mission's sprite and title.
        var obj = NGUITools.AddChild(gameUICameraObject, pref);
        obj.transform.localScale = new Vector3(5, 5, 1);
        ChallengeMissionResultView view = obj.GetComponent<ChallengeMissionResultView>();
        view.SetSprite(master.spriteName);
        view.SetDescription(master.title);

        // ミッション失敗ビュー 開始アニメーション
        // 1~1.5秒間くらいで終わるアニメーション想定
        float delayTime = 1.5f;
        // Both delayed actions are scheduled at call time, so startTextAnimCallback fires about
        // 1.5 seconds after the call and the final stage about 5 seconds after it, not 6.5.
        view.PlayShowTextAnimation(delayTime, null, "result_trophy_popup");

        // 開始演出終了後の処理
        QUABERENActionDelay.Action(delayTime).Play(new System.Action(() =>
        {
            // テキスト演出後のコールバック呼び出し
            if (startTextAnimCallback != null)
            {
                startTextAnimCallback();
            }
        }));

        // 最終演出
        delayTime = 5.0f;
        // Final stage: the completion hook is registered on the popup's iTweenEventCallback before
        // the finish animation starts, then startFinishAnimCallback runs right after the animation
        // is started.
        QUABERENActionDelay.Action(delayTime).Play(new System.Action(delegate () {
            // 配置しているObjectにコールバック相当の処理を設定
            iTweenEventCallback eventCallback = obj.GetComponent<iTweenEventCallback>();
            eventCallback.SetOnCompleteTarget(() =>
            {
                // 完了コールバック呼び出し
                if (completeCallback != null)
                {
                    // completeCallback runs only when the popup's iTweenEventCallback invokes its
                    // completion target.
                    completeCallback();
                }
            });

            // 最終演出再生
            view.PlayFinishAnimation();

            // 最終演出開始コールバック呼び出し
            if (startFinishAnimCallback != null)
            {
                startFinishAnimCallback();
            }
        }));
    }

    /// <summary>
    /// ゲームの背景に表示するオブジェクトを追加
    /// </summary>
    public void AddGameBGRoot()
    {
        if (_renderBottomBGView != null)
        {
            Debug.LogError("GameViewController AddGameBGRoot _renderBottomBGView is exist.");
            return;
        }

        // The background root is instantiated without a parent, while the dungeon background
        // texture goes under the bottom panel; SetRenderBottomBGParameter depends on that texture
        // existing.
        gameBGPref = FileUtility.LoadResource(GAME_BG_PREF_NAME) as GameObject;
        GameObject gameBGObject = Object.Instantiate(gameBGPref);
        _renderBottomBGView = gameBGObject.GetComponent<RenderBottomBGView>();

        bgTexturePref = FileUtility.LoadResource(DUNGEON_BG_PREF_NAME) as GameObject;
        var obj = NGUITools.AddChild(bottomUIPanel.gameObject, bgTexturePref);
        _dungeonBGTexture = obj.GetComponent<UITexture>();
    }

    /// <summary>
    /// ゲームの背景に表示するオブジェクトを返す
    /// </summary>
    /// <returns>ゲームの背景に表示するオブジェクト</returns>
    public RenderBottomBGView GetGameBGRoot()
    {
        // May be null; unlike the other getters it does not log.
        return _renderBottomBGView;
    }

    /// <summary>
    /// ゲームの背景に表示するオブジェクトを更新する
    /// </summary>
    /// <param name="bgName">背景オブジェクトのファイル名</param>
    public void UpdateRenderBottomBGObject(string bgName, Vector2 stratPosition, Vector2 exitPosition, bool isClippingStartDoor = true, bool isClippingGoalDoor = true)
    {
        if (_renderBottomBGView == null)
        {
            Debug.LogError("GameViewController UpdateRenderBottomBGObject _renderBottomBGView is null.");
            return;
        }

        // After the background is replaced, the start and goal windows are set from the caller,
        // and the special and escape windows are always cleared to size 0 at the origin.
        _renderBottomBGView.UpdateRenderBottomBGObject(bgName);
        SetRenderBottomBGParameter("Start", stratPosition, isClippingStartDoor);
        SetRenderBottomBGParameter("Goal", exitPosition, isClippingGoalDoor);
        SetRenderBottomBGParameter("Special", Vector2.zero, false);
        SetRenderBottomBGParameter("Escape", Vector2.zero, false);
    }

    /// <summary>
    /// 背景に表示するオブジェクトに値をセット
    /// </summary>
    public void SetRenderBottomBGParameter(string key, Vector2 position, bool isClipping)
    {
        // 背景UIの座標で使うタイルサイズを割り出す
        int textureSize = _dungeonBGTexture.width;
        // Positions arrive in background-panel units and are rescaled to bottom-panel units, then
        // shifted by half the texture and divided by its width into 0 to 1 texture space. With a
        // 1024-wide texture, a ratio of 1 and a tile of 128, position (0, 0) becomes (0.5, 0.5)
        // and the tile 0.125.
        float localScaleRate_Bg_Bottom = bgUIPanel.transform.localScale.x / bottomUIPanel.transform.localScale.x;
        position *= localScaleRate_Bg_Bottom;
        float tileSize = MapView.GetTileSize().x * localScaleRate_Bg_Bottom;

        // 座標をテクスチャの大きさを使って計算する
        position += new Vector2((float)textureSize / 2, (float)textureSize / 2);
        tileSize /= (float)textureSize;
        position /= (float)textureSize;

        // BGのテクスチャのマテリアルを取得する
        Material bgMaterial = null;
        // The draw call's dynamic material is used when there is one; otherwise a copy of the
        // texture's material is created and assigned to the texture so the values below have a
        // material to go to.
        if (_dungeonBGTexture.drawCall != null && _dungeonBGTexture.drawCall.dynamicMaterial != null)
        {
            bgMaterial = _dungeonBGTexture.drawCall.dynamicMaterial;
        }
        else
        {
            bgMaterial = new Material(_dungeonBGTexture.material);
            _dungeonBGTexture.material = bgMaterial;
        }

        // 背景に値をセットする
        if (bgMaterial != null)
        {
            // 窓サイズをセット
            string key_str = string.Format("_{0}DoorSize", key);
            // A door size of 0 turns the window off; with clipping on, the window is 95% of a
            // tile, so 0.125 gives 0.11875.
            bgMaterial.SetFloat(key_str, isClipping == false ? 0 : tileSize * 0.95f);

            // 窓座標をセット
            key_str = string.Format("_{0}Position", key);
            // Property names are built from the key, so "Start" writes _StartDoorSize and
            // _StartPosition; only the x and y components carry data.
            bgMaterial.SetVector(key_str, new Vector4(position.x, position.y, 0, 0));
        }
    }

    /// <summary>
    /// Turns all four door windows off by writing size 0 at the origin.
    /// </summary>
    public void ResetRenderBottomBGParameter()
    {
        SetRenderBottomBGParameter("Start", Vector2.zero, false);
        SetRenderBottomBGParameter("Goal", Vector2.zero, false);
        SetRenderBottomBGParameter("Special", Vector2.zero, false);
        SetRenderBottomBGParameter("Escape", Vector2.zero, false);
    }

    /// <summary>
    /// 背景に表示するオブジェクトを指定した座標に移動する
    /// </summary>
    /// <param name="posY">背景を移動する座標</param>
    /// <param name="time">背景を移動する時間</param>
    /// <param name="easeType">背景を移動する時のタイプ</param>
    public void MoveToBottomBGObject(float posY, float time = 0, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        if (_renderBottomBGView == null)
        {
            Debug.LogError("GameViewController MoveToBottomBGObject _renderBottomBGView is null.");
            return;
        }

        // Moves the background root to the y position, with optional duration and easing handled
        // by RenderBottomBGView.
        _renderBottomBGView.MoveToBg(posY, time, easeType);
    }

    /// <summary>
    /// ゲームの背景に表示するオブジェクトを削除
    /// </summary>
    public void DestroyGameBGRoot()
    {
        if (_renderBottomBGView == null)
        {
            Debug.LogError("GameViewController RemoveGameBGRoot _renderBottomBGView is null.");
            return;
        }
        // The background root is destroyed first; if the dungeon texture is already missing, the
        // method logs and stops after that.
        Destroy(_renderBottomBGView.gameObject);
        _renderBottomBGView = null;

        if (_dungeonBGTexture == null)
        {
            Debug.LogError("GameViewController RemoveGameBGRoot _dungeonBGTexture is null.");
            return;
        }
        Destroy(_dungeonBGTexture.gameObject);
        _dungeonBGTexture = null;
    }

    /// <summary>
    /// 背景エフェクトを再生する
    /// </summary>
    /// <param name="prefabName">エフェクトのプレハブ名</param>
    /// <param name="animName">アニメーション名</param>
    /// <param name="addRenderQueue">追加するRenderQueue</param>
    public void PlayGameBGEffect(string prefabName, string animName, int addRenderQueue = 0)
    {
        // 背景エフェクトを作成する
        GameSkillFunctions.GetInstance().PlayReuseEffect(
            GAME_BG_EFFECT_KEY, prefabName, animName, addRenderQueue, 0, 0, "Top", null
        );

        // エフェクトの親を設定する
        EffectView effectTopView = GameViewController.GetInstance().GetEffectParentView().GetEffectView(GAME_BG_EFFECT_KEY);
        // The effect's parent transform is moved under the map view and zeroed, so the background
        // effect follows the map; the effect parent view and the map view must both exist.
        effectTopView.transform.parent.parent = GameViewController.GetInstance().GetMapView().transform;
        effectTopView.transform.parent.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 背景エフェクトを削除する
    /// </summary>
    public void RemoveGameBGEffect()
    {
        // Removes the effect created under the shared key, passing false as the second argument.
        GameSkillFunctions.GetInstance().RemoveReuseEffect(GAME_BG_EFFECT_KEY, false);
    }

    /// <summary>
    /// 演出エフェクトの追加
    /// </summary>
    /// <param name="path">エフェクトのプレハブのファイル名</param>
    /// <param name="key">登録するキー</param>
    public void SetFieldEffect(string path, string key)
    {
        // A key can hold only one effect; duplicates and prefabs that fail to load are logged and
        // skipped without changing the dictionary.
        if (_fieldEffectDictionary.ContainsKey(key))
        {
            Debug.LogError("already exist field effect. : key=" + key);
            return;
        }

        GameObject pref = FileUtility.LoadResource(path) as GameObject;

        if (pref == null)
        {
            Debug.LogError("SetFieldEffect pref is null. path:" + path);
            return;
        }

        // Field effects are instantiated under the effect panel and recorded under their key.
        GameObject result = NGUITools.AddChild(GetEffectPanel().gameObject, pref);

        _fieldEffectDictionary.Add(key, result);
    }

    /// <summary>
    /// 演出エフェクト削除
    /// </summary>
    /// <param name="key"></param>
    public void RemoveFieldEffect(string key)
    {
        if (!_fieldEffectDictionary.ContainsKey(key))
        {
            Debug.LogError("not foundfield effect. : key=" + key);
            return;
        }

        // The entry is removed from the dictionary before the object is destroyed.
        var result = _fieldEffectDictionary[key];

        _fieldEffectDictionary.Remove(key);

        Destroy(result);
    }

    /// <summary>
    /// 演出エフェクトすべて削除
    /// </summary>
    public void RemoveAllFieldEffect()
    {
        // Every tracked effect is destroyed and the dictionary emptied.
        foreach (System.Collections.Generic.KeyValuePair<string, GameObject> pair in _fieldEffectDictionary)
        {
            Destroy(pair.Value);
        }
        _fieldEffectDictionary.Clear();
        
        // Also clears the player's stored field-effect entries, setting the value for each key
        // from index 0 through 9 to null, so a player must exist when this runs.
        GameBaseStatus status = GameState.GetInstance().GetPlayer().status;
        for (int i = 0; i < 10; ++i)
        {
            string key = GameSkillFunctions.GetInstance().GetFieldEffectKey(i);
            status.AddUniqueDataDictionaryStringValue(key, null);
        }
    }
    #endregion

     /// <summary>
     /// フロアに存在しているオブジェクトを削除
     /// </summary>
    public void DestroyFloorObject()
    {
        //ダンジョンを離れる時に削除・初期化が必要になるオブジェクト

        //自分からアクセスするため、ごみが残る可能性あり
        _mapView.RemoveObjects();

        // Uses the map, effect, UI and player views directly with no null checks, so all of them
        // must exist when a floor is left.
        _effectParentView.RemoveAllEffect();

        _gameUIView.RemoveAllMonsterHPBar();
        _gameUIView.RevomeAllMonsterTimeCount();

        //人参バフのゾンビ化は友達のビューに対してやる必要があるが、
        //友達一覧は毎回フェッチするので、セーブ前に行う？
        _playerView.RemoveAllPhaseChangeAnimation(false);

        // Door views on the map are removed together with their matching UI labels.
        _mapView.RemoveAllSpecialDoorView();
        _gameUIView.RemoveSpecialDoorText();
        _mapView.RemoveEscapeDoorView();
        _gameUIView.RemoveEscapeDoorText();
        _mapView.RemoveAllSkipDoorView();
        _gameUIView.RemoveAllSkipDoorText();
        _mapView.RemoveGuerrillaDoorView();
        _mapView.RemoveElevatorDoorView();

        // Field effects and the background effect are cleared last, after the views they may be
        // attached to have been emptied.
        RemoveAllFieldEffect();
        RemoveGameBGEffect();
    }

    /// <summary>
    /// ゲームシーンに存在しているオブジェクトをすべて削除
    /// </summary>
    public void DestroyAll()
    {
        //ゲームシーンから離れる時に削除・初期化が必要になるオブジェクト
        DestroyMapView();
        // Each Destroy method logs and returns on its own when its view is missing, so one absent
        // view does not keep the rest from being destroyed.
        DestroyPlayerView();
        DestroyDragLineView();
        DestroyEffectParentView();
        DestroyGameUIView();
        RemoveRangeDisplayView();
        DestroyDarknessFloorView();
        DestroyGameBGRoot();
        DestroyGameMainBlackOutPanel();
        RemoveAllFieldEffect();

        DestroyShopLegalView();

        // The references are cleared again here so that they are null whatever path the individual
        // Destroy methods took.
        _mapView = null;
        _playerView = null;
        _penaltyViewArray = null;
        _dragLineView = null;
        _effectParentView = null;
        _gameUIView = null;
        _rangeDisplayView = null;
        _darknessFloorView = null;
        _darknessTextureRootObject = null;
        _renderBottomBGView = null;
        _dungeonBGTexture = null;
        _gameMainBlackOutPanelObject = null;
        _loadingObject = null;
        _continueObject = null;

        // Releases the cached prefab references loaded by the Add methods.
        mapPref = null;
        playerPref = null;
        penaltyPref = null;
        dragLineUIPref = null;
        effectPref = null;
        gameUIPref = null;
        darknessPref = null;
        darknessTextureRootPref = null;
        gameBGPref = null;
        bgTexturePref = null;
    }

    void OnDestroy()
    {
        // Clears the static reference so GetInstance does not return a destroyed controller.
        instance = null;
    }
}
