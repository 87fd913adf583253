/*
 * Builds a vertical NGUI menu from the functions the player has unlocked, and while the room's
 * current sub-state is named "SokoState" it watches taps for hits on an object named
 * "BlockCollision". Start checks that state once and then calls AddMenuContents. AddMenuContents
 * reads two Lua tables and master data, fills one template button and clones it for further
 * entries, then resizes the background, title, offset and clip region to fit the widest label.
 * Update sends the first touch or a left click to OnTap, which raycasts from the first look-target
 * camera and reports a hit through OnTapOutSideSokoMenu.
 */
using UnityEngine;

public class SokoWindowView : MonoBehaviour {
	public GameObject posOffset;
	public GameObject menuBtn;
	public GameObject bg;
	public GameObject title;
	public UIPanel panel;
	public UIScrollView scrollView;
	/// <summary>
	/// Also caps menuCnt, which sets the background height; when more entries than this match, the
	/// scroll view stays enabled.
	/// </summary>
	public int maxMenuNum = 7;//表示できるメニューの数
	/// <summary>
	/// Maximum raycast length, in world units, used by OnTap.
	/// </summary>
	public int rayDistance = 10;
	// Use this for initialization
	void Start () {
		Debug.LogError ("SokoWindowView Start");
		string state = RoomState.GetInstance().GetCurrentSubState().name;
		if(state != "SokoState")
		{
			// Disabling the component stops Update from running, so taps are ignored outside this
			// state and the menu is never built.
			this.enabled = false;
			return;
		}
		AddMenuContents();
	}
	
