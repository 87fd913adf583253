/*
 * Plays the trophy-get presentation. Awake caches child tween events with their starting
 * transforms, UI tweeners, sparkle effects and both panels' clip regions. PlayShowTextAnimation
 * restores the clip regions and starts strip sweeps, sound effects, tweens and a linear iTween
 * value that drives every TrophyGetEffect through OnUpdateEffect. PlayShowItemAnimation and
 * PlayFinishAnimation play the tween events with matching names. AddRewardItem and
 * RemoveRewardItem manage the shown reward icon and its rare glow.
 */
using UnityEngine;

/// <summary>
/// Pairs a tween event with a recorded position and scale, so Reset can put its object back.
/// </summary>
public class TweenEventInfo2
{
    public iTweenEvent tweenEvent;
    public Vector3 startLocalPosition;
    public Vector3 startLocalScale;

    public void Reset()
    {
        tweenEvent.gameObject.transform.localPosition = startLocalPosition;
        tweenEvent.gameObject.transform.localScale = startLocalScale;
    }
}

public class TrophyGetView : MonoBehaviour
{
    private const string UI_INVENTRY_ITEM_PREF_NAME = "Prefabs/Game/ItemWindow_Content";
    private const string UI_SPRITE_BLOOM_PREF_NAME = "Prefabs/Common/RareEffect";

    private TweenEventInfo[] tweenEventInfoArray;

    private UITweener[] uiTweenerArray;

    public GameObject itemView;
    private GameObject _rewardItemObject;

    public float clippingAreaX;

    public UIPanel uiPanel;

    public Vector4 defaultBaseClipRegion;

    public float clippingAreaX2;
    public UIPanel uiPanel2;
    public Vector4 defaultBaseClipRegion2;

    private TrophyGetEffect[] TrophyGetEffectArray;
    
    private GameObject _rareEffect;
    private const string _rareEffectPrefName = "Prefabs/Common/InventoryContent_RareEffect";

    private InventoryItemViewBtns _iBtns;

    private GameObject _itemPref;
    private GameObject _rareEffectPref;
    private GameObject _item;

    [SerializeField]
    private bool isAutoDebugAnimation;

    [SerializeField]
    private float hideEffectTime = 2.0f;

    private void Awake()
    {
        iTweenEvent[] tweenEventArray = gameObject.GetComponentsInChildren<iTweenEvent>();
        if (tweenEventArray != null)
        {
            // The position and scale are captured before any tween runs, giving the pose each
            // replay resets to.
            tweenEventInfoArray = new TweenEventInfo[tweenEventArray.Length];
            int count = 0;
            foreach (iTweenEvent tweenEvent in tweenEventArray)
            {
                tweenEventInfoArray[count] = new TweenEventInfo();
                tweenEventInfoArray[count].tweenEvent = tweenEvent;
                tweenEventInfoArray[count].startLocalPosition = tweenEvent.gameObject.transform.localPosition;
                tweenEventInfoArray[count].startLocalScale = tweenEvent.gameObject.transform.localScale;
                count++;
            }
        }

        uiTweenerArray = gameObject.GetComponentsInChildren<UITweener>();
        TrophyGetEffectArray = gameObject.GetComponentsInChildren<TrophyGetEffect>();

        // The starting X of each clip region is where its strip sweeps begin; the full regions are
        // restored before each play.
        clippingAreaX = uiPanel.baseClipRegion.x;
        clippingAreaX2 = uiPanel2.baseClipRegion.x;

        defaultBaseClipRegion = uiPanel.baseClipRegion;
        defaultBaseClipRegion2 = uiPanel2.baseClipRegion;
    }

    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// iTween calls this by name as its onupdate handler. It narrows the panel's clip to a 60-wide,
    /// 1000-tall strip centred at the tweened X.
    /// </summary>
    void UpdateHandler(float value)
    {
        uiPanel.baseClipRegion = new Vector4(value, 0, 60, 1000);
    }

    void UpdateHandler2(float value)
    {
        uiPanel2.baseClipRegion = new Vector4(value, 0, 60, 1000);
    }

