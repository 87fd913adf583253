/*
 * Builds a vertical list of menu buttons from the player's unlocked menus, dropping
 * feature-disabled entries and any name without a key in the Lua "AlrelinMenus" table, and orders
 * them by each menu's master-data index. It then sizes the colliders, background sprite, clip
 * region and panel position to fit. Awake must cache the background sprite and the panel parent's
 * position before AddMenuContents runs, because that method reads both. Update forwards taps that
 * hit an object named "BlockCollision" to onTapBlockCollision, drives the new-icon motion over the
 * built button list, and alternates the window and pop sprites. SetOnPressButtonCallback wires
 * press callbacks only into buttons that already exist.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MenuNewIcon))]
[RequireComponent(typeof(AlrelinMenuBtns))]
public class AlrelinMenuWindowView : MonoBehaviour
{
    public GameObject menuBtn;
    public GameObject bg;
    /// <summary>
    /// Used as the limit for disabling scrolling and for growing the panel, and it caps how far
    /// btnNum counts.
    /// </summary>
    public int maxMenuNum = 9;

    /// <summary>
    /// Maximum length of the raycast in OnTap.
    /// </summary>
    public int rayDistance = 10;

    public UISprite sprPop1;
    public UISprite sprPop2;
    public UISprite sprPop3;

    public GameObject collisionObj;
    public UIPanel  panel;
    
    private MenuNewIcon _newIcon;
    /// <summary>
    /// Holds one entry per built button, is sorted by master index at the end of AddMenuContents,
    /// and is read by the icon motion and ResetButtonScale.
    /// </summary>
    private List<DebugBtnInfo> _btnList = new List<DebugBtnInfo>();
    private int _frameCount;
    private UISprite _bgSpr;
    private Vector3 _defaultPanelParentPosition;
    /// <summary>
    /// Taken from the first button, the template itself, and restored by ResetButtonScale on every
    /// button, including clones created at scale (3, 3, 1).
    /// </summary>
    private Vector3 _defaultButtonScale;
    
    private Action _onTapBlockCollision;

    public Action onTapBlockCollision
    {
        get { return this._onTapBlockCollision; }
        set { this._onTapBlockCollision = value; }
    }

    public UIScrollView scrollView;

    void Awake()
    {
        _newIcon = gameObject.AddComponent<MenuNewIcon>();
        _bgSpr = bg.GetComponent<UISprite>();
        // Captured before AddMenuContents, which moves the panel parent up from this position when
        // there are many menus.
        _defaultPanelParentPosition = panel.transform.parent.localPosition;
        AddMenuContents();
    }
    
    void Update()
    {
        // Touch input wins: the mouse button is checked only when no touches are present.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                OnTap();
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            OnTap();
        }
        

        _newIcon.UpdateIconMotion(_btnList);
        
        _frameCount++;

        // The cycle is 30 frames. Frame 15 shows Window01 with the _00 pops, and frame 30 shows
        // Window00 with the _01 pops and resets the count, so each set stays for 15 frames.
        if (_frameCount % 15 == 0)
        {
            _bgSpr.spriteName = "AlrelinMenuWindow01";
			sprPop1.spriteName = "AlrelinMenuPop00_00";
            sprPop2.spriteName = "AlrelinMenuPop01_00";
            sprPop3.spriteName = "AlrelinMenuPop02_00";
        }

        if (_frameCount % 30 == 0)
        {
            _bgSpr.spriteName = "AlrelinMenuWindow00";
			sprPop1.spriteName = "AlrelinMenuPop00_01";
            sprPop2.spriteName = "AlrelinMenuPop01_01";
            sprPop3.spriteName = "AlrelinMenuPop02_01";
            _frameCount = 0;
        }
    }

    //開いたウィンドウ以外をタップしたとき
    void OnTap()
    {
        // The ray comes from the first lookTarget camera and uses Input.mousePosition on both the
        // touch path and the mouse path.
        Ray ray = RoomViewController.GetInstance().lookTarget[0].ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray, out hit, rayDistance))
        {
            GameObject obj = hit.collider.gameObject;
            // Only an object named exactly "BlockCollision" fires the callback; other hits are
            // ignored.
            if (obj.name == "BlockCollision")
            {
                if (_onTapBlockCollision != null)
                {
                    _onTapBlockCollision();
                }
            }
        }
    }
    
    //メニュー画面のボタンの配置用
    public void AddMenuContents()
    {
        AlrelinMenuBtns alrelinMenuBtns;
        int           count = 0;
        int           btnNum = 0;

		//全てのメニューボタンのリストを読み込んでメニューボタンのページに入るメニューを取り出す
		SLua.LuaTable        alrelinMenuTable = MelteRen.GetInstance().luaContext.getTable("AlrelinMenus");

        //全てのメニューのリストを読み込んでプレイヤー所持データから開放されたメニュータブを絞り込み、indexをキーにしてソートする
        List<string> unlockMenuList = SaveDataManager.GetInstance().PlayerParams.unlockAlrelinMenus;
        // The arrays are sized for every unlocked entry, and indexArrayCnt counts the slots
        // actually filled, so slots left after skipped entries stay unused.
        int unlockMenuNum = unlockMenuList.Count;
        string[] tmpNameArray = new string[unlockMenuNum];
        int[] tmpIndexArray = new int[unlockMenuNum];
        int indexArrayCnt = 0;
        for (int n = 0; n < unlockMenuNum; n++ )
        {
            // ステッカー機能が無効なら表示しない
            if (unlockMenuList[n] == "AlrelinMenu_StampSheet" && !DRMasterManager.GetInstance().IsStampSheetEnable())
            {
                continue;
            }

            // 旅行情報を非表示ならアンロック対象からスキップ
            if (unlockMenuList[n] == "AlrelinMenu_SearchInfo" && !DRMasterManager.GetInstance().IsSearchInfoEnable())
            {
                continue;
            }

            // An unlocked name with no matching Lua key gets no slot. A name listed twice in the
            // unlock list fills two slots.
            foreach (SLua.LuaTable.TablePair pair in alrelinMenuTable)
            {
                if (pair.key.ToString() == unlockMenuList[n])
                {
                    tmpNameArray[indexArrayCnt] = unlockMenuList[n];
                    tmpIndexArray[indexArrayCnt] = AlrelinMenusMasterManager.GetInstance().GetMasterData(pair.key.ToString()).index;
                    indexArrayCnt++;
                }

            }
        }
        //ソートのためのindexをint[]で準備
        for (int i = 0; i < indexArrayCnt - 1; ++i )
        {
            int num1 = i;
            for (int j = i + 1; j < indexArrayCnt; ++j)
            {
                if (tmpIndexArray[num1] > tmpIndexArray[j])
                {
                    num1 = j;
                }
            }
            if (num1 != i)
            {
                int tmp = tmpIndexArray[num1];
                tmpIndexArray[num1] = tmpIndexArray[i];
                tmpIndexArray[i] = tmp;
                string tmp2 = tmpNameArray[num1];
                tmpNameArray[num1] = tmpNameArray[i];
                tmpNameArray[i] = tmp2;
            }
        }

		{
			//UIGridから間隔を指示する値を取得
			float btnIntervals = gameObject.GetComponent<UIGrid>().cellHeight;
            
			{
				// Collects each label's printed width plus 10, used later to widen the background.
				List<int> nameSizeList = new List<int>();
				// Matches the sorted names against the Lua keys again, so buttons are created in
				// sorted order.
				for (int n = 0; n < indexArrayCnt; n++)
				{
					//全てのメニューのリストのループ
					foreach (SLua.LuaTable.TablePair pair in alrelinMenuTable)
					{
                        
						//表示するメニューと並び順を取得
                        if (pair.key.ToString() == tmpNameArray[n])
                        {
							string alrelinMenuName = AlrelinMenusMasterManager.GetInstance().GetMasterData(pair.key.ToString()).name;
							int menuIndex = AlrelinMenusMasterManager.GetInstance().GetMasterData(pair.key.ToString()).index;
							string menuType = AlrelinMenusMasterManager.GetInstance().GetMasterData(pair.key.ToString()).actionType;
                           
							DebugBtnInfo info = new DebugBtnInfo();
								
							//セーブデータから新着アイテムの処理がされているか取得
							List<string> AlrelinMenuSelected = SaveDataManager.GetInstance().PlayerParams.yamadamenuSelected;
							bool isSelected = false;
                            
							// A menu whose actionType is in the saved selected list shows its
							// plain name. Any other menu gets the suffix appended to its label and
							// hasNewIcon set to true.
							for (int i = 0; i < AlrelinMenuSelected.Count; i++)
							{
								if (menuType.ToString() == AlrelinMenuSelected[i])
								{
									isSelected = true;
								}
							}
                            

							//ボタンの配置
                            if (btnNum == 0)
							{
								//1つめのメニューの場合
								menuBtn.AddComponent<AlrelinMenuBtns>();
								alrelinMenuBtns = menuBtn.GetComponent<AlrelinMenuBtns>();
								alrelinMenuBtns.id = menuType;
								UILabel[] labels = menuBtn.GetComponentsInChildren<UILabel>();
								alrelinMenuBtns.lb = labels[0];
								alrelinMenuBtns.menuName = alrelinMenuName;
								if (isSelected == true)
								{
									labels[0].text = (alrelinMenuName);
									nameSizeList.Add((int)(labels[0].printedSize.x + 10));
									alrelinMenuBtns.hasNewIcon = false;
								}
								else
								{
									labels[0].text = (alrelinMenuName + "iNew!_00");
									nameSizeList.Add((int)(labels[0].printedSize.x + 10));
									alrelinMenuBtns.hasNewIcon = true;
								}
								
                                BoxCollider bc = menuBtn.GetComponent<BoxCollider>();
								
								// Sized to the label width plus 10, with the center at half that
								// width so the box starts at the left edge. The loop near the end
								// overwrites this size.
								bc.size = new Vector3(labels[0].printedSize.x + 10, 20, 1);
								bc.center = new Vector3((labels[0].printedSize.x + 10)*0.5f, 0, 0);
								
								info.bc = bc;
								info.index = menuIndex;
								info.btn = menuBtn;
								info.mBtn = alrelinMenuBtns;
								info.lb = labels[0];
								
								_defaultButtonScale = menuBtn.transform.localScale;
							}
							else
							{
								//2つめ以降のメニューの場合
								GameObject menuClone = NGUITools.AddChild(gameObject, menuBtn);
                            
								// The clone is placed btnIntervals × btnNum below the template.
								// All buttons are repositioned after the index sort.
								menuClone.transform.localPosition = new Vector3(0, -btnIntervals * btnNum, 0);
								menuClone.transform.localScale = new Vector3(3, 3, 1);
							
								alrelinMenuBtns = menuClone.GetComponent<AlrelinMenuBtns>();
								alrelinMenuBtns.id = menuType;
								UILabel[] labels = menuClone.GetComponentsInChildren<UILabel>();
								alrelinMenuBtns.lb = labels[0];
								alrelinMenuBtns.menuName = alrelinMenuName;
								if (isSelected == true)
								{
									labels[0].text = (alrelinMenuName);
									nameSizeList.Add((int)(labels[0].printedSize.x + 10));
									alrelinMenuBtns.hasNewIcon = false;
								}
								else
								{
									labels[0].text = (alrelinMenuName + "iNew!_00");
									nameSizeList.Add((int)(labels[0].printedSize.x + 10));
									alrelinMenuBtns.hasNewIcon = true;
								}
							
                                BoxCollider bc = menuClone.GetComponent<BoxCollider>();
								
								bc.size = new Vector3(labels[0].printedSize.x + 10, 20, 1);
								bc.center = new Vector3((labels[0].printedSize.x + 10)*0.5f, 0, 0);

								info.bc = bc;
								info.index = menuIndex;
								info.btn = menuClone;
								info.mBtn = alrelinMenuBtns;
								info.lb = labels[0];
							}

							_btnList.Add(info);
                           
							// btnNum stops growing at maxMenuNum + 1 (10 for the default 9), while
							// count counts every button built.
							if (btnNum <= maxMenuNum)
							{
								btnNum++;
							}
                           
							count++;

                        } //表示対象メニューに該当するメニューに当たった時

                    }//すべてのメニュー内を舐めるループ
                }
                //スクロール開始判定を調整
				if (count <= maxMenuNum)
				{
					scrollView.enabled = false;
				}
                

                //アイテム数に合わせてUIを伸ばす
				{
					// Example: with 12 menus and a maximum of 9, the offset is 40 × (12 − 8) =
					// 160, and 9 menus give 40. The cached field itself is moved by this offset
					// and then applied.
					if (count >= maxMenuNum)
					{
						float btnHeight = 40 * (count - (maxMenuNum - 1));

						Vector3 newPos = _defaultPanelParentPosition;
						_defaultPanelParentPosition.y += btnHeight;
						panel.transform.parent.localPosition = _defaultPanelParentPosition;
					}


				}
                
				{

					// After the ascending sort, the last element is the widest label. The list is
					// empty, and num is -1, if no menu is unlocked.
					nameSizeList.Sort();
					int num = nameSizeList.Count - 1;

					// Widens the background to the widest label plus 10 only when that label is at
					// least as wide as the background. The clip region's x and z move by the same
					// width.
					if (num >= 0 && nameSizeList[num] >= _bgSpr.width)
					{
						_bgSpr.width = (int)nameSizeList[num] + 10;
						panel.baseClipRegion = new Vector4(panel.baseClipRegion.x + nameSizeList[num], panel.baseClipRegion.y, panel.baseClipRegion.z + nameSizeList[num], panel.baseClipRegion.w);
					}
                    
					// Ascending by master index. Each button's position is then reassigned from
					// its place in this list.
					_btnList.Sort(
					(DebugBtnInfo t1, DebugBtnInfo t2) =>
					{
						return t1.index - t2.index;
					});
                   
                
					for (int i = 0; i < _btnList.Count; i++)
					{
						// Every collider takes the background width minus 10 and a height of 22,
						// replacing the per-label sizes set earlier.
						_btnList[i].bc.size = new Vector3(_bgSpr.width-10, 22, 1);
						_btnList[i].bc.center = new Vector3((_bgSpr.width - 10) * 0.5f, 0, 0);

						_btnList[i].btn.transform.localPosition = new Vector3(0, -btnIntervals * i, 0);
					}

					// Example: with btnNum 5 the height is 33 + 8 = 41, plus 20 × 4 = 80, for 121.
					// One button gives 33. With no buttons, btnNum is 0 and the result is 31 − 20
					// = 11.
					int btmMerhHeight = 33 + 2 * (btnNum - 1);
					if (_btnList.Count == 1)
					{
						btmMerhHeight = 33;
					}
					_bgSpr.height = btmMerhHeight + 20 * (btnNum - 1);
                    
                   
				}
               
			}
        }
	}

    public void ResetButtonScale()
    {
        foreach (DebugBtnInfo info in _btnList)
        {
            // Stops any running iTween first so it cannot overwrite the restored scale.
            iTween.Stop(info.btn);
            info.btn.transform.localScale = _defaultButtonScale;
        }
    }
    
    public void SetOnPressButtonCallback(Action<string> callback)
    {
        // GetComponentsInChildren also returns the component on this object itself, which
        // RequireComponent guarantees is present. The transform check below excludes it.
        AlrelinMenuBtns[] btns = this.gameObject.GetComponentsInChildren<AlrelinMenuBtns>();
        
        if (btns != null && btns.Length > 0)
        {
            foreach (AlrelinMenuBtns btn in btns)
            {
                //タブメニューが子オブジェクトに入ってきてしまうことへの対策
                if(btn.transform != this.transform)
                {
                    btn.onPressButtonCallback = callback;
                }
            }
        }
    }
}
