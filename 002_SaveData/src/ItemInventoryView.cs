/*
 * Builds and drives an NGUI item-inventory window: a grid of item slots, a row of dropped
 * treasure-chest icons, single-instance pako, guide and special-power-star views, and window
 * resize and depth changes. Awake loads the prefabs and records the grid position, window width
 * and window depth that the resize and depth-reset methods return to. Item slots are never cached;
 * each slot method looks up the current ItemContentView children with GetComponentsInChildren.
 * Chest icons are the exception: they live in droppedTreasureIconList, which the add, sort and
 * reset methods keep in step with the scene. Animation runs through coroutines and iTween, and
 * callers can hook into the recovery effect with callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemInventoryView : MonoBehaviour
{ 
    /// <summary>
    /// Resource paths passed to FileUtility.LoadResource. The item, chest and pako prefabs are
    /// loaded in Awake, and the star prefab only on the first AddSpecialPowerStarView.
    /// </summary>
    public const string ITEM_CONTENT_PREF_NAME = 
        "Prefabs/Game/ItemWindow_Content";
    public const string DROPPED_TREASURE_ICON_PREF_NAME = 
        "Prefabs/Game/DroppedTreasureChest";
    public const string PAKO_PREF_NAME = 
        "Prefabs/Game/PakoIcon";
    public const string STAR_PREF_NAME = 
        "Prefabs/Game/SpecialPowerStar_Content";

    /// <summary>
    /// Once this many chest icons are shown, AddDroppedTreasureIcon destroys the oldest before
    /// adding a new one, so no more than 12 are visible.
    /// </summary>
    public const int MAX_SHOW_DROPPED_TREASURE_ICON = 12;                   //宝箱アイコン表示上限

    [SerializeField]
    private float           addItemInterval = 0.05f;                        //アイテム追加間隔

    [SerializeField]
    private UIGrid          itemContentGrid = null;                         //アイテムグリッド

    [SerializeField]
    private UISprite        overlaySprite   = null;                         //オーバーレイ

    [SerializeField]
    private GameObject      droppedTreasureParent = null;                   //宝箱格納オブジェクト

    [SerializeField]
    private GameObject      pakoParent = null;                              //ぱこ格納オブジェクト

    [SerializeField]
    private GameObject      guideParent = null;                             //ガイド格納オブジェクト

    [SerializeField]
    private GameObject      starParent = null;                              //必殺スター格納オブジェクト

    [SerializeField]
    private UILabel         starStockLabel = null;                          //必殺スターストック数ラベル

    [SerializeField]
    private UISprite        windowSprite = null;                            //ウィンドウスプライト


    /// <summary>
    /// Loaded once in Awake and reused for every AddChild call. OnDestroy only clears these
    /// references.
    /// </summary>
    private GameObject      itemContentPref = null;                         //アイテムプレハブ
    private GameObject      droppedTreasureIconPref = null;                 //宝箱アイコンプレハブ
    private GameObject      uiPakoPref = null;                              //ぱこプレハブ
    private GameObject      uiGuidePref = null;                             //ガイドプレハブ
    /// <summary>
    /// Stays null until the first AddSpecialPowerStarView loads it, and is then reused by later
    /// calls.
    /// </summary>
    private GameObject      uiStarPref = null;                              //必殺スタープレハブ
    /// <summary>
    /// Each of these three views is a single instance. Each is null while absent, and its Add and
    /// Remove methods log an error and do nothing if it is already present or already absent.
    /// </summary>
    private PakoView        pakoView = null;                                //ぱこビュー
    private GuideView       inventoryGuideView = null;                      //ガイドビュー
    private SpecialPowerStarView specialPowerStarView = null;               //必殺スタービュー

    /// <summary>
    /// Set to 1 when the star view is added, raised and lowered by Stock and Use, and reset to 0 on
    /// removal. It is not clamped, and any value of 0 or less shows an empty label.
    /// </summary>
    private int             specialPowerStarCount = 0;                      //必殺スターストック数

    /// <summary>
    /// Index 0 is the oldest icon and sits furthest right, because every add shifts the existing
    /// icons right. SortDroppedTreasureIcon keeps this order, so the overflow removal at index 0
    /// always drops the rightmost icon.
    /// </summary>
    private List<UISprite>  droppedTreasureIconList = new List<UISprite>(); //獲得宝箱アイコンリスト

    /// <summary>
    /// Captured in Awake before anything moves or scales the grid. The resize methods lerp between
    /// these two values and snap back to them.
    /// </summary>
    private Vector3         defaultGridLocalPosition;                       //アイテムグリッド初期ポジション
    /// <summary>
    /// Same as the default position but with x pushed out by 8% of itself: a default x of -200
    /// becomes -216, and 100 becomes 108.
    /// </summary>
    private Vector3         reductionGridLocalPosition;                     //アイテムグリッド縮小時のポジション
    private Vector2         defaultWindowSize;                              //ウィンドウのデフォルトサイズ
    private int             defaultWindowSpriteDepth;                       //ウィンドウのデフォルトスプライト深度


    protected void Awake()
    {
        // Awake must run before any other method. The grid and window sprite fields have to be
        // assigned in the inspector, or the reads below fail.
        itemContentPref = 
            FileUtility.LoadResource(ITEM_CONTENT_PREF_NAME) as GameObject;
        droppedTreasureIconPref = 
            FileUtility.LoadResource(DROPPED_TREASURE_ICON_PREF_NAME) as GameObject;
        uiPakoPref =
            FileUtility.LoadResource(PAKO_PREF_NAME) as GameObject;
        uiGuidePref =
            FileUtility.LoadResource("Prefabs/Game/Guide") as GameObject;

        specialPowerStarCount = 0;

        defaultGridLocalPosition = itemContentGrid.transform.localPosition;
        reductionGridLocalPosition = defaultGridLocalPosition;
        reductionGridLocalPosition.x += defaultGridLocalPosition.x * 0.08f;
        // The window width and depth read here are the reference values: reduction scales this
        // width, and ResetWindowDepth restores this depth.
        defaultWindowSize = new Vector2(windowSprite.width, windowSprite.height);
        defaultWindowSpriteDepth = windowSprite.depth;
    }


    //アイテムコンテンツ追加
    public void AddItemContent(string itemID, string actualItemID, string icon, System.Action<ItemContentView> callback)
    {
        AddItemContent(itemID, actualItemID, icon, callback, true);
    }

    public void AddItemContent(string itemID, string actualItemID, string icon, System.Action<ItemContentView> callback, bool playAnimation)
    {
        // The new slot becomes a child of the grid, so it appears in every later
        // GetComponentsInChildren lookup from this view.
        GameObject contentObj = 
            NGUITools.AddChild(itemContentGrid.gameObject, itemContentPref);

        ItemContentView contentView = contentObj.GetComponent<ItemContentView>();
        // Reposition runs right after the slot is added so the new child gets its grid cell.
        // CalculateItemContentIndex later reads that cell position.
        itemContentGrid.Reposition();

        contentView.InitItemContent(itemID, actualItemID, icon, callback);

        // With animation, the icon is hidden now and shown addItemInterval seconds later. Without
        // animation, the slot appears at once with its icon state left as InitItemContent set it.
        if (playAnimation)
        {
            contentView.SetEnabledIcon(false);
            StartCoroutine(PlayAddContent(contentView));
        }
        return;
    }

    /// <summary>
    /// Plays the add content.
    /// </summary>
    /// <returns>The add content.</returns>
    /// <param name="view">View.</param>
    private IEnumerator PlayAddContent(ItemContentView view)
    {
        // Runs as a coroutine on this component. If the view is disabled or destroyed during the
        // wait, the icon stays hidden.
        yield return new WaitForSeconds(addItemInterval);
        view.SetEnabledIcon(true);
        view.PlayAddContent();
    }

    /// <summary>
    /// Calculates the index of the item content.
    /// </summary>
    /// <returns>The item content index.</returns>
    /// <param name="itemID">Item ID.</param>
    public int CalculateItemContentIndex(string itemID)
    {
        // Returns -1 when no slot has a matching itemID. Otherwise it returns the first match's
        // column, taken from its x position.
        int index = -1;

        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null)
        {
            foreach (var view in viewArray)
            {
                var viewItemInfo = view.GetItemInfo();
                if (viewItemInfo.itemID == itemID)
                {
                    // The column is the x position divided by the cell width, truncated toward
                    // zero: x=240 with cellWidth=80 gives 3, and x=250 also gives 3. This assumes
                    // the grid starts at x=0 and lays slots out horizontally.
                    index = (int)(view.transform.localPosition.x / itemContentGrid.cellWidth);
                    break;
                }
            }
        }
        else { /* no process */ }

        return index;
    }

    /// <summary>
    /// Sets the remaining turn in all the contents of the items.
    /// </summary>
    /// <param name="itemInfoDictionary">Item info dictionary.</param>
    public void SetItemContentsRemainingTurn(Dictionary<string, UnbreakableItemInfo> itemInfoDictionary)
    {
        // Looks up each slot's actualItemID, not its itemID, in the dictionary. Slots with no
        // entry get turn and currentTurn of 0 and are not over-broken.
        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null)
        {
            foreach (var view in viewArray)
            {
                var itemInfo = view.GetItemInfo();
                var turn = !itemInfoDictionary.ContainsKey(itemInfo.actualItemID) ? 
                    0 : itemInfoDictionary[itemInfo.actualItemID].turn;
                var currentTurn = !itemInfoDictionary.ContainsKey(itemInfo.actualItemID) ? 
                    0 : itemInfoDictionary[itemInfo.actualItemID].currentTurn;
                var isOverBroken = false;
                if (itemInfoDictionary.ContainsKey(itemInfo.actualItemID))
                {
                    // Over-broken is decided by ItemHistorySaveDataManager from the default turn,
                    // the use count and whether the slot is infinitely usable.
                    isOverBroken = ItemHistorySaveDataManager.IsOverBroken(
                        itemInfoDictionary[itemInfo.actualItemID].defaultTurn, 
                        itemInfoDictionary[itemInfo.actualItemID].useCount, 
                        view.IsInfiniteAvailable());
                }
                view.UpdateIconSpriteName(turn);
                // The icon sprite is always updated from turn. The remaining-turn display is
                // updated without animation only when turn is below 50 or the slot is infinitely
                // usable.
                if (turn < 50 || view.IsInfiniteAvailable())
                {
                    view.UpdateRemainingTurn(currentTurn, isOverBroken, false, 0f);
                }
            }
        }
    }
        
    /// <summary>
    /// Plays the recovery item contents effect.
    /// </summary>
    /// <param name="itemInfoDictionary">Item info dictionary.</param>
    /// <param name="time">Time.</param>
    /// <param name="moveCallback">Move callback.</param>
    /// <param name="waitCallback">Wait callback.</param>
    /// <param name="completeCallback">Complete callback.</param>
    public void PlayRecoveryItemContentsEffect(Dictionary<string, UnbreakableItemInfo> itemInfoDictionary, float time, System.Action<float, float> moveCallback, System.Action waitCallback, System.Action completeCallback)
    {
        // The slots are sorted by x before the coroutine starts, and the coroutine then walks them
        // from the highest x down. An empty or null array skips the sort and takes the coroutine's
        // no-item path.
        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null && viewArray.Length > 0)
        {
            // x座標で並び変え
            Array.Sort(viewArray, (a, b) =>
                {
                    // Null entries sort first, so the descending walk reaches them last. Non-null
                    // entries compare by local x only.
                    if (a == null && b == null) { return 0; }
                    if (a == null) { return -1; }
                    if (b == null) { return 1; }

                    return a.transform.localPosition.x.CompareTo(
                        b.transform.localPosition.x);
                }
                );
        }
        else { /* no process */ }

        // The method returns at once. The effect plays over several frames, and completeCallback
        // signals its end.
        StartCoroutine(
            ExecutePlayRecoveryItemContentsEffect(itemInfoDictionary, viewArray, time, moveCallback, waitCallback, completeCallback)); 
    }

    /// <summary>
    /// Executes the play recovery item contents effect.
    /// </summary>
    /// <returns>The play recovery item contents effect.</returns>
    /// <param name="itemInfoDictionary">Item info dictionary.</param>
    /// <param name="viewArray">View array.</param>
    /// <param name="time">Time.</param>
    /// <param name="moveCallback">Move callback.</param>
    /// <param name="waitCallback">Wait callback.</param>
    /// <param name="completeCallback">Complete callback.</param>
    private IEnumerator ExecutePlayRecoveryItemContentsEffect(Dictionary<string, UnbreakableItemInfo> itemInfoDictionary, ItemContentView[] viewArray, float time, System.Action<float, float> moveCallback, System.Action waitCallback, System.Action completeCallback)
    {
        if (viewArray != null && viewArray.Length > 0)
        {
            // The walk starts from an imagined position four cells in, so the first move covers
            // the gap from there to the rightmost slot.
            var startPositionX = itemContentGrid.cellWidth * 4.0f;
            var prevPositionX = startPositionX;
            // One cell of movement takes a fifth of the given time: time=1.0 gives 0.2 seconds per
            // cell.
            float range = time / 5.0f;
            float waitTime = 0.25f;

            // Walks from the last index, which is the largest x after the sort, down to index 0.
            int count = viewArray.Length - 1;
            while (count >= 0)
            {
                // The gap to the previous stop becomes a move. With cellWidth=100, time=1.0 and a
                // first slot at x=200, diff is 400-200=200 and moveTime is 0.2*2=0.4 seconds,
                // which goes to moveCallback before the wait. A gap of zero or less causes no move
                // and no wait.
                float diff = prevPositionX - viewArray[count].transform.localPosition.x;
                if (diff > 0)
                {
                    // 移動
                    var moveTime = range * (diff / itemContentGrid.cellWidth);
                    if (moveCallback != null)
                    {
                        moveCallback(diff, moveTime);
                    }
                    else { /* no process */ }
                    yield return new WaitForSeconds(moveTime);
                }
                else { /* no process */ }

                // アイテム回復エフェクト
                viewArray[count].PlayRecoveryEffect();
                var itemInfo = viewArray[count].GetItemInfo();
                if (itemInfo != null && !string.IsNullOrEmpty(itemInfo.actualItemID))
                {
                    var turn = !itemInfoDictionary.ContainsKey(itemInfo.actualItemID) ? 
                        0 : itemInfoDictionary[itemInfo.actualItemID].turn;
                    var currentTurn = !itemInfoDictionary.ContainsKey(itemInfo.actualItemID) ? 
                        0 : itemInfoDictionary[itemInfo.actualItemID].currentTurn;
                    var isOverBroken = false;
                    if (itemInfoDictionary.ContainsKey(itemInfo.actualItemID))
                    {
                        // For slots that are not infinitely usable, the reusable turn is worked
                        // out from useCount+2 rather than the current count. Infinitely usable
                        // slots use defaultTurn and are never marked over-broken.
                        var reusableTurn = viewArray[count].IsInfiniteAvailable() ? 
                            itemInfoDictionary[itemInfo.actualItemID].defaultTurn : 
                            ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurn(itemInfoDictionary[itemInfo.actualItemID].defaultTurn, itemInfoDictionary[itemInfo.actualItemID].useCount + 2);
                        isOverBroken = reusableTurn >= 50 && !viewArray[count].IsInfiniteAvailable();
                    }
                    else { /* no process */ }

                    viewArray[count].UpdateIconSpriteName(turn);
                    // Same 50-turn gate as SetItemContentsRemainingTurn, but here the
                    // remaining-turn update is animated with a 0.25 second delay.
                    if (turn < 50 || viewArray[count].IsInfiniteAvailable())
                    {
                        var delay = 0.25f;
                        viewArray[count].UpdateRemainingTurn(currentTurn, isOverBroken, true, delay);
                    }
                    else { /* no process */ }
                }   
                else { /* no process */ }

                if (waitCallback != null)
                {
                    waitCallback();
                }
                else { /* no process */ }

                // Each slot, including one with no item info, gets the fixed 0.25 second pause
                // after waitCallback.
                yield return new WaitForSeconds(waitTime);

                // This slot's x becomes the start of the next gap. With slots at 200 then 100, the
                // next diff is 100 and moveTime is 0.2 at time=1.0.
                prevPositionX = viewArray[count].transform.localPosition.x;

                --count;
            }
        }
        else
        {
            if (moveCallback != null)
            {
                // With no slots, the whole four-cell distance is reported as a single move lasting
                // the full time, and then the coroutine waits that long.
                moveCallback(itemContentGrid.cellWidth * 4.0f, time);
            }
            else { /* no process */ }

            yield return new WaitForSeconds(time);
        }
        // Runs after either path, once all waits are over.
        if (completeCallback != null)
        {
            completeCallback();
        }
        else { /* no process */ }
    }

    /// <summary>
    /// Removes the item contents.
    /// </summary>
    /// <param name="view">View.</param>
    public void RemoveItemContents(ItemContentView view)
    {
        if (view != null)
        {
            // Destroy is deferred to the end of the frame, so a GetComponentsInChildren call later
            // in the same frame still returns this view.
            Destroy(view.gameObject);
        }
        else { /* no process */ }

        return;
    }

    /// <summary>
    /// Removes the item contents.
    /// </summary>
    /// <param name="removeItemInfo">Item info.</param>
    public void RemoveItemContents(InventoryItemInfo removeItemInfo, bool isPlayRemoveEffect = false)
    {
        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
       
        if (viewArray != null)
        {
            foreach(var view in viewArray)
            {
                var itemInfo = view.GetItemInfo();
                // Both itemID and actualItemID must match. Only the first matching slot is
                // removed, and the method then returns.
                if (itemInfo.itemID == removeItemInfo.itemID && itemInfo.actualItemID == removeItemInfo.actualItemID)
                {
                    RemoveItemContents(view);
                    return;
                }
                else
                {
                    continue;
                }
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Resets the item contents.
    /// </summary>
    public void ResetItemContents()
    {
        // Every slot found is queued for destruction. Because of the deferred Destroy, the slots
        // still exist until the frame ends.
        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null)
        {
            foreach(var view in viewArray)
            {
                RemoveItemContents(view);
            }
        }
        else { /* no process */ }

        return;
    }
        
    #region Button
    /// <summary>
    /// Determines whether this instance is enabled button.
    /// </summary>
    /// <returns><c>true</c> if this instance is enabled button; otherwise, <c>false</c>.</returns>
    public bool IsEnabledButton()
    {
        // Returns false as soon as any slot's button is disabled. It returns true when all are
        // enabled and also when there are no slots.
        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null)
        {
            foreach(var view in viewArray)
            {
                if (!view.IsEnabledButton())
                {
                    return false;
                }
                else
                {
                    continue;
                }
            }
        }
        else { /* no process */ }

        return true;
    }

    /// <summary>
    /// Sets the enabled button.
    /// </summary>
    /// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
    public void SetEnabledButton(bool isEnabled)
    {
        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null)
        {
            foreach(var view in viewArray)
            {
                view.SetEnabledButton(isEnabled);
            }
        }
        else { /* no process */ }
    }
    #endregion
        
    /// <summary>
    /// Shows the overlay.
    /// </summary>
    public void ShowOverlay()
    {
        // The overlay is only faded. It stays active at alpha 0.5 when shown and 0 when hidden.
        overlaySprite.alpha = 0.5f;
    }

    /// <summary>
    /// Hides the overlay.
    /// </summary>
    public void HideOverlay()
    {
        overlaySprite.alpha = 0.0f;
    }

    #region Treasure
    /// <summary>
    /// Adds the dropped treasure icon.
    /// </summary>
    /// <param name="rare">Rare.</param>
    /// <param name="theme">Theme.</param>
    /// <param name="animation">If set to <c>true</c> animation.</param>
    public void AddDroppedTreasureIcon(TileTreasureInfo.eRare rare, 
        DungeonsMasterData.eTheme theme, bool animation = true)
    {
        // The new icon is created under the chest parent at the prefab's own position. Existing
        // icons are then shifted right to make room for it.
        GameObject iconObj = 
            NGUITools.AddChild(droppedTreasureParent, droppedTreasureIconPref);
        UISprite iconSprite = iconObj.GetComponentInChildren<UISprite>();

        // The sprite name is "TreasureChest" followed by "00_" and the rarity's integer value: a
        // rarity of 2 gives "TreasureChest00_2". SortDroppedTreasureIcon groups icons by the "_N"
        // part of this name.
        string spriteName = "TreasureChest";
        spriteName += string.Format("{0}_{1}", "00", (int)rare);
        iconSprite.spriteName = spriteName;

        //一定数以上追加されていたら先頭のアイコンを削除
        if (droppedTreasureIconList.Count + 1 > MAX_SHOW_DROPPED_TREASURE_ICON)
        {
            // Runs when 12 icons already exist: the oldest, rightmost icon at index 0 is destroyed
            // and removed, so the list holds 12 again after the add.
            UISprite deleteSprite = droppedTreasureIconList[0];
            Destroy(deleteSprite.gameObject);
            droppedTreasureIconList.RemoveAt(0);
        }
        else
        {
            //do nothing
        }

        // Every existing icon moves right by the new icon's own width, because widths differ by
        // rarity. The first icon triggers no shift.
        float animationlength = 0.2f;
        if (droppedTreasureIconList.Count > 0)
        {
            //レアリティによる大きさのばらつきがある為、正確な横幅を取る
            int rareIconLongWidth = iconSprite.width;

            //追加する分だけ、右にずらす
            foreach(UISprite movIcon in droppedTreasureIconList)
            {
                // The target is the icon's current x plus the width. If a previous tween on the
                // same icon has not finished, the base is its mid-tween position.
                float movedX = 
                    movIcon.transform.localPosition.x + rareIconLongWidth;

                // Animated moves ease to y=0 over 0.2 seconds. Instant moves also force y to 0 but
                // keep z.
                if (animation)
                {
                    iTween.MoveTo(movIcon.gameObject, 
                        iTween.Hash(
                            "x", movedX,
                            "y", 0f,
                            "time", animationlength,
                            "islocal", true,
                            "easetype", iTween.EaseType.easeOutCubic));
                }
                else
                {
                    movIcon.transform.localPosition = new Vector3(movedX, 0, 
                        movIcon.transform.localPosition.z);
                }
            }
        }
        else
        {
            //do nothing...
        }

        // Appended at the end, making it the newest entry and the leftmost icon.
        droppedTreasureIconList.Add(iconSprite);

        //スケールのアニメーション
        if (animation)
        {
            // Grows from 1% scale to full size over the same 0.2 seconds as the shift of the other
            // icons.
            iconSprite.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            iTween.ScaleTo(iconSprite.gameObject, 
                iTween.Hash(
                    "x", 1f,
                    "y", 1f,
                    "time", animationlength,
                    "islocal", true));
        }
        else
        {
            //do nothing
        }
    }

    /// <summary>
    /// Resets the dropped treasure icon.
    /// </summary>
    public void ResetDroppedTreasureIcon()
    {
        // Destroys every tracked icon and empties the list. Icons under the parent that are not in
        // the list are left alone.
        if (droppedTreasureIconList.Count > 0)
        {
            foreach (UISprite sprite in droppedTreasureIconList)
            {
                Destroy(sprite.gameObject);
            }

            droppedTreasureIconList.Clear();
        }
    }

    /// <summary>
    /// Sorts the dropped treasure icon.
    /// </summary>
    public void SortDroppedTreasureIcon()
    {
        // The four lists are buckets filled by the "_0" to "_3" suffix of each sprite name. Null
        // entries and names with none of these suffixes are dropped from the list after sorting,
        // though their objects are not destroyed.
        List<UISprite> list_l = new List<UISprite>();
        List<UISprite> list_r = new List<UISprite>();
        List<UISprite> list_c = new List<UISprite>();
        List<UISprite> list_legend = new List<UISprite>();

        //振り分け
        if (droppedTreasureIconList.Count > 0)
        {
            foreach (UISprite sprite in droppedTreasureIconList)
            {
                if (null != sprite)
                {
                    // The checks run in order and the first hit wins, so a name containing several
                    // of these substrings goes to the earliest matching bucket.
                    if (sprite.spriteName.Contains("_0"))
                    {
                        list_l.Add(sprite);
                    }
                    else if (sprite.spriteName.Contains("_1"))
                    {
                        list_r.Add(sprite);
                    }
                    else if (sprite.spriteName.Contains("_2"))
                    {
                        list_c.Add(sprite);
                    }
                    else if (sprite.spriteName.Contains("_3"))
                    {
                        list_legend.Add(sprite);
                    }
                    else
                    {
                        //nop...
                    }
                }
            }
        }

        //合算数
        int allcount = 0;
        allcount = list_l.Count + list_r.Count + list_c.Count + list_legend.Count;

        // With nothing to place, the method returns before clearing, so the list keeps its old
        // contents.
        if (allcount <= 0)
        {
            return;
        }

        //ソート分のリストを再規定する。
        int count = (allcount - 1);
        // The list is cleared first and rebuilt from pack at the end.
        droppedTreasureIconList.Clear();
        UISprite[] pack = new UISprite[allcount];

        // Placement runs left to right from x=9 in the order _3, _2, _1, _0, with each icon
        // advancing x by its own width. Pack is filled from its last index down, so index 0 ends
        // up as the rightmost icon, as in AddDroppedTreasureIcon.
        float startPos = 9f;
        int rarewidth = 0;
        if (list_legend.Count > 0)
        {
            foreach (UISprite icon in list_legend)
            {
                rarewidth = icon.width;
                icon.transform.localPosition = new Vector3(startPos,
                    icon.transform.localPosition.y,
                    icon.transform.localPosition.z);
                startPos += rarewidth;
                // Example: one _3, one _2 and one _0 icon give pack[2]=_3 at x=9, pack[1]=_2 at 9
                // plus its width, and pack[0]=_0 furthest right.
                pack[count] = icon;
                count--;
            }
        }
        if (list_c.Count > 0)
        {
            foreach (UISprite icon in list_c)
            {
                rarewidth = icon.width;
                icon.transform.localPosition = new Vector3(startPos,
                    icon.transform.localPosition.y,
                    icon.transform.localPosition.z);
                startPos += rarewidth;

                pack[count] = icon;
                count--;
            }
        }
        if (list_r.Count > 0)
        {
            foreach (UISprite icon in list_r)
            {
                rarewidth = icon.width;
                icon.transform.localPosition = new Vector3(startPos, 
                    icon.transform.localPosition.y, 
                    icon.transform.localPosition.z);
                startPos += rarewidth;
                pack[count] = icon;
                count--;
            }
        }
        if (list_l.Count > 0)
        {
            foreach (UISprite icon in list_l)
            {
                rarewidth = icon.width;
                icon.transform.localPosition = new Vector3(startPos,
                    icon.transform.localPosition.y, 
                    icon.transform.localPosition.z);
                startPos += rarewidth;
                pack[count] = icon;
                count--;
            }
        }

        // The rebuilt order makes the next overflow in AddDroppedTreasureIcon remove the rightmost
        // icon, which is a lowest-suffix one.
        droppedTreasureIconList = 
            new List<UISprite>(pack);
    }
    #endregion

    #region PakoView
    /// <summary>
    /// Adds the pako view.
    /// </summary>
    public void AddPakoView()
    {
        // Only one pako view can exist. A second add logs an error and keeps the existing one.
        if (pakoView != null)
        {
            Debug.LogError("ItemInventoryView AddPakoView pakoView are already exist.");
            return;
        }

        // Placed at the parent's origin. The view is reached later through GetPakoView, which
        // returns null when the view is absent.
        GameObject pakoObj = NGUITools.AddChild(pakoParent, uiPakoPref);
        
        pakoView = pakoObj.GetComponent<PakoView>();
        pakoView.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Gets the pako view.
    /// </summary>
    /// <returns>The pako view.</returns>
    public PakoView GetPakoView()
    {
        return pakoView;
    }

    /// <summary>
    /// Removes the pako view.
    /// </summary>
    public void RemovePakoView()
    {
        if (pakoView == null)
        {
            Debug.LogError("ItemInventoryView RemovePakoView pakoView is null.");
            return;
        }

        Destroy(pakoView.gameObject);
        pakoView = null;
    }
    #endregion

    #region Guide
    /// <summary>
    /// Adds the inventory guide view.
    /// </summary>
    public void AddInventoryGuideView()
    {
        // Same single-instance rule as the pako view, using the guide prefab loaded in Awake.
        if (inventoryGuideView != null)
        {
            Debug.LogError("ItemInventoryView AddInventoryGuideView inventoryGuideView are already exist.");
            return;
        }

        GameObject guideObj = NGUITools.AddChild(guideParent, uiGuidePref);

        inventoryGuideView = guideObj.GetComponent<GuideView>();
        inventoryGuideView.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Gets the inventory guide view.
    /// </summary>
    /// <returns>The inventory guide view.</returns>
    public GuideView GetInventoryGuideView()
    {
        return inventoryGuideView;
    }

    /// <summary>
    /// Removes the inventory guide view.
    /// </summary>
    public void RemoveInventoryGuideView()
    {
        if (inventoryGuideView == null)
        {
            Debug.LogError("ItemInventoryView RemoveInventoryGuideView inventoryGuideView is null.");
            return;
        }

        Destroy(inventoryGuideView.gameObject);
        inventoryGuideView = null;
    }
    #endregion

    #region SpecialPowerStar
    /// <summary>
    /// Adds the special power star view.
    /// </summary>
    public void AddSpecialPowerStarView()
    {
        if (specialPowerStarView != null)
        {
            Debug.LogError("ItemInventoryView AddSpecialPowerStarView specialPowerStarView are already exist.");
            return;
        }

        // The star prefab is loaded lazily here, so the first add pays the load cost.
        if (uiStarPref == null) 
        {
            uiStarPref = FileUtility.LoadResource(STAR_PREF_NAME) as GameObject;
        }
        else { /* no process */ }

        GameObject specialPowerStarObj = NGUITools.AddChild(starParent, uiStarPref);

        specialPowerStarView = specialPowerStarObj.GetComponent<SpecialPowerStarView>();
        specialPowerStarView.transform.localPosition = Vector3.zero;

        // Adding the view resets the stock to 1 whatever the count was before, and then refreshes
        // the label.
        specialPowerStarCount = 1;
        UpdateStarStockCount();
    }

    /// <summary>
    /// Gets the special power star view.
    /// </summary>
    /// <returns>The special power star view.</returns>
    public SpecialPowerStarView GetSpecialPowerStarView()
    {
        return specialPowerStarView;
    }

    /// <summary>
    /// Stocks the special power star.
    /// </summary>
    public void StockSpecialPowerStar()
    {
        specialPowerStarCount++;
        UpdateStarStockCount();
    }

    /// <summary>
    /// Uses the special power star.
    /// </summary>
    public void UseSpecialPowerStar()
    {
        // There is no lower bound. Calling this at 0 gives -1, and the label stays empty until the
        // count is above 0 again.
        specialPowerStarCount--;
        UpdateStarStockCount();
    }

    /// <summary>
    /// Removes the special power star view.
    /// </summary>
    public void RemoveSpecialPowerStarView()
    {
        // Removing when no star view exists logs an error and leaves the count unchanged.
        if (specialPowerStarView == null)
        {
            Debug.LogError("ItemInventoryView RemoveSpecialPowerStarView specialPowerStarView are already exist.");
            return;
        }

        Destroy(specialPowerStarView.gameObject);
        specialPowerStarView = null;
        specialPowerStarCount = 0;
        UpdateStarStockCount();
    }

    /// <summary>
    /// Gets the special power star count.
    /// </summary>
    /// <returns>The special power star count.</returns>
    public int GetSpecialPowerStarCount()
    {
        return specialPowerStarCount;
    }

    /// <summary>
    /// Updates the star stock count.
    /// </summary>
    private void UpdateStarStockCount()
    {
        // A count of 0 or less clears the label. Otherwise the count is appended to the fixed
        // prefix: 3 gives "iXIcon3".
        starStockLabel.text = specialPowerStarCount <= 0 ? 
            string.Empty : 
            string.Format ("iXIcon{0}", specialPowerStarCount);
    }
        
    /// <summary>
    /// Gets the world position of the star parent.
    /// </summary>
    /// <returns>The star parent world position.</returns>
    public Vector3 GetStarParentWorldPosition()
    {
        // A world position, unlike the local positions used by GetScreenPosition.
        return starParent.transform.position;
    }
    #endregion

    /// <summary>
    /// Gets the screen position.
    /// </summary>
    /// <returns>The screen position.</returns>
    public Vector2 GetScreenPosition(string anchor = "Center")
    {
        //親ウィンドウ(ItemInventoryWindow)のローカルポジションとアイテムグリッド(parent)のローカルポジションをたして出す
        //また、アイテムウィンドウ親(ItemInventoryWindow)のスケールをかけて座標を拡大させる
        Vector3 position = itemContentGrid.transform.parent.localPosition
            + itemContentGrid.transform.parent.parent.localPosition;

        // "Top" and "Bottom" move the point by half the window height. Any other anchor string,
        // including the default, keeps the center.
        if (anchor == "Top")
        {
            position.y += GetWindowSize().y / 2.0f;
        }
        else if (anchor == "Bottom")
        {
            position.y -= GetWindowSize().y / 2.0f;
        }
        // The offset is scaled by the x scale of this view's grandparent, and only the y part is
        // used afterwards.
        position *= transform.parent.parent.localScale.x;

        // x is always the horizontal center of the screen. y is the vertical center plus the
        // scaled offset: on a 1136-pixel-high screen with an offset of -300, y is 268.
        Vector2 screenPosition = new Vector2(
            Screen.width / 2f,
            Screen.height / 2f + position.y);

        return screenPosition;
    }

    /// <summary>
    /// Gets the size of the window.
    /// </summary>
    /// <returns>The window size.</returns>
    public Vector2 GetWindowSize()
    {
        // Reads the current width, so the value shrinks while the window is reduced.
        var windowSize = new Vector2(windowSprite.width, windowSprite.height);
        return windowSize;
    }

    /// <summary>
    /// Reductions the size of the window.
    /// </summary>
    public void ReductionWindowSize(bool animation = true)
    {
        if (!animation)
        {
            // Final reduced state: width is 80% of the Awake width (600 becomes 480), the grid is
            // scaled to 0.8 and moved to the reduced position.
            windowSprite.width = Mathf.RoundToInt(defaultWindowSize.x * 0.8f);

            itemContentGrid.transform.localScale = new Vector3(
                0.8f,
                0.8f,
                1f);

            itemContentGrid.transform.localPosition= reductionGridLocalPosition;
        }
        else
        {
            float time = 0.2f;

            // iTween calls the update and complete methods by name on this gameObject, so renaming
            // them breaks the animation without a compile error. The tween always starts from the
            // default state.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0f, 
                "to", 1f,
                "time", time,
                "onupdate", "OnUpdateReductionWindowSize",
                "oncomplete", "OnCompleteReductionWindowSize",
                "easetype", iTween.EaseType.easeOutCubic));
        }
    }

    /// <summary>
    /// Raises the update reduction window size event.
    /// </summary>
    /// <param name="val">Value.</param>
    private void OnUpdateReductionWindowSize(float val)
    {
        // The ratio runs from 1 at val=0 to 0.8 at val=1. At val=0.5 it is 0.9, so a 600-wide
        // window becomes 540.
        var reductionSizeRatio = 1f - 0.2f * (val / 1f);
        windowSprite.width = Mathf.RoundToInt(defaultWindowSize.x * reductionSizeRatio);
            
        itemContentGrid.transform.localPosition = 
            Vector3.Lerp(defaultGridLocalPosition, reductionGridLocalPosition, val);

        itemContentGrid.transform.localScale = 
            new Vector3(reductionSizeRatio, reductionSizeRatio, 1f);
    }

    /// <summary>
    /// Raises the complete reduction window size event.
    /// </summary>
    private void OnCompleteReductionWindowSize()
    {
        // Snaps to the exact reduced values after the tween, so rounding during the tween leaves
        // no drift.
        ReductionWindowSize (false);
    }

    /// <summary>
    /// Resets the size of the window.
    /// </summary>
    public void ResetWindowSize(bool animation = true)
    {
        if (!animation)
        {
            // Restores the width captured in Awake. The cast is exact because that width came from
            // an integer.
            windowSprite.width = (int)defaultWindowSize.x;

            itemContentGrid.transform.localScale = new Vector3(
                1f,
                1f,
                1f);

            itemContentGrid.transform.localPosition= defaultGridLocalPosition;

        }
        else
        {
            float time = 0.2f;

            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0f, 
                "to", 1f,
                "time", time,
                "onupdate", "OnUpdateResetWindowSize",
                "oncomplete", "OnCompleteResetWindowSize",
                "easetype", iTween.EaseType.easeOutCubic));
        }
    }

    /// <summary>
    /// Raises the update reset window size event.
    /// </summary>
    /// <param name="val">Value.</param>
    private void OnUpdateResetWindowSize(float val)
    {
        // The mirror of the reduction: the ratio runs from 0.8 to 1, and the grid lerps from the
        // reduced to the default position. At val=0.5 the ratio is 0.9.
        var resetSizeRatio = 0.8f + 0.2f * (val / 1f);

        windowSprite.width = Mathf.RoundToInt(defaultWindowSize.x * resetSizeRatio);

        itemContentGrid.transform.localPosition = 
            Vector3.Lerp(reductionGridLocalPosition, defaultGridLocalPosition, val);

        itemContentGrid.transform.localScale = 
            new Vector3(resetSizeRatio, resetSizeRatio, 1f);
    }
        
    /// <summary>
    /// Raises the complete reset window size event.
    /// </summary>
    private void OnCompleteResetWindowSize()
    {
        // Snaps to the exact default width, scale and position once the reset tween ends.
        ResetWindowSize (false);
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        // Only drops references. The child views and icons are not destroyed here, and the prefab
        // assets are not unloaded.
        droppedTreasureIconList = null;
        pakoView = null;
        inventoryGuideView = null;
        specialPowerStarView = null;

        if (itemContentPref != null)
        {
            itemContentPref = null;
        }
        else { /* no process */ }

        if (droppedTreasureIconPref != null)
        {
            droppedTreasureIconPref = null;
        }
        else { /* no process */ }

        if (null != uiPakoPref)
        {
            uiPakoPref = null;
        }
        else { /* no process */ }

        if (null != uiGuidePref)
        {
            uiGuidePref = null;
        }
        else { /* no process */ }

        if (null != uiStarPref)
        {
            uiStarPref = null;
        }
        else { /* no process */ }
    }

    /// <summary>
    /// Sets the window depth.
    /// </summary>
    /// <param name="d">Depth.</param>
    public void SetWindowDepth(int d)
    {
        // The window takes depth d, slot sprites d+2 and slot labels d+3, so slots draw above the
        // window: d=10 gives 10, 12 and 13.
        windowSprite.depth = d;

        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null)
        {
            foreach(var view in viewArray)
            {
                view.SetSpriteDepth(d + 2);
                view.SetLabelDepth(d + 3);
            }
        }
    }

    /// <summary>
    /// Resets the window depth.
    /// </summary>
    public void ResetWindowDepth()
    {
        // Restores the window depth captured in Awake. Each slot restores its own stored depths.
        windowSprite.depth = defaultWindowSpriteDepth;

        ItemContentView[] viewArray = gameObject.GetComponentsInChildren<ItemContentView>();
        if (viewArray != null)
        {
            foreach(var view in viewArray)
            {
                view.ResetSpriteDepth();
                view.ResetLabelDepth();
            }
        }
    }
}
