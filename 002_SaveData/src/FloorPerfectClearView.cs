/*
 * Plays a floor-clear celebration on two NGUI panels and shows the floor's reward under itemView.
 * Awake caches the child tween components and both panels' starting clip regions, so it must run
 * before any Play method. PlayShowTextAnimation sweeps the clip regions to reveal text, replays
 * the unnamed tweens and drives the child effects for hideEffectTime seconds.
 * PlayShowItemAnimation and PlayFinishAnimation play the tween events named "RewardDsiplay" and
 * "Finish". AddRewardItem builds the reward: a treasure chest for equipment IDs and an inventory
 * entry otherwise, plus a bloom object from rarity 2 up. RemoveRewardItem and the next
 * AddRewardItem destroy it.
 */
using UnityEngine;

public class FloorPerfectClearView : MonoBehaviour
{
    private const string UI_INVENTRY_ITEM_PREF_NAME = "Prefabs/Game/ItemWindow_Content";

    private const string UI_EQUIPMENTS_PREF_NAME = "Prefabs/Game/FloorObject_Item";

    private const string UI_SPRITE_BLOOM_PREF_NAME = "Prefabs/Common/RareEffect";

    public GameObject itemView;

    public float clippingAreaX;

    public UIPanel uiPanel;

    public Vector4 defaultBaseClipRegion;

    public float clippingAreaX2;

    public UIPanel uiPanel2;

    public Vector4 defaultBaseClipRegion2;

    /// <summary>
    /// Filled once in Awake, one entry per child iTweenEvent; each entry keeps the event with its
    /// starting local position and scale, and the Play methods pick events from it by tweenName.
    /// </summary>
    private TweenEventInfo[] tweenEventInfoArray;

    private UITweener[] uiTweenerArray;

    private PerfectClearEffect[] perfectClearEffectArray;

    // 演出終了後に表示されるアイテムオブジェクト
    private GameObject rewardItemObject;

    // 演出終了後に表示されるレアアイテムオブジェクト
    private GameObject rareItemBloomObject;

    /// <summary>
    /// エフェクトを非表示にする時間.
    /// </summary>
    [SerializeField]
    private float hideEffectTime = 2f;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {

        // 全生成パネルのアニメーションイベントを取得する
        var tweenEvents = gameObject.GetComponentsInChildren<iTweenEvent>();
        if (tweenEvents != null)
        {
            tweenEventInfoArray = new TweenEventInfo[tweenEvents.Length];

            // The manual index follows the foreach so each array slot lines up with the order
            // GetComponentsInChildren returned.
            int index = 0;

            foreach (var val in tweenEvents)
            {
                tweenEventInfoArray[index] = new TweenEventInfo();
                tweenEventInfoArray[index].tweenEvent = val;


                // The transform is captured here, before any tween has moved the object.
                tweenEventInfoArray[index].startLocalPosition = val.gameObject.transform.localPosition;
                tweenEventInfoArray[index].startLocalScale = val.gameObject.transform.localScale;
                index++;
            }
        }

        uiTweenerArray = gameObject.GetComponentsInChildren<UITweener>();
        perfectClearEffectArray = gameObject.GetComponentsInChildren<PerfectClearEffect>();

        // The clip x is captured once, so every later sweep starts from the same scene value
        // however often the animation is replayed.
        clippingAreaX = uiPanel.baseClipRegion.x;
        clippingAreaX2 = uiPanel2.baseClipRegion.x;
        defaultBaseClipRegion = uiPanel.baseClipRegion;
        defaultBaseClipRegion2 = uiPanel2.baseClipRegion;
    }