    /// <summary>
    /// 塗る
    /// </summary>
    public void PlayShowTextAnimation(float delay = 1.5f, string impactSEName = "result_trophy_impact", string popupSEName = "result_trophy_popup")
    {
        if (string.IsNullOrEmpty(impactSEName) == false)
        {
            // The sound timing follows the delay parameter (2.5 and 3 seconds by default), while
            // the clip sweeps below use fixed 2.5 and 4.0 second delays.
            QUABERENActionDelay.Action(delay + 1.0f).Play(() => { DRAudioManager.GetInstance().PlaySE(impactSEName); });
        }

        if (string.IsNullOrEmpty(popupSEName) == false)
        {
            QUABERENActionDelay.Action(delay + 1.5f).Play(() => { DRAudioManager.GetInstance().PlaySE(popupSEName); });
        }

        uiPanel.baseClipRegion = defaultBaseClipRegion;
        // The first panel's strip sweeps once to X 700, then from 4 seconds on ping-pongs between
        // the start and 700 until PlayFinishAnimation removes the iTweens.
        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX, "to", 700, "time", 1.0f, "delay", 2.5f, "onupdate", "UpdateHandler", "easetype", (iTween.EaseType.easeOutQuad)));

        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX, "to", 700, "time", 1.0f, "delay", 4.0f, "looptype", iTween.LoopType.pingPong, "onupdate", "UpdateHandler", "easetype", (iTween.EaseType.easeOutQuad)));

        uiPanel2.baseClipRegion = defaultBaseClipRegion2;

        // The second strip moves the other way, to X -100, with the same timing.
        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX2, "to", -100, "time", 1.0f, "delay", 2.5f, "onupdate", "UpdateHandler2", "easetype", (iTween.EaseType.easeOutQuad)));

        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX2, "to", -100, "time", 1.0f, "delay", 4.0f, "looptype", iTween.LoopType.pingPong, "onupdate", "UpdateHandler2", "easetype", (iTween.EaseType.easeOutQuad)));

        foreach (TweenEventInfo info in tweenEventInfoArray)
        {
            // Unnamed events are the ones for this text animation; named ones wait for
            // PlayShowItemAnimation or PlayFinishAnimation. After Play, each object is set back to
            // its captured position and scale.
            if (string.IsNullOrEmpty(info.tweenEvent.tweenName))
            {
                info.tweenEvent.enabled = true;
                info.tweenEvent.Play();

                info.Reset();
            }
        }

        foreach (UITweener tween in uiTweenerArray)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        if (TrophyGetEffectArray != null)
        {
            foreach (TrophyGetEffect effect in TrophyGetEffectArray)
            {
                // Each sparkle is moved to its start point with zero alpha before the driver tween
                // below begins.
                effect.InitAnimation();
            }
        }

        // The value runs linearly from 0 to hideEffectTime over hideEffectTime seconds, so it
        // equals the elapsed seconds. With the default of 2.0, a sparkle with a 1.2-second delay
        // starts moving at 1.2 seconds, and every sparkle is hidden at 2.0.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", hideEffectTime, "time", hideEffectTime, "onupdate", "OnUpdateEffect", "easetype", (iTween.EaseType.linear)));
    }

    private void OnUpdateEffect(float val)
    {
        if (TrophyGetEffectArray != null)
        {
            int count = 0;
            foreach (TrophyGetEffect effect in TrophyGetEffectArray)
            {
                effect.UpdateEffect(val, hideEffectTime);
                count++;
            }
        }
    }

    public void PlayShowItemAnimation()
    {
        foreach (TweenEventInfo info in tweenEventInfoArray)
        {
            // Only events stored under the exact name "RewardDsiplay" are played.
            if (info.tweenEvent.tweenName == "RewardDsiplay")
            {
                info.tweenEvent.enabled = true;
                info.tweenEvent.Play();
            }
        }
    }

    public void PlayFinishAnimation()
    {
        iTween[] itweens = gameObject.GetComponents<iTween>();
        if (itweens != null)
        {
            for (int i = 0; i < itweens.Length; i++)
            {
                // Removing every iTween on this object ends the looping clip sweeps and the
                // sparkle driver before the finish tweens start.
                Destroy(itweens[i]);
            }
        }

        foreach (TweenEventInfo info in tweenEventInfoArray)
        {
            if (info.tweenEvent.tweenName == "Finish")
            {
                info.tweenEvent.enabled = true;
                info.tweenEvent.Play();
            }
        }
    }

    public void AddRewardItem(string icon, string sort, int rare)
    {
        // Any earlier reward is removed first, so only one reward icon is shown at a time.
        RemoveRewardItem();

        _itemPref = RoomViewController.GetInstance().GetItemPref();
        _rewardItemObject = NGUITools.AddChild(itemView, _itemPref);

        _iBtns = _rewardItemObject.GetComponent<InventoryItemViewBtns>();
        _iBtns.pic.MakePixelPerfect();
        // The icon is first sized to its pixel size, then enlarged by a third.
        _iBtns.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1.0f);
        _iBtns.btntype = InventoryItemViewBtns.eBtnType.Disabled;
        // The equipment atlas is switched before the icon name is set, so the name is looked up in
        // that atlas. A "purchase" reward keeps the current atlas.
        if (sort != "purchase") //スタンプの場合(スタンプはRewardMasterのequipmentにあるため下の文がバグる)
            _iBtns.UpdateEquipAtlas();
        _iBtns.pic.spriteName = icon;
        _iBtns.expBar.SetActive(false);
        _iBtns.rarity.enabled = false;
        _iBtns.equip.SetActive(false);
        _iBtns.bg.SetActive(false);
        _iBtns.overlay.SetActive(false);

        _rareEffectPref = FileUtility.LoadResource(_rareEffectPrefName) as GameObject;
        _rareEffect = NGUITools.AddChild(_rewardItemObject, _rareEffectPref);
        // The glow is shown only for rarity 3 and above.
        if (rare >= 3)
        {
            _rareEffect.SetActive(true);
        }
        else
        {
            _rareEffect.SetActive(false);
        }

        DRAudioManager.GetInstance().PlaySE("event_item_get");
    }

    public void RemoveRewardItem()
    {
        if (_rewardItemObject != null)
        {
            GameObject.Destroy(_rewardItemObject);
            _rewardItemObject = null;
        }

        // The glow is a child of the reward object, so it is also released if it is still
        // referenced after the reward is destroyed.
        if (_rareEffect != null)
        {
            GameObject.Destroy(_rareEffect);
            _rareEffect = null;
        }
    }

    void OnDestroy()
    {
        _rareEffectPref = null;
    }
}
