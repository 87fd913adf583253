/*
 * Switches the room inventory between browse, enhance and sell modes, opens and closes item,
 * equipment and evolution-material detail windows, shows the enhance and evolution result and
 * code-effect views, and runs the equipment-set demo. Most Add methods load a prefab through
 * FileUtility, instantiate it under an NGUI panel with NGUITools.AddChild and keep it in a field,
 * and an Add call does nothing while that field is set. The matching Remove or Destroy method
 * destroys the object and nulls the field. Before a detail window is added, its panel is scaled to
 * 3 and given a fixed or automatic render queue, chosen from which other room views are open;
 * removal puts the queue and, for some panels, the scale back. Lua events go through MelteRen's
 * luaContext.doString, and the mode changes also toggle ActorManager.isSSActive,
 * EventSequenceFunctions.isGamePlayable and the debug playable history.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
/**
 * 部屋ビューを制御する
 */
public partial class RoomViewController : MonoBehaviour{
	/// <summary>
	/// 装備追加イベント
	/// </summary>
	public void AddEquipmentSetEvent(string demoID, string mess)
	{
		// A null or empty demoID does nothing. Otherwise the steps run in this order: the player
		// is reparented, the "EquipmentEvent.<demoID>" script is loaded, the message is
		// registered, executed events are cleared, and only then is the event dispatched, so the
		// script and message are in place before the Lua side runs.
		if(!string.IsNullOrEmpty(demoID)){
			// The player sprite moves under the dialog's player panel. DestroyEquipmentSetEvent
			// later moves it back under the inventory's player game view.
			_playerObject.transform.parent = DialogController.GetInstance().dialogUI.playerPannelPref.transform;
			LuaCodeMasterManager.GetInstance().LoadForCall("EquipmentEvent." + demoID, null, "call", true);
			// 装備メッセージ登録
			EventSequenceFunctions.GetInstance().SetEquipmentSetMessage(mess);

			// Already executed multi events are cleared with true before the new event starts, as
			// AddEnhance and AddSellView also do.
			MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);

			// demoID goes inside a single-quoted Lua literal, so it must be a plain event name
			// without quotes. It is the same name passed to LoadForCall above.
			MelteRen.GetInstance().luaContext.doString("DispatchEvent('EquipmentEvent." + demoID + "')");
		}
	}
	/// <summary>
	/// 装備デモシーンでの連れジャンプ表現
	/// </summary>
	public void DoEquipmentAlrelinJump(float x, float y)
	{
		// 自キャラのレンダーキューを上げる
		_playerView.SetRenderQueue(4101);
		//ジャンプアニメーションを再生
		int motionNo = _playerView.GetSSPartsRoot().AnimationGetIndexNo("Victory");
		//再生終了時のコールバックは設定しない
		_playerView.GetSSPartsRoot().FunctionPlayEnd = null;
		// FunctionPlayEnd is cleared before play, so the Victory motion ends without running a
		// callback left from an earlier animation. The tween then moves the player to x and y in
		// its parent's local space over 0.33 seconds with a cubic ease.
		_playerView.GetSSPartsRoot().AnimationPlay(motionNo);
		//ジャンプの移動軌跡を再生
		iTween.MoveTo(_playerObject, iTween.Hash("x", x, "y", y,
		                                         "time", 0.33f,
		                                         "islocal", true,
		                                         "easetype", iTween.EaseType.easeInOutCubic));
	}
	/// <summary>
	/// 装備追加イベントを破棄する
	/// </summary>
	public void DestroyEquipmentSetEvent()
	{
		// The inventory returns to the origin. DestroyEnhance and DestroySellView park it at y
		// -10000 instead.
		_roomInventory.transform.localPosition = new Vector3(0, 0, 0);
		// The dungeon detail view is only moved back when it is active.
		if(IsActiveDungeonDetailView()) {
			_roomDungeonDetailView.transform.localPosition = new Vector3(0, 0, 0);
		}
		EventSequenceFunctions.GetInstance().DestroyEquipmentSetObj();
		//インベントリカーソル固定解除
		InventoryView inventoryView = GetInventoryView();
		// Releases the cursor that the inventory view holds fixed during the demo.
		inventoryView.HideForceCursor();

		//自キャラ位置初期化
		_playerObject.transform.parent = inventoryView.playerGameView.transform;
		// After the player is reparented, local zero puts it at the origin of the inventory's
		// player game view.
		_playerObject.transform.localPosition = new Vector3(0, 0, 0);
		//自キャラ深度を戻す
		if(!IsActiveDungeonDetailView()) {
			// With a dungeon detail view open, the player keeps 4101, the same queue
			// DoEquipmentAlrelinJump sets. Otherwise it falls back to 3030.
			_playerView.SetRenderQueue(3030); //UIViewよりも下に配置される
		} else {
			_playerView.SetRenderQueue(4101); //UIViewよりも上に配置される
		}
		//自キャラのアニメを待機中に戻す
		int motionNo = _playerView.GetSSPartsRoot().AnimationGetIndexNo(PlayerView.eAnim.Idle.ToString());
		// The idle motion is looked up by the enum's name string. The Lua close call after this
		// only runs OnClose when both the EventSequence_EquipmentSetEvent table and its OnClose
		// field exist, so calling this with no equipment event loaded raises no Lua error.
		_playerView.GetSSPartsRoot().AnimationPlay(motionNo);
		// 装備シーンから待機中に戻す
		MelteRen.GetInstance().luaContext.doString("if EventSequence_EquipmentSetEvent ~= nil then if EventSequence_EquipmentSetEvent.OnClose ~= nil then EventSequence_EquipmentSetEvent.OnClose() end end");
	}
	/// <summary>
	/// 部屋イベント901を発行する
	/// </summary>
	public void Dispatch901Event()
	{

		Debug.Log("RoomViewController Dispatch901Event");
		// Room event 901 is only dispatched outside the GameState sub-state. In GameState this
		// method only logs.
		if(App.GetInstance().GetCurrentSubState().name != "GameState"){
			MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEvent_901')");
		}

	}
	/// <summary>
	/// 強化画面を表示する
	/// </summary>
	public void AddEnhance(float bonusRate, float sameRate, string wildcardEvolutionMaterialID)
	{
		// Each of these three steps (hide status, move the inventory from its parked position to
		// the origin, hide room messages) is undone by DestroyEnhance.
		statusView.Hide();
		_roomInventory.transform.localPosition = new Vector3(0, 0, 0);
		roomMessagePannelPref.SetActive(false);
		EnhanceView enhanceView = GetEnhanceView();
		enhanceView.enabled = true;
		
		// For each kind (item, weapon, protection) there is an inventory, an enhance and a sell
		// view. Here only the enhance one of each trio ends up enabled, and AddSellView enables
		// only the sell one.
		_inventoryItemView.enabled = false;
		_enhanceItemView.enabled = true;
		_sellItemView.enabled = false;
		_inventoryWeaponView.enabled = false;
		_enhanceWeaponView.enabled = true;
		_sellWeaponView.enabled = false;
		_inventoryProtectionView.enabled = false;
		_enhanceProtectionView.enabled = true;
		_sellProtectionView.enabled = false;
		// Every scroll manager is pointed at the enhance lists.
		foreach (ScrollManager scrollManager in _roomInventoryScrollManagerArray) {
			scrollManager.scrollTarget = ScrollManager.eScrollTarget.Enhance;
		}
		// The inventory buttons are retargeted to Enhance. InitializeEnhance runs after all views
		// and scroll targets have been switched.
		SetInventoryItemViewButtonTarget(InventoryItemViewBtns.eTargetView.Enhance);
		
		// 強化初期化
		enhanceView.InitializeEnhance(bonusRate, sameRate, wildcardEvolutionMaterialID);

		// Same clearing of executed events as AddEquipmentSetEvent.
		MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
		
		// SSアニメーションを有効化
		ActorManager.isSSActive = true;
		
		// オンオフ処理
		foreach(Transform roomViewControllerChilds in _roomInventory.transform){
			// Only grandchildren of _roomInventory are searched, by exact name. Here
			// EnhanceContents is shown and InventoryContents and SellContents are hidden; an
			// object nested deeper or named differently is left as it is.
			GameObject roomViewControllerChild = roomViewControllerChilds.gameObject;
			foreach(Transform roomViewControllerChildChilds in roomViewControllerChild.transform){
				GameObject roomViewControllerChildChild = roomViewControllerChildChilds.gameObject;
				if( roomViewControllerChildChild.name == "InventoryContents" ){
					roomViewControllerChildChild.SetActive(false);
				}
				if( roomViewControllerChildChild.name == "EnhanceContents" ){
					roomViewControllerChildChild.SetActive(true);
				}
				if( roomViewControllerChildChild.name == "SellContents" ){
					roomViewControllerChildChild.SetActive(false);
				}
			}
		}

		// The dialog window is turned off while enhancing.
		DialogController.GetInstance().dialogUI.SetWindowActive(false);

		// A false entry goes into the debug playable history; DestroyEnhance records true again.
		// Room sound effects are then stopped.
		DebugUtility.updateForcePlayableHistory(false);

		//強化中のSE停止
		DRAudioManager.GetInstance().StopAllAlrelinRoomSE();

	}
	/// <summary>
	/// 強化Viewを取得する
	/// </summary>
	public EnhanceView GetEnhanceView()
	{
		// Null is returned when there is no inventory object, and also when it has no EnhanceView
		// component. AddEnhance and DestroyEnhance use the result without a check, so they need a
		// non-null view.
		if(_roomInventory == null) {
			return null;
		}
		return _roomInventory.GetComponent<EnhanceView>();
	}
	/// <summary>
	/// 強化画面を破棄する
	/// </summary>
	public void DestroyEnhance()
	{
		// Reverses AddEnhance: status is shown, SS animation is turned off, and the enhance view
		// is disabled before DisposeEnhance.
		statusView.Show();
		// SSアニメーションを無効化
		ActorManager.isSSActive = false;
		EnhanceView enhanceView = GetEnhanceView();
		enhanceView.enabled = false;
		enhanceView.DisposeEnhance();
		// The time is taken once, as a 24-hour local "HH:mm:ss", and is used for both history
		// entries below.
		string timeString = System.DateTime.Now.ToString("HH:mm:ss");
		// The history is capped at 20. When it holds 20, the oldest entry at index 0 is removed
		// before the Add, so 20 entries become 19 and then 20 again.
		if(DebugUtility.playableHistory.Count == 20) {
			DebugUtility.playableHistory.RemoveAt(0);
		}
		DebugUtility.playableHistory.Add("[FFFFFF] DisposeEnhance " + timeString);
		//部屋表示修正
		_roomInventory.transform.localPosition = new Vector3(0, -10000, 0);
		// The inventory was just parked off screen at y -10000, and the room message panel comes
		// back.
		roomMessagePannelPref.SetActive(true);
		SaveDataManager.GetInstance().PlayerParams.resetAllBase(); // ここでないと初期化が冒険の間始動前なので初期化軸メニューがうまく表示されない
		if(DebugUtility.playableHistory.Count == 20) {
			DebugUtility.playableHistory.RemoveAt(0);
		}
		DebugUtility.playableHistory.Add("[FFFFFF] OnClearSubState resetAllBase " + timeString);
		// After one more trim, room event 901 is dispatched without the GameState check that
		// Dispatch901Event makes.
		if(DebugUtility.playableHistory.Count == 20) {
			DebugUtility.playableHistory.RemoveAt(0);
		}
		
		// 901イベント
		MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEvent_901')");
		// 集中線イベント停止復帰
		if(!EventSequenceFunctions.GetInstance().isGamePlayable) {
			// isGamePlayable is set back to true only when it was false. Either way a true entry
			// is written to the debug history, through the normal call or the force call.
			EventSequenceFunctions.GetInstance().isGamePlayable = true;
			DebugUtility.updatePlayableHistory(true);
		} else {
			DebugUtility.updateForcePlayableHistory(true);
		}
	}
	#region リプレイス強化対象インベントリ
	/// <summary>
	/// リプレイス強化対象インベントリを生成する
	/// </summary>
	public void AddReplaceEvolutionMaterialView(string title, string description, string[] materialIDs, string[] iconNames, bool[] isMaterialArray)
	{
		// Only one view exists at a time. A second call logs an error and leaves the existing view
		// untouched. The detail panel is set back to scale 1 here, because the detail windows
		// enlarge it to 3.
		if(_replaceEvolutionMaterialView == null) {
			roomDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(1, 1, 1);
			GameObject itemDetailPref = FileUtility.LoadResource(replaceEvolutionMaterialViewPrefName) as GameObject;
			// The prefab is instantiated as a child of the room detail panel, and its
			// ReplaceEvolutionMaterialView component is kept.
			GameObject replaceEvolutionMaterialView = NGUITools.AddChild(roomDetailWindowMenuPannelPref.gameObject, itemDetailPref);
			_replaceEvolutionMaterialView = replaceEvolutionMaterialView.GetComponent<ReplaceEvolutionMaterialView>();
			// Init gets the title, description and the three arrays unchanged.
			_replaceEvolutionMaterialView.Init(title, description, materialIDs, iconNames, isMaterialArray);
		} else {
			Debug.LogError("RoomViewController AddReplaceEvolutionMaterialView _replaceEvolutionMaterialView != null");
		}
	}
	/// <summary>
	/// リプレイス強化対象インベントリを取得する
	/// </summary>
	public ReplaceEvolutionMaterialView GetReplaceEvolutionMaterialView()
	{
		return _replaceEvolutionMaterialView;
	}
	/// <summary>
	/// リプレイス強化対象インベントリを破棄する
	/// </summary>
	public void DestroyReplaceEvolutionMaterialView()
	{
		// The whole GameObject that carries the component is destroyed, and the field is nulled so
		// AddReplaceEvolutionMaterialView can create a new one. A call with nothing open only logs
		// an error.
		if(_replaceEvolutionMaterialView != null) {
			GameObject.Destroy(_replaceEvolutionMaterialView.gameObject);
			_replaceEvolutionMaterialView = null;
		} else {
			Debug.LogError("RoomViewController DestroyReplaceEvolutionMaterialView _replaceEvolutionMaterialView == null");
		}
	}
	#endregion
	/// <summary>
	/// アイテムViewプレハブを取得する
	/// </summary>
	public GameObject GetItemPref()
	{
		// Both branches return the field, null included.
		if(_itemPref == null){
			return null;
		}
		return _itemPref;
	}
	/// <summary>
	/// プレイヤーViewプレハブを取得する
	/// </summary>
	public GameObject GetPlayerPref()
	{
		// As with GetItemPref, the result is simply the field's value.
		if(_playerPref == null){
			return null;
		}
		return _playerPref;
	}
	/// <summary>
	/// 所持品アイテム詳細ウインドウを生成する
	/// </summary>
	public void AddItemDetailWindow(string itemID, string id, InventoryItemViewBtns.eItemType type, int elv = 0, InventoryItemViewBtns targetButton = null, Action callback = null)
	{
		// Only one item detail window exists at a time. While _itemDetailWindowView is set, the
		// call does nothing, and the callback is not replaced.
		if(_itemDetailWindowView == null){
			GameObject itemDetailPref = FileUtility.LoadResource(itemDetailWindowPrefName) as GameObject;
			// In GameState the window goes under the game view's item detail panel, which is
			// scaled to 3 after the child is added. Otherwise one of the room panels hosts it.
			if(App.GetInstance().GetCurrentSubState().name == "GameState"){
				roomDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(3, 3, 1);
				GameObject gameUIItemDetailPanel = GameViewController.GetInstance().GetUIItemDetailPanel().gameObject;
				gameUIItemDetailPanel.GetComponent<UIPanel>().startingRenderQueue = 4060; // 冒険の間の一部で1111で登録されてしまっている可能性があるが気にしないの方針で

				_itemDetailWindowView = NGUITools.AddChild(gameUIItemDetailPanel, itemDetailPref);
				gameUIItemDetailPanel.transform.localScale = new Vector3(3, 3, 1);
			}else{
				GameObject usePannleRoom = roomDetailWindowMenuPannelPref;
				// The small panel is used when a dungeon detail, lock dungeon, stamp sheet or item
				// shop list view is present. The item shop check appears only here; the equipment
				// and evolution windows test the other three.
				if(this.IsActiveDungeonDetailView() || this.IsLockDungeonViewOpen() || this.IsExistStampSheetView() || this.GetItemShopListView() != null) {
					usePannleRoom = roomSmallDetailWindowMenuPannelPref;
					usePannleRoom.gameObject.transform.localScale = new Vector3(3, 3, 1);
					roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
					// A fixed start of 4201 on the small panel.
					roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 4201;
				} else {
					roomDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(3, 3, 1);
					// 縮小を戻したタイミングで必ず最前面に行ってしまうためAutomaticモードを使う
					if(DialogController.GetInstance().dialogUI.IsBigRewardActive()) {
						roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
					} else {
						// Without a big reward the panel starts at 3130. RemoveItemDetailWindow
						// sets it to 3040 only when a big reward is active.
						roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
						roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 3130;
					}
				}
				_itemDetailWindowView = NGUITools.AddChild(usePannleRoom, itemDetailPref);
				// The "soko_detail" guide flag goes from 0 to 1 the first time a room item detail
				// opens. The GameState branch does not touch it.
				if(SaveDataManager.GetInstance().PlayerParams.guide["soko_detail"] == 0){
					// 詳細画面表示チュートリアル完了
					SaveDataManager.GetInstance().PlayerParams.guide["soko_detail"] = 1;
				}
				// LockDungeon画面に表示している場合は手前に表示する
				if(this.IsLockDungeonViewOpen()) {
					// In the lock dungeon case, usePannleRoom is always the small panel, because
					// that view is part of the check above. Its start queue of 4201 is overwritten
					// with 4501.
					Vector3 localPosition = _itemDetailWindowView.transform.localPosition;
					localPosition.z -= 200; // z深度というよりは登録順序を気にしている
					_itemDetailWindowView.transform.localPosition = localPosition;
					roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 4501; //4301(DungeonDetailWindow) +200 だと6列目が画面外表示もれ 4301=>101行目 4501=>101+200*2=>6列分目まで表示
				}
			}
			ItemWindowView itemDetailWindow = _itemDetailWindowView.GetComponent<ItemWindowView>();
			// elv defaults to 0 and targetButton may be null; both are passed on as received.
			itemDetailWindow.updateItemView(itemID, id, type, elv, true, string.Empty, targetButton, true);
			// A null callback is stored as null, so closing the window then runs nothing extra.
			itemDetailWindow.onPressCloseButtonCallback = callback; // 閉じる時に何かしたい場合
		}
	}
	/// <summary>
	/// アイテム詳細画面が開いているか取得する
	/// </summary>
	public bool IsItemDetailOpen()
	{
		// Open means only that the field is set.
		if(_itemDetailWindowView == null){
			return false;
		}
		return true;
	}
	/// <summary>
	/// 所持品アイテム詳細ウインドウを削除する
	/// </summary>
	public void RemoveItemDetailWindow(bool isUpdateFavoriteStatus = false)
	{
		// The press state stays END_LONGPRESS until a delayed action sets it to NONE 0.1 seconds
		// later.
		itemDetailPressState = RoomViewController.eItemDetailPress.END_LONGPRESS;
		UnityEngine.Object.Destroy(_itemDetailWindowView);
		_itemDetailWindowView = null;
		// Only the small panel's scale is reset here. The room detail panel keeps the scale of 3
		// that AddItemDetailWindow gave it.
		roomSmallDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(1, 1, 1);
		if(this.IsActiveDungeonDetailView() || this.IsLockDungeonViewOpen() || this.IsExistStampSheetView()) {
			roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
			// 基本ViewかアイテムショップViewを恒久的に開くためTipsWindow等が残ってしまうのでここで一緒に閉じる
			DialogController.GetInstance().HideCommonWindow();
		} else if(DialogController.GetInstance().dialogUI.IsBigRewardActive()) {
			// While a big reward is active, the room panel was Automatic. It goes back to a fixed
			// start of 3040.
			roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
			roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 3040;
		}
		// 一覧に戻った時に最前面にあるとおかしい事例対応("Lv MAX"が最前面に表示されている等)
		if(App.GetInstance().GetCurrentSubState().name == "GameState"){
			GameObject gameUIItemDetailPanel = GameViewController.GetInstance().GetUIItemDetailPanel().gameObject;
			// The game view's item detail panel, scaled to 3 when the window was opened in
			// GameState, returns to 1.
			gameUIItemDetailPanel.transform.localScale = new Vector3(1, 1, 1);
		}
		// A 0.1-second delay before the press state is cleared.
		AbsGameAction pressEndLongpress = QUABERENActionDelay.Action(0.1f);
		pressEndLongpress.Play(() => {
			// 誤操作軽減
			itemDetailPressState = RoomViewController.eItemDetailPress.NONE;
		});
		// お気に入り状態を更新する必要がある
		if(isUpdateFavoriteStatus) {
			// The favorite status may have changed in the window, so the visible list is asked to
			// re-sort.
			ReloadInventorySortRequest();
		}
		// This runs on every close, so the list under the window can scroll again.
		this.ResetScrollViewLockState();
	}
	/// <summary>
	/// 装備品アイテム詳細ウインドウを生成する
	/// </summary>
	public void AddEquipmentDetailWindow(string itemID, string id, InventoryItemViewBtns.eItemType type, int elv = 0, InventoryItemViewBtns targetButton = null, bool isVisible = true, bool isEnabledEvolutionMaterialGuide = false, Action callback = null)
	{
		// Only one equipment window exists at a time. There is no GameState branch here. The host
		// is the second detail panel when a dungeon detail, lock dungeon or stamp sheet view is
		// open, and the room detail panel otherwise.
		if(_equipmentDetailWindowView == null){
			GameObject equipmentDetailPref = FileUtility.LoadResource(equipmentDetailWindowPrefName) as GameObject;
			GameObject usePannleRoom = roomDetailWindowMenuPannelPref;
			if(this.IsActiveDungeonDetailView() || this.IsLockDungeonViewOpen() || this.IsExistStampSheetView()) {
				usePannleRoom = roomDetail2WindowMenuPannelPref;
				usePannleRoom.gameObject.transform.localScale = new Vector3(3, 3, 1);
				// 縮小を戻したタイミングで必ず最前面に行ってしまうためAutomaticをやめて決め打ちのPanelを準備
				roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
				// A fixed start of 4201 on the second detail panel.
				roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 4201;
			} else {
				roomDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(3, 3, 1);
				// 縮小を戻したタイミングで必ず最前面に行ってしまうためAutomaticモードを使う
				if(DialogController.GetInstance().dialogUI.IsBigRewardActive()) {
					roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
				} else {
					roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
					// The same 3130 start as the item window.
					roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 3130;
				}
			}
			_equipmentDetailWindowView = NGUITools.AddChild(usePannleRoom, equipmentDetailPref);
			ItemWindowView equipmentDetailWindow = _equipmentDetailWindowView.GetComponent<ItemWindowView>();
			// The guide name "MenuGuide09_ItemWindow" is set only when
			// isEnabledEvolutionMaterialGuide is true, and is null otherwise.
			// AddEvoItemDetailWindow later reads this window's guide state.
			string itemGuideMessageName = isEnabledEvolutionMaterialGuide ? "MenuGuide09_ItemWindow" : null;
			// isVisible is passed where AddItemDetailWindow always passes true.
			equipmentDetailWindow.updateItemView(itemID, id, type, elv, true, string.Empty, targetButton, isVisible, itemGuideMessageName);
			if(SaveDataManager.GetInstance().PlayerParams.guide["soko_detail"] == 0){
				// 詳細画面表示チュートリアル完了
				SaveDataManager.GetInstance().PlayerParams.guide["soko_detail"] = 1;
			}
			// LockDungeon画面に表示している場合は手前に表示する
			if(this.IsLockDungeonViewOpen()) {
				// As in the item window, the lock dungeon case pulls the window 200 nearer and
				// raises the second detail panel from 4201 to 4501.
				Vector3 localPosition = _equipmentDetailWindowView.transform.localPosition;
				localPosition.z -= 200; // z深度というよりは登録順序を気にしている
				_equipmentDetailWindowView.transform.localPosition = localPosition;
				roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 4501; //4301(DungeonDetailWindow) +200 だと6列目が画面外表示もれ 4301=>101行目 4501=>101+200*2=>6列分目まで表示
			}

			// Unlike AddItemDetailWindow, a null callback leaves the window's existing callback
			// unchanged.
			if(callback != null) { 
				equipmentDetailWindow.onPressCloseButtonCallback = callback;
			}
		}
	}
	/// <summary>
	/// 装備品アイテム詳細画面が開いているか取得する
	/// </summary>
	public bool IsEquipmentDetailOpen()
	{
		// Open means only that the field is set.
		if(_equipmentDetailWindowView == null){
			return false;
		}
		return true;
	}
	/// <summary>
	/// 装備品アイテム詳細ウインドウを削除する
	/// </summary>
	public void RemoveEquipmentDetailWindow(bool isUpdateFavoriteStatus = false)
	{
		// Same press-state guard as RemoveItemDetailWindow.
		itemDetailPressState = RoomViewController.eItemDetailPress.END_LONGPRESS;
		UnityEngine.Object.Destroy(_equipmentDetailWindowView);
		_equipmentDetailWindowView = null;
		// With a dungeon, lock dungeon or stamp sheet view open, the second panel returns to
		// Automatic at scale 1 and common windows are hidden.
		if(this.IsActiveDungeonDetailView() || this.IsLockDungeonViewOpen() || this.IsExistStampSheetView()) {
			roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
			roomDetail2WindowMenuPannelPref.transform.localScale = new Vector3(1, 1, 1);
			DialogController.GetInstance().HideCommonWindow();
		} else {
			// Otherwise the room panel always returns to a fixed 3040, whether or not a big reward
			// is active. Its scale stays at 3.
			roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
			roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 3040;
		}
		// A 0.1-second delay before the press state is cleared.
		AbsGameAction pressEndLongpress = QUABERENActionDelay.Action(0.1f);
		pressEndLongpress.Play(() => {
			// 誤操作軽減
			itemDetailPressState = RoomViewController.eItemDetailPress.NONE;
		});
		// お気に入り状態を更新する必要がある
		if(isUpdateFavoriteStatus) {
			ReloadInventorySortRequest();
		}
		// The scroll lock is reset after every close, as for item windows.
		this.ResetScrollViewLockState();
	}

	/// <summary>
	/// 次回フレームでSortRequestのリロードをする
	/// </summary>
	private void ReloadInventorySortRequest()
	{
		// Only the first enabled view, inventory before enhance, gets the flag. The sell view is
		// never flagged here.
		if(this.GetInventoryView() != null && this.GetInventoryView().enabled) {
			this.GetInventoryView().reloadSortRequest = true;
		} else if(this.GetEnhanceView() != null && this.GetEnhanceView().enabled) {
			this.GetEnhanceView().reloadSortRequest = true;
		}
	}
	/// <summary>
	/// ScrollViewのロック状態をリセットする
	/// </summary>
	private void ResetScrollViewLockState() 
	{
		// Views are checked in the order inventory, enhance, sell, and the first enabled one wins.
		// Its nested panel list scroll is turned on and its panel scroll view is unlocked. If none
		// is enabled, nothing changes.
		UIScrollView scroll = null;
		if(this.GetInventoryView() != null && this.GetInventoryView().enabled) {
			this.GetInventoryView().SetEnabledPannelListScrollView(true); // 子ネストスクロールがONになるため常に親側と一緒にON
			scroll = this.GetInventoryView().GetPanelScrView();
		} else if(this.GetEnhanceView() != null && this.GetEnhanceView().enabled) {
			this.GetEnhanceView().SetEnabledPannelListScrollView(true); // 子ネストスクロールがONになるため常に親側と一緒にON
			scroll = this.GetEnhanceView().GetPanelScrView();
		} else if(this.GetSellView() != null && this.GetSellView().enabled) {
			this.GetSellView().SetEnabledPannelListScrollView(true); // 子ネストスクロールがONになるため常に親側と一緒にON
			scroll = this.GetSellView().GetPanelScrView();
		}
		if(scroll != null) {
			scroll.lockState = UIScrollView.LockState.None;
		}
	}

	/// <summary>
	/// 進化素材アイテム詳細ウインドウを生成する
	/// </summary>
	public void AddEvoItemDetailWindow(string itemID, string id, InventoryItemViewBtns.eItemType type, int elv = 0)
	{
		// If an equipment window exists and is blocking presses while its guide shows, only a
		// warning is logged and no evolution window opens.
		ItemWindowView equipmentDetailWindowView = (_equipmentDetailWindowView != null) ? _equipmentDetailWindowView.GetComponent<ItemWindowView>() : null;
		if(equipmentDetailWindowView != null && equipmentDetailWindowView.isBlockPressButtonWhenShowGuide) {
			Debug.LogWarning("RoomViewController AddEvoItemDetailWindow isBlockPressButtonWhenShowGuide:true evolutionMaterialGuideName:" + equipmentDetailWindowView.evolutionMaterialGuideName);
			return;
		}
		if(_evoItemDetailWindowView == null){
			// The same prefab as the equipment detail window is used.
			GameObject evoItemDetailPref = FileUtility.LoadResource(equipmentDetailWindowPrefName) as GameObject;
			// LockDungeon画面に表示している場合は手前に表示する
			GameObject usePannleRoom = roomDetail2WindowMenuPannelPref;
			// The evolution window sits one step above the equipment window. It takes the small
			// panel at 4301, against the equipment window's 4201 on the second panel. Otherwise it
			// takes the second panel at 3230, against 3130 on the room panel.
			if(this.IsActiveDungeonDetailView() || this.IsLockDungeonViewOpen() || this.IsExistStampSheetView()) {
				usePannleRoom = roomSmallDetailWindowMenuPannelPref;
				usePannleRoom.gameObject.transform.localScale = new Vector3(3, 3, 1);
				// 縮小を戻したタイミングで必ず最前面に行ってしまうためAutomaticをやめて決め打ちのPanelを準備
				roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
				roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 4301;
			} else {
				roomDetail2WindowMenuPannelPref.gameObject.transform.localScale = new Vector3(3, 3, 1);
				// 縮小を戻したタイミングで必ず最前面に行ってしまうためAutomaticモードを使う
				if(DialogController.GetInstance().dialogUI.IsBigRewardActive()) {
					roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
				} else {
					roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
					roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 3230;
				}
			}
			_evoItemDetailWindowView = NGUITools.AddChild(usePannleRoom, evoItemDetailPref);
			// This read needs an open equipment detail window. Its item ID is passed to
			// UpdateEvoItemView as the first-level ID.
			string evolutionMaterialID = equipmentDetailWindowView.GetItemID(); // 第1階層のID
			ItemWindowView evoItemDetailWindow = _evoItemDetailWindowView.GetComponent<ItemWindowView>();
			// "MenuGuide10_EvolutionMaterial" is used only when the equipment window reports a
			// non-empty evolutionMaterialGuideName.
			string itemGuideMessageName = string.IsNullOrEmpty(equipmentDetailWindowView.evolutionMaterialGuideName) ? null : "MenuGuide10_EvolutionMaterial";
			evoItemDetailWindow.UpdateEvoItemView(itemID, id, evolutionMaterialID, type, elv, itemGuideMessageName);
			// LockDungeon画面に表示している場合は手前に表示する
			if(this.IsLockDungeonViewOpen()) {
				// In the lock dungeon case, 4601 keeps the evolution window 100 above the
				// equipment window's 4501.
				Vector3 localPosition = _evoItemDetailWindowView.transform.localPosition;
				localPosition.z -= 200; // z深度というよりは登録順序を気にしている
				_evoItemDetailWindowView.transform.localPosition = localPosition;
				roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 4601;
			}
		}
	}
	/// <summary>
	/// 進化素材アイテム詳細画面が開いているか取得する
	/// </summary>
	public bool IsEvoItemDetailOpen()
	{
		if(_evoItemDetailWindowView == null){
			return false;
		}
		return true;
	}
	/// <summary>
	/// 進化素材アイテム詳細ウインドウを削除する
	/// </summary>
	public void RemoveEvoItemDetailWindow()
	{
		// Both possible hosts return to Automatic. Only the second panel's scale is reset, and
		// only in the else branch; the small panel keeps its scale of 3.
		UnityEngine.Object.Destroy(_evoItemDetailWindowView);
		_evoItemDetailWindowView = null;
		if(this.IsActiveDungeonDetailView() || this.IsLockDungeonViewOpen() || this.IsExistStampSheetView()) {
			roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
		} else {
			roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
			roomDetail2WindowMenuPannelPref.transform.localScale = new Vector3(1, 1, 1);
		}
	}
	#region 錬成結果
	/// <summary>
	/// 錬成結果アイテム詳細ウインドウを生成する
	/// </summary>
	public void AddEnhanceResultView(string itemID, string id, int baseLv, int resultLv, int baseExp, int totalExp, Action OnEndResult)
	{
		// The result window shares _enhanceResultView and its prefab with AddEvolutionResultView,
		// so only one result view can exist at a time. The panel goes back to scale 1.
		if(_enhanceResultView == null){
			GameObject enhanceResultActorPref = FileUtility.LoadResource(enhanceResultPrefName) as GameObject;
			roomDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(1, 1, 1);
			_enhanceResultView = NGUITools.AddChild(roomDetailWindowMenuPannelPref, enhanceResultActorPref);
			// 少し待ってから爆発アニメを開始する
			AbsGameAction updateItemView = QUABERENActionDelay.Action(0.5f); //(HACK)本当に待ちたい時間はスパン値
			// The lambda reads _enhanceResultView when the 0.5-second delay ends, not when the
			// delay is scheduled.
			updateItemView.Play(() => {
				EnhanceResultView enhanceResultView = _enhanceResultView.GetComponent<EnhanceResultView>();
				enhanceResultView.UpdateItemView(itemID, id, baseLv, resultLv, baseExp, totalExp, OnEndResult);
			});
		}
	}
	/// <summary>
	/// 進化結果アイテム詳細ウインドウを生成する
	/// </summary>
	public void AddEvolutionResultView(string itemID, string oldItemID, Action OnEndResult)
	{
		// Same steps as AddEnhanceResultView, with a 1.0-second delay and the evolution update.
		if(_enhanceResultView == null){
			GameObject evolutionResultActorPref = FileUtility.LoadResource(enhanceResultPrefName) as GameObject; // 進化用のアニメに切り替えたがやめたので共用に戻す
			roomDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(1, 1, 1);
			_enhanceResultView = NGUITools.AddChild(roomDetailWindowMenuPannelPref, evolutionResultActorPref);
			// 少し待ってから爆発アニメを開始する
			AbsGameAction updateItemView = QUABERENActionDelay.Action(1.0f); //(HACK)本当に待ちたい時間はスパン値
			updateItemView.Play(() => {
				EnhanceResultView enhanceResultView = _enhanceResultView.GetComponent<EnhanceResultView>();
				enhanceResultView.UpdateItemViewByEvo(itemID, oldItemID, OnEndResult);
			});
		}
	}
	/// <summary>
	/// 錬成結果を実行する
	/// </summary>
	public void ExcuteEnhanceEvent(Action OnEndResult)
	{
		// When there is no enhance view, nothing runs and OnEndResult is never called.
		EnhanceView enhanceView = GetEnhanceView();
		if(enhanceView != null) {
			enhanceView.ExcuteEnhanceEvent(OnEndResult);
		}
	}
	/// <summary>
	/// 錬成結果を非表示にする
	/// </summary>
	public void HideEnhanceResultView()
	{
		// Only deactivates the object. The field stays set, so Add calls still do nothing until
		// RemoveEnhanceResultView runs.
		if(_enhanceResultView != null){
			_enhanceResultView.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// 錬成結果を終了する
	/// </summary>
	public void CloseEnhanceResultView()
	{
		// Asks the result view to close itself. The field is only cleared by
		// RemoveEnhanceResultView.
		if(_enhanceResultView != null){
			EnhanceResultView enhanceResultView = _enhanceResultView.GetComponent<EnhanceResultView>();
			enhanceResultView.OnClose();
		}
	}
	/// <summary>
	/// 錬成結果
	/// </summary>
	public GameObject GetEnhanceResultView()
	{
		return _enhanceResultView;
	}
	/// <summary>
	/// 錬成結果を削除する
	/// </summary>
	public void RemoveEnhanceResultView()
	{
		// The field is cleared so a new result view can be added.
		UnityEngine.Object.Destroy(_enhanceResultView);
		_enhanceResultView = null;
	}
	/// <summary>
	/// 暗号解読演出を生成する
	/// </summary>
	public void AddCodeEffectView()
	{
		// One code effect at a time, on the room detail panel at scale 1.
		if(_codeEffectView == null){
			GameObject codeEffectPref = FileUtility.LoadResource(enhanceResultCodePrefName) as GameObject;
			roomDetailWindowMenuPannelPref.gameObject.transform.localScale = new Vector3(1, 1, 1);
			_codeEffectView = NGUITools.AddChild(roomDetailWindowMenuPannelPref, codeEffectPref);
		}
	}
	/// <summary>
	/// 暗号解読演出を削除する
	/// </summary>
	public void RemoveCodeEffectView()
	{
		// The field is cleared so AddCodeEffectView can create the effect again.
		UnityEngine.Object.Destroy(_codeEffectView);
		_codeEffectView = null;
	}
	/// <summary>
	/// 暗号の再抽選が発生した場合のローディング演出を生成
	/// </summary>
	public void LoadLoopCodeEffectView()
	{
		// This must run before the two loop Add methods, which do nothing while their prefab
		// fields are null.
		_loopCodeEffectViewPref = FileUtility.LoadResource(loopCodePrefName) as GameObject;
		_loopEndCodeEffectViewPref = FileUtility.LoadResource(loopEndCodePrefName) as GameObject;
	}
	public void AddLoopCodeEffectView()
	{
		if(_loopCodeEffectView == null && _loopCodeEffectViewPref != null){
			// The loop effect goes under the dialog's player panel, not a room panel.
			GameObject usePannelRoom = DialogController.GetInstance().dialogUI.playerPannelPref; 
			_loopCodeEffectView = NGUITools.AddChild(usePannelRoom, _loopCodeEffectViewPref);
		}
	}
	public void RemoveLoopCodeEffectView()
	{
		// The field is cleared so AddLoopCodeEffectView can run again.
		UnityEngine.Object.Destroy(_loopCodeEffectView);
		_loopCodeEffectView = null;
	}
	public void AddLoopEndCodeEffectView()
	{
		// Same rules as AddLoopCodeEffectView, for the end effect.
		if(_loopEndCodeEffectView == null && _loopEndCodeEffectViewPref != null){
			GameObject usePannelRoom = DialogController.GetInstance().dialogUI.playerPannelPref;
			_loopEndCodeEffectView = NGUITools.AddChild(usePannelRoom, _loopEndCodeEffectViewPref);
		}
	}
	public void RemoveLoopEndCodeEffectView()
	{
		// The field is cleared so the end effect can be added again.
		UnityEngine.Object.Destroy(_loopEndCodeEffectView);
		_loopEndCodeEffectView = null;
	}
	#endregion
	#region 売却
	/// <summary>
	/// 売却インベントリを生成
	/// </summary>
	public void AddSellView()
	{
		// Mirrors AddEnhance, but only the sell views are enabled and the scroll managers target
		// Sell.
		statusView.Hide();
		_roomInventory.transform.localPosition = new Vector3(0, 0, 0);
		roomMessagePannelPref.SetActive(false);
		SellView sellView = GetSellView();
		sellView.enabled = true;
		
		_inventoryItemView.enabled = false;
		_enhanceItemView.enabled = false;
		_sellItemView.enabled = true;
		_inventoryWeaponView.enabled = false;
		_enhanceWeaponView.enabled = false;
		_sellWeaponView.enabled = true;
		_inventoryProtectionView.enabled = false;
		_enhanceProtectionView.enabled = false;
		_sellProtectionView.enabled = true;
		foreach (ScrollManager scrollManager in _roomInventoryScrollManagerArray) {
			scrollManager.scrollTarget = ScrollManager.eScrollTarget.Sell;
		}
		SetInventoryItemViewButtonTarget(InventoryItemViewBtns.eTargetView.Sell);
		
		// 売却初期化
		sellView.InitializeSell();
		
		// InitializeSell has already run on the enabled sell view.
		MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
		
		// SSアニメーションを有効化
		ActorManager.isSSActive = true;
		
		// オンオフ処理
		foreach(Transform roomViewControllerChilds in _roomInventory.transform){
			// Here SellContents is shown and the other two are hidden.
			GameObject roomViewControllerChild = roomViewControllerChilds.gameObject;
			foreach(Transform roomViewControllerChildChilds in roomViewControllerChild.transform){
				GameObject roomViewControllerChildChild = roomViewControllerChildChilds.gameObject;
				if( roomViewControllerChildChild.name == "InventoryContents" ){
					roomViewControllerChildChild.SetActive(false);
				}
				if( roomViewControllerChildChild.name == "EnhanceContents" ){
					roomViewControllerChildChild.SetActive(false);
				}
				if( roomViewControllerChildChild.name == "SellContents" ){
					roomViewControllerChildChild.SetActive(true);
				}
			}
		}

		DialogController.GetInstance().dialogUI.SetWindowActive(false);

		// A false entry goes into the debug history, and room sound effects are stopped.
		DebugUtility.updateForcePlayableHistory(false);

		//売却中のSE停止
		DRAudioManager.GetInstance().StopAllAlrelinRoomSE();
	}
	/// <summary>
	/// 売却インベントリを削除
	/// </summary>
	public void DestroySellView()
	{
		// SSアニメーションを無効化
		ActorManager.isSSActive = false;
		// Unlike DestroyEnhance, status is fully refreshed with updateAll(false), and neither room
		// event 901 nor any timestamped history entry is added.
		statusView.Show();
		statusView.updateAll(false);
		SellView sellView = GetSellView();
		sellView.enabled = false;
		sellView.DisposeSell();
		//部屋表示修正
		_roomInventory.transform.localPosition = new Vector3(0, -10000, 0);
		// The inventory is parked at y -10000 and room messages return. The base params are then
		// reset.
		roomMessagePannelPref.SetActive(true);
		SaveDataManager.GetInstance().PlayerParams.resetAllBase();

		// 集中線イベント停止復帰
		if(!EventSequenceFunctions.GetInstance().isGamePlayable) {
			// Same restore of isGamePlayable and history as DestroyEnhance.
			EventSequenceFunctions.GetInstance().isGamePlayable = true;
			DebugUtility.updatePlayableHistory(true);
		} else {
			DebugUtility.updateForcePlayableHistory(true);
		}
	}
	#endregion
}
