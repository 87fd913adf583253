/*
 * Builds one scrolling popup menu of selectable entries for the room's main menu: dungeons
 * (normal, Yamanote or special), hungry adventurers (haraheri) or item-shop functions, chosen in
 * Init by requestStateName. Each builder fills the bg sprite's menuBtn template for the first
 * entry, clones it with NGUITools.AddChild for the rest, and records every button in _btnList. It
 * then widens the bubble to the longest label, gives every collider that common width and hands
 * the rows to MenuScrollManager. For the special list, unlocked lock dungeons from the history are
 * grouped, sorted by a static sort mode that OnSortItem cycles, and placed after the event
 * dungeons by UpdateItems. Update animates markers each frame through the MenuNewIcon and
 * MenuLockDungeonIcon components that Init adds.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[RequireComponent (typeof(MenuLockDungeonIcon))]
[RequireComponent (typeof(TowerSelectBtns))]
[RequireComponent(typeof(MenuNewIcon))]
public class TowerSelectWindowView : MonoBehaviour{

    public GameObject posOffset ; //タワー選択ボタンの原点位置

    /// <summary>
    /// Template button. The first entry reuses it and the rest are NGUITools.AddChild copies of it,
    /// so a TowerSelectBtns added to it before cloning is present on every clone and
    /// GetComponent&lt;TowerSelectBtns&gt; can find it.
    /// </summary>
    public GameObject menuBtn ;
    public GameObject bg ;
    public GameObject title ;
    public UILabel titleLb ;
    public UISprite titleBg ;
    public UILabel sortButtonLabel;
    public GameObject sortButton;
    public UIPanel panel;    // Panel clipRegionの調整用
    public UIScrollView scrollView;    // 禁断スクロールの有無の調整用
    /// <summary>
    /// Cap on the visible row count. count stops growing here, so it limits the background height,
    /// and a total at or below it turns scrolling off for the dungeon and item-shop lists.
    /// </summary>
    public int maxMenuNum = 7 ;
	/// <summary>
	/// Same cap for the haraheri list, which also passes it to MenuScrollManager.Initialize instead
	/// of the fixed 7 used elsewhere.
	/// </summary>
	private int _maxMenuNum_haraheri = 8;
    public int rayDistance = 10 ;
    private MenuScrollManager _mScrollManager;
    private MenuNewIcon _newIcon;
    private MenuLockDungeonIcon _lockDungeonIcon;

    /// <summary>
    /// Every button built, in build order. Update, the collider resize loops, the name numbering
    /// and SetOnPressButtonCallback all walk it.
    /// </summary>
    private List<DebugBtnInfo> _btnList = new List<DebugBtnInfo>();
    /// <summary>
    /// Only the lock-dungeon buttons, which are also in _btnList. This list is passed to
    /// MenuLockDungeonIcon each frame.
    /// </summary>
    private List<DebugBtnInfo> _lbtnList = new List<DebugBtnInfo>();
    private List<DungeonSortInfo> _dungeonSortInfoList = new List<DungeonSortInfo>();    // スペシャルダンジョンの並び替え用リスト
    /// <summary>
    /// Holds every history entry under its hash key, the representative included. The list length
    /// becomes collectCount, and its keys fill collectLockDungeonKeyArray on the button.
    /// </summary>
    private Dictionary<string, List<DungeonSortInfo>> _collectLockDungeonInfoDictionary = new Dictionary<string, List<DungeonSortInfo>>();    // スペシャルダンジョンでコレクトされたロックダンジョンのDictionary

    // =========================================
    // ソート
    // =========================================
	public enum eSortType
	{
        RarityInDescendingOrder, //降順评级
        RarityInAscendingOrder, //评级升序
        IndexInDescendingOrder, //索引按降序索引
        IndexInAscendingOrder, //索引按升序索引
		/// <summary>
		/// Count of real sort modes. OnSortItem uses it as the modulo so the mode wraps from the
		/// last value back to the first.
		/// </summary>
		MaxValue,
	}
    /// <summary>
    /// Static, so it is shared by all instances and kept after the window closes. A reopened
    /// special list is sorted in the mode last chosen.
    /// </summary>
    private static eSortType _currentSortType = eSortType.RarityInDescendingOrder;    // 状態
    public Vector3 sortButtonOffset = new Vector3(0f, 42.0f, 0f);    // ソートボタンを表示するＹ座標オフセット
    /// <summary>
    /// One row of the lock-dungeon list. The representative of each hash key is sorted and shown,
    /// and gameObject links it to its button so UpdateItems can move the button.
    /// </summary>
    private class DungeonSortInfo
    {
        public string lockDungeonKey;
        public string id;
        public GameObject gameObject;
        /// <summary>
        /// Taken from the third '_'-separated part of the history key. For a key like a_b_42 it is
        /// 42, and it stays 0 when there are fewer parts or the text is not a number.
        /// </summary>
        public long index;
        public int rare;
        public int level;
        /// <summary>
        /// Starts at 1 per entry. The representative's value is raised as more entries share its
        /// hash key.
        /// </summary>
        public int collectCount;
    }
    // =========================================
    // ソート
    // =========================================

    string _requestStateName;
    /// <summary>
    /// Must be set before Init, because Init and AddMenuContents choose their content and title by
    /// comparing it with fixed state names.
    /// </summary>
    public string requestStateName
    {
        get { return this._requestStateName; }
        set { this._requestStateName = value; }
    }
    /// <summary>
    /// Adds the icon components that Update relies on, then runs one builder. posOffsetPosition is
    /// used only by the item-shop list, for the Y of posOffset. Init must run before the first
    /// Update, or the icon fields are still null there.
    /// </summary>
    public void Init(Vector3 posOffsetPosition = default(Vector3))
    {
        _newIcon = gameObject.AddComponent<MenuNewIcon>();    // NEWアイコンの設定用
        _lockDungeonIcon = gameObject.AddComponent<MenuLockDungeonIcon>();    // ロックダンジョンアイコンの更新用

        // The haraheri and item-shop states have their own builders. Every other state, including
        // the three dungeon lists, goes to AddMenuContents.
        if (requestStateName == "RoomMainMenuHaraheriAdventurerListState")
        {
            AddMenuContentsForHaraheriAdventurer();
        }
        else if (requestStateName == "RoomMainMenuItemShopListState")
        {
            AddMenuContentsForItemShop(posOffsetPosition);
        }
        else
        {
            AddMenuContents();
        }
    }

    /// <summary>
    /// Runs every frame and passes the whole button list and the lock-dungeon subset to the two
    /// icon components for their motion.
    /// </summary>
    void Update()
    {
        _newIcon.UpdateIconMotion(_btnList);
        _lockDungeonIcon.UpdateIconMotion(_lbtnList);
    }

    #region ダンジョン
    /// <summary>
    /// Builds the dungeon list in three passes. The first pass creates one button per unlocked id
    /// found in the master key list, the second fills labels and colliders, and for the special
    /// state a third appends grouped lock dungeons. Width, collider, height and sort-button layout
    /// then follow from the longest label and the capped row count.
    /// </summary>
    public void AddMenuContents()
    {
        TowerSelectBtns towerSelectBtns;
        UISprite sprite = bg.GetComponent<UISprite>();
        int count = 0;//用来计算长度
        int count2 = 0;//用来储存个数
        List<string> idList = new List<string>();
        bool isEventDungeon = false; // 通常、イベントダンジョンある：false、特殊ダンジョン：true

		// 通常：ダンジョンリスト
		if( requestStateName == "RoomMainMenuDungeonListState" )
		{
			// Normal list: every unlocked dungeon id, with the title text only. The title
			// background width is left as it is.
			idList = SaveDataManager.GetInstance ().PlayerParams.unlockDungeons;
			titleLb.text = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_menu_003", true);
		}
		// 特殊：山手線ダンジョンリスト
		else if( requestStateName == "RoomMainMenuYamanoteDungeonListState" )
		{
			List<string> tmpIdList = SaveDataManager.GetInstance().PlayerParams.unlockKingDevilDungeons;
			titleLb.text = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_menu_000", true);
			// Fits the title background to the printed title text plus 10 units of padding.
			titleBg.width = (int)titleLb.printedSize.x + 10;
			
            idList = new List<string>();
			for( int i = 0; i < tmpIdList.Count; i++ )
			{
				if( tmpIdList[i].Contains("Dungeon_Yamanote_") )
				{
					// Takes everything after the first 17 characters, the length of the
					// Dungeon_Yamanote_ prefix, as the id to check for release.
					string yamanoteMonsterId = tmpIdList[i].Substring(17);
					// Ids whose Yamanote entry is not released are logged and left out, so they
					// get no button. Ids without the prefix are always kept.
					if( !DRMasterManager.GetInstance().IsYamanoteDungeonReleased(yamanoteMonsterId) )
					{
						Debug.LogWarning("@@@ ["+yamanoteMonsterId+"] IS NOT RELEASED!!");
						continue;
					}
				}
				idList.Add(tmpIdList[i]);
			}
		}
		// 特殊：スペシャルダンジョンリスト
		else
		{
			// Special list. isEventDungeon later switches on the sort button and the event-style
			// numbering and placement.
			idList = SaveDataManager.GetInstance ().PlayerParams.unlockEventDungeons;
			titleLb.text = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_menu_001", true);
			titleBg.width = (int)titleLb.printedSize.x + 20;
			isEventDungeon = true;
		}

        List<int> nameWidthList = new List<int>();
        // Ids the player has already selected. An id found here gets no new-entry suffix and no
        // hasNewIcon.
        Dictionary<string, bool> selectedDic = new Dictionary<string, bool>();
        List<string> selects = SaveDataManager.GetInstance().PlayerParams.dungeonSelected;
        for (int i = 0; i < selects.Count; i++)
        {
            selectedDic[selects[i]] = true;
        }

        // Button order follows idList, not this array. An unlocked id that is not among these keys
        // gets no button in either pass.
        string[] keys = DungeonsMasterManager.GetInstance().GetDungeonsListKeyArray();
        int i2 = 0;

        List<GameObject> btnObjList = new List<GameObject>();
        // First pass only creates objects. The first match puts TowerSelectBtns on the template,
        // and every later match clones it, so btnObjList holds one clone per match after the
        // first.
        for (int i = 0; i < idList.Count; i++)
        {
            for (int j = 0; j < keys.Length; j++)
            {
                if (keys[j] == idList[i])
                {
                    if (i2 != 0)
                    {
                        GameObject obj = NGUITools.AddChild(this.gameObject, this.menuBtn);
                        btnObjList.Add(obj);
                    }
                    else
                    {
                        this.menuBtn.AddComponent<TowerSelectBtns>();
                    }
                    i2++;
                }
            }
        }

        // Second pass walks the same id and key order, so the n-th match here lines up with the
        // n-th object from the first pass. i2 again counts clones only.
        i2 = 0;
        bool flag = false;
        //succeedされたダンジョンリストの確認、Bindと名前の取得
        for (int i = 0; i < idList.Count; i++)
        {
            for (int j = 0; j < keys.Length; j++)
            {
                // Reset for each key, so a selected state from one key cannot carry over to the
                // next.
                flag = false;
                if (selectedDic.ContainsKey(keys[j]))
                {
                    flag = true;
                }
                if (keys[j] == idList[i])
                {
                    // The rest of this block runs once per matching key. It builds the label text,
                    // a DebugBtnInfo and the width used for the background bubble.
                    DungeonsListData dngData = DungeonsMasterManager.GetInstance().GetDungeonsListData(keys[j]);
                    string menuName = dngData.name;
                    bool isEvent = dngData.isEvent;

                    DebugBtnInfo info = new DebugBtnInfo();

                    //成績表示
                    string trophy = GetTrophyIcon(keys[j]);

                    //bossSilhouetteNameが設定されていて、且つイベント進行済みであればバトルセレクトのアイコンに王冠を出す#11448
                    bool existBoss = false;
                    string bossSilhouetteName = dngData.bossSilhouetteName;
                    if (!string.IsNullOrEmpty(bossSilhouetteName))
                    {
                        // The flag named by bossSilhouetteName decides whether the boss counts. A
                        // missing flag (null) keeps it, "true" in any case keeps it, and any other
                        // value clears it.
                        string result = SaveDataManager.GetInstance().Flag.getVal(bossSilhouetteName);
                        if (result != null && !result.Equals("true", StringComparison.OrdinalIgnoreCase))
                        {
                            bossSilhouetteName = null;
                        }

                        if (!string.IsNullOrEmpty(bossSilhouetteName))
                        {
                            // The monster master id is the silhouette name with every "Detail"
                            // removed.
                            string bossId = bossSilhouetteName.Replace("Detail", string.Empty);
                            Dictionary<string, int> dungeonBossExists = SaveDataManager.GetInstance().PlayerParams.dungeonBossExists;
                            if (dungeonBossExists != null && dungeonBossExists.ContainsKey(keys[j]))
                            {
                                // 実装側で制御しているのでどうにもならない
                                int beatedCount = App.GetInstance().CalculateDungeonBossBeatedCount(keys[j]);
                                if (beatedCount > 0)
                                {
                                    // 討伐済み
                                    MonsterMasterData bossMasMonsterData = MonsterMasterManager.GetInstance().GetMasterData(bossId);
                                    if (bossMasMonsterData.bossDropItemInfoList != null && bossMasMonsterData.bossDropItemInfoList.Count > 0 && !keys[j].Contains("Yamanote"))
                                    {
                                        existBoss = true;
                                    }
                                }
                            }
                        }
                    }

                    // 1つ目のボタン
                    if (count == 0)
                    {
                        // The first entry fills the template itself. count is 0 only before any
                        // button has been filled, because it only goes up.
                        towerSelectBtns = this.menuBtn.GetComponent<TowerSelectBtns>();
                        towerSelectBtns.id = keys[j];
                        UILabel[] labels = this.menuBtn.GetComponentsInChildren<UILabel>();
                        UISprite[] sprites = this.menuBtn.GetComponentsInChildren<UISprite>();
                        // The first sprite found under the button is hidden on every button,
                        // template and clones alike.
                        sprites[0].enabled = false;
                        towerSelectBtns.lb = labels[0];
                        // Marker suffix for dungeons whose master data is marked as event. It is
                        // part of menuName and also of the stored menuName.
                        if (isEvent)
                        {
                            menuName += "iStar1";
                        }

                        // GetTrophyIcon returns empty when there is no trophy. Otherwise its tag
                        // is added after a space.
                        if (trophy != String.Empty)
                        {
                            menuName += " " + trophy;
                        }

                        towerSelectBtns.menuName = menuName;
                        // The width entries feed the bubble width. A boss entry reserves 40 extra
                        // units instead of 10. For a 120-wide label that gives 160 rather than
                        // 130.
                        if (flag)
                        {
                            labels[0].text = menuName;
                            if (!existBoss)
                            {
                                nameWidthList.Add((int)labels[0].printedSize.x + 10);
                            }
                            else
                            {
                                nameWidthList.Add((int)labels[0].printedSize.x + 40);
                            }
                            towerSelectBtns.hasNewIcon = false;
                        }
                        else
                        {
                            // Unselected entries get the new-entry suffix on the label only, not
                            // in menuName, and are flagged for MenuNewIcon.
                            labels[0].text = menuName + "iNew!_00";
                            nameWidthList.Add((int)labels[0].printedSize.x + 10);
                            towerSelectBtns.hasNewIcon = true;
                        }

                        // Provisional collider sized to this label plus 10 units. All colliders
                        // are later reset to the common bubble width.
                        BoxCollider collider = menuBtn.GetComponent<BoxCollider>();
                        collider.size = new Vector3(labels[0].printedSize.x + 10, 22f, 1f);
                        collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0f, 0f);
                        info.btn = this.menuBtn;
                        info.bc = collider;
                        info.mBtn = towerSelectBtns;
                        info.lb = labels[0];
                        info.isExistBoss = existBoss;
                    }
                    else
                    {
                        // btnObjList[i2] is the clone made for this match in the first pass. i2
                        // rises only in this branch.
                        GameObject obj = btnObjList[i2];
                        // Clones are set to scale 3 on X and Y. The template keeps its own scale.
                        obj.transform.localScale = new Vector3(3f, 3f, 1f);
                        towerSelectBtns = obj.GetComponent<TowerSelectBtns>();
                        towerSelectBtns.id = keys[j];
                        UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
                        towerSelectBtns.lb = labels[0];
                        if (isEvent)
                        {
                            menuName += "iStar1";
                        }

                        if (trophy != String.Empty)
                        {
                            menuName += " " + trophy;
                        }
                        towerSelectBtns.menuName = menuName;

                        UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
                        sprites[0].enabled = false;
                        if (flag)
                        {
                            labels[0].text = menuName;
                            if (!existBoss)
                            {
                                nameWidthList.Add((int)labels[0].printedSize.x + 10);
                            }
                            else
                            {
                                nameWidthList.Add((int)labels[0].printedSize.x + 40);
                            }
                            towerSelectBtns.hasNewIcon = false;
                        }
                        else
                        {
                            labels[0].text = menuName + "iNew!_00";
                            nameWidthList.Add((int)labels[0].printedSize.x + 10);
                            towerSelectBtns.hasNewIcon = true;
                        }
                        BoxCollider collider = obj.GetComponent<BoxCollider>();
                        collider.size = new Vector3(labels[0].printedSize.x + 10, 22f, 1f);
                        collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0f, 0f);

                        info.btn = obj;
                        info.bc = collider;
                        info.mBtn = towerSelectBtns;
                        info.lb = labels[0];
                        info.isExistBoss = existBoss;
                        i2++;
                    }

                    // Each filled button is recorded once, whichever branch built it.
                    _btnList.Add(info);
                    // count stops at maxMenuNum and drives the background height. count2 keeps the
                    // real total for the scroll check.
                    if (count < this.maxMenuNum)
                    {
                        count++;
                    }
                    count2++;
                }
            }
        }

        // ソートボタンラベルの設定
        if (sortButtonLabel != null)
        {
            sortButtonLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_014", true);
        }

        // 特殊ダンジョンのロックダンジョン分を追加
        Dictionary<string, LockDungeonHistoryMasterData> history = LockDungeonHistoryMasterManager.GetInstance().GetHistory();
        // Lock dungeons are added only for the special list, and only when the history is not
        // null.
        if (history != null && requestStateName == "RoomMainMenuSpecialDungeonListState")
        {
            // ソート用情報構築
            _dungeonSortInfoList.Clear();
            _collectLockDungeonInfoDictionary.Clear();
            foreach (string key in history.Keys)
            {
                int dungeonID = history[key].dungeonID;
                // Groups history entries. Entries that convert to the same dungeon id, and have
                // the same folk-craft id when folk craft applies, share one button.
                string hashKey = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(history[key].dungeonID);    // 重複を除去するためのハッシュキー
                
                DungeonsMasterData dungeonsData = DungeonsMasterManager.GetInstance().GetMasterData(hashKey, true, history[key].level);
                long index = 0;
                // Splits the history key on '_' to read a numeric index for index sorting and for
                // choosing the representative.
                string[] keyPath = key.Split(new char[]{'_'});
                if (keyPath.Length >= 3)
                {
                    long.TryParse(keyPath[2], out index);
                }

                if (LockDungeonData.IsFolkCraftValid(history[key].dungeonID))
                {
                    hashKey += "-" + PlayerParamsManager.GetInstance().CreateFolkCraftID(history[key].folkCraftKey);
                }

                DungeonSortInfo info = new DungeonSortInfo();
                info.lockDungeonKey = key;
                info.id = hashKey;
                info.index = index;
                info.rare = dungeonsData.rare;
                info.level = history[key].level;
                info.collectCount = 1;

                if (!_collectLockDungeonInfoDictionary.ContainsKey(hashKey))
                {
                    _dungeonSortInfoList.Add(info);
                    _collectLockDungeonInfoDictionary.Add(hashKey, new List<DungeonSortInfo>());
                }
                else
                {
                    for (int i = 0; i < _dungeonSortInfoList.Count; i++)
                    {
                        if (_dungeonSortInfoList[i].id == hashKey)
                        {
                            // The group list has not yet received this entry, so adding 1 gives
                            // the new total. The third entry of a key, for example, sets the count
                            // to 2 + 1 = 3.
                            _dungeonSortInfoList[i].collectCount = _collectLockDungeonInfoDictionary[hashKey].Count + 1;
                            // A later entry with a larger index replaces the representative in the
                            // list and takes over the updated count. The replaced entry stays in
                            // the group list.
                            if (_dungeonSortInfoList[i].index < info.index)
                            {
                                info.collectCount = _dungeonSortInfoList[i].collectCount;
                                _dungeonSortInfoList[i] = info;    // より古い探検を代表に
                                break;
                            }
                        }
                    }
                }
                // Every entry, representative or not, goes into the group, so the group length
                // matches collectCount.
                _collectLockDungeonInfoDictionary[hashKey].Add(info);
            }

            // Sorts the representatives before the buttons are made. Buttons are therefore created
            // in the current sort order, and UpdateItems places them by that order.
            Sort();

            for (int i = 0; i < _dungeonSortInfoList.Count; i++)
            {
                string lockDungeonKey = _dungeonSortInfoList[i].lockDungeonKey;
                // Guards the history lookups below, since the row is read back through its stored
                // history key.
                if( !history.ContainsKey(lockDungeonKey) )
                {
                    continue;
                }

                // ロックダンジョン以外の情報量
                long folkCraftKey = history[lockDungeonKey].folkCraftKey;
                // The part before '-' is the plain dungeon key used for master lookups and the
                // button id.
                string key = _dungeonSortInfoList[i].id.Split(new char[]{'-'})[0];
                int collectCount = _dungeonSortInfoList[i].collectCount;
                
                flag = false;
                // Selection is checked with the full hash key, folk-craft suffix included, not
                // with the plain key.
                if (selectedDic.ContainsKey(_dungeonSortInfoList[i].id))
                {
                    flag = true;
                }
                DungeonsListData dngData = DungeonsMasterManager.GetInstance().GetDungeonsListData(key);
                string menuName = dngData.name;
                // Replaces the plain master name with the converted name for this key and
                // folk-craft key.
                menuName = DungeonsMasterManager.GetInstance().ConvertDungeonName(key, dngData.name, folkCraftKey);
                DebugBtnInfo info = new DebugBtnInfo();
                // 1つ目のボタン
                if (count == 0)
                {
                    // Reached only when the special list produced no dungeon buttons. The template
                    // gets TowerSelectBtns here and acts as the first lock-dungeon button.
                    menuBtn.AddComponent<TowerSelectBtns>();
                    GameObject newMenuBtn = menuBtn;
                    towerSelectBtns = newMenuBtn.GetComponent<TowerSelectBtns>();
                    // Links the sort row to its button so UpdateItems can rename and move it after
                    // a later resort.
                    _dungeonSortInfoList[i].gameObject = newMenuBtn;

                    towerSelectBtns.id = key;
                    towerSelectBtns.lockDungeonKey = lockDungeonKey;
                    towerSelectBtns.lockDungeonLevel = history[lockDungeonKey].level;
                    towerSelectBtns.playCount = history[lockDungeonKey].playCount;
                    towerSelectBtns.craftKey = history[lockDungeonKey].folkCraftKey;
                    UILabel[] labels = newMenuBtn.GetComponentsInChildren<UILabel>(); ;
                    towerSelectBtns.lb = labels[0];
                    towerSelectBtns.menuName = menuName;
                    UISprite[] sprites = newMenuBtn.GetComponentsInChildren<UISprite>();
                    sprites[0].enabled = false;

                    //collectCount追加
                    string collectCountStr = string.Empty;
                    string[] collectLockDungeonKeyArray = null;
                    if (collectCount > 0)
                    {
                        collectCountStr = "x";
                        // Suffix shows the group size. For example 5 gives "x5", and anything over
                        // 99, such as 150, gives "x99+".
                        collectCountStr += (collectCount > 99) ? "99+" : collectCount.ToString();

                        int keyIndex = 0;
                        // Copies every history key of the group in insertion order onto the
                        // button.
                        collectLockDungeonKeyArray = new string[_collectLockDungeonInfoDictionary[_dungeonSortInfoList[i].id].Count];
                        foreach (DungeonSortInfo dungeonSortInfo in _collectLockDungeonInfoDictionary[_dungeonSortInfoList[i].id])
                        {
                            collectLockDungeonKeyArray[keyIndex] = dungeonSortInfo.lockDungeonKey;
                            keyIndex++;
                        }
                    }

                    towerSelectBtns.collectLockDungeonKeyArray = collectLockDungeonKeyArray;

                    if (flag)
                    {
                        // Lock-dungeon labels always carry a tag and the group suffix, and the
                        // new-entry suffix only when the hash key was not selected. Unlike normal
                        // dungeons, the width is always label plus 10.
                        labels[0].text = menuName + "iLtd00" + collectCountStr;
                        nameWidthList.Add((int)labels[0].printedSize.x + 10);
                        towerSelectBtns.hasNewIcon = false;
                    }
                    else
                    {
                        labels[0].text = menuName + "iLtd00" + collectCountStr + "iNew!_00";
                        nameWidthList.Add((int)labels[0].printedSize.x + 10);
                        towerSelectBtns.hasNewIcon = true;
                    }
                    BoxCollider collider = newMenuBtn.GetComponent<BoxCollider>();
                    collider.size = new Vector3(labels[0].printedSize.x + 10, 22f, 1f);
                    collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0f, 0f);
                    info.btn = newMenuBtn;
                    info.bc = collider;
                    info.mBtn = towerSelectBtns;
                    info.lb = labels[0];
                    // Marks the info as a lock dungeon and keeps the suffix. The entry is then
                    // recorded in both lists so MenuLockDungeonIcon sees it.
                    info.isLockDungeon = true;
                    info.collectCountStr = collectCountStr;
                    _btnList.Add(info);
                    _lbtnList.Add(info);
                }
                // 2つ目以降のボタン
                else
                {
                    // Later lock dungeons clone the template directly, unlike the dungeon pass,
                    // which pre-built its clones.
                    GameObject newMenuBtn = NGUITools.AddChild(this.gameObject, this.menuBtn);
                    towerSelectBtns = newMenuBtn.GetComponent<TowerSelectBtns>();
                    _dungeonSortInfoList[i].gameObject = newMenuBtn;

                    newMenuBtn.transform.localScale = new Vector3(3f, 3f, 1f);

                    towerSelectBtns.id = key;
                    towerSelectBtns.lockDungeonKey = lockDungeonKey;
                    towerSelectBtns.lockDungeonLevel = history[lockDungeonKey].level;
                    towerSelectBtns.playCount = history[lockDungeonKey].playCount;
                    towerSelectBtns.craftKey = history[lockDungeonKey].folkCraftKey;

                    UILabel[] labels = newMenuBtn.GetComponentsInChildren<UILabel>();
                    towerSelectBtns.lb = labels[0];
                    towerSelectBtns.menuName = menuName;
                    UISprite[] sprites = newMenuBtn.GetComponentsInChildren<UISprite>();
                    sprites[0].enabled = false;

                    //collectCount追加
                    string collectCountStr = string.Empty;
                    string[] collectLockDungeonKeyArray = null;
                    if (collectCount > 0)
                    {
                        collectCountStr = "x";
                        collectCountStr += (collectCount > 99) ? "99+" : collectCount.ToString();

                        int keyIndex = 0;
                        collectLockDungeonKeyArray = new string[_collectLockDungeonInfoDictionary[_dungeonSortInfoList[i].id].Count];
                        foreach (DungeonSortInfo dungeonSortInfo in _collectLockDungeonInfoDictionary[_dungeonSortInfoList[i].id])
                        {
                            collectLockDungeonKeyArray[keyIndex] = dungeonSortInfo.lockDungeonKey;
                            keyIndex++;
                        }
                    }

                    towerSelectBtns.collectLockDungeonKeyArray = collectLockDungeonKeyArray;

                    if (flag)
                    {
                        labels[0].text = menuName + "iLtd00" + collectCountStr;
                        nameWidthList.Add((int)labels[0].printedSize.x + 10);
                        towerSelectBtns.hasNewIcon = false;
                    }
                    else
                    {
                        labels[0].text = menuName + "iLtd00" + collectCountStr + "iNew!_00";
                        nameWidthList.Add((int)labels[0].printedSize.x + 10);
                        towerSelectBtns.hasNewIcon = true;
                    }
                    BoxCollider collider = newMenuBtn.GetComponent<BoxCollider>();
                    collider.size = new Vector3(labels[0].printedSize.x + 10, 22f, 1f);
                    collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0f, 0f);
                    info.btn = newMenuBtn;
                    info.bc = collider;
                    info.mBtn = towerSelectBtns;
                    info.lb = labels[0];
                    info.isLockDungeon = true;
                    info.collectCountStr = collectCountStr;
                    _btnList.Add(info);
                    _lbtnList.Add(info);
                }

                if (count < this.maxMenuNum)
                {
                    count++;
                }
                count2++;
            }
        }

        // 8增加了以上的情况时、列表にスクロールビューを使用していない。
        if (count2 <= this.maxMenuNum)
        {
            // With no more rows than the cap, the list does not scroll.
            scrollView.enabled = false;
        }
        // The grid is also used after the branch below for onReposition.
        UIGrid grid = this.gameObject.GetComponent<UIGrid>();

        // 特殊の場合
        if (isEventDungeon)
        {
            // Special list: the template is always named 01, and the other buttons whose id is an
            // unlocked event dungeon are numbered 02, 03 and so on in list order.
            menuBtn.name = "01";
            int btnCount = 2;
            foreach (DebugBtnInfo di in _btnList)
            {
                if (di.btn != null && di.btn.name != "01" && SaveDataManager.GetInstance().PlayerParams.unlockEventDungeons.Contains(di.mBtn.id))
                {
                    di.btn.name = btnCount.ToString("D2");
                    btnCount++;
                }
            }
            // Lock-dungeon buttons are named and placed by UpdateItems, below the event dungeons.
            UpdateItems();
        }
        else
        {
            // List order (btn name)
            if (_btnList.Count > 0)
            {
                // Names count down from the button total, so with three buttons the first built is
                // 03 and the last is 01, giving the grid a reversed name order.
                int p = !isEventDungeon ? _btnList.Count : _btnList.Count + 1;
                foreach (DebugBtnInfo di in _btnList)
                {
                    if (di.btn != null)
                    {
                        di.btn.name = p.ToString("D2");
                        p--;
                    }
                }
            }
            // List reposition
            if (grid != null)
            {
                // Asks the grid to lay out again using the new names.
                grid.repositionNow = true;
            }
        }

        // After the ascending sort, the last element is the widest label with padding.
        nameWidthList.Sort();
        int l = nameWidthList.Count - 1;
        // ロングネームでの吹き出しの長さの調整
        if (nameWidthList[l] >= sprite.width)
        {
            // Growth of the bubble. With a 100-wide sprite and a 150 entry this is 50, the sprite
            // becomes 154, and bg and title move to x = 28 to stay centred.
            float newWidth = nameWidthList[l] - sprite.width; // 按键的长度
            sprite.width = nameWidthList[l] + 4;
            this.bg.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 82f, 0f);
            this.title.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 0f, 0f);
            const float MAX_POS_OFFSET_X = 198f;    // posOffsetの絶対値の最大値
            // posOffset moves left by the bubble width, but never more than 198. A 154-wide bubble
            // puts it at x = -154.
            float posOffsetX = Mathf.Min((float)sprite.width, MAX_POS_OFFSET_X);    // posOffsetの絶対値
            this.posOffset.transform.localPosition = new Vector3(-posOffsetX, 160f, 0f);
            // Both the x and z components of the clip region grow by the widest entry, to take in
            // the wider labels.
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + nameWidthList[l], panel.baseClipRegion.y,
                panel.baseClipRegion.z + nameWidthList[l], panel.baseClipRegion.w);
        }
        else
        {
            const int MIN_WIDTH = 90;
            // Otherwise the bubble is set to 90. The shift can be negative: a 100-wide sprite
            // gives -10 and an x of -2.
            float newWidth = MIN_WIDTH - sprite.width; // 按键的长度
            sprite.width = MIN_WIDTH;
            this.bg.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 82f, 0f);
            this.title.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 0f, 0f);
            // Placement of posOffset depends on the main menu window's background width, at or
            // below 84 or above it.
            if (RoomViewController.GetInstance().GetMainMenuWindowView().GetBgWidth() <= 84f)
            {
                this.posOffset.transform.localPosition = new Vector3(0f, 160f, 0f);
            }
            else
            {
                this.posOffset.transform.localPosition = new Vector3(-100f, 160f, 0f);
            }
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + MIN_WIDTH, panel.baseClipRegion.y,
                panel.baseClipRegion.z + MIN_WIDTH, panel.baseClipRegion.w);
        }

        //Scrollで、ボタンが無効になる現象の対応：colliderの変更
        for (int j = 0; j < _btnList.Count; j++)
        {
            // Every collider gets the bubble width minus 10, centred on its right half, so all
            // rows can be hit across the same width whatever their label length.
            _btnList[j].bc.size = new Vector3(sprite.width - 10, 22f, 1f);
            _btnList[j].bc.center = new Vector3((sprite.width - 10) * 0.5f, 0f, 0f);
        }

        //高さの設定
        sprite.height = 44 + 20 * (count - 1);

        // ソートボタンのＹ座標を設定
        if (sortButton != null)
        {
            // The sort button is shown only for the special list, but it is still positioned every
            // time.
            sortButton.SetActive(isEventDungeon);
            Vector3 sortButtonPosition = sortButton.transform.localPosition;

            // Placed 3 times the bubble height below, plus the offset. A height of 84 gives y =
            // -252 + 42 = -210.
            sortButtonPosition.y = -sprite.height * 3.0f;
            sortButton.transform.localPosition = sortButtonPosition + this.sortButtonOffset;
        }

        // MenuScrollManager is set up only after the grid's next reposition. The null test is
        // Unity's check that this component has not been destroyed by then.
        grid.onReposition = () =>
        {
            if (this != null)
            {
				_mScrollManager = this.gameObject.GetComponent<MenuScrollManager>();
				_mScrollManager.Initialize( 7 );
            }
        };
	}
    #endregion

    #region ハラヘリ
    /// <summary>
    /// Builds the haraheri adventurer list. It positions its rows itself from the grid's cell
    /// height instead of asking for a grid reposition, and it starts the scroll manager with 8
    /// rows.
    /// </summary>
    protected void AddMenuContentsForHaraheriAdventurer()
    {
        TowerSelectBtns towerSelectBtns;
        UISprite sprite = this.bg.GetComponent<UISprite>();
        int count = 0;//用来计算长度
        int count2 = 0;//用来储存个数
        this.titleLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_menu_002",true);
        this.titleBg.width = (int)this.titleLb.printedSize.x + 8;    // 文字用幅：適宜調整
        List<string> idList = new List<string>();
        List<string> haraheriAdventurers = SaveDataManager.GetInstance().PlayerParams.unlockHaraheriAdventurers;
        foreach (string haraheriAdventurer in haraheriAdventurers)
        {
            string[] relatedMasterDataIds = HaraheriAdventurerMasterManager.GetInstance().GetRelatedMasterDataIds(haraheriAdventurer);
            if (relatedMasterDataIds != null && relatedMasterDataIds.Length > 0)
            {
                // Related master ids are added in reverse order before their adventurer. Related A
                // and B give the order B, A, then the adventurer.
                for (int i = relatedMasterDataIds.Length - 1; 0 <= i; --i)
                {
                    idList.Add(relatedMasterDataIds[i]);
                }
            }
            // The unlocked adventurer itself always follows its related ids, even when it has
            // none.
            idList.Add(haraheriAdventurer);
        }

        // Row pitch for the manual layout below. The code requires a UIGrid on this object.
        float cellHeight = this.gameObject.GetComponent<UIGrid>().cellHeight;
        List<int> haraheriNameWidthList = new List<int>();    // ハラヘリボタンの吹き出し幅用
        Dictionary<string, bool> selectedDic = new Dictionary<string, bool>();
        List<string> haraheriSelects = SaveDataManager.GetInstance().PlayerParams.haraheriAdventurerSelected;
        for (int i = 0; i < haraheriSelects.Count; i++)
        {
            selectedDic[haraheriSelects[i]] = true;
        }

        int i2 = 0;
        List<GameObject> btnObjList = new List<GameObject>();
        for (int i = 0; i < idList.Count; i++)
        {
            if (i2 != 0)
            {
                GameObject obj = NGUITools.AddChild(base.gameObject, this.menuBtn);
                // Clones are named from the total down. With 3 ids the clones are 02 and 01, and
                // the template keeps its name.
                obj.name = (idList.Count - i).ToString("D2");
                btnObjList.Add(obj);
            }
            else
            {
                this.menuBtn.AddComponent<TowerSelectBtns>();
            }
            i2++;
        }

        Dictionary<string, string> haraheriLastSelectTimes = SaveDataManager.GetInstance().PlayerParams.haraheriAdventurerLastSelectTime;
        bool flag = false;
        i2 = 0;
        for (int i = 0; i < idList.Count; i++)
        {
            string adventurerKey = idList[i];

            flag = false;
            if (selectedDic.ContainsKey(adventurerKey))
            {
                flag = true;
            }

            // With update notice info present, an already selected entry is marked new again if it
            // has no last-selection time or if IsUpdate reports an update since that time.
            HaraheriAdventurerUpdateNoticeInfo haraheriAdventurerUpdateNoticeInfo = HaraheriAdventurerMasterManager.GetInstance().GetHaraheriAdventurerUpdateNoticeInfo(adventurerKey);
            if (haraheriAdventurerUpdateNoticeInfo != null)
            {
                if (!haraheriLastSelectTimes.ContainsKey(adventurerKey))
                {
                    flag = false;
                }
                else if (haraheriAdventurerUpdateNoticeInfo.IsUpdate(haraheriLastSelectTimes[adventurerKey]))
                {
                    flag = false;
                }
            }

            HaraheriAdventurerMasterData haraheriAdventurerMasterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(idList[i]);
            string menuName = LocalizedStringManager.GetInstance().getLocalizedString(haraheriAdventurerMasterData.name,true);

            DebugBtnInfo info = new DebugBtnInfo();
            // 1つ目のボタン
            if (count == 0)
            {
                towerSelectBtns = this.menuBtn.GetComponent<TowerSelectBtns>();
                towerSelectBtns.id = idList[i];
                UILabel[] labels = this.menuBtn.GetComponentsInChildren<UILabel>();
                UISprite[] sprites = this.menuBtn.GetComponentsInChildren<UISprite>();
                sprites[0].enabled = false;
                towerSelectBtns.lb = labels[0];
                towerSelectBtns.menuName = menuName;
                labels[0].text = menuName;
                // Unselected, that is new, entries reserve 40 extra units and selected ones 10.
                haraheriNameWidthList.Add((int)labels[0].printedSize.x + ((!flag) ? 40 : 10));
                towerSelectBtns.hasNewIcon = !flag;

                BoxCollider collider = this.menuBtn.GetComponent<BoxCollider>();
                collider.size = new Vector3(labels[0].printedSize.x + 10, 22f, 1f);
                collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0f, 0f);
                info.btn = this.menuBtn;
                info.bc = collider;
                info.mBtn = towerSelectBtns;
                info.lb = labels[0];
            }
            else
            {
                GameObject obj = btnObjList[i2];
                // Provisional position one cell lower per earlier entry. It is replaced in the
                // layout loop below.
                obj.transform.localPosition = new Vector3(0, -cellHeight * count2, 0);
                obj.transform.localScale = new Vector3(3f, 3f, 1f);
                towerSelectBtns = obj.GetComponent<TowerSelectBtns>();
                towerSelectBtns.id = idList[i];
                UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
                towerSelectBtns.lb = labels[0];
                towerSelectBtns.menuName = menuName;
                UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
                sprites[0].enabled = false;
                labels[0].text = menuName;
                haraheriNameWidthList.Add((int)labels[0].printedSize.x + ((!flag) ? 40 : 10));
                towerSelectBtns.hasNewIcon = !flag;

                BoxCollider collider = obj.GetComponent<BoxCollider>();
                collider.size = new Vector3(labels[0].printedSize.x + 10, 22f, 1f);
                collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0f, 0f);
                info.btn = obj;
                info.bc = collider;
                info.mBtn = towerSelectBtns;
                info.lb = labels[0];
                i2++;
            }

            _btnList.Add(info);
            // count stops at 8 here instead of maxMenuNum.
            if (count < this._maxMenuNum_haraheri)
            {
                count++;
            }
            count2++;
        }

        // 8増加了以上的情况时、
        if (count2 <= this._maxMenuNum_haraheri)    // 列表にスクロールビューを使用していない。
        {
            // With 8 or fewer entries the list does not scroll.
            this.scrollView.enabled = false;
        }
        haraheriNameWidthList.Sort();
        int l = haraheriNameWidthList.Count - 1;
        // ロングネームでの吹き出しの長さの調整
        if (haraheriNameWidthList[l] >= sprite.width)
        {
            float newWidth = haraheriNameWidthList[l] - sprite.width; // 按键的长度
            sprite.width = haraheriNameWidthList[l] + 4;
            this.bg.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 82f, 0f);
            this.title.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 0f, 0f);
            // Unlike the dungeon list, the offset here is the full bubble width with no 198 cap.
            this.posOffset.transform.localPosition = new Vector3(-sprite.width, 160f, 0f);
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + haraheriNameWidthList[l], panel.baseClipRegion.y, 
                panel.baseClipRegion.z + haraheriNameWidthList[l], panel.baseClipRegion.w);
        }
        else
        {
            const int MIN_WIDTH = 90;
            float newWidth = MIN_WIDTH - sprite.width; // 按键的长度
            sprite.width = MIN_WIDTH;
            this.bg.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 82f, 0f);
            this.title.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 0f, 0f);
            if (RoomViewController.GetInstance().GetMainMenuWindowView().GetBgWidth() <= 84f)
            {
                this.posOffset.transform.localPosition = new Vector3(0f, 160f, 0f);
            }
            else
            {
                this.posOffset.transform.localPosition = new Vector3(-100f, 160f, 0f);
            }
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + MIN_WIDTH, panel.baseClipRegion.y,
                panel.baseClipRegion.z + MIN_WIDTH, panel.baseClipRegion.w);
        }

        // Rows are placed from the bottom up. With 3 rows and a 60 cell height, btnY is 120 and
        // the rows sit at y = -120, -60 and 0, so the first entry is lowest.
        float btnY = cellHeight * this._btnList.Count - cellHeight;
        for (int i = 0; i < this._btnList.Count; ++i)
        {
            this._btnList[i].bc.size = new Vector3(sprite.width - 10, 22f, 1f);
            this._btnList[i].bc.center = new Vector3((sprite.width - 10) * 0.5f, 0f, 0f);
            this._btnList[i].btn.transform.localPosition = new Vector3(0, -(btnY) + cellHeight * i, 0);
        }

        //高さの設定
        int newHeight = 21;
        // Uses 21 per extra row instead of 20. Eight rows give 44 + 147 = 191.
        sprite.height = 44 + newHeight * (count - 1);

        // Initialized at once here, not through the grid's onReposition as in the dungeon list.
        this._mScrollManager = gameObject.GetComponent<MenuScrollManager>();
        this._mScrollManager.Initialize(this._maxMenuNum_haraheri);
        // Once the visible cap is reached, the clip region moves down by 42 and grows by 84 in
        // height.
        if (this._maxMenuNum_haraheri <= count)
        {
            this.panel.baseClipRegion = new Vector4(panel.baseClipRegion.x, panel.baseClipRegion.y - newHeight * 2,
                panel.baseClipRegion.z, panel.baseClipRegion.w + newHeight * 4);
        }

        (QUABERENActionDelay.Action(0.01f)).Play
		(
			() => {
					// UpdateScrollItem runs through the delayed action with 0.01 instead of at
					// once.
					_mScrollManager.UpdateScrollItem();
				}
		);
    }
    #endregion

    #region ItemShop
    /// <summary>
    /// Builds the item-shop list from unlocked functions whose action type is SELL or BUY. The
    /// layout follows the haraheri builder, but this list uses maxMenuNum and 20 per row, and
    /// posOffset takes its Y from the argument.
    /// </summary>
    protected void AddMenuContentsForItemShop(Vector3 posOffsetPosition)
    {
        TowerSelectBtns towerSelectBtns;
        UISprite sprite = this.bg.GetComponent<UISprite>();
        int count = 0;    // 長さを計算
        int count2 = 0;    // 個数を保存

        titleLb.text = LocalizedStringManager.GetInstance().getLocalizedString( "UI_menu_005", true );
        this.titleBg.width = (int)this.titleLb.printedSize.x + 8;    // 文字用幅：適宜調整

        List<string> alrelinFunctions = SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions;
        Dictionary<string, bool> isSale = new Dictionary<string, bool>();
        List<string> itemShopMenuSelected = SaveDataManager.GetInstance().PlayerParams.menuSelected;
        List<string> idList = new List<string>();
        foreach (string alrelinFunctionKey in alrelinFunctions)
        {
            AlrelinFunctionsMasterData masterData = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(alrelinFunctionKey);
            if (masterData != null)
            {
                if (masterData.actionType == "SELL" || masterData.actionType == "BUY")
                {
                    idList.Add(alrelinFunctionKey);
                    // The selection check uses the action type, not the function key, so every
                    // unlocked function with the same action type shares the selected state.
                    isSale.Add(alrelinFunctionKey, itemShopMenuSelected.Contains(masterData.actionType));
                }
            }
        }

        // The code requires a UIGrid here, as in the haraheri list.
        float cellHeight = this.gameObject.GetComponent<UIGrid>().cellHeight;
        List<int> haraheriNameWidthList = new List<int>();    // 吹き出し幅用
        int i2 = 0;
        List<GameObject> btnObjList = new List<GameObject>();
        for (int i = 0; i < idList.Count; i++)
        {
            if (i2 != 0)
            {
                GameObject obj = NGUITools.AddChild(base.gameObject, this.menuBtn);
                obj.name = (idList.Count - i).ToString("D2");
                btnObjList.Add(obj);
            }
            else
            {
                this.menuBtn.AddComponent<TowerSelectBtns>();
            }
            i2++;
        }

        i2 = 0;
        for (int i = 0; i < idList.Count; i++)
        {
            string adventurerKey = idList[i];

            bool isSaleFlag = false;
            if (isSale.ContainsKey(adventurerKey))
            {
                isSaleFlag = isSale[adventurerKey];
            }

            AlrelinFunctionsMasterData alrelinFuntionMasterData = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(idList[i]);
            string menuName;
            // SELL rows show a fixed localized name, and every other row shows the master data
            // name as it is.
            if (alrelinFuntionMasterData.actionType == "SELL")
            {
                menuName = LocalizedStringManager.GetInstance().getLocalizedString("UI_AlrelinFunction_004_ItemShop", true);
            }
            else
            {
                menuName = alrelinFuntionMasterData.name;
            }

            DebugBtnInfo info = new DebugBtnInfo();
            // 1つ目のボタン
            GameObject btnObj;
            // Unlike the other builders, both cases share the fill code below, and only the object
            // and its provisional placement differ.
            if (count == 0)
            {
                btnObj = this.menuBtn;
            }
            else
            {
                btnObj = btnObjList[i2];
                btnObj.transform.localPosition = new Vector3(0, -cellHeight * count2, 0);
                btnObj.transform.localScale = new Vector3(3f, 3f, 1f);
            }

            towerSelectBtns = btnObj.GetComponent<TowerSelectBtns>();
            // The button id is the action type (SELL or BUY), not the function key.
            towerSelectBtns.id = alrelinFuntionMasterData.actionType;
            UILabel[] labels = btnObj.GetComponentsInChildren<UILabel>();
            UISprite[] sprites = btnObj.GetComponentsInChildren<UISprite>();
            sprites[0].enabled = false;
            towerSelectBtns.lb = labels[0];
            towerSelectBtns.menuName = menuName;
            labels[0].text = menuName;
            haraheriNameWidthList.Add((int)labels[0].printedSize.x + ((!isSaleFlag) ? 40 : 10));
            towerSelectBtns.hasNewIcon = !isSaleFlag;

            BoxCollider collider = btnObj.GetComponent<BoxCollider>();
            collider.size = new Vector3(labels[0].printedSize.x + 10, 22f, 1f);
            collider.center = new Vector3((labels[0].printedSize.x + 10) * 0.5f, 0f, 0f);
            info.btn = btnObj;
            info.bc = collider;
            info.mBtn = towerSelectBtns;
            info.lb = labels[0];
            // i2 moves on only after a clone has been used, keeping btnObjList in step with
            // entries 2 and later.
            if (count != 0)
            {
                i2++;
            }
            _btnList.Add(info);
            if (count < this.maxMenuNum)
            {
                count++;
            }
            count2++;
        }

        // 8個以上になったときの対応
        if (count2 <= this.maxMenuNum)        // リストにScroll Viewを使用していない。
        {
            this.scrollView.enabled = false;
        }
        haraheriNameWidthList.Sort();
        int l = haraheriNameWidthList.Count - 1;
        // ロングネームでの吹き出しの長さの調整
        if (haraheriNameWidthList[l] >= sprite.width)
        {
            float newWidth = haraheriNameWidthList[l] - sprite.width; // 按键的长度
            sprite.width = haraheriNameWidthList[l] + 4;
            this.bg.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 82f, 0f);
            this.title.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 0f, 0f);
            // X follows the bubble width and Y comes from posOffsetPosition, which defaults to 0
            // when Init gets no argument.
            this.posOffset.transform.localPosition = new Vector3(-sprite.width, posOffsetPosition.y, 0f);
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + haraheriNameWidthList[l], panel.baseClipRegion.y,
                panel.baseClipRegion.z + haraheriNameWidthList[l], panel.baseClipRegion.w);
        }
        else
        {
            const int MIN_WIDTH = 90;
            float newWidth = MIN_WIDTH - sprite.width; // 按键的长度
            sprite.width = MIN_WIDTH;
            this.bg.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 82f, 0f);
            this.title.transform.localPosition = new Vector3(newWidth * 0.5f + 3f, 0f, 0f);
            if (RoomViewController.GetInstance().GetMainMenuWindowView().GetBgWidth() <= 84f)
            {
                this.posOffset.transform.localPosition = new Vector3(0f, posOffsetPosition.y, 0f);
            }
            else
            {
                this.posOffset.transform.localPosition = new Vector3(-100f, posOffsetPosition.y, 0f);
            }
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + MIN_WIDTH, panel.baseClipRegion.y,
                panel.baseClipRegion.z + MIN_WIDTH, panel.baseClipRegion.w);
        }

        // Same bottom-up placement as the haraheri list. The first entry ends lowest.
        float btnY = cellHeight * this._btnList.Count - cellHeight;
        for (i2 = 0; i2 < _btnList.Count; ++i2)
        {
            _btnList[i2].bc.size = new Vector3(sprite.width - 10, 22f, 1f);
            _btnList[i2].bc.center = new Vector3((sprite.width - 10) * 0.5f, 0f, 0f);
            _btnList[i2].btn.transform.localPosition = new Vector3(0, -(btnY) + cellHeight * i2, 0);
        }

        //高さの設定
        sprite.height = 44 + 20 * (count - 1);

        this._mScrollManager = gameObject.GetComponent<MenuScrollManager>();
        // Initialized directly with 7 rows, followed by the same delayed UpdateScrollItem.
        this._mScrollManager.Initialize(7);

        (QUABERENActionDelay.Action(0.01f)).Play
        (
            () =>
            {
                _mScrollManager.UpdateScrollItem();
            }
        );
    }
    #endregion

    /// <summary>
    /// Converts the saved trophy text for a dungeon into a tag for its label. Gold, Silver and
    /// Bronze each get a tag, and empty or any other text gives an empty result, which adds
    /// nothing.
    /// </summary>
    private string GetTrophyIcon(string did)
    {
        string valString = SaveDataManager.GetInstance().PlayerParams.getDungeonTrophy(did);
        // An empty string is returned early. Anything not matching an eTrophyState name also ends
        // up empty.
        if (valString == string.Empty)
        {
            return string.Empty;
        }
        else if (valString == DungeonsMasterData.eTrophyState.Gold.ToString())
        {
            return "iTrophy02";
        }

        else if (valString == DungeonsMasterData.eTrophyState.Silver.ToString())
            return "iTrophy01";

        else if (valString == DungeonsMasterData.eTrophyState.Bronze.ToString())
            return "iTrophy00";
        else
        {
            return string.Empty;
        }
    }

	/// <summary>
	/// Gives every recorded button the same press callback, so it must be called after Init has
	/// filled _btnList. A TowerSelectBtns whose transform is this window's own is left out.
	/// </summary>
	public  void SetOnPressButtonCallback( System.Action<SelectedDungeonInfo> callback){
		if(_btnList != null && _btnList.Count > 0){
			foreach(DebugBtnInfo info in _btnList){
                if(info.mBtn.transform != this.transform){
                    TowerSelectBtns btn = info.mBtn as TowerSelectBtns;
                    btn.onPressButtonCallback = callback;
                }
			}
		}
	}

    #region ソート
    /// <summary>
    /// ダンジョンをソートする
    /// </summary>
    private void Sort()
    { 
        LocalizedStringManager locManager = LocalizedStringManager.GetInstance();
        // Defaults to rarity descending, and the switch below replaces it for the current mode.
        Comparison<DungeonSortInfo> comparison = CompareByRarityInDescendingOrder;
        // Despite its name, this holds the localized label text for the chosen mode, which is
        // written to the sort button.
        string localizationKey = locManager.getLocalizedString("UI_alrelinInventrySort_014", true);

        switch (_currentSortType)    // 現在のソート状態
        {
        case eSortType.RarityInDescendingOrder:
            comparison = CompareByRarityInDescendingOrder;
            localizationKey = locManager.getLocalizedString("UI_alrelinInventrySort_014", true);
            break;
        case eSortType.RarityInAscendingOrder:
            comparison = CompareByRarityInAscendingOrder;
            localizationKey = locManager.getLocalizedString("UI_alrelinInventrySort_013", true);
            break;
        case eSortType.IndexInDescendingOrder:
            comparison = CompareByIndexInDescendingOrder;
            localizationKey = locManager.getLocalizedString("UI_alrelinInventrySort_011", true);
            break;
        case eSortType.IndexInAscendingOrder:
            comparison = CompareByIndexInAscendingOrder;
            localizationKey = locManager.getLocalizedString("UI_alrelinInventrySort_012", true);
            break;
        }

        // Sorts only the grouped lock-dungeon representatives. Event dungeon buttons are not
        // affected.
        _dungeonSortInfoList.Sort(comparison);
        if (sortButtonLabel != null)
        {
            sortButtonLabel.text = localizationKey;
        }
    }

    /// <summary>
    /// 評価の降順順に比較(event用)
    /// </summary>
    private int CompareByRarityInDescendingOrder(DungeonSortInfo item1, DungeonSortInfo item2)
    {
        // Negating the ascending result flips the order, so rarity 5 comes before 3 and ties by id
        // come in reverse id order.
        return -CompareByRarityInAscendingOrder(item1, item2);
    }

    /// <summary>
    /// 評価の昇順順に比較
    /// </summary>
    private int CompareByRarityInAscendingOrder(DungeonSortInfo item1, DungeonSortInfo item2)
    {
        if (item1.rare != item2.rare)
        {
            // Gives -1 or 1. Rarity 3 against 5 is Sign(-2), which is -1, so the lower rarity
            // comes first.
            return (int)Mathf.Sign( (float)(item1.rare - item2.rare) );
        }
        // Equal rarity falls back to the hash key's string order, so entries of the same rarity
        // keep a fixed relative order.
        return item1.id.CompareTo(item2.id);
    }

    /// <summary>
    /// インデックスの降順順に比較
    /// </summary>
    private int CompareByIndexInDescendingOrder(DungeonSortInfo item1, DungeonSortInfo item2)
    {
        return -CompareByIndexInAscendingOrder(item1, item2);
    }

    /// <summary>
    /// インデックスの昇順順に比較
    /// </summary>
    private int CompareByIndexInAscendingOrder(DungeonSortInfo item1, DungeonSortInfo item2)
    {
        // Equal indexes return 0 before the sign step, since Mathf.Sign of 0 would return 1.
        if (item1.index == item2.index)
        {
            return 0;
        }
        // The long difference is turned into float only to take its sign, so only -1 or 1 comes
        // back.
        return (int)Mathf.Sign( (float)(item1.index - item2.index) );
    }

    /// <summary>
    /// ソートボタン押したときのコールバック
    /// </summary>
    public void OnSortItem()
    {
        // Ignores presses made with more than one finger on the screen.
        if (Input.touchCount > 1)
        {
            return;
        }

        // Ignores presses while this component is disabled.
        if (!this.enabled)
        {
            return;
        }

        DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

        // Moves to the next mode and wraps, for example from IndexInAscendingOrder (3) to (3 + 1)
        // % 4 = 0, RarityInDescendingOrder.
        _currentSortType = (eSortType)( ((int)_currentSortType+1) % (int)eSortType.MaxValue );
        Sort();
        UpdateItems();
    }


    /// <summary>
    /// リストの更新
    /// </summary>
    private void UpdateItems()
    {
        // Shows the template again, then renames and places every lock-dungeon button by its
        // position in the sorted list.
        menuBtn.gameObject.SetActive(true);
        // The number of unlocked event dungeons decides where the lock dungeons start, right after
        // the event buttons.
        int specialDungeonCount = SaveDataManager.GetInstance().PlayerParams.unlockEventDungeons.Count;
        Debug.Log("TowerSelectWindowView UpdateItems specialDungeonCount:" + specialDungeonCount);
        // Row pitch if no UIGrid is present, otherwise the grid's cell height.
        float cellHeight = 66f;
        UIGrid grid = this.gameObject.GetComponent<UIGrid>();
        if (grid != null)
        {
            cellHeight = grid.cellHeight;
        }

        for (int i = 0; i < _dungeonSortInfoList.Count; ++i)
        {
            _dungeonSortInfoList[i].gameObject.SetActive(true);
            // Names continue after the event dungeons. With 4 event dungeons, the first sorted
            // lock dungeon becomes 05.
            _dungeonSortInfoList[i].gameObject.name = (i + specialDungeonCount + 1).ToString("D2");
            Vector3 localPosition = _dungeonSortInfoList[i].gameObject.transform.localPosition;
            // One cell lower per earlier row. The same first lock dungeon with 4 event dungeons
            // sits at y = -4 × cellHeight.
            localPosition.y = -(i + specialDungeonCount) * cellHeight;
            _dungeonSortInfoList[i].gameObject.transform.localPosition = localPosition;
        }

        // Resets the scroll manager to 7 rows once it exists. On the first build it may still be
        // null, and the grid's onReposition then sets it up.
        if (_mScrollManager != null)
        {
            _mScrollManager.Initialize(7);
        }
    }

    #endregion
}
