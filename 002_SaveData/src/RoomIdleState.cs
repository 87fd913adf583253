/*
 * Idle room state. On entry it shows and wires the shop and news buttons, and lets helper methods
 * decide whether the spell, Haraheri and AlrelinInfo buttons appear. On exit it hides all five
 * buttons and nulls their callbacks. Each frame, Update first yields to a warning window, the
 * tutorial block and a pending cleanup. It then handles a newly begun touch: the Lua HasTouchEvent
 * function gets the first chance to claim it, and a raycast against fixed room-object names comes
 * second. Button presses and event requests all leave through ChangeState to a named room state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SLua;

public class RoomIdleState : StateMachine {

	// Use this for initialization
	//======================================================
	// 開始時に呼ばれるメソッド
	//======================================================
	protected override void EvStateEnter()
	{
		// Shop and news buttons are always shown on entry. The other three depend on conditions
		// checked in their request methods.
		RoomViewController.GetInstance().SetActiveShopButton(true);
		RoomViewController.GetInstance().onPressShopButtonCallback = OnPressShopButton;

		ShowSpellButtonRequest();

		RoomViewController.GetInstance().SetActiveNewsButton(true);
		RoomViewController.GetInstance().onPressNewsButtonCallback = OnPressNewsButton;

		ShowHaraheriButtonRequest();

		ShowAlrelinInfoShortcutButtonRequest();

		// BGM切り替え予約のものがあったら切り替える
		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
	}
	
	//======================================================
	// 終了時に呼ばれるメソッド
	//======================================================
	protected override void EvStateExit()
	{
		// All five callbacks are cleared along with the buttons. Buttons that EvStateEnter left
		// hidden are cleared too. No press can then reach this state after it exits.
		RoomViewController.GetInstance().SetActiveShopButton(false);
		RoomViewController.GetInstance().onPressShopButtonCallback = null;

		RoomViewController.GetInstance().SetActiveSpellButton(false);
		RoomViewController.GetInstance().onPressSpellButtonCallback = null;

		RoomViewController.GetInstance().SetActiveNewsButton(false);
		RoomViewController.GetInstance().onPressNewsButtonCallback = null;

		RoomViewController.GetInstance().SetActiveHaraheriButton(false);
		RoomViewController.GetInstance().onPressHaraheriButtonCallback = null;

		RoomViewController.GetInstance().SetActiveAlrelinInfoButton(false);
		RoomViewController.GetInstance().onPressAlrelinInfoButtonCallback = null;
	}

	/// <summary>
	/// These are exact GameObject names. Instantiated copies carry Unity's "(Clone)" suffix. A tap
	/// ray hitting any of them opens RoomMainMenuState. Array.IndexOf matching is exact and
	/// case-sensitive.
	/// </summary>
	private static string[] EnabledTouchContentsArray = {
		"ng_YR_Bg(Clone)",
		"BlockCollision",
		"ng_YR_Drawer2(Clone)",
		"ng_YR_AirConditioner(Clone)",
		"ng_YR_PictureFrame(Clone)",
		"ng_YR_Bed(Clone)",
		"ng_YR_Bg_Broken(Clone)",
		"ng_YR_Chair(Clone)",
		"ng_YR_Desk(Clone)",
		"ng_YR_Drawer2_Broken(Clone)",
		"ng_YR_AirConditioner_Broken(Clone)",
		"ng_YR_PictureFrame_Broken(Clone)",
		"ng_YR_Bed_Broken(Clone)",
		"Collider",
		"ng_YR_MonitorAnim(Clone)",
	};

	// レイキャストの距離
	const int RAY_DISTANCE = 10;
	
	// Update is called once per frame
	private void Update() {
		// Because && binds tighter than ||, input is skipped in two cases. One is a shown warning
		// window, and the null check guards only that call. The other is the tutorial flag,
		// checked on its own.
		if (SystemUIController.GetInstance() != null && SystemUIController.GetInstance().IsShowWarningWindow() || EventSequenceFunctions.GetInstance().isPlayNotPermittedEventUntilTutorial) {
			return;
		}

		// A pending local cleanup outranks taps and leaves this state before any touch is read.
		if (PlayerParamsManager.GetInstance().IsCleanupEnableOnLocal()) {
			this.ChangeState("RoomPlaySweepEventState");
			return;
		}

		// Only the first touch in its Began phase counts, so a held finger does not retrigger.
		if (Input.touchCount > 0) {
			// マウスの位置からレイを飛ばして、ヒットしたらコライダのGameObject取得
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				Ray ray = RoomViewController.GetInstance().lookTarget[0].ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();

				Vector3 mousePos = Input.mousePosition;
				Vector2 tapPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(mousePos);
				tapPos *= 40.0f;
				
				// The UI-space tap point is divided by 8 for the Lua query. It is multiplied back
				// by 8 for the tap cursor. For example, UI point (160, -80) is sent to Lua as (20,
				// -10) and the cursor lands at (160, -80).
				Vector3 clickPos = GameUIUtility.ScreenToUIPoint(mousePos, RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]) / 8.0f;

				// HasTouchEvent claims the tap only by returning the string "true". Any other
				// value, a non-string included, becomes null here and falls through to the
				// raycast.
				LuaFunction func = MelteRen.GetInstance().luaContext["HasTouchEvent"] as LuaFunction;
				object value = func.call( clickPos.x, clickPos.y );
				string result =  value as string;

				// When Lua claims the tap, no state change happens, but the tap cursor below still
				// moves.
				if(result == "true"){
					// ここから先は何もしない
				}else if (Physics.Raycast(ray, out hit, RAY_DISTANCE)) {
					GameObject obj = hit.collider.gameObject;

					// The raycast only looks up to RAY_DISTANCE units from lookTarget[0]. A hit
					// object outside the list leaves the state unchanged.
					if (IsContainsEnabledTouchContentsArray(obj.name)) {
						this.ChangeState( "RoomMainMenuState" );
					}
				}
				// タップエフェクト
				RoomViewController.GetInstance().tapCursor.SetPosition(clickPos.x * 8, clickPos.y * 8);
			}
		}
	}

	// タッチ可能状態にするConsoleObjectかList
	private bool IsContainsEnabledTouchContentsArray(string objectName) {
		int index = System.Array.IndexOf(EnabledTouchContentsArray, objectName);
		return index >= 0;
	}

	// 合言葉(ロック解除)ボタンの表示要求
	private void ShowSpellButtonRequest() {
		// The button appears only when App holds a non-empty parsed spell. Otherwise nothing is
		// changed here.
		string spell = App.GetInstance().parsedLockDungeonSpellFrom;
		if (!string.IsNullOrEmpty(spell)) {
			RoomViewController.GetInstance().SetActiveSpellButton(true);
			RoomViewController.GetInstance().onPressSpellButtonCallback = OnPressSpellButton;

			StatusView statusView = RoomViewController.GetInstance().statusView;
			if (statusView != null) {
				// StauesViewの中にある合言葉ボタン。
				UIAnchor uiAnchor = statusView.gameObject.GetComponentInChildren< UIAnchor >();
				if (uiAnchor != null) {
					// The button's y is the anchor's local y divided by the status view parent's y
					// scale, then negated. For example, local y 120 under scale 2 sets -60.
					// Without a StatusView or UIAnchor, the position is left untouched.
					float y = (uiAnchor.transform.localPosition.y / statusView.transform.parent.localScale.y);
					RoomViewController.GetInstance().SetSpellButtonPositionY(-y);
				}
			}
		}
	}

	// ハラヘリボタンの表示要求
	private void ShowHaraheriButtonRequest() {
		// 解放済みの冒険者
		List<string> unlockedAdventurers = SaveDataManager.GetInstance().PlayerParams.unlockHaraheriAdventurers;

		// 表示するハラヘリの情報
		HaraheriButtonInfo info = DRMasterManager.GetInstance().GetHaraheriButtonInfo();

		// The button shows only when master data returns info and at least one unlocked adventurer
		// id passes info.haraheriAdventurerId.Contains. An empty unlock list hides it.
		if (info != null && unlockedAdventurers.Any(x => info.haraheriAdventurerId.Contains(x))) {
			RoomViewController.GetInstance().haraheriBtn.Init(info);
			RoomViewController.GetInstance().SetActiveHaraheriButton(true);
			RoomViewController.GetInstance().onPressHaraheriButtonCallback = OnPressHaraheriButton;
		}else{
			RoomViewController.GetInstance().SetActiveHaraheriButton(false);
		}

	}

	// 山篭り情報局へのショートカットボタンの表示要求
	private void ShowAlrelinInfoShortcutButtonRequest() {
		// masterdataから出す出さない判断
		bool isEnableAlrelinInfoShortcutButton = DRMasterManager.GetInstance().GetMasterData().isEnableAlrelinInfoShortcutButton;
		// The master-data switch must be on and this flag must hold exactly "true". A missing or
		// any other value hides the button.
		string isShowNewsButton = SaveDataManager.GetInstance().Flag.getVal("RoomEvent_109");
		bool result = ! string.IsNullOrEmpty(isShowNewsButton) && isShowNewsButton == "true";
		if(isEnableAlrelinInfoShortcutButton && result != false ){
		RoomViewController.GetInstance().SetActiveAlrelinInfoButton(true);
		RoomViewController.GetInstance().onPressAlrelinInfoButtonCallback = OnPressAlrelinInfoShortcutButton;
		}else{
		RoomViewController.GetInstance().SetActiveAlrelinInfoButton(false);
		}     
	}
	// ショップボタンをタップ
	private void OnPressShopButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	
		this.ChangeState( "RoomShopState" );
	}

	// 合言葉(ロック解除)ボタンをタップ
	private void OnPressSpellButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		this.ChangeState( "RoomInputSpellState" );
	}

	// お知らせボタンをタップ
	private void OnPressNewsButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		this.ChangeState( "RoomNewsState" );
	}

	//ハラヘリボタンをタップ
	private void OnPressHaraheriButton(){
		RoomViewController roomViewController = RoomViewController.GetInstance();
		HaraheriBtns haraheriButton = roomViewController.haraheriBtn;
		// Sound, controller reset, menu hiding and storing the adventurer id on RoomState happen
		// only when the button holds info. The state change below runs either way.
		if(haraheriButton != null && haraheriButton.haraheriButtonInfo != null){
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			//コントローラ周りのリセット
			roomViewController.ResetDuckSignal();
			roomViewController.SetActiveMainMenu(false);
			roomViewController.SetActiveDungeonListView(false);
			RoomState.GetInstance().selectHaraheriAdventurerId = roomViewController.haraheriBtn.haraheriButtonInfo.haraheriAdventurerId;
		}
		this.ChangeState( "RoomMainMenuHaraheriAdventurerDetailState" );
	}

	//山詣での情報局のボタンをタップ
	private void OnPressAlrelinInfoShortcutButton(){
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		// The analytics event is sent before the state change.
		MetapsAnalyticsScript.TrackEvent(
			"sns_share",
			"情報局ボタン"
		);

		this.ChangeState( "RoomAlrelinMenuSearchInfoState") ;  
	}

	// 店の建物をタップした(中に入る)
	public void EvPlayPlayableEventRequest( EventContext context )
	{
		// The context argument is not read. The handler only switches state.
		this.ChangeState( "RoomPlayPlayableEventState" );
	}

	// 実行予約されたイベントを再生
	public void EvPlayReservedEventRequest( EventContext context )
	{
		this.ChangeState( "RoomPlayResumeEventState" );
	}

	// 「山詣での情報局」をタップした（準備中）
	public void EvShowAlrelinMenuRequest(EventContext context)
	{
		this.ChangeState( "RoomAlrelinMenuState" );
	}

	// アプリケーションが一時停止後、再開した
	public void EvOnApplicationResume(EventContext context)
	{
		// Re-runs the spell check after a resume, so a spell parsed since entry can show the
		// button. This call never hides it.
		ShowSpellButtonRequest();
	}

	// Esc押して終了
	public void EvPressEscapeKey()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		// The sound plays before the switch to RoomQuitState.
		this.ChangeState( "RoomQuitState" );
	}
}
