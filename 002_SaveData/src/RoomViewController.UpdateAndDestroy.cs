/*
 * Holds the room view's per-frame update, its teardown, the error-dialog helper and the enums it
 * exposes. Update does nothing until three gates pass: the app instance exists, no system warning
 * window is showing, and the game has started. It then refreshes whichever debug checker readouts
 * are enabled. After that it stops if an event is running, and otherwise animates the news icon
 * and repositions the tweet button. The debug checker UI is one shared instance: AddFpsCheckerView
 * creates it on demand, and RemoveDebugCheckerUI destroys it only once the playable, save and FPS
 * flags are all off. OnDestroy drops the view, prefab, list and delegate references and releases
 * one sprite reference count.
 */
using UnityEngine;
using System.Collections.Generic;

// RoomViewController
public partial class RoomViewController : MonoBehaviour
{
		public enum eGuide
		{
				NONE,
				SOKO_SWIPE,//詳細を表示しているときに左右の装備に切り替えられます
				SOKO_DETAIL,//タップでアイテムの詳細を表示することができます
				ENHANCE_BASE,//アイテムを強化する場合はタップしてください
				ENHANCE_MATERIAL,//強化素材に使いたいアイテムをタップしてください
				EVOLUTION_BASE,//進化させたいモンスターに切り替えられます
		}

		// デバッグ制御
		public enum eDebugMode
		{
				COMMON, // デバッグ共通
				SOUND, // サウンド
		};

		/// <summary>
		/// Reuses the checker UI if one already exists, so calling this while the playable or save
		/// checker is showing only switches on the FPS part. The component is fetched again on each
		/// call, and the readout is refreshed at once rather than on the next Update.
		/// </summary>
		public void AddFpsCheckerView ()
		{
				if (_debugCheckerUI == null) {
						_debugCheckerUI = Object.Instantiate (FileUtility.LoadResource (debugCheckerPrefName) as GameObject) as GameObject;
				}

				_debugCheckerView = _debugCheckerUI.GetComponent<DebugCheckerView> ();
				_debugCheckerView.fpsObj.SetActive (true);
				_debugCheckerView.UpdateFpsChecker ();
		}

		/// <summary>
		/// Assumes the checker view was set up earlier. The shared UI survives this call whenever
		/// DebugUtility.flagFpsChk, or either of the other checker flags, is still set when it
		/// runs.
		/// </summary>
		public void RemoveFpsCheckerView ()
		{
				_debugCheckerView.fpsObj.SetActive (false);
				RemoveDebugCheckerUI ();
		}

		private void RemoveDebugCheckerUI ()
		{
				// All three flags must be off. For example, with flagSaveChk still true the object
				// stays alive and only the FPS part has been hidden.
				if (!DebugUtility.flagPlayableChk && !DebugUtility.flagSaveChk && !DebugUtility.flagFpsChk) {
						Destroy (_debugCheckerUI);
						_debugCheckerUI = null;
				}
		}

		public void UpdatePlayableDebugView ()
		{
				if (DebugUtility.flagPlayableChk) {
						if (_debugCheckerView != null) {

								_debugCheckerView.UpdatePlayableChecker ();
						}
				}
		}

		// デモ
		public enum eDemo
		{
				NONE,
				EQUIPMENT,
		};

		//グローバルスクロールフラグ（現状、強化と進化で使ってます）
		public enum eGlobalScrollState
		{
				NONE,
				ACTIVE, //アクティブ
		}

		// メインメニューステータスID
		public enum eMainMenuActiveState
		{
				NONE,
				ACTIVE, //アクティブ

				DISABLED,
		}
		// メインメニューステータスID
		public enum eAlrelinMenuActiveState
		{
				NONE,
				ACTIVE, //アクティブ

				DISABLED,
		}

		public enum eItemDetailPress
		{
				NONE,
				START_LONGPRESS,
				END_LONGPRESS,
		}

		// uiCamera の添字
		public enum eUI
		{
				/// <summary>
				/// Used as an index into uiCamera, with the background at slot 0.
				/// </summary>
				BACKGROUND = 0,
		}

