/*
 * Builds and lays out the main menu window. AddMenuContents matches the saved unlock list against
 * a Lua table and master data, creates one button per matching menu entry, and records each in
 * _btnList. It then widens the background, colliders and panel clip to the widest label and orders
 * the rows by master index. Update hands _btnList to the MenuNewIcon component that Start adds. A
 * second section fills a grid with views of owned collectable items, rebuilding them on request.
 * Press callbacks are wired onto buttons and item views only after they exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SLua;

[RequireComponent(typeof(MenuNewIcon))]
[RequireComponent(typeof(MainMenuBtns))]
public class MainMenuWindowView: MonoBehaviour
{   private const int MAX_COLLECTABLE_ITEM_VIEW_LIST_LENGTH = 7;
    public GameObject posOffset;

    public GameObject menuBtn;
    public GameObject bg;
    public GameObject title;

    public GameObject windowParent;
    public GameObject collisionObj;
    /// <summary>
    /// Caps posCount, so the background height stops growing after nine rows; it is also the button
    /// count at or below which the scroll view is disabled.
    /// </summary>
    private int maxMenuNum = 9;

    public GameObject gridObj;
    private MenuNewIcon _newIcon;
    public UIPanel panel;

    public int rayDistance = 10;
    public UIScrollView scrollView;

    /// <summary>
    /// Holds one entry per created button; AddMenuContents appends and sorts it, Update reads it
    /// every frame and ShowButtonNewIconRequest searches it.
    /// </summary>
    private List<DebugBtnInfo>   _btnList = new List<DebugBtnInfo>();

    [SerializeField]
    private GameObject                  _collectableItemParentObject = null;
    private List<CollectableItemView>   _collectableItemViewList = new List<CollectableItemView>();

    void Start()
    { 
        // _newIcon stays null until Start adds the component here, and Update dereferences it.
        _newIcon = gridObj.AddComponent<MenuNewIcon>();
    }

    void Update()
    {
        // Called every frame with the current list, so the icon motion follows any hasNewIcon
        // changes on the buttons.
        _newIcon.UpdateIconMotion(_btnList);
    }

    /// <summary>
    /// Builds one button per menu that is unlocked, present in the AlrelinFunctions Lua table and of
    /// popup type. It then sizes the background, collider and clip region to the widest label and
    /// lays the buttons out in master index order. Each call appends to _btnList and clones new
    /// rows.
    /// </summary>
    public void AddMenuContents(bool hasAnimation)
    {
        MainMenuBtns moneBtns;
        UISprite spriteBg = bg.GetComponent<UISprite>();
        int            posCount = 0;
        int            menuCount = 0;

        // The outer loop follows the saved unlock order and scans the whole Lua table for each id.
        // An id with no matching key makes no button, and a duplicated id makes two.
        List<string> unlockAlrelinFunctions = SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions;
        LuaTable luaTable = MelteRen.GetInstance().luaContext.getTable("AlrelinFunctions");

        // Rows are spaced by this height: row i sits at y = -cellHeight * i.
        var cellHeight = gridObj.GetComponent<UIGrid>().cellHeight;

        var widthList = new List<int>();
        for (int i = 0; i < unlockAlrelinFunctions.Count; i++)
        {            
            foreach (LuaTable.TablePair pair in luaTable)
            {
                if (pair.key.ToString() == unlockAlrelinFunctions[i])
                {
                    AlrelinFunctionsMasterData alrelin = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(pair.key.ToString());
                    // Only master entries whose function type is MENU and menu type DEFAULT become
                    // buttons.
                    if (alrelin.functionType == (int)AlrelinFunctionType.MENU && alrelin.menuType == (int)AlrelinMenuType.DEFAULT)
                    {
                        string menuName = alrelin.name;
                        int menuIndex = alrelin.index;
                        string actionType = alrelin.actionType;

                        //0件の場合はボタン表示しない
                        if (actionType == AlrelinFunctionActionType.EVENTDUNGEON)
                        {
                            // The event dungeon entry is skipped only when there are no unlocked
                            // event dungeons and no lock history. The continue moves to the next
                            // table pair, so neither posCount nor menuCount is increased.
                            var events = SaveDataManager.GetInstance().PlayerParams.unlockEventDungeons;
                            if (events == null || events.Count == 0)
                            {
                                var history = LockDungeonHistoryMasterManager.GetInstance().GetHistory();

                                if (history == null || history.Count == 0)
                                {
                                    continue;
                                }
                            }
                        }

                        DebugBtnInfo info = new DebugBtnInfo();
                        // The first matching entry reuses the menuBtn template itself, and later
                        // entries are cloned from it. The first button never gets the suffix or
                        // the hasNewIcon check below.
                        if (posCount == 0)
                        {
                            moneBtns = menuBtn.GetComponent<MainMenuBtns>();
                            moneBtns.id = actionType;

                            // labels[0] is taken as the button's text label; each width stored is
                            // its printed width plus 10 pixels of padding.
                            UILabel[] labels = menuBtn.GetComponentsInChildren<UILabel>();
                            labels[0].text = menuName;

                            moneBtns.lb = labels[0];
                            moneBtns.menuName = menuName;

                            widthList.Add((int)(labels[0].printedSize.x + 10));

                            BoxCollider collider = menuBtn.GetComponent<BoxCollider>();
                            // The collider spans the label plus padding and is centred at half
                            // that width, so its left edge sits at the button's origin. For
                            // example, a 90-wide label gives size 100 and centre x 50. The final
                            // layout loop overwrites both values.
                            collider.size = new Vector3(labels[0].printedSize.x + 10, 20, 1);
                            collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0, 0);

                            info.bc = collider;
                            info.index = menuIndex;
                            info.btn = menuBtn;
                            info.mBtn = moneBtns;
                            info.lb = labels[0];
                        }
                        else
                        {
                            // The clone is parented under gridObj. Its y comes from posCount,
                            // which stops at nine, so rows past the tenth overlap until the
                            // re-layout loop below.
                            GameObject resultObj = NGUITools.AddChild(gridObj, menuBtn);
                            resultObj.transform.localPosition = new Vector3(0, -cellHeight * posCount, 0);
                            resultObj.transform.localScale = new Vector3(3, 3, 1);

                            moneBtns = resultObj.GetComponent<MainMenuBtns>();
                            moneBtns.id = actionType;

                            UILabel[] labels = resultObj.GetComponentsInChildren<UILabel>();
                            moneBtns.lb = labels[0];
                            moneBtns.menuName = menuName;

                            // myroom becomes true when this action type equals any entry of the
                            // saved menuSelected list; false leads to the suffixed label and
                            // hasNewIcon set.
                            var myroom = false;

                            var menuSelected = SaveDataManager.GetInstance().PlayerParams.menuSelected;
                            for (int j = 0; j < menuSelected.Count; j++)
                            {
                                if (actionType.ToString() == menuSelected[j])
                                {
                                    myroom = true;
                                }
                            }

                            // For HARAHERI, a match in menuSelected is not enough. myroom turns
                            // false again if any unlocked adventurer id, or any id related to one,
                            // has notice info and either has no recorded last-select time or
                            // IsUpdate reports it newer. Ids without notice info are ignored.
                            if (actionType == AlrelinFunctionActionType.HARAHERI)
                            {
                                if (myroom)
                                {
                                    //ハラヘリ冒険者の未読チェック
                                    var ids = new List<string>();

                                    var unlockHaraheriAdventurerIds = SaveDataManager.GetInstance().PlayerParams.unlockHaraheriAdventurers;
                                    foreach (var unlockHaraheriAdventurerId in unlockHaraheriAdventurerIds)
                                    {
                                        var relatedMasterDataIds = HaraheriAdventurerMasterManager.GetInstance().GetRelatedMasterDataIds(unlockHaraheriAdventurerId);
                                        if (relatedMasterDataIds != null && relatedMasterDataIds.Length > 0)
                                        {
                                            ids.AddRange(relatedMasterDataIds);
                                        }

                                        // Each adventurer's own id is queued after its related
                                        // ids, so both are checked.
                                        ids.Add(unlockHaraheriAdventurerId);
                                    }

                                    var historyDic = SaveDataManager.GetInstance().PlayerParams.haraheriAdventurerLastSelectTime;
                                    foreach (var id in ids)
                                    {
                                        var masterData = HaraheriAdventurerMasterManager.GetInstance().GetHaraheriAdventurerUpdateNoticeInfo(id);

                                        if (masterData != null)
                                        {
                                            if (!historyDic.ContainsKey(id))
                                            {
                                                myroom = false;
                                                break;
                                            }
                                            else
                                            {
                                                if (masterData.IsUpdate(historyDic[id]))
                                                {
                                                    myroom = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The width is read after the text is set, so it includes the suffix
                            // when one is appended.
                            if (myroom)
                            {
                                labels[0].text = menuName;
                                widthList.Add((int)(labels[0].printedSize.x + 10));

                                moneBtns.hasNewIcon = false;
                            }
                            else
                            {
                                // The appended suffix lengthens the printed label, and that longer
                                // width is what enters widthList and sizes this collider.
                                labels[0].text = menuName + "iNew!_00";
                                widthList.Add((int)(labels[0].printedSize.x + 10));

                                moneBtns.hasNewIcon = true;
                            }

                            BoxCollider collider = resultObj.GetComponent<BoxCollider>();
                            collider.size = new Vector3(labels[0].printedSize.x + 10, 20, 1);
                            collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0, 0);

                            info.bc = collider;
                            info.index = menuIndex;
                            info.btn = resultObj;
                            info.mBtn = moneBtns;
                            info.lb = labels[0];
                        }               
                       
                        // Entries accumulate across calls, since the list is never cleared here.
                        _btnList.Add(info);

                        // posCount counts rows for the background height but stops at maxMenuNum,
                        // while menuCount counts every button created.
                        if (posCount < maxMenuNum)
                        {
                            posCount++;
                        }

                        menuCount++;
                    }
                }
            }
        }

        // Scrolling stays enabled only when more than nine buttons were created.
        if (menuCount <= maxMenuNum)
        {
            scrollView.enabled = false;
        }

        // After the ascending sort the last element is the widest. With no buttons longestNum is
        // -1, which sends the layout to the else branch.
        widthList.Sort();
        int longestNum = (int)widthList.Count-1;
        
        int menuMax = 640;
        // Taken when the widest label is at least the background width. The background is widened
        // to that label and shifted by half the growth plus 3. For example, width 200 and widest
        // 260 give plusMenuWidth 60 and background x 33. Later steps read the widened width.
        if (longestNum >= 0 && widthList[longestNum]>=spriteBg.width)
        {
            float plusMenuWidth = widthList[longestNum] - spriteBg.width;
            spriteBg.width = widthList[longestNum];
            bg.transform.localPosition = new Vector3(plusMenuWidth * 0.5f + 3.0f, 82, 0);
            title.transform.localPosition = new Vector3(plusMenuWidth * 0.5f + 3.0f, 0, 0);

            posOffset.transform.position = new Vector3(0f, 0.5f, posOffset.transform.position.z);
            // With animation, x slides to -200 over 0.15 s while y is set to 200 at once; without
            // it, both are set directly.
            if (hasAnimation)
            {
                iTween.MoveTo(posOffset, iTween.Hash("x", -200f, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
                posOffset.transform.localPosition = new Vector3(posOffset.transform.localPosition.x, 200f, 0f);
            }
            else
            {
                posOffset.transform.localPosition = new Vector3(-200.0f, 200, 0);
            }
   
            // Uses the widened width, for example 640 - 260 * 3 = -140.
            windowParent.transform.localPosition = new Vector3(menuMax - spriteBg.width * 3, 0f, 0f);

            // Integer division gives x = -320.
            collisionObj.transform.localPosition = new Vector3(-menuMax / 2, 0f, collisionObj.transform.localPosition.z);
            // The x and z components of the clip region each grow by the widest label width, while
            // y and w are kept.
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + widthList[longestNum],
                                                               panel.baseClipRegion.y,
                                                               panel.baseClipRegion.z + widthList[longestNum],
                                                               panel.baseClipRegion.w);
        }
        else
        {
            // The background keeps its width here, and the offset is twice that width plus 22, for
            // example 422 for width 200.
            posOffset.transform.localPosition = new Vector3(spriteBg.width * 2+22, 200, 0);
            if (hasAnimation)
            {
                // With animation the window starts at x 200 and slides to 0 over 0.15 s.
                windowParent.transform.localPosition = new Vector3(200, 0f, 0f);
                iTween.MoveTo(windowParent, iTween.Hash("x", 0, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
            }
            else
            {
                windowParent.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }

        // Sorts by master index ascending, so the loop below shows the rows in index order rather
        // than unlock order.
        _btnList.Sort((t1, t2) =>
                      {
                          return t1.index - t2.index;
                      });

        for (int i = 0; i < _btnList.Count; i++)
        {
            // Every collider is reset to the final background width minus 10 by 22, replacing the
            // per-label sizes above. Each button moves to its sorted row.
            _btnList[i].bc.size = new Vector3(spriteBg.width - 10, 22, 1);
            _btnList[i].bc.center = new Vector3((spriteBg.width - 10) * 0.5f, 0, 0);
            _btnList[i].btn.transform.localPosition = new Vector3(0, -cellHeight * i, 0);
        }

        // Height comes from the capped posCount. Three or more rows give 54 + 20 * (n - 1), for
        // example 134 for five rows and at most 214 for nine. Two rows give 70, and one or none
        // give 42.
        if (posCount>=3)
        {
            spriteBg.height = 54 + 20 * (posCount - 1);
        }
        else if (posCount >= 2)
        {
            spriteBg.height = 70;
        }
        else
        {
            spriteBg.height = 42;
        }

    }

    public float GetBgWidth()
    {
        // Returns the current width, which AddMenuContents may already have widened.
        return bg.GetComponent<UISprite>().width;
    }

    public void SetOnPressButtonCallback(Action<string, Vector3, Vector3> callback)
    {
        // The MainMenuBtns on this object itself is excluded by the transform check, so only
        // descendant buttons get the callback. Call this after AddMenuContents so that the cloned
        // buttons exist.
        MainMenuBtns[] mainMenuButtons = this.gameObject.GetComponentsInChildren<MainMenuBtns>();

        if (mainMenuButtons != null && mainMenuButtons.Length > 0)
        {
            foreach (MainMenuBtns mainMenuButton in mainMenuButtons)
            {
                if (mainMenuButton.transform != this.transform)
                {
                    mainMenuButton.onPressButtonCallback = callback;
                }
            }
        }        
    }

    /// <summary>
    /// アイテムビューを追加
    /// </summary>
    public void AddCollectableItemView(List<CollectableItemInfo> itemInfoList)
    {
        // The prefab is loaded on each call. Each view is named with its position as two digits,
        // for example CollectableItem03.
        GameObject itemPrefab = FileUtility.LoadResource("Prefabs/Room/CollectableItem") as GameObject;

        int count = 0;
        foreach (CollectableItemInfo info in itemInfoList)
        {
            GameObject itemObject = NGUITools.AddChild(_collectableItemParentObject, itemPrefab);
            itemObject.name = string.Format("CollectableItem{0}", count.ToString("D2"));

            CollectableItemView collectableItemView = itemObject.GetComponent<CollectableItemView>();
            collectableItemView.Init(info.itemID, info.spriteName, info.count);

            _collectableItemViewList.Add(collectableItemView);

            count++;

            // Once seven views are added the warning is logged and the loop stops, so any further
            // infos are dropped.
            if(count >= MAX_COLLECTABLE_ITEM_VIEW_LIST_LENGTH)
            {
                Debug.LogWarning(string.Format("MainMenuWindowView AddCollectableItemView (count >= MAX_COLLECTABLE_ITEM_VIEW_LIST_LENGTH):true count:{0} itemInfoList.Length:{1}", count, itemInfoList.Count));
                break;
            }
        }

        UIGrid grid = _collectableItemParentObject.gameObject.GetComponent<UIGrid>();
        // Makes the grid reposition its children on its next update, including the views just
        // added.
        grid.repositionNow = true;
    }

    /// <summary>
    /// アイテムビューを更新
    /// </summary>
    public void UpdateCollectableItemView()
    {
        // The list is only null after OnDestroy has run.
        if (_collectableItemViewList == null) { return; }

        string[] ids = DRMasterManager.GetInstance().GetMasterData().showMainMenuItemIDs;
        // With no configured ids the existing views are kept as they are.
        if(ids == null) { return; }

        foreach(CollectableItemView collectableItemView in _collectableItemViewList)
        {
            // The list is cleared right after destruction is requested, so only the rebuilt views
            // stay referenced.
            GameObject.Destroy(collectableItemView.gameObject);
        }

        _collectableItemViewList.Clear();

        List<CollectableItemInfo> infoList = new List<CollectableItemInfo>();
        foreach (string id in ids)
        {
            // Only ids the player owns at least one of, and that have item master data, get a
            // view, in the order of the configured ids. If none qualify the grid is left empty.
            int itemCount = EventSequenceFunctions.GetInstance().GetOwnedItemCount(id);
            if (itemCount > 0)
            {
                ItemMasterData masterData = ItemMasterManager.GetInstance().GetMasterData(id);
                if(masterData != null)
                {
                    CollectableItemInfo info = new CollectableItemInfo();
                    info.itemID = id;
                    info.spriteName = masterData.icon;
                    info.count = itemCount;
                    infoList.Add(info);
                }
            }
        }

        if (infoList.Count > 0)
        {
            AddCollectableItemView(infoList);
        }
    }

    /// <summary>
    /// コールバックをセット
    /// </summary>
    /// <param name="callback">コールバック</param>
    public void SetPressCollectableItemViewCallback(Action<string> callback)
    {
        // Only the views that exist now get the callback; after UpdateCollectableItemView rebuilds
        // them it must be set again.
        if (_collectableItemViewList.Count > 0)
        {
            foreach(CollectableItemView collectableItemView in _collectableItemViewList)
            {
                collectableItemView.onPressItemViewCallback = callback;
            }
        }
    }

    public void ShowButtonNewIconRequest(string actionType)
    {
        // Flags the first button whose id equals the action type; MenuNewIcon sees the flag
        // through Update, and the label text is left unchanged. When nothing matches, a warning is
        // logged instead.
        foreach (var info in _btnList)
        {
            if (info.mBtn.id == actionType)
            {
                info.mBtn.hasNewIcon = true;
                return;
            }
        }
        Debug.LogWarning(string.Format("MainMenuWindowView ShowButtonNewIconRequest actionType:{0} are not exist.", actionType));
    }

    void OnDestroy()
    {
        // Setting the list to null makes later UpdateCollectableItemView calls return at once.
        _collectableItemViewList.Clear();
        _collectableItemViewList = null;
    }
}