	// Update is called once per frame
	void Update () {

		// A touch takes priority and the mouse button is checked only when no finger is down, so
		// one tap is not handled twice.
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				OnTap("SokoState");
			}
		}
		else if (Input.GetMouseButtonDown(0)) {
			OnTap("SokoState");
		}
	}

	private void OnTap(string state)
	{
		string gameState = RoomState.GetInstance().GetCurrentSubState().name;
		if(gameState == state)
		{
			// The ray starts at the first camera in lookTarget and passes through the current
			// pointer position; only hits within rayDistance count.
			Ray ray = RoomViewController.GetInstance().lookTarget[0].ScreenPointToRay(Input.mousePosition);
			var hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit,rayDistance)) 
			{
				GameObject hitObject = hit.collider.gameObject;
				Debug.Log ("hit object is " + hitObject.name + ":" + gameState );
				if(hitObject.name == "BlockCollision")
				{
					OnTapOutSideSokoMenu();
				}
			}
		}
	}

	//メニューのコンテンツを加える
	public void AddMenuContents() 
	{
		SokoBtns sokoBtns;
		UISprite bgSprite = bg.GetComponent<UISprite> ();
		int menuCnt = 0;
		int allCnt = 0;
		
		SLua.LuaTable PlayerUnlockfunctionList = MelteRen.GetInstance().luaContext.getTable("PlayerParams.unlockAlrelinFunctions");
		SLua.LuaTable YmadafunctionList = MelteRen.GetInstance().luaContext.getTable("AlrelinFunctions");
		float  distance = this.gameObject.GetComponent<UIGrid>().cellHeight ;
		System.Collections.Generic.List<int> sortLInt = new System.Collections.Generic.List<int>();
		// A function is listed when its key in AlrelinFunctions equals a value in the player's
		// unlock list and its master data has functionType 1 and menuType 2; every pair is
		// compared, so a value repeated in the unlock list yields a button per occurrence.
		foreach(SLua.LuaTable.TablePair pair in PlayerUnlockfunctionList){
			foreach(SLua.LuaTable.TablePair ymadTablepair in YmadafunctionList){//alrelinFunctionMasterと　振り分けていく。
				if(ymadTablepair.key.ToString()==pair.value.ToString()&&AlrelinFunctionsMasterManager.GetInstance().GetMasterData(ymadTablepair.key.ToString()).functionType==1&&//functionTypeが１
				   AlrelinFunctionsMasterManager.GetInstance().GetMasterData(ymadTablepair.key.ToString()).menuType==2)//　またmenuType2
				{
					string name = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(ymadTablepair.key.ToString()).name;
					string id = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(ymadTablepair.key.ToString()).actionType;
					// The first match reuses menuBtn itself and gives it a SokoBtns component;
					// later matches clone menuBtn, so they inherit that component and GetComponent
					// finds it. The first label never gets the suffix used for unselected entries
					// below.
					if( menuCnt == 0 ){
						menuBtn.AddComponent<SokoBtns>();
						sokoBtns = menuBtn.GetComponent<SokoBtns>();
						/////////////////////座標の設定 親要素で設定する
						
						sokoBtns.id = id;
						UILabel[] lbs = menuBtn.GetComponentsInChildren<UILabel>();
						lbs[0].text = name;
						Debug.Log(lbs[0].width);
						sokoBtns.lb = lbs[0];
						sokoBtns.menuName = name;
						sortLInt.Add ((int)(lbs[0].printedSize.x + 10));
						BoxCollider box = menuBtn.GetComponent<BoxCollider>();
						// The collider spans the label plus 10 units and is centered at half that
						// width, so it stretches rightward from the button's pivot; a 120-wide
						// label gives a collider 130 wide with center 65.
						box.size = new Vector3(lbs[0].printedSize.x + 10,20,1);
						box.center = new Vector3((lbs[0].printedSize.x + 10) * 0.5f,0,0);
					}else{
					
						GameObject newMenuBtn = NGUITools.AddChild(this.gameObject,menuBtn);
						// Clones stack downward one grid cell per entry: with cellHeight 20, the
						// third entry (allCnt 2) sits at y = -40.
						newMenuBtn.transform.localPosition = new Vector3(0,-distance*(allCnt),0);
						newMenuBtn.transform.localScale = new Vector3(3,3,1);
						sokoBtns = newMenuBtn.GetComponent<SokoBtns>();
						sokoBtns.id = id;
						UILabel[] lbs = newMenuBtn.GetComponentsInChildren<UILabel>();
						sokoBtns.lb = lbs[0];
						sokoBtns.menuName = name;
						SLua.LuaTable PlayerunlockSelectedDecoList = MelteRen.GetInstance().luaContext.getTable("PlayerParams.menuSelected");
						bool unlockflg = false;
						// An id found among the values of menuSelected keeps the plain name;
						// otherwise a suffix is appended to the name.
						foreach(SLua.LuaTable.TablePair SelectedPair in PlayerunlockSelectedDecoList){
							if(id.ToString()==SelectedPair.value.ToString())
							{
								unlockflg = true;
							}
						}
						if(unlockflg){
							lbs[0].text = name;
							sortLInt.Add ((int)(lbs[0].printedSize.x + 10));
						}else{
							lbs[0].text = name+"iNew!";
							sortLInt.Add ((int)(lbs[0].printedSize.x + 10));
						}
						BoxCollider box = newMenuBtn.GetComponent<BoxCollider>();
						box.size = new Vector3(lbs[0].printedSize.x + 10,20,1);
						box.center = new Vector3((lbs[0].printedSize.x + 10) * 0.5f,0,0);
					}
					//最大表示数を超えていく場合はスクロールビューできるように
					if(menuCnt < maxMenuNum){
						menuCnt++;	
					}
					allCnt ++;
				}
			}
		}

		if (allCnt <= maxMenuNum) {
			scrollView.enabled = false;
		}

		sortLInt.Sort ();
		// sortLInt is empty when no function matched; masterNum is then -1.
		int masterNum = sortLInt.Count -1;
		// After the ascending sort the last element is the widest label; for a widest label of 130
		// against a background 100 wide, dif is 30, the background becomes 130 wide and shifts
		// right to x = 18, and posOffset moves to x = -130.
		if(masterNum >= 0 && sortLInt[masterNum] >= bgSprite.width){//今までの幅より長い時は全体を調整してあげる
			int dif = sortLInt[masterNum] - bgSprite.width;
			
			bgSprite.width = sortLInt[masterNum];
			bg.transform.localPosition = new Vector3(dif * 0.5f +3,82,0);
			title.transform.localPosition = new Vector3(dif * 0.5f +3,0,0);
			posOffset.transform.localPosition = new Vector3(-bgSprite.width,160,0);
			panel.baseClipRegion = new Vector4 (panel.baseClipRegion.x + sortLInt[masterNum],panel.baseClipRegion.y,panel.baseClipRegion.z + sortLInt[masterNum],panel.baseClipRegion.w);
		}else{
			posOffset.transform.localPosition = new Vector3(-8,160,0);
		}

		// 44 units fit one row and each further visible row adds 20: three rows give 84, and the
		// cap of seven gives 164.
		bgSprite.height = 44 + 20 * (menuCnt - 1);
	}

	public void OnTapOutSideSokoMenu(){
		Debug.LogError ("SokoWindowView OnTapOutSideSokoMenu");
	}

}