    /// <summary>
    /// Called by name through iTween's "onupdate" option, so renaming it stops the sweep without
    /// any compile error; the clip region becomes a 60 wide, 1000 tall window centred at x = value.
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
    /// 文字のアニメーション
    /// </summary>
    public void PlayShowTextAnimation()
    {
        // Restoring the saved region first means a replay doesn't begin from wherever the last
        // sweep stopped.
        uiPanel.baseClipRegion = defaultBaseClipRegion;
        // First sweep: after 1.5 s the window's x moves from clippingAreaX to 700 over 1 s.
        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX, "to", (int)700, "time", 1f, "delay", 1.5f,
            "onupdate", "UpdateHandler", "easetype", iTween.EaseType.easeOutQuad));

        // From 4 s this sweep ping-pongs between the same two ends without stopping, until
        // PlayFinishAnimation destroys the iTween components.
        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX, "to", (int)700, "time", 1f, "delay", 4f,
            "looptype", iTween.LoopType.pingPong, "onupdate", "UpdateHandler", "easetype", iTween.EaseType.easeOutQuad));

        uiPanel2.baseClipRegion = defaultBaseClipRegion2;
        // The second panel does the same with the same timing, but its window heads to x = -100
        // instead.
        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX2, "to", -100, "time", 1f, "delay", 1.5f,
            "onupdate", "UpdateHandler2", "easetype", iTween.EaseType.easeOutQuad));

        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaX2, "to", -100, "time", 1f, "delay", 4f,
            "looptype", iTween.LoopType.pingPong, "onupdate", "UpdateHandler2", "easetype", iTween.EaseType.easeOutQuad));

        foreach (var val in tweenEventInfoArray)
        {
            // Only events with no tweenName play here; named ones such as "RewardDsiplay" and
            // "Finish" are left to the other Play methods.
            if (string.IsNullOrEmpty(val.tweenEvent.tweenName))
            {
                val.tweenEvent.enabled = true;
                val.tweenEvent.Play();
                val.Reset();
            }
        }

        foreach (var val in uiTweenerArray)
        {
            // ResetToBeginning before PlayForward makes each replay start from the tweener's start
            // value.
            val.ResetToBeginning();
            val.PlayForward();
        }

        if (perfectClearEffectArray != null)
        {
            foreach (var perfectClearEffect in perfectClearEffectArray)
            {
                perfectClearEffect.InitAnimation();
            }
        }

        // The tween runs linearly from 0 to hideEffectTime over hideEffectTime seconds, so its
        // value equals the elapsed seconds; with the default 2, OnUpdateEffect gets about 1 at the
        // one-second mark.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", hideEffectTime, "time", hideEffectTime,
            "onupdate", "OnUpdateEffect", "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Each PerfectClearEffect gets the elapsed time and the total time on every tween update.
    /// </summary>
    private void OnUpdateEffect(float val)
    {
        if (perfectClearEffectArray != null)
        {
            int time = 0;
            foreach (var perfectClearEffect in perfectClearEffectArray)
            {
                perfectClearEffect.UpdateEffect(val, hideEffectTime);
                time ++;
            }
        }
    }

    /// <summary>
    /// アイテムのアニメーション
    /// </summary>
    public void PlayShowItemAnimation()
    {
        foreach (var val in tweenEventInfoArray)
        {
            if (val.tweenEvent.tweenName == "RewardDsiplay")
            {
                val.tweenEvent.enabled = true;
                val.tweenEvent.Play();

            }
        }
    }

    /// <summary>
    /// アニメーション終了
    /// </summary>
    public void PlayFinishAnimation()
    {
        // アニメーションが行っているtweenをすべて止める
        var tweens = gameObject.GetComponents<iTween>();
        // GetComponents looks only at this object, which is where the ValueTo tweens above were
        // attached; destroying them stops the endless ping-pong sweeps and the effect timer.
        if (tweens != null)
        {
            for(int i = 0; i < tweens.Length; i++){
                Destroy(tweens[i]);                
            }
        }

        // タワーのすり抜け時に表示しているアイテム表示を閉じるアニメーション
        float delayTime = 0.01f;
        // When the reward is a chest, its contents are hidden first and the Finish tween waits
        // 0.25 s instead of 0.01 s.
        if (rewardItemObject != null)
        {
            MapItemView mapItemView = rewardItemObject.GetComponent<MapItemView>();
            if (mapItemView != null)
            {
                mapItemView.HideTreasureContents();
                delayTime = 0.25f;
            }
        }

		QUABERENActionDelay.Action(delayTime).Play(() => {
            foreach (var val in tweenEventInfoArray)
            {
                if (val.tweenEvent.tweenName == "Finish")
                {
                    val.tweenEvent.enabled = true;
                    val.tweenEvent.Play();
                }
            }
        });
    }

    /// <summary>
    /// 非ガチャアイテムの貼り付け
    /// </summary>
    /// <param name="itemID">アイテムID</param>
    /// <param name="icon">アイテムアイコン情報</param>
    /// <param name="callback">タップ結果コールバック</param>
    public void AddRewardItem( string itemID, string icon, System.Action<ItemContentView> callback, int rarity , DungeonsMasterData.eTheme theme  = DungeonsMasterData.eTheme.Normal )
    {
        // Set only on the inventory branch; the bloom's Play is called only when it is true.
        bool isItem = false;

        // 初期化
        if (rewardItemObject != null)
        {
            // Any earlier reward and bloom are destroyed first, so repeated calls leave at most
            // one of each.
            Destroy(rewardItemObject);
            rewardItemObject = null;
        }
        if( rareItemBloomObject != null)
        {
            Destroy(rareItemBloomObject);
            rareItemBloomObject = null;                
        }

        GameObject obj = null;

        // A plain substring test, so the prefix can appear anywhere in the ID.
        if ( itemID.Contains("Weapon_") || 
             itemID.Contains("Shield_") ||
             itemID.Contains("Armor_") ||
             itemID.Contains("Helmet_"))
        {
            obj = FileUtility.LoadResource(UI_EQUIPMENTS_PREF_NAME) as GameObject;
            rewardItemObject = NGUITools.AddChild(itemView, obj);

            rewardItemObject.transform.localScale = new Vector3(1.5f,1.5f,1.0f);
            MapItemView mapItemView = rewardItemObject.GetComponent<MapItemView>();
            // Rarity is clamped to zero or more and padded to two digits: 3 gives
            // "TreasureChest03" and -1 gives "TreasureChest00"; the two themes below make it
            // "TreasureChest038bit".
            string keyName = ("TreasureChest" + Mathf.Max(rarity, 0).ToString("D2"));

            if (theme == DungeonsMasterData.eTheme.LonelyIsland || theme == DungeonsMasterData.eTheme.Shrine)
            {
                keyName += "8bit";
            }

            mapItemView.InitSSObject( keyName );
            mapItemView.SetPosition(Vector2.zero);
            mapItemView.AddTreasureContents(icon, TileTreasureInfo.eContentsType.Equipment , false);
            // Unlike the key above, this path uses rarity without clamping.
            mapItemView.AddEffectObject("Particles/TreasureChestEffect" + rarity.ToString("D2"));
            mapItemView.ShowTreasureContents();

            // Every child of the chest is moved to this view's layer, not just the root.
            Transform[] transforms = rewardItemObject.GetComponentsInChildren<Transform>();
            foreach (Transform tf in transforms)
            {
                tf.gameObject.layer = gameObject.layer;
            }
        }
        else
        {
            obj = FileUtility.LoadResource(UI_INVENTRY_ITEM_PREF_NAME) as GameObject;
            rewardItemObject = NGUITools.AddChild(itemView, obj);
            rewardItemObject.layer = gameObject.layer;
            ItemContentView itemContentView = rewardItemObject.GetComponent<ItemContentView>();
            itemContentView.InitItemContent(itemID, string.Empty, icon, callback);

            isItem = true;
        }

        // Both branches put the reward 10 units below itemView's origin.
        rewardItemObject.transform.localPosition = new Vector3(0f, -10f, 0f);


        // Lレアの場合は、アニメーションと同時にを貼り付ける
        if ( rarity >= 2) {
            obj = FileUtility.LoadResource(UI_SPRITE_BLOOM_PREF_NAME) as GameObject;
            rareItemBloomObject = NGUITools.AddChild(itemView, obj);
            Transform[] transforms = rareItemBloomObject.GetComponentsInChildren<Transform>();
            if (transforms != null)
            {
                foreach (Transform tf in transforms)
                {
                    tf.gameObject.layer = gameObject.layer;
                }
            }

            var spriteBloom = rareItemBloomObject.GetComponent<SpriteBloom>();
            if (spriteBloom != null
                && isItem)
            {
                spriteBloom.Play(rarity , rewardItemObject);
            }
        }

    }

    /// <summary>
    /// 非ガチャアイテムの削除
    /// </summary>
    public void RemoveRewardItem()
    {
        // Tears down the same two objects that AddRewardItem clears before building a new reward.
        if (rewardItemObject != null)
        {
            Destroy(rewardItemObject);
            rewardItemObject = null;
        }

        if (rareItemBloomObject != null)
        {
            Destroy(rareItemBloomObject);
            rareItemBloomObject = null;
        }
    }

}