		private void Update ()
		{
				// nullチェック
				if (App.GetInstance () == null) {
						return;
				}

				// While the system warning window is up nothing below runs, so the debug readouts
				// and the news icon stay frozen until it closes.
				if (SystemUIController.GetInstance () != null && SystemUIController.GetInstance ().IsShowWarningWindow ()) {
						return;
				}

				// This gate holds back every room update until the game-start flag is set.
				if (App.GetInstance () != null && !App.GetInstance ().GetGameStartFlg ()) {
						return;
				}

				UpdatePlayableDebugView ();

				// Each readout refreshes only while its flag is set and the checker view exists,
				// so clearing a flag stops its updates without destroying the UI.
				if (DebugUtility.flagSaveChk) {
						if (_debugCheckerView != null) {

								_debugCheckerView.UpdateSaveCheckerTxt ();
						}
				}

				if (DebugUtility.flagFpsChk) {
						if (_debugCheckerView != null) {

								_debugCheckerView.UpdateFpsChecker ();
						}
				}

				//CSharp再生中は以下処理を通さないように修正
				if (CSharpEventManager.GetInstance ().CheckThenStartEvent ()) {
						// When CheckThenStartEvent reports true, the news icon animation and the
						// tweet button repositioning are skipped for this frame; the debug
						// readouts above have already updated.
						return;
				}

				//New!!のアニメーション処理
				// ※コルーチンではそれぞれSEが重なってしまったので、Updateで処理しています。
				_newsNewIconTimer = NewIcon.UpdateNewIconLabel (newsNewIcon, _newsNewIconTimer, "New!!_", "iNew!_");

				UpdateTweetButtonPosition ();
		}

		/// <summary>
		/// Only sets fields to null; nothing in this method calls Destroy on the objects those
		/// fields point to.
		/// </summary>
		void OnDestroy ()
		{
				// Views
				_roomStatus = null;
				_roomMenu = null;
				_roomDungeonSelectMenu = null;
				_roomDungeonDetailView = null;
				_roomAlrelinMenu = null;
				_roomSokoMenu = null;
				_roomInventory = null;
				_roomMonsterCollection = null;
				_roomSetEquipCollection = null;
				_debugView = null;
				_itemDetailWindowView = null;
				_equipmentDetailWindowView = null;
				_evoItemDetailWindowView = null;
				_enhanceResultView = null;
				_codeEffectView = null;
				_loopCodeEffectView = null;
				_loopEndCodeEffectView = null;

				// Prefabs
				_inventryPref = null;
				_itemPref = null;
				_playerPref = null;

				// ShopView
				_shopViewObj = null;

				// Option
				_optionView = null;

				_monsterCollectionPref = null;
				_mcContentsPref = null;
				_setEquipCollectionPref = null;
				_secContentsPref = null;

				// ランキングビュー
				_rankingView = null;
				_rankingDetailView = null;

				// デバッグチェッカーUI
				_debugCheckerUI = null;

				//ゲームガイドView
				_guideView = null;

				_loopCodeEffectViewPref = null;
				_loopEndCodeEffectViewPref = null;

				// 扉をひらく。
				_lockDungeonSpellFormView = null;
				_lockDungeonSearchView = null;
				_lockDungeonView = null;
				_lockDungeonSpellView = null;

				// 期間限定バナー
				_limitedDungeonContentPref = null;

				_kiyakuView = null;

				_csMenuView = null;

				_shopLegalView = null;

				_webImageView = null;

				_supportMovingView = null;

				_searchInfoView = null;

				// スタンプシート
				_stampSheetView = null;

				_tweetBonusPresentView = null;

				// InviteView
				_inviteMenuView = null;
				_inviteSpellInputView = null;
				_thanksSpellMenuView = null;

				// PlayerObject
				_playerObject = null;
				_playerObject2 = null;
				_playerView = null;
				_playerView2 = null;

				// ダンジョンの詳細で使うオブジェクト
				_dungeonDetailParentView = null;
				_dungeonDetailFrontParentView = null;
				_dungeonDetailLeftGate = null;
				_dungeonDetailRightGate = null;

				// ボタン
				_spellButtonObject = null;
				_skipButtonObject = null;
				_roomFastForwardObject = null;

				// 「モンスターについて」ウィンドウ
				_monsterTypeDetailWindowView = null;

				//カスタムフェアリーリスト
				_itemShopListView = null;

				// 坊主BGMView
				_jalnotorMusicView = null;

				// 坊主BGM名Label
				_jalnotorMusicBGMNameView = null;

				//カスタムフェアリー交換
				_exchangeItemDialogView = null;

				_ssView = null;
				_ssPartsRoot = null;

				_tapCursor = null;
				_titleKnightBg = null;
				_titleLogo = null;
				_titleBg = null;

				// Scripts
				statusView = null;
				_shopView = null;
				_mcView = null;
				_secView = null;
				_spellView = null;
				_debugCheckerView = null;
				_specialDungeonLevelSelectView = null;
				_roomHaraheriAdventurerDetailView = null;

				// Each collection block runs only when the collection is non-null and non-empty.
				// An empty list skips its block and keeps its reference.
				if (items != null && items.Count > 0) {
						for (int i = 0; i < items.Count; i++) {
								items [i] = null;
						}

						items.Clear ();
						items = null;
				}

				if (weapons != null && weapons.Count > 0) {
						for (int i = 0; i < weapons.Count; i++) {
								weapons [i] = null;
						}

						weapons.Clear ();
						weapons = null;
				}

				if (protects != null && protects.Count > 0) {
						for (int i = 0; i < protects.Count; i++) {
								protects [i] = null;
						}

						protects.Clear ();
						protects = null;
				}

				if (monsterContents != null && monsterContents.Count > 0) {
						for (int i = 0; i < monsterContents.Count; i++) {
								monsterContents [i] = null;
						}

						monsterContents.Clear ();
						monsterContents = null;
				}

				if (setEquipContents != null && setEquipContents.Count > 0) {
						// The keys are copied first so the loop can assign through the indexer
						// without enumerating the dictionary it is changing.
						List<string> keys = new List<string> (setEquipContents.Keys);
						foreach (string key in keys) {
								setEquipContents [key] = null;
						}

						setEquipContents.Clear ();
						setEquipContents = null;
				}

				inventryVerticalScrollMoveDelegate = null;

				itemViewCloseDelegate = null;

				shopViewCloseDelegate = null;

				_onPressShopButtonCallback = null;
				_onPressSpellButtonCallback = null;

				_onPressNewsButtonCallback = null;
				_onPressOptionButtonCallback = null;
				_onPressMovingButtonCallback = null;

				_inventoryItemView = null;
				_enhanceItemView = null;
				_sellItemView = null;
				_inventoryWeaponView = null;
				_enhanceWeaponView = null;
				_sellWeaponView = null;
				_inventoryProtectionView = null;
				_enhanceProtectionView = null;
				_sellProtectionView = null;

				// Only the array's slots are set to null before the field is dropped; the array
				// itself is not resized.
				if (_roomInventoryScrollManagerArray != null && _roomInventoryScrollManagerArray.Length > 0) {
						for (int i = 0; i < _roomInventoryScrollManagerArray.Length; i++) {
								_roomInventoryScrollManagerArray [i] = null;
						}

						_roomInventoryScrollManagerArray = null;
				}

				if (_inventoryItemViewButtonList != null && _inventoryItemViewButtonList.Count > 0) {
						for (int i = 0; i < _inventoryItemViewButtonList.Count; i++) {
								_inventoryItemViewButtonList [i] = null;
						}

						_inventoryItemViewButtonList.Clear ();
						_inventoryItemViewButtonList = null;
				}

				_inventryPref = null;
				_itemPref = null;
				_playerPref = null;
				_monsterCollectionPref = null;
				_mcContentsPref = null;
				_setEquipCollectionPref = null;
				_secContentsPref = null;
				_limitedDungeonContentPref = null;

				_loopCodeEffectViewPref = null;
				_loopEndCodeEffectViewPref = null;

				// Decrements the sprite reference count for the gate asset, under an owner key
				// made by prefixing the asset path with this class name.
				DRAssetBundleManager.GetInstance ().SubtractionSpriteStudioReferenceCounter ("SpriteStudioFiles/Prefab/ChallengeGate", "RoomViewController_SpriteStudioFiles/Prefab/ChallengeGate"); // トグルでゲート管理
				instance = null;
		}

