/*
 * Loads a SpriteStudio door prefab under ssDoorOffset in Awake and plays its animations by name.
 * Each name is built from an eAnim value plus a suffix chosen by the door type, the frozen flag
 * and an optional play-count override. SetDoorType and the frozen flag must be set before
 * PlayAnimation, since both are read only at play time; the parts root's end-of-play event is
 * forwarded to the caller's action. Touches arrive through the UIButtonMessage target or through
 * OnClick's quick-tap check. The class also resizes the box collider from its Awake size, orders
 * the sprite's render queue by screen row, keeps the attached DoorTextView's visibility in step
 * with the door, and releases the loaded asset's reference count on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Library_SpriteStudio;

public class DoorView : MonoBehaviour
{
    /// <summary>
    /// Member names become animation names through ToString, so renaming one changes which
    /// SpriteStudio animation PlayAnimation looks up; names starting with Owl_ are played with no
    /// door-type suffix.
    /// </summary>
    public enum eAnim
    {
        Close,
        Closing,
        Open,
        Opening,
        Owl_BgFadeOut,
        ChangeToGoal,
        ChangeToExit,
        Talk,
    }

    /// <summary>
    /// Selects the animation-name suffix and play count in PlayAnimation; Normal adds no suffix.
    /// </summary>
    public enum eDoorType
    {
        Normal,
        Goal,
        WarpSpecial,
        Special,
        Custom,
        Guerrilla, // ゲリラドア
        Elevator,  // 防衛戦のドア
        SelectDoor, // リワード専用ドア
        PoisonWarp, // 毒ワープ専用ドア
        TypeAWarp,  // タイプAのワープ専用ドア
        TypeBWarp,  // タイプBのワープ専用ドア
        TypeCWarp,  // タイプCのワープ専用ドア
    }

    /// <summary>
    /// These are absolute render queues the door aims for; DrawManagerView takes offsets from
    /// SpriteStudio's transparent base, so that base is subtracted from them before use.
    /// </summary>
    public const int BASE_DOOR_RENDER_QUEUE = 3011;
    public const int BASE_ELEVATOR_DOOR_RENDER_QUEUE = 3060;
    /// <summary>
    /// Added once per tile row of depth in UpdateRenderQueue, so doors lower on screen draw later.
    /// </summary>
    public const int ADD_DOOR_RENDER_QUEUE = 30;

    /// <summary>
    /// Used both to load the door prefab and, in OnDestroy, to release its reference count; the
    /// same path and key must be used in both places.
    /// </summary>
    private const string SS_DOOR_PREF_NAME = "SpriteStudioFiles/Prefab/Objects00";

    [SerializeField]
    private GameObject ssDoorOffset;

    [SerializeField]
    private UIButtonMessage buttonMessage;

    [SerializeField]
    private eAnim           defaultAnim;

    [SerializeField]
    private iTweenEvent     tweenEvent;

    private Vector3         defaultTweenPosition;

    private Script_SpriteStudio_DrawManagerView ssView;
    private Script_SpriteStudio_PartsRoot       ssPartsRoot;
    private System.Action                       playEndCallback;
    private eDoorType                           _doorType;
    private DoorTextView                        doorTextView;    // カスタムパラメータ用ドアテキスト
    private eAnim                               currentAnim;
    /// <summary>
    /// SpriteStudio's transparent base queue, read in Awake; every offset handed to ssView is
    /// relative to it.
    /// </summary>
    private int                                 baseRanderQueue;
    /// <summary>
    /// Two-digit id set by SetDoorType for Custom doors and appended as the animation suffix, e.g.
    /// 7 becomes "07".
    /// </summary>
    private string                              customDoorID;
    private System.Action                       onClickCallback; // ドアクリック時に投げられるもの
    /// <summary>
    /// Recorded in Awake; both resize methods start from it, so repeated calls do not compound.
    /// </summary>
    private Vector3                             defaultColliderSize;
    private string                              _specialFloorID;  // 特別とびらのフロアID
    private int                                 _skipFloorCount;  // ドアのとび級
    private bool                                _isFrozenDoor;    // 凍りついたドア（特殊表示するもの）
    public bool isIgnoreDoorShowMessage = false;

    public eDoorType doorType { get { return _doorType; } }
    public string specialFloorID { get { return _specialFloorID; } set { _specialFloorID = value; } }
    public int skipFloorCount { get { return _skipFloorCount; } set { _skipFloorCount = value; } }
    public bool isFrozenDoor { get { return _isFrozenDoor; } set { _isFrozenDoor = value; } }

    void Awake()
    {
        // The draw manager, plus a MeshFilter and MeshRenderer when no MeshRenderer exists yet,
        // are added to ssDoorOffset before the door prefab is loaded as its child.
        ssView = ssDoorOffset.AddComponent<Script_SpriteStudio_DrawManagerView>();
        if (this.ssDoorOffset.GetComponent<MeshRenderer>() == null) 
        {
            this.ssDoorOffset.AddComponent<MeshFilter>();
            this.ssDoorOffset.AddComponent<MeshRenderer>();
        }

        this.baseRanderQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue[(int)Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT];
        this.ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
        // The offset is chosen so that base plus offset equals BASE_DOOR_RENDER_QUEUE.
        this.ssView.OffsetDrawQueue = BASE_DOOR_RENDER_QUEUE - this.baseRanderQueue;

        // ドアをロードする
        var ssObject = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(SS_DOOR_PREF_NAME, "DoorView_" + SS_DOOR_PREF_NAME);
        // The prefab is instantiated under ssDoorOffset, and its parts root is kept for all later
        // playback; PlayAnimation depends on it being set.
        var loadDoor = NGUITools.AddChild(this.ssDoorOffset, ssObject);
        loadDoor.transform.localPosition = Vector2.zero;

        if (this.tweenEvent != null) {
            this.defaultTweenPosition = this.tweenEvent.transform.localPosition;
        }

        ssPartsRoot = loadDoor.GetComponent<Script_SpriteStudio_PartsRoot>();

        // Type and frozen state are reset before the default animation plays, so the first
        // animation uses the plain Normal name.
        _doorType = eDoorType.Normal;
        currentAnim = eAnim.Close;
        this._skipFloorCount = 0;
        this._isFrozenDoor = false;
        PlayAnimation(defaultAnim, null);

        var collider = this.gameObject.GetComponent<BoxCollider>();
        if (collider != null) {
            defaultColliderSize = collider.size;
        }
    }

    public void SetDoorType(eDoorType type, int doorID = 0)
    {
        _doorType = type;
        if (_doorType == eDoorType.Custom) {
            // The id is formatted only for Custom; other types leave any earlier customDoorID in
            // place.
            customDoorID = doorID.ToString("D2");
        }
    }

    public DoorTextView GetTextView()
    {
        return doorTextView;
    }

    public void SetTextView(DoorTextView view)
    {
        this.doorTextView = view;

        // ドア本体が隠されている状態なら表示しない
        if (ssDoorOffset.activeSelf == false) {
            // A text view attached to a hidden door is hidden too, matching SetActiveDoorSprite; a
            // visible door leaves the view as it is.
            doorTextView.gameObject.SetActive(false);
        }
    }

    public void SetTouchCallback(GameObject target, string functionName)
    {
        // Routes NGUI's button message to the method named functionName on target; SetTouchTrigger
        // chooses which touch event fires it.
        buttonMessage.target = target;
        buttonMessage.functionName = functionName;
    }

    public void SetOnClickCallback(System.Action callback)
    {
        this.onClickCallback = callback;
    }

    public void SetTouchTrigger(UIButtonMessage.Trigger trigger)
    {
        buttonMessage.trigger = trigger;
    }

    public void PlayTouchAction()
    {
        if (this.tweenEvent != null) {
            // Rewinding to the position recorded in Awake makes each touch action replay from the
            // same start.
            this.tweenEvent.transform.localPosition = this.defaultTweenPosition;
            this.tweenEvent.Play();
        }
    }

    public eAnim GetCurrentAnim()
    {
        return currentAnim;
    }
    public void PlayAnimation( eAnim anim, System.Action callback, int _playCount = int.MinValue)
    {
        // Each call replaces the pending end callback, so starting a new animation before the
        // previous one ends drops the earlier callback.
        playEndCallback = callback;
        ssPartsRoot.FunctionPlayEnd = CallbackPlayEnd;
        string animName = anim.ToString();
        int playCount = 1;

        // Owl_ animations keep their bare name; every other name gets a suffix from the door type,
        // e.g. Open on a Goal door becomes "Open_01", and on a Custom door with id 5, "Open_05".
        if (!animName.Contains("Owl_"))
        {
            if (_doorType == eDoorType.Goal)
            {
                animName += "_01";
            }
            else if (_doorType == eDoorType.WarpSpecial)
            {
                animName += "_02";
            }
            else if (_doorType == eDoorType.Special) {
                // The special floor id is appended as given, with no padding.
                animName += "_" + _specialFloorID;
            }
            else if (_doorType == eDoorType.Custom)
            {
                animName += string.Format("_{0}", customDoorID );
            }
            else if (_doorType == eDoorType.Guerrilla) 
            {
				// 多重再生するゲリラドア
                animName += "_12";
                // Guerrilla and the warp types change the play count from 1 to 0 for every
                // animation; the other types keep 1.
                playCount = 0;
            }
            else if (_doorType == eDoorType.Elevator) 
            {
                // 防衛戦のドア
                animName += "_13";
                // Elevator doors recompute their render queue from their current screen position
                // on every play.
                UpdateRenderQueue(true);
            }
            else if (_doorType == eDoorType.SelectDoor) 
            {
                // State animations get "_17" (Opening becomes "Opening_17"), while ChangeToGoal,
                // ChangeToExit and Talk become "Open_17_" plus their name, with Talk at play count
                // 0.
                switch (anim) {
                    case eAnim.Close:
                    case eAnim.Closing:
                    case eAnim.Open:
                    case eAnim.Opening:
                        animName += "_17";
                        break;
                    case eAnim.ChangeToGoal:
                    case eAnim.ChangeToExit:
                        animName = "Open_17_" + animName;
                        break;
                    case eAnim.Talk:
                        playCount = 0;
                        animName = "Open_17_" + animName;
                        break;
                }
            }
            else if (_doorType == eDoorType.PoisonWarp) 
            {
                // 毒ワープ専用ドア
                animName += "_24";
                playCount = 0;
            }
            else if (_doorType == eDoorType.TypeAWarp) 
            {
                // タイプAのワープ専用ドア
                animName += "_32";
                playCount = 0;
            }
            else if (_doorType == eDoorType.TypeBWarp) 
            {
                // タイプBのワープ専用ドア
                animName += "_33";
                playCount = 0;
            }
            else if (_doorType == eDoorType.TypeCWarp) 
            {
                // タイプCのワープ専用ドア
                animName += "_34";
                playCount = 0;
            }

            if (animName.Contains("Guerrilla")) 
            {
                animName = animName.Replace("Guerrilla", string.Empty);
            }
            else if(animName.Contains("Elevator")) 
            {
                animName = animName.Replace("Elevator", string.Empty);
            }

            // 凍りついたドアの場合
            if (this._isFrozenDoor) {
                // アニメーション名に「_Ice」がつくなら、
                if (this.ssPartsRoot.AnimationGetIndexNo(animName + "_Ice") >= 0) {
                    // The _Ice variant is used only when the parts root has an animation by that
                    // name; otherwise a warning is logged and the plain name plays.
                    animName += "_Ice";
                }
                else {
                    Debug.LogWarning(string.Format("DoorView PlayAnimation name:{0} are not exist.", animName + "_Ice"));
                }
            }
        }
        // Stores the requested eAnim, not the built name, so ReplayAnimation rebuilds it with
        // whatever type is set then.
        currentAnim = anim;

        // int.MinValue marks "no override"; any other value, such as 1 for a Guerrilla door,
        // replaces the type's play count.
        if (_playCount != int.MinValue)
        {
            playCount = _playCount;
        }

        int index = ssPartsRoot.AnimationGetIndexNo(animName);
        ssPartsRoot.AnimationPlay(index,
                                    playCount,          // 再生回数
                                    -1,                 // 再生開始キーフレーム
                                    0.0f,               // ブレンドにかける再生フレーム数
                                                        // "KeepBlend"なのでブレンドのフレーム数は0(使わない)
                                    Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,    // アニメーションのブレンド方法
                                    "",                 // アニメーションのパーツへのブレンド方法
                                    int.MinValue,       // 再生フレームレート
                                    ""                  // アニメーション情報をもつプロジェクト名
                                                        //（"SsProject"アセットに登録されている名称）
                                                        //（登録名を直接指定する場合はなんらかの拡張子が必要）
                                    , int.MaxValue  // 再生アニメ番号(Int値)
                                );
    }

    private bool CallbackPlayEnd(GameObject ObjectControl)
    {
        if (playEndCallback != null)
        {
            // Runs the action given with the most recently started animation; the library gets
            // true back in every case.
            playEndCallback();
        }
        return true;
    }

    public void ReplayAnimation()
    {
        var anim = currentAnim;
        // Transitional animations map to their end states, so a replay shows the door already open
        // or closed, e.g. Opening replays as Open; no callback is passed.
        if (anim == eAnim.Closing) {
            anim = eAnim.Close;
        }
        else if(anim == eAnim.Opening) {
            anim = eAnim.Open;
        }

        PlayAnimation(anim, null);
    }

    private void OnClick() 
    {
        var touchStartTime = DialogController.GetInstance().touchStartTime;
        var touchOffset    = Time.realtimeSinceStartup - touchStartTime;
        // Only a quick tap fires the callback: a touch released 0.15 s or less after
        // DialogController recorded its start counts, while one held 0.2 s does not.
        if (touchOffset <= 0.15f && onClickCallback != null) {
            onClickCallback();
        }
    }

    public void ResetColliderSize()
    {
        var boxCollider = this.gameObject.GetComponent<BoxCollider>();
        if (boxCollider != null) {
            boxCollider.size = defaultColliderSize;
        }
    }

    public void ChangeGoalColliderSize() 
    {
        var boxCollider = this.gameObject.GetComponent<BoxCollider>();
        if (boxCollider != null) {
            float zoomRate = 1.5f;
            // Scales from the Awake size, e.g. (100, 200, 1) becomes (150, 300, 1.5).
            boxCollider.size = defaultColliderSize * zoomRate;
        }
    }

    private void UpdateRenderQueue(bool isElevatorDoor = false, Vector2 targetPosition = default(Vector2), int addRenderQueue = 0)
    {
        // A default position means none was passed, so the door's position is measured in the
        // space of its fourth ancestor; an actual position of exactly (0, 0) is treated the same
        // way.
        if (targetPosition == default(Vector2)) {
            Transform screenRoot = this.transform.parent.parent.parent.parent;

            var pos = screenRoot.InverseTransformPoint(this.transform.position);
            targetPosition = new Vector2(pos.x, pos.y);
        }

        // Floor(2.5) is 2, so the reference line sits two tile heights up.
        float baseOffset = MapView.GetTileSize().y * Mathf.Floor(2.5f);
        float offset = baseOffset - targetPosition.y;

        // depth counts whole tiles below that line: with tile height 100 and y = -150, offset is
        // 350 and depth 3, so an elevator door gets an absolute queue of 3060 + 30 × 3 = 3150;
        // addRenderQueue widens the step per row.
        int depth = (int)Mathf.Floor((float)(offset / (float)MapView.GetTileSize().y));
        int baseRenderQueue = isElevatorDoor == true ? BASE_ELEVATOR_DOOR_RENDER_QUEUE : BASE_DOOR_RENDER_QUEUE;
        int offsetDrawQueue = baseRenderQueue - this.baseRanderQueue + (ADD_DOOR_RENDER_QUEUE + addRenderQueue) * depth;
        SetOffsetDrawQueue(offsetDrawQueue);
    }

    public void SetOffsetDrawQueue(int offsetDrawQueue)
    {
        // With meshes already built, the queue is applied at once through RenderQueueSet;
        // otherwise only the view's base kind and offset are stored.
        if (this.ssView.ArrayListMeshDraw != null) 
        {
            this.ssView.RenderQueueSet(Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, offsetDrawQueue);
        }
        else 
        {
            this.ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
            this.ssView.OffsetDrawQueue = offsetDrawQueue;
        }
    }

    public Script_SpriteStudio_PartsRoot GetSSPartsRoot()
    {
        return ssPartsRoot;
    }

    public bool IsActiveDoorSprite()
    {
        return ssDoorOffset.activeSelf;
    }

    public void SetActiveDoorSprite(bool isActive)
    {
        // The door sprite and its text view are shown or hidden together.
        ssDoorOffset.SetActive(isActive);

        if (doorTextView != null) {
            doorTextView.gameObject.SetActive(isActive);
        }
    }

    void OnDestroy() 
    {
        this.ssView = null;
        this.ssPartsRoot = null;

        // ドアView削除解放処理
        // 削除参照カウンターをデクリメント
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(SS_DOOR_PREF_NAME, "DoorView_" + SS_DOOR_PREF_NAME);
    }
}