		/// <summary>
		/// 現在表示しているUIのパネルに、エラー表示を出現させます。
		/// callbackにnull以外を指定すると、OKボタンにbindされます。
		/// </summary>
		/// <param name="str">メッセージ</param>
		/// <param name="callback">OKボタン押下時のコールバック</param>
		public void AddErrorAlert (string str, System.Action callback = null)
		{
				// The panel is chosen by the current sub-state name. Only "GameState" switches to
				// the game view's popup panel and turns on the modal's base alpha; every other
				// state uses the room alert panel.
				string name = App.GetInstance ().GetCurrentSubState ().name;
				GameObject pref = GetInstance ().roomAlertPannelPref;
				bool hasBaseAlpha = false;
				if (name == "GameState") {
						pref = GameViewController.GetInstance ().GetUiPopupPanel ();
						hasBaseAlpha = true;
				}
				// The modal is added just before the window opens and removed in the OK handler,
				// so each alert adds and removes one modal.
				DialogController.GetInstance ().dialogUI.AddModal (false, true, hasBaseAlpha);
				DialogController.GetInstance ().ShowCommonWindow (
						pref,
						str, "center", 0,
						() => {
								DialogController.GetInstance ().dialogUI.RemoveModal ();
								DialogController.GetInstance ().HideCommonWindow ();
								// The optional callback runs last, after the modal and the window
								// are already gone.
								if (callback != null) {
										callback ();
								}
						},
						false, false, false
				);
		}
}
