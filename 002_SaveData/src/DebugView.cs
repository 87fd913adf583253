/*
 * Draws an on-device debug overlay with Unity's immediate-mode GUI, rebuilt on every OnGUI call
 * from live game and save data. Start caches a font, a few counters and the name of the current
 * sub-state. OnGUI clears the shared _debugStr text, lets SetDebugText fill it with play stats,
 * draws the common menu, and then picks the room, dungeon or title menu by that cached name. The
 * dungeon menu adds player stats to _debugStr before OnGUI prints it, so that order must hold.
 * Most buttons change save data through manager singletons and then store it with
 * SaveUtility.Write; a second mode replaces the menus with a scrolling log area and a back button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// DebugManagerからの情報をもとに、端末上にデバッグ情報を表示する
/// </summary>
public class DebugView : MonoBehaviour
{
	/// <summary>
	/// Selects what OnGUI draws: Default shows the menus and stat text, and LogErrorView shows only
	/// the scroll area and a back button. Only the error button in the common menu enters
	/// LogErrorView, and only its back button leaves it.
	/// </summary>
	public enum eMode
	{
		Default			= 0,
		LogErrorView	= 1,
	}


	/// <summary>
	/// Button font size captured at the start of each OnGUI call, before any menu changes the
	/// shared skin. Menus set other sizes for their buttons and then put this value back, so the
	/// next call does not start from a changed size.
	/// </summary>
	private int _originalSize;

	/// <summary>
	/// Text block rebuilt on every OnGUI call: cleared, filled by SetDebugText, extended by
	/// ShowDungeonMenu in the dungeon state, and then drawn as one label.
	/// </summary>
	private string _debugStr;

	// 表示するフォント
	private Font guiFont;
	private eMode mode;
	/// <summary>
	/// Text of the target-floor field in the dungeon menu; Start replaces the default with the
	/// player's current floor when a GameState instance exists.
	/// </summary>
	private string floorNoStr = "1";
    /// <summary>
    /// Cached counts shown in the stat text. They are read in Start and refreshed only by the add
    /// buttons below, so changes made elsewhere do not show until one of those buttons runs.
    /// </summary>
    private int _curOnigiriNum;
    private int _curDungeonKeyNum;
    /// <summary>
    /// Name of the app's current sub-state, taken once in Start. OnGUI compares it with fixed state
    /// names to pick a menu, so the chosen menu stays the same while this view lives.
    /// </summary>
    private string currentState = string.Empty;

	/// <summary>
	/// GUI表示処理
	/// </summary>
	void OnGUI()
	{
		//フォントをセット
		GUI.skin.font = guiFont;

		// Unity can call OnGUI several times per frame (layout, repaint, input), so the text is
		// rebuilt from scratch on each call instead of growing without end.
		_debugStr = string.Empty;
		_originalSize = GUI.skin.button.fontSize;

		// A fresh style on each call, used only by the label block in default mode.
		GUIStyle _labelSkin = new GUIStyle();
		// Must run before the menus: it draws the background boxes and header labels, seeds
		// _debugStr, and re-reads the button size before any menu changes it.
		SetDebugText();
		

		if(mode == eMode.Default)
		{
			ShowCommonMenu();

            // Only these three names get a state menu; any other name shows just the common menu
            // and the stat text.
            if (currentState == "GameState")
            {
                ShowDungeonMenu();
            }
            else if (currentState == "RoomState")
            {
                ShowRoomMenu();
            }
            else if (currentState == "TitleState")
            {
                ShowTitleMenu();
            }


			ShowCurrentState();

            _labelSkin.normal.textColor = Color.white;
			_labelSkin.fontSize = 20;
            GUI.Label(new Rect(430, 270, 160, 30), "TIMER API:" + DebugUtility.timerApiCount, _labelSkin);
			// Drawn after the state menu so that the stats appended by ShowDungeonMenu are part of
			// the label.
			GUI.Label(new Rect(390, 300, 200, 30), _debugStr, _labelSkin);
			// Restores the size on this local style before the last label; GUI.skin is not touched
			// here.
			_labelSkin.fontSize = _originalSize;

            GUI.Label(new Rect(390, 720, 200, 100), _itemUseLog, _labelSkin);
        }
		else if(mode == eMode.LogErrorView)
		{
			// The area size follows the screen: 10 pixels narrower and 80 shorter, which leaves
			// room below for the back button at _scrHeight + 10. On a 640x960 screen this gives a
			// 630x880 area with the button top at 890.
			int _scrWidth 		= Screen.width - 10;
			int _scrHeight 		= Screen.height - 80;

			GUILayout.BeginArea (new Rect (10, 10, _scrWidth, _scrHeight));
			// BeginScrollView returns the position after any drag, so it is stored back into the
			// field for the next call.
			debugLogScrollPosition = GUILayout.BeginScrollView(debugLogScrollPosition, GUILayout.Width(_scrWidth), GUILayout.Height(_scrHeight));

			GUILayout.EndScrollView();
			GUILayout.EndArea();

			// The back button sits just below the scroll area and uses the same x on every screen
			// size.
			if(GUI.Button (new Rect(580, _scrHeight + 10, 60, 64), "戻る"))
			{
				seCancel();
				// The menus come back on the next OnGUI call.
				mode = eMode.Default;
			}
		}
	}

	/// <summary>
	/// Scroll offset of the log view, kept across calls; the error button sets its y to infinity
	/// before it switches the mode.
	/// </summary>
	private Vector2 debugLogScrollPosition = Vector2.zero;

    /// <summary>
    /// 全画面共通デバッグメニュー
    /// </summary>
    private void ShowCommonMenu()
    {
		// GUI.skin is shared by every GUI call in the scene, so each button group sets its own
		// size first.
		GUI.skin.button.fontSize = 21;
		//ローカルデバッガを閉じる

		if (GUI.Button (new Rect(545, 20, 90, 60), "CLOSE"))
		{
			seCancel();

            // The room view controller closes the debug view, so this call removes this
            // component's view.
            RoomViewController.GetInstance().DestroyDebugView();
        }

		GUI.skin.button.fontSize = 12;

		if (GUI.Button (new Rect(545, 140, 90, 60), "SaveData\n送信"))
		{
			seClick();

			// Runs as a coroutine so that drawing does not wait for the upload; the result only
			// plays a sound.
			StartCoroutine(SendSaveData());
		}

		GUI.skin.button.fontSize = 12;

		// The label shows the last total that was fetched. It stays empty until the button has
		// been pressed once and does not update by itself.
		if (GUI.Button (new Rect(545, 200, 90, 60), "合計課金額\n" + _totalPurchasedPriceStr))
		{
			seClick();

			_totalPurchasedPriceStr = EventSequenceFunctions.GetInstance().GetTotalPurchasedPrice().ToString();
		}

		GUI.skin.button.fontSize = 12;

		if (GUI.Button (new Rect(425, 20, 55, 60), "lang\n" + LangInfo.Lang))
		{
			seClick();

			// Stores whatever SetNextLang returns in the save data, then resets the localized
			// dungeon names so they are rebuilt for that language.
			SaveDataManager.GetInstance().LANG = LangInfo.SetNextLang();
			DungeonsMasterManager.GetInstance().ResetLocalizedDungeonName();
		}

		GUI.skin.button.fontSize = 12;

		if (GUI.Button (new Rect(485, 20, 55, 60), "region\n" + RegionInfo.Region))
		{
			seClick();

			// Stores whatever SetNextRegion returns; unlike the language button, nothing else is
			// refreshed.
			SaveDataManager.GetInstance().REGION = RegionInfo.SetNextRegion();
		}

		GUI.skin.button.fontSize = 21;

		if (GUI.Button (new Rect(10, 50, 220, 40), "アプリ終了"))
		{
			seCancel();

			Application.Quit();
		}

		// Puts back the size captured at the start of the call before the state menus draw.
		GUI.skin.button.fontSize = _originalSize;

        // Yellow text marks the checker as on, and the label names the action that a press will
        // take.
        GUI.contentColor = DebugUtility.flagFpsChk ? Color.yellow : Color.white;
        string _fpsChkBtnStr = DebugUtility.flagFpsChk ? "FPS\nチェッカー OFF" : "FPS\nチェッカー ON";

        if (GUI.Button(new Rect(250, 470, 140, 60), _fpsChkBtnStr))
        {
            seClick();

            DebugUtility.flagFpsChk = !DebugUtility.flagFpsChk;

            // The checker view is added or removed to match the new flag value.
            if (DebugUtility.flagFpsChk)
            {
                RoomViewController.GetInstance().AddFpsCheckerView();
            }
            else
            {
                RoomViewController.GetInstance().RemoveFpsCheckerView();
            }
        }
        // Reset so later buttons are not tinted.
        GUI.contentColor = Color.white;

        if (GUI.Button(new Rect(580, 800, 60, 64), "エラー\n表示"))
        {
            seClick();

            // An infinite y asks the scroll view to open at the bottom end of its content once the
            // mode switches.
            debugLogScrollPosition = new Vector2(debugLogScrollPosition.x, float.PositiveInfinity);
            mode = eMode.LogErrorView;
        }
    }

    /// <summary>
    /// Item ID typed for the add buttons. GUI.TextField returns the edited text on each call, so
    /// the text has to live in a field to survive between calls.
    /// </summary>
    private string _itemInputTxt = string.Empty;
    /// <summary>
    /// Label of the storage button. It is set to the OFF text after the first press, and nothing in
    /// this view sets it back.
    /// </summary>
    private string _inventryStr = "倉庫増設\nON";

    /// <summary>
    /// 拠点デバッグメニュー
    /// </summary>
    private void ShowRoomMenu()
    {
        if(GUI.Button (new Rect(10, 800, 240, 64), "タイトルに戻る"))
		{
			seCancel();
			App.GetInstance().ReloadScene();
		}

        _itemInputTxt = GUI.TextField(new Rect(320, 10, 100, 30), _itemInputTxt);

        if (GUI.Button(new Rect(250, 50, 120, 40), "アイテム追加+1"))
        {
            if (_itemInputTxt != string.Empty)
            {
                seClick();

                // The typed text is passed as the item key and also resolved to an actual item ID;
                // both go to AddUserItem with the debug log source.
                string _actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(_itemInputTxt);

                PlayerParamsManager.GetInstance().AddUserItem(_itemInputTxt, _actualItemID, "0", SaveData.UserItem.eLogFrom.Dbg.ToString());
            }
            else
            {
                seCancel();
            }
        }

        if (GUI.Button(new Rect(370, 50, 50, 40), "+10"))
        {
            if (_itemInputTxt != string.Empty)
            {
                seClick();

                // Adds ten single items and resolves the actual ID on each pass, instead of making
                // one call with a count.
                for(int i =0;i<10; i++)
                {
                    string _actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(_itemInputTxt);

                    PlayerParamsManager.GetInstance().AddUserItem(_itemInputTxt, _actualItemID, "0", SaveData.UserItem.eLogFrom.Dbg.ToString());
                }
            }
            else
            {
                seCancel();
            }
        }

        _spellInputTxt = GUI.TextField(new Rect(250, 100, 100, 30), _spellInputTxt);

        if (GUI.Button(new Rect(250, 140, 170, 40), "巻物追加"))
        {
            if (_spellInputTxt != string.Empty)
            {
                seClick();

                // Passes the typed text joined with four fixed equipment IDs by '|', as one
                // string.
                SaveDataManager.GetInstance().PlayerParams.updateLockDungeon(_spellInputTxt + "|Weapon_Dragon|Shield_Dragon|Armor_Dragon|Helmet_Dragon");
            }
            else
            {
                seCancel();
            }
        }

        if (GUI.Button(new Rect(430, 100, 100, 40), _inventryStr))
        {
            seClick();

            _inventryStr = "倉庫増設\nOFF";

            var _luaContext = MelteRen.GetInstance().luaContext;
            // Runs SetDebugMode in the shared Lua context. Only the label changes after the first
            // press; a second press runs the same command again.
            _luaContext.doString("SetDebugMode()");
        }

        string _flagMonster = DebugUtility.flagMonster ? "モンスター図鑑\nOFF" : "モンスター図鑑\nON";

        if (GUI.Button(new Rect(430, 150, 100, 40), _flagMonster))
        {
            seClick();

            DebugUtility.flagMonster = !DebugUtility.flagMonster;
        }

        if (GUI.Button(new Rect(430, 200, 100, 40), "珍コレ図鑑\n全解放"))
        {
            seClick();

            // Marks every match entry in the equipment master as seen, then sets the
            // received-reward count to the number of entries, so the reward counter matches the
            // full list.
            MatchEquipmentData[] _matchEquipmentDataList = EquipmentsMasterManager.GetInstance().GetMatchEquipmentDataArray();

            foreach (MatchEquipmentData _data in _matchEquipmentDataList)
            {
                SaveDataManager.GetInstance().PlayerParams.updateSetEquipHistory(_data.matchID);
            }

            SaveDataManager.GetInstance().PlayerParams.lastReceiveMatchEquipmentRewardCount = _matchEquipmentDataList.Length;
        }

        if (GUI.Button(new Rect(250, 200, 170, 40), "ゴールド付与 +10000"))
        {
            seClick();

            PlayerParamsManager.GetInstance().updateGp(10000, SaveData.UserItem.eLogFrom.Dbg.ToString());

            // The gold display is refreshed only when a status view is present.
            if (RoomViewController.GetInstance().statusView != null)
            {
                RoomViewController.GetInstance().statusView.updateGpView();
            }
        }

        if (GUI.Button(new Rect(250, 250, 170, 40), "おにぎり付与 +100"))
        {
            seClick();

            PlayerParamsManager.GetInstance().updateRiceBall(100, true, SaveData.UserItem.eLogType.G.ToString(), SaveData.UserItem.eLogFrom.Dbg.ToString());

            if (RoomViewController.GetInstance().statusView != null)
            {
                RoomViewController.GetInstance().statusView.updateRiceBallView();
            }
            // Reads the count back after the update, so both the cached value and
            // DebugUtility.onigiriNum show what the manager holds.
            _curOnigiriNum = PlayerParamsManager.GetInstance().getRiceBall();

            DebugUtility.onigiriNum = _curOnigiriNum.ToString();
        }

        if (GUI.Button(new Rect(250, 300, 140, 40), "黄金の鍵付与 +100"))
        {
            seClick();

            PlayerParamsManager.GetInstance().updateEventKey(100, SaveData.UserItem.eLogType.G.ToString(), SaveData.UserItem.eLogFrom.Dbg.ToString());

            // Rereads the key count after the update so the stat text shows the new total.
            _curDungeonKeyNum = PlayerParamsManager.GetInstance().getEventKey();
        }

        if (GUI.Button(new Rect(250, 350, 140, 40), "イベントメニュー"))
        {
            // Blocked inside a dungeon. Elsewhere it destroys executed events and auto-release
            // objects, dispatches the room reset event through Lua, and closes this view, in that
            // order.
            if (currentState != "GameState")
            {
                seClick();

                MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
                ActorManager.GetInstance().DestroyAutoReleaseObj();

                MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEvent_reset')");

                RoomViewController.GetInstance().DestroyDebugView();
            }
            else
            {
                seCancel();
            }
        }

        // Same toggle pattern as the FPS checker: yellow when on, with the checker view added or
        // removed to match the flag.
        GUI.contentColor = DebugUtility.flagPlayableChk ? Color.yellow : Color.white;
        string _playableChkBtnStr = DebugUtility.flagPlayableChk ? "PLAYABLE\nチェッカー OFF" : "PLAYABLE\nチェッカー ON";

        if (GUI.Button(new Rect(250, 400, 140, 60), _playableChkBtnStr))
        {
            seClick();

            DebugUtility.flagPlayableChk = !DebugUtility.flagPlayableChk;

            if (DebugUtility.flagPlayableChk)
            {
                RoomViewController.GetInstance().AddPlayableCheckerView();
            }
            else
            {
                RoomViewController.GetInstance().RemovePlayableCheckerView();
            }
        }
        GUI.contentColor = Color.white;


        // Dungeon key ID typed by the user, kept in a field so the text survives between calls.
        _dungeonKeyInputTxt = GUI.TextField(new Rect(250, 560, 100, 30), _dungeonKeyInputTxt);

        if (GUI.Button(new Rect(250, 600, 170, 40), "ダンジョンキー追加"))
        {
            if (!string.IsNullOrEmpty(_dungeonKeyInputTxt))
            {
                seClick();

                // The key is added only when the ID exists in the item master. An unknown ID still
                // plays the click sound but changes nothing.
                ItemMasterData _data = ItemMasterManager.GetInstance().GetMasterData(_dungeonKeyInputTxt);

                if (_data != null)
                {
                    int _itemCount = 0;

                    // The first add creates the entry with 1, and later adds raise it by one. For
                    // example, a stored 3 becomes 4, and the label shows the item name with 4.
                    if (!SaveDataManager.GetInstance().PlayerParams.dungeonKeys.ContainsKey(_dungeonKeyInputTxt))
                    {
                        _itemCount = 1;
                        SaveDataManager.GetInstance().PlayerParams.dungeonKeys.Add(_dungeonKeyInputTxt, _itemCount);
                    }
                    else
                    {
                        _itemCount = SaveDataManager.GetInstance().PlayerParams.dungeonKeys[_dungeonKeyInputTxt] + 1;
                        SaveDataManager.GetInstance().PlayerParams.dungeonKeys[_dungeonKeyInputTxt] = _itemCount;
                    }

                    _dungeonKeyCountText = string.Format("{0}:{1}", _data.name, _itemCount.ToString());
                }
            }
            else
            {
                seCancel();
            }
        }

        // The label text lives in a field, so it stays on screen after the press until another add
        // replaces it.
        if (!string.IsNullOrEmpty(_dungeonKeyCountText))
        {
            GUIStyle _labelSkin = new GUIStyle();
            _labelSkin.normal.textColor = Color.red;
            _labelSkin.fontSize = 16;
            GUI.Label(new Rect(250, 650, 500, 120), _dungeonKeyCountText, _labelSkin);
        }

        if (GUI.Button(new Rect(250, 700, 100, 40), "全装備品\n追加"))
        {
            // No sound here. Every equipment key whose sort is listed in the weapon or protection
            // sort table is pushed once; keys with an empty sort are skipped before the table
            // lookup.
            string[] _itemMasterKeys = EquipmentsMasterManager.GetInstance().GetMasterDataKeyArray();

            foreach (string _key in _itemMasterKeys)
            {
                EquipmentsMasterData _data = EquipmentsMasterManager.GetInstance().GetMasterData(_key);

                if (string.IsNullOrEmpty(_data.sort)) continue;

                if (
                    ItemSortMasterManager.GetInstance().weaponSortMaster.ContainsKey(_data.sort) ||
                    ItemSortMasterManager.GetInstance().protectionSortMaster.ContainsKey(_data.sort)
                )
                {
                    EventSequenceFunctions.GetInstance().ExecutePushUserItemForDebug(_key, 0, 0, 0, 0);
                }
            }
        }

        if (GUI.Button(new Rect(350, 700, 100, 40), "全アイテム\n追加"))
        {
            // Pushes each inventory-category item whose sort is in the item sort table. Its key is
            // added to the shop contents list only if missing, so a second press pushes the items
            // again but adds no duplicate list entries.
            string[] _itemMasterKeys = ItemMasterManager.GetInstance().GetMasterDataKey();

            foreach (string _key in _itemMasterKeys)
            {
                ItemMasterData _data = ItemMasterManager.GetInstance().GetMasterData(_key);

                if (_data.category != ItemMasterData.eCategory.Inventory) continue;
                if (string.IsNullOrEmpty(_data.sort)) continue;
                if (!ItemSortMasterManager.GetInstance().itemSortMaster.ContainsKey(_data.sort)) continue;

                EventSequenceFunctions.GetInstance().ExecutePushUserItemForDebug(_key, 0, 0, 0, 0);

                if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Contains(_key))
                {
                    SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Add(_key);
                }
            }
        }

        if (GUI.Button(new Rect(250, 750, 100, 40), "JALNOTOR\nアンロック"))
        {
            EventSequenceFunctions.GetInstance().UnlockJalnotorMusic();
        }

        if (GUI.Button(new Rect(350, 750, 100, 40), "JALNOTOR\n全開放"))
        {
            // Runs the same unlock as the button before it, then adds every music key from the
            // master that the save data lacks.
            EventSequenceFunctions.GetInstance().UnlockJalnotorMusic();

            string[] _keys = JalnotorMusicMasterManager.GetInstance().GetMasterDataKeys(true);

            foreach (string _key in _keys)
            {
                if (!SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Contains(_key))
                {
                    SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Add(_key);
                }
            }
        }

        if (GUI.Button(new Rect(250, 800, 100, 40), "所有パコ関連\n削除"))
        {
            // Removes all owned copies of an item by reading the owned count first and then
            // removing that many.
            Action<string> _func = (string itemId) =>
            {
                int _count = EventSequenceFunctions.GetInstance().GetOwnedItemCount(itemId);

                EventSequenceFunctions.GetInstance().RemoveOwnedItem(itemId, _count, SaveData.UserItem.eLogFrom.Dbg.ToString());
            };

            // Applied to both the normal and the infinite scroll item IDs.
            _func("ScrollPako");
            _func("ScrollPakoInfinite");
        }

        if (GUI.Button(new Rect(350, 800, 100, 40), "クローバー\n+10"))
        {
            seClick();

            EventSequenceFunctions.GetInstance().UpdateEventItem("SpecialDrop_EventItem_CloverMedal", 10);
        }

        // Set by either monster button, so the count label is rebuilt once per call after the
        // update.
        bool _isUpdateTxt = false;

        _monsterInputTxt = GUI.TextField(new Rect(10, 100, 100, 30), _monsterInputTxt);

        if (GUI.Button(new Rect(10, 130, 120, 44), "討伐回数+1"))
        {
            if (!string.IsNullOrEmpty(_monsterInputTxt))
            {
                seClick();

                int _beatCount = EventSequenceFunctions.GetInstance().ExcuteGetBeatedMonsterCount(_monsterInputTxt);
                // Reads the current count and writes it back plus one; the +10 button does the
                // same with ten.
                EventSequenceFunctions.GetInstance().ExcuteSetBeatedMonsterCount(_monsterInputTxt, _beatCount + 1);

                _isUpdateTxt = true;
            }
            else
            {
                seCancel();
            }
        }

        if (GUI.Button(new Rect(130, 130, 50, 44), "+10"))
        {
            if (!string.IsNullOrEmpty(_monsterInputTxt))
            {
                seClick();

                int _beatCount = EventSequenceFunctions.GetInstance().ExcuteGetBeatedMonsterCount(_monsterInputTxt);
                EventSequenceFunctions.GetInstance().ExcuteSetBeatedMonsterCount(_monsterInputTxt, _beatCount + 10);

                _isUpdateTxt = true;
            }
            else
            {
                seCancel();
            }
        }

        if (_isUpdateTxt)
        {
            // The label is refreshed only if the typed ID names a monster in the master, and the
            // count is read again after the write.
            MonsterMasterData _mondata = MonsterMasterManager.GetInstance().GetMasterData(_monsterInputTxt);

            if (_mondata != null)
            {
                int _beatCount = EventSequenceFunctions.GetInstance().ExcuteGetBeatedMonsterCount(_monsterInputTxt);

                _beatedMonsterInfoTxt = string.Format("討伐回数 {0}:{1}", _mondata.name, _beatCount.ToString());
            }
        }

        if (!string.IsNullOrEmpty(_beatedMonsterInfoTxt))
        {
            GUIStyle _labelSkin = new GUIStyle();
            _labelSkin.normal.textColor = Color.red;
            _labelSkin.fontSize = 16;
            GUI.Label(new Rect(10, 180, 500, 120), _beatedMonsterInfoTxt, _labelSkin);
        }

        // Locals for the limited dungeon buttons. dungeonId stays empty unless a press parsed
        // valid input, so the count label below is recomputed only on a press.
        string dungeonId     = default(string);
        int    floorNo       = 0;
        int    convFloorNo   = 0;
        long   folkcraftKey  = 0L;
        // Number of history entries to add: 0 with no press, or 1 or 10 from the buttons.
        int    _unlockType   = 0;

        _lockDungeonInputText = GUI.TextField(new Rect(10, 200, 100, 30), _lockDungeonInputText);

        if (GUI.Button(new Rect(10, 230, 120, 44), "限定ダンジョン\n追加+1"))
        {
            if (!string.IsNullOrEmpty(_lockDungeonInputText))
            {
                _unlockType = 1;

                seClick();
            }
            else
            {
                seCancel();
            }
        }

        if (GUI.Button(new Rect(130, 230, 50, 44), "+10"))
        {
            if (!string.IsNullOrEmpty(_lockDungeonInputText))
            {
                _unlockType = 10;

                seClick();
            }
            else
            {
                seCancel();
            }
        }

        if (_unlockType > 0)
        {
            for (int i = 0; i < _unlockType; i++)
            {
                // The input is 'floor|value', with an optional third part used as the key. Fewer
                // than two parts adds nothing, and the text is split again on each pass.
                string[] lockDungeonsKeys = _lockDungeonInputText.Split('|');

                if (lockDungeonsKeys != null && lockDungeonsKeys.Length > 1)
                {
                    // Adds i milliseconds so each entry in one batch gets its own timestamp; the
                    // +10 button produces now, now+1, up to now+9.
                    double miliSec = LocaleTimeInfo.ConvDateTimeToUnixTimeMilliSec(DateTime.Now) + i;

                    if (lockDungeonsKeys.Length > 2)
                    {
                        // A third part overrides the key; otherwise the player's own key is used.
                        // Each part must be numeric, because long.Parse and int.Parse throw on
                        // other text.
                        folkcraftKey = long.Parse(lockDungeonsKeys[2]);
                    }
                    else
                    {
                        folkcraftKey = PlayerParamsManager.GetInstance().GetMyFolkCraftKey();
                    }

                    floorNo       = int.Parse(lockDungeonsKeys[0]);
                    // The floor is converted with the key by CalcFolkCraftNo; both the raw and the
                    // converted floor are used for the count below.
                    convFloorNo   = LockDungeonData.CalcFolkCraftNo(floorNo, folkcraftKey);

                    LockDungeonHistoryMasterManager.GetInstance().AddHistory(miliSec, folkcraftKey, floorNo, int.Parse(lockDungeonsKeys[1]));

                    // For the input '5|2' this gives Dungeon_Lock_5, with floor 5, history value 2
                    // and the player's own key.
                    dungeonId = "Dungeon_Lock_" + lockDungeonsKeys[0];
                }
            }
        }

        if (!string.IsNullOrEmpty(dungeonId))
        {
            // Counts the unlocks for the raw and converted floor and shows the count next to the
            // dungeon's master name.
            int _historyCount = LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(floorNo, convFloorNo);
            string dungeonName = DungeonsMasterManager.GetInstance().GetMasterData(dungeonId, true, 0).name;

            _lockDungeonCountText = string.Format("{0}:{1}", dungeonName, _historyCount.ToString());
        }

        if (!string.IsNullOrEmpty(_lockDungeonCountText))
        {
            GUIStyle _labelSkin = new GUIStyle();
            _labelSkin.normal.textColor = Color.red;
            _labelSkin.fontSize = 16;
            GUI.Label(new Rect(10, 280, 500, 120), _lockDungeonCountText, _labelSkin);
        }

        // ツイートボーナスの履歴チェック
        string _tweetBonusText = "【ツイート報酬状況】";
        // Shows, for each of four bonus categories, what CanReciveTweerBonusPresent returns; the
        // text is rebuilt on every call.
        _tweetBonusText += string.Format("\nダンジョン呪文 : {0}", TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.DungeonSpell));
        _tweetBonusText += string.Format("\n珍コレ、進化 : {0}", TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.Equip));
        _tweetBonusText += string.Format("\nイベント : {0}", TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.Event));
        _tweetBonusText += string.Format("\nハラヘリ : {0}", TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.Haraheri));

        GUIStyle _tweetLabelSkin = new GUIStyle();
        _tweetLabelSkin.normal.textColor = Color.red;
        _tweetLabelSkin.fontSize = 15;
        GUI.Label(new Rect(10, 350, 500, 120), _tweetBonusText, _tweetLabelSkin);

        if (GUI.Button(new Rect(10, 450, 100, 44), "ノビヨイベ\nCall"))
        {
            seClick();

            // The view is destroyed first, and the Lua event is dispatched 0.2 seconds later
            // through the delayed action.
            RoomViewController.GetInstance().DestroyDebugView();

            QUABERENActionDelay.Action(0.2f).Play(() =>
            {
                MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEventSub_NobiyoFesDefeat_INIT')");
            });
        }

        if (GUI.Button(new Rect(110, 450, 100, 44), "Tweet報酬\nリセット"))
        {
            seClick();

            // A zero time and an empty info table clear the reward record; the change is then
            // written to storage.
            SaveDataManager.GetInstance().PlayerParams.lastTweetPresentUnixTime = 0;
            SaveDataManager.GetInstance().PlayerParams.lastTweetPresentUnixTimeInfo.Clear();

            // The same three-argument write follows every save-data change in this view.
            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        if (GUI.Button(new Rect(10, 500, 100, 44), "限定おにぎり\n15購入+1"))
        {
            seClick();

            string purchaseId = "onigiri15ex";
            // Both the purchase count and the bonus info are recorded for the fixed purchase ID
            // and for the bonus item taken from the master data.
            string actualItemId = DRMasterManager.GetInstance().GetMasterData().eventShopBonusItemID;

            SaveDataManager.GetInstance().EventShopBonusItem.AddEventShopItemPurchasedCount(purchaseId, actualItemId, 1);
            SaveDataManager.GetInstance().EventShopBonusItem.AddEventShopBonusItemInfo(purchaseId, actualItemId);

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        if (GUI.Button(new Rect(110, 500, 100, 44), "課金額追加\n+100円"))
        {
            seClick();

            // Adds 100 to the stored total. The common menu's total label shows it only after its
            // own button is pressed.
            SaveDataManager.GetInstance().UnConsumableData.totalPurchasedPrice += 100;

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        if (GUI.Button(new Rect(10, 550, 100, 45), "珍コレ\n開放+5"))
        {
            seClick();

            MatchEquipmentData[] _matchEquipmentDataList = EquipmentsMasterManager.GetInstance().GetMatchEquipmentDataArray();
            int _count = 0;
            // Records at most five matches that are not yet in the history, in master order. With
            // three left, only three are added; with none left, nothing changes.
            foreach (MatchEquipmentData _data in _matchEquipmentDataList)
            {
                if (!SaveDataManager.GetInstance().PlayerParams.checkSetEquipHistory(_data.matchID))
                {
                    SaveDataManager.GetInstance().PlayerParams.updateSetEquipHistory(_data.matchID);
                    _count++;

                    if(_count >= 5)
                    {
                        break;
                    }
                }
            }
        }

        if (GUI.Button(new Rect(110, 550, 100, 44), "珍コレ+報酬\nReset"))
        {
            seClick();

            // A new empty list and a zero reward count reset both the history and the reward
            // progress.
            SaveDataManager.GetInstance().PlayerParams.setEquipHistory = new List<string>();
            SaveDataManager.GetInstance().PlayerParams.lastReceiveMatchEquipmentRewardCount = 0;
        }

        if (GUI.Button(new Rect(10, 600, 100, 44), "初心者セット\n購入+1"))
        {
            seClick();

            // Marks the beginner set as bought at the server time reported by the player params
            // manager.
            var serverTime = PlayerParamsManager.GetInstance().GetServerTime();

            SaveDataManager.GetInstance().UnConsumableData.hasBeginnerSet = true;
            SaveDataManager.GetInstance().UnConsumableData.beginnerSetPurchasedServerTime = serverTime;

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        if (GUI.Button(new Rect(110, 600, 100, 44), "期間限定メダル\n購入+1"))
        {
            seClick();

            string purchaseId = "medal";
            AddShopItemInfo addShopItemInfo = AddShopItemInfoManager.GetInstance().GetAddShopItemInfoByPurchaseID(purchaseId);

            // Counted only when shop info exists for the ID and IsExsitEvent holds; otherwise
            // nothing is saved.
            if (addShopItemInfo != null && addShopItemInfo.IsExsitEvent())
            {
                // 購入回数
                SaveDataManager.GetInstance().PlayerParams.AddShopItemEventReserveCount(purchaseId, 1);

                SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
            }
        }

        if (GUI.Button(new Rect(10, 650, 100, 40), "ルーレット\n履歴クリア"))
        {
            seClick();

            SaveDataManager.GetInstance().PlayerParams.thiehSatoOriginItemHistory.Clear();

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        if (GUI.Button(new Rect(110, 650, 100, 44), "課金パコ\n購入"))
        {
            seClick();

            // 既に課金パコ済みの場合はなにもしない
            var _isPet = (PakoManager.GetInstance().GetPakoProductState() == PakoManager.ePakoProductState.InAppPurchase.ToString());
            // The product state is compared as a string with the enum name, so only the exact
            // InAppPurchase text counts as already bought, and in that case nothing is granted.
            Debug.Log("DebugView isPet:" + _isPet + " PakoProductState:" + PakoManager.GetInstance().GetPakoProductState());
            if (!_isPet)
            {
                // Grants the purchase item, sets the RoomEvent_PakoGet flag to the string true,
                // and pushes the infinite scroll item before saving.
                PlayerParamsManager.GetInstance().GetInAppPurchaseItem_hako(SaveData.UserItem.eLogFrom.Dbg.ToString(),true);
                SaveDataManager.GetInstance().Flag.setVal("RoomEvent_PakoGet", "true");
                EventSequenceFunctions.GetInstance().ExecutePushUserItemForDebug("ScrollPakoInfinite", 0, 0, 0, 0);

                SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
            }

        }

        // お掃除スタンプ追加
        if (GUI.Button(new Rect(10, 700, 170, 40), "お掃除スタンプ +10"))
        {
            seClick();

            // Calls the stamp step ten times, then saves once.
            for (int i = 0; i < 10; i++)
            {
                SaveDataManager.GetInstance().EventControl.FixStampSheetThenNextDay();
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        // The label shows the current state of the flag, and a press flips it.
        string _ignoreTimeLimitBtnStr = DebugUtility.isIgnoreDungeonTimeLimit ? "ダンジョンの有効期限\n無効中" : "ダンジョンの有効期限\n有効中";
        if (GUI.Button (new Rect(10, 750, 170, 40), _ignoreTimeLimitBtnStr))
        {
            seClick();

            DebugUtility.isIgnoreDungeonTimeLimit = !DebugUtility.isIgnoreDungeonTimeLimit;
        }
    }

    private string _countryCodeInputTxt = string.Empty;
    private string _dungeonKeyInputTxt = string.Empty;
    private string _dungeonKeyCountText = string.Empty;
    private string _monsterInputTxt = string.Empty;
    private string _lockDungeonInputText = string.Empty;
    private string _beatedMonsterInfoTxt = string.Empty;
    private string _lockDungeonCountText = string.Empty;
    private string _itemUseLog = string.Empty;
    private string _totalPurchasedPriceStr = string.Empty;
    private string _recordingStr = string.Empty;
    private string _playerForceExecSkill = string.Empty;
    private string _enemyForceExecSkill = string.Empty;
    private float _prevInventoryMomentumAmount = 100.0f;
    private float _prevInventoryOverwriteMomentumAmount = 70.0f;
    private float _prevInventoryOverwriteMomentumThreshold = 0.2f;
    
    
	/// <summary>
	/// タイトルUI用デバッグメニュー
	/// </summary>
	void ShowTitleMenu()
	{
        if (GUI.Button(new Rect(10, 550, 170, 40), "お礼呪文発行"))
        {
            seClick();

            string _uuid = SaveDataManager.GetInstance().UUID;
            // When the stored UUID is empty, a random number from 1000 to 9998 is passed as text,
            // because the upper int bound of Range is exclusive. Otherwise an empty string is
            // passed.
            string _thanksSpell = InviteSpellUtils.CreateThanksSpell(PlayerParamsManager.GetInstance().GetUserID(), 0L, string.IsNullOrEmpty(_uuid) ? UnityEngine.Random.Range(1000, 9999).ToString() : string.Empty);

            // The spell is copied to the clipboard and also logged.
            ClipboardPlugin.SetTextToClipboard(_thanksSpell);
            Debug.Log("招待呪文 : " + _thanksSpell);
        }

        if (GUI.Button(new Rect(10, 600, 170, 40), "招待関連リセット"))
        {
            seClick();

            // Clears every invite field, saves, and then reloads the scene so the title starts
            // from the reset data.
            SaveDataManager.GetInstance().PersistentData.invitedUserID = string.Empty;
            SaveDataManager.GetInstance().PersistentData.invitedUnixTime = 0L;
            SaveDataManager.GetInstance().PersistentData.thanksSpells = new List<string>();
            SaveDataManager.GetInstance().PersistentData.currentTermThanksSpellInputCount = 0;
            SaveDataManager.GetInstance().PersistentData.thanksSpellLastInputUnixTime = 0L;

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");

            App.GetInstance().ReloadScene();
        }

        string _timerApiBtnStr = DebugUtility.ignoreTimerApi ? "TimerAPI 無効中" : "TimerAPI 有効中";
        if (GUI.Button(new Rect(10, 650, 170, 40), _timerApiBtnStr))
        {
            seClick();

            DebugUtility.ignoreTimerApi = !DebugUtility.ignoreTimerApi;
        }

        GUI.skin.button.fontSize = 21;
        GUI.contentColor = Color.red;

        // Red text and the warning sound mark this action as destructive. It deletes the save data
        // under the same name the writes use, with no reload afterwards.
        if (GUI.Button(new Rect(410, 556, 220, 36), "セーブデータ削除"))
        {
            seWarning();

            SaveUtility.Delete("Advertise");
        }

        GUI.contentColor = Color.white;
        // Restores the shared skin before the country controls.
        GUI.skin.button.fontSize = _originalSize;

        _countryCodeInputTxt = GUI.TextField(new Rect(320, 85, 100, 40), _countryCodeInputTxt);

        GUI.skin.button.fontSize = 12;

        if (GUI.Button(new Rect(320, 20, 100, 60), "country\n" + SaveDataManager.GetInstance().COUNTRY_CODE))
        {
            // Accepted only when exactly two characters are typed. For example, 'JP' is stored,
            // while 'JPN' or empty text plays the cancel sound.
            if (!string.IsNullOrEmpty(_countryCodeInputTxt) && _countryCodeInputTxt.Length == 2)
            {
                seClick();

                SaveDataManager.GetInstance().COUNTRY_CODE = _countryCodeInputTxt;
            }
            else
            {
                seCancel();
            }
        }
	}

	/// <summary>
	/// ダンジョンUI用デバッグメニュー
	/// </summary>
	void ShowDungeonMenu()
	{
        // One style is reused for all labels in this menu, with its color and size set before each
        // group.
        GUIStyle _ = new GUIStyle();

        if (GUI.Button(new Rect(250, 100, 170, 40), "ルーレット結果\nリセット"))
        {
            seClick();
            // 盗賊サトウ初期化
            SaveDataManager.GetInstance().PlayerParams.ResetThiefSatoItem();
            // Saved through PlayerParamsManager, unlike the SaveUtility.Write calls used by the
            // other buttons.
            PlayerParamsManager.GetInstance().Save();
        }

        if (GUI.Button(new Rect(250, 150, 170, 40), "所持Gold +100"))
        {
            seClick();

            GamePlayer _player = GameState.GetInstance().GetPlayer();
            int _prevGold = _player.gold;
            // Adds 100 to the in-dungeon gold and animates the display from the old value to the
            // new one over 0.1 seconds.
            _player.gold = _player.gold + 100;

            GameState.GetInstance().PlayUpdateGoldAnimation(_prevGold, _player.gold, 0.1f);
        }

        if (GUI.Button(new Rect(250, 200, 170, 40), "ゴブリン討伐数 +100"))
        {
            seClick();

            int _beatCount = EventSequenceFunctions.GetInstance().ExcuteGetBeatedMonsterCount("Monster_GoblinNormal");
            // Writes through BeatMonsterHistoryMasterManager.SetHistory directly and then saves;
            // the room menu's buttons use ExcuteSetBeatedMonsterCount instead.
            BeatMonsterHistoryMasterManager.SetHistory("Monster_GoblinNormal", _beatCount + 100);

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        if (GUI.Button(new Rect(250, 250, 170, 40), "おにぎり付与 +100"))
        {
            seClick();

            PlayerParamsManager.GetInstance().updateRiceBall(100, true, SaveData.UserItem.eLogType.G.ToString(), SaveData.UserItem.eLogFrom.Dbg.ToString());

            if (RoomViewController.GetInstance().statusView != null)
            {
                RoomViewController.GetInstance().statusView.updateRiceBallView();
            }
            _curOnigiriNum = PlayerParamsManager.GetInstance().getRiceBall();

            DebugUtility.onigiriNum = _curOnigiriNum.ToString();
        }

        // Each toggle label names the action a press will take and is read from GameState on every
        // call.
        string _timeStopStr = GameState.GetInstance().IsDebugTimeStop() ? "時を動かす" : "時を止める";
        if (GUI.Button(new Rect(10, 100, 220, 45), _timeStopStr))
        {
            seClick();

            GameState.GetInstance().SetDebugIsTimeStop(!GameState.GetInstance().IsDebugTimeStop());
        }

        if (GUI.Button(new Rect(10, 150, 220, 45), "フロアクリアしたことにする"))
        {
            seClick();

            GameState.GetInstance().DebugFloorClear();
        }

        if (GUI.Button(new Rect(10, 200, 220, 45), "ダンジョンクリアしたことにする"))
        {
            seClick();

            GameState.GetInstance().DebugDungeonClear();
        }

        string _invincibleStr = GameState.GetInstance().IsDebugInvinciblePlayer() ? "無敵\n解除" : "勇者\n無敵";
        if (GUI.Button(new Rect(10, 250, 110, 47), _invincibleStr))
        {
            seClick();

            GameState.GetInstance().SetDebugInvinciblePlayer(!GameState.GetInstance().IsDebugInvinciblePlayer());
        }

        string _strongestStr = GameState.GetInstance().IsDebugStrongestPlayer() ? "最強\n解除" : "勇者\n最強";
        if (GUI.Button(new Rect(120, 250, 110, 47), _strongestStr))
        {
            seClick();

            GameState.GetInstance().SetDebugStrongestPlayer(!GameState.GetInstance().IsDebugStrongestPlayer());
        }

        if (GUI.Button(new Rect(10, 300, 220, 45), "最後のフロアに移動"))
        {
            seClick();

            // The argument is the distance from the last floor: 0 for the last floor and 1 for the
            // one before it.
            GameState.GetInstance().DebugForceMoveToExitFloor(0);
        }

        if (GUI.Button(new Rect(10, 350, 220, 45), "最後から一つ手前のフロアに移動"))
        {
            seClick();

            GameState.GetInstance().DebugForceMoveToExitFloor(1);
        }

        if (GUI.Button(new Rect(10, 400, 220, 45), "現在のフロアをリロード"))
        {
            seClick();

            // The reload is skipped while IsChargePlayerState is true.
            if (!GameState.GetInstance().IsChargePlayerState())
            {
                GameState.GetInstance().DebugForceMoveToCurrentFloor();
            }
        }

		// At most three characters. The text is parsed on every call, and _floorNo is 0 when
		// parsing fails.
		floorNoStr = GUI.TextField(new Rect(190, 460, 40, 20), floorNoStr, 3);
		var _result = int.TryParse(floorNoStr, out int _floorNo);

        if (GUI.Button (new Rect(10, 450, 140, 45), "指定階層の\nフロアに移動"))
		{
			
			// A press with text that cannot be parsed only plays the cancel sound.
			if(_result)
			{
				seClick();
				GameState.GetInstance().DebugForceMoveToSelectFloor(_floorNo);
			}
			else
			{
				seCancel();
			}
			
		}

		if (GUI.Button (new Rect(150, 450, 40, 20), "U"))
		{
			// Steps from the parsed value, so '12' becomes '13'; text that cannot be parsed counts
			// as 0 and becomes '1'.
			_floorNo++;
			floorNoStr = _floorNo.ToString();
		}
		if (GUI.Button (new Rect(150, 470, 40, 20), "D"))
		{
			_floorNo--;
			// Never goes below 1: '1' stays '1', and text that cannot be parsed also becomes '1'.
			if(_floorNo < 1)
			{
				_floorNo = 1;
			}
			floorNoStr = _floorNo.ToString();
		}

        _.normal.textColor = Color.red;
        _.fontSize = 12;

        _playerForceExecSkill = GUI.TextField(new Rect(10, 520, 180, 24), _playerForceExecSkill);

        // Lists the forced skill IDs, each followed by a comma, as in 'A,B,'; when the list is
        // null, the none text is shown instead.
        if (DebugUtility.playerForceExecSkillList != null)
        {
            string _skilsStr = string.Empty;
            foreach (SkillMasterData _data in DebugUtility.playerForceExecSkillList)
            {
                _skilsStr += _data.skillID + ",";
            }
            
            GUI.Label(new Rect(10, 550, 180, 20), _skilsStr, _);
        }
        else
        {
            GUI.Label(new Rect(10, 550, 180, 20), "なし", _);
        }

        if (GUI.Button(new Rect(10, 570, 90, 45), "Playerスキル\nセット"))
        {
            seClick();

            if (!string.IsNullOrEmpty(_playerForceExecSkill))
            {
                // Empty text does nothing beyond the sound; turning the text into skills is left
                // to DebugUtility.
                DebugUtility.SetPlayerForceExecSkill(_playerForceExecSkill);
            }
        }

        if (GUI.Button(new Rect(100, 570, 90, 45), "Playerスキル\n解除"))
        {
            seClick();

            // Clears the list instead of setting it to null, so the label then shows an empty
            // string and not the none text.
            if (DebugUtility.playerForceExecSkillList != null) DebugUtility.playerForceExecSkillList.Clear();
        }

        _enemyForceExecSkill = GUI.TextField(new Rect(10, 630, 180, 24), _enemyForceExecSkill);

        if (DebugUtility.enemyForceExecSkillList != null)
        {
            string _skilsStr = string.Empty;
            foreach (SkillMasterData _data in DebugUtility.enemyForceExecSkillList)
            {
                _skilsStr += _data.skillID + ",";
            }
            
            GUI.Label(new Rect(10, 660, 180, 20), _skilsStr, _);
        }
        else
        {
            GUI.Label(new Rect(10, 660, 180, 20), "なし", _);
        }

        if (GUI.Button(new Rect(10, 680, 90, 45), "Enemyスキル\nセット"))
        {
            seClick();

            if (!string.IsNullOrEmpty(_enemyForceExecSkill))
            {
                // Same as the player field: empty text only plays the sound.
                DebugUtility.SetEnemyForceExecSkill(_enemyForceExecSkill);
            }
        }

        if (GUI.Button(new Rect(100, 680, 90, 45), "Enemyスキル\n解除"))
        {
            seClick();

            if (DebugUtility.enemyForceExecSkillList != null) DebugUtility.enemyForceExecSkillList.Clear();
        }

        // The log toggle is drawn only when the game view controller and its UI view both exist.
        if (GameViewController.GetInstance() != null && GameViewController.GetInstance().GetGameUIView() != null)
        {
            string _logTxt = GameViewController.GetInstance().GetGameUIView().IsShowDebugGameUIView() ? "ダンジョン用\nログ表示 Off" : "ダンジョン用\nログ表示 On";
            if (GUI.Button(new Rect(320, 800, 120, 64), _logTxt))
            {
                seClick();

                if (!GameViewController.GetInstance().GetGameUIView().IsShowDebugGameUIView())
                {
                    GameViewController.GetInstance().GetGameUIView().AddDebugGameUIView();
                }
                else
                {
                    GameViewController.GetInstance().GetGameUIView().RemoveDebugGameUIView();
                }
            }
        }


        string _successSkillTxt = GameState.GetInstance().IsDebugForceSuccessSkill() ? "スキル発動率\n元に戻す" : "スキル発動率\n100%";
        if (GUI.Button(new Rect(450, 800, 120, 64), _successSkillTxt))
        {
            seClick();
            // Flips the forced-success flag; the label above shows which state a press leads to.
            GameState.GetInstance().SetDebugForceSuccessSkill(!GameState.GetInstance().IsDebugForceSuccessSkill());
        }

        // The label shows the action a press will take: when updates are disabled, it offers to
        // enable them.
        string _mnTxt = GameState.GetInstance().isDisabledMissionUpdate ? "ミッション\n有効" : "ミッション\n無視";
        if (GUI.Button(new Rect(450, 730, 120, 64), _mnTxt))
        {
            seClick();

            GameState.GetInstance().isDisabledMissionUpdate = !GameState.GetInstance().isDisabledMissionUpdate;
        }

        _.normal.textColor = Color.blue;
        _.fontSize = 24;

        var _chartPlayerState = GameState.GetInstance().currentChargePlayerState;

        // Shown only while a charge state name is set, with the current charge action on the next
        // line.
        if (!string.IsNullOrEmpty(_chartPlayerState))
        {
            var _chartPlayerAction = GameState.GetInstance().currentChargePlayerAction;
            _.normal.textColor = Color.red;
            _.fontSize = 12;
            GUI.Label(new Rect(10, 870, 500, 120), "突撃フェーズ時の状態:" + string.Format("{0}\n{1}:", _chartPlayerState, _chartPlayerAction), _);
        }

        // The map name and battle log labels appear only when GameState returns non-empty text.
        string _debugMapName = GameState.GetInstance().GetDebugCurrentMapName();
        if (!string.IsNullOrEmpty(_debugMapName))
        {
            _.normal.textColor = Color.green;
            _.fontSize = 12;
            GUI.Label(new Rect(10, 900, 500, 120), "現在読込まれているマップ名:" + _debugMapName, _);
        }

        string _debugReportCount = GameState.GetInstance().GetBattleLog();
        if (!string.IsNullOrEmpty(_debugReportCount))
        {
            _.normal.textColor = Color.red;
            _.fontSize = 12;
            GUI.Label(new Rect(10, 915, 500, 120), "攻撃時の進捗ログ:" + _debugReportCount, _);
        }

        int _totalWeaponAtk = 0;
        int _totalProtetionDef = 0;
        int _totalRobeSpeed = 0;
        int _totalAccAoutofit = 0;
        int _totalLuck = 0;

        // Sums each equipped stat over the four slots in EQUIP_CATEGORY; GetEquipedData is called
        // once per stat and slot, and its result is read directly.
        foreach (string _category in EQUIP_CATEGORY)
        {
            _totalWeaponAtk += UserItemsManager.GetInstance().GetEquipedData(_category).atk;
            _totalProtetionDef += UserItemsManager.GetInstance().GetEquipedData(_category).def;
            _totalRobeSpeed += UserItemsManager.GetInstance().GetEquipedData(_category).speed;
            _totalAccAoutofit += UserItemsManager.GetInstance().GetEquipedData(_category).accuracy;
            _totalLuck += UserItemsManager.GetInstance().GetEquipedData(_category).luck;
        }
        
        // Bonus values kept in the player status under fixed keys, shown after a '+' separately
        // from the base.
        int _totalAddAtkValue   = GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryIntValue("AddAtkValue");
        int _totalAddDefValue   = GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryIntValue("AddDefValue");
        int _totalAddSpeedValue = GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryIntValue("AddSpeedValue");
        int _totalAddAccValue   = GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryIntValue("AddAccuracyValue");

        int _playerLevel = GameState.GetInstance().GetPlayer().status.level;
        // Base stats for the player's current level come from the in-game status master.
        InGameExpTableInfo _baseParamInf = InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(_playerLevel);

        int _shotCount = GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryIntValue("GolfBall_Shot_Count");

        // The base from the level table plus the equipment, then the bonus: base atk 10, equipment
        // 5 and AddAtkValue 3 print '15+3'. Luck and shot count have no bonus part.
        _debugStr += "・勇者攻撃力　　　：" + (_baseParamInf.atk + _totalWeaponAtk).ToString() + "+" + _totalAddAtkValue.ToString() + "\n";
        _debugStr += "・勇者防御力　　　：" + (_baseParamInf.def + _totalProtetionDef).ToString() + "+" + _totalAddDefValue.ToString() + "\n";
        _debugStr += "・勇者素早さ　　　：" + (_baseParamInf.speed + _totalRobeSpeed).ToString() + "+" + _totalAddSpeedValue.ToString() + "\n";
        _debugStr += "・勇者命中率　　　：" + (_baseParamInf.accuracy + _totalAccAoutofit).ToString() + "+" + _totalAddAccValue.ToString() + "\n";
        _debugStr += "・勇者とびきり率：" + (_baseParamInf.luck + _totalLuck).ToString() + "\n";
        _debugStr += "・ゴルフ打数　　　：" + _shotCount.ToString() + "\n";
    }
	
    void ShowCurrentState()
    {
        GUIStyle _labelSkin = new GUIStyle();

        // Labels the active state object's name, adding GameState's current action when the cached
        // state is GameState.
        StateMachine _stm = App.GetInstance().GetActiveState();
        
        if(_stm != null && _stm.gameObject != null)
        {
            _labelSkin.normal.textColor = Color.red;
            _labelSkin.fontSize = 12;
            
            string _stateName = _stm.gameObject.name;
            
            if(currentState == "GameState" && !string.IsNullOrEmpty(GameState.GetInstance().currentStateAction))
            {
                _stateName += " currentStateAction:" + GameState.GetInstance().currentStateAction;
            }
            
            GUI.Label(new Rect(10, 930, 500, 120), "現在のステート:" + _stateName, _labelSkin);
        }
    }
	
	private string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

    private string _spellInputTxt = string.Empty;

    /// <summary>
    /// Slot names summed for the dungeon stat text; their order does not affect the totals.
    /// </summary>
    private string[] EQUIP_CATEGORY = new string[]
    {
        "weapon",
        "shield",
        "armor",
        "helmet"
    };

	// 共通
	void Start()
	{
		// Loaded once here and set on GUI.skin at the start of every OnGUI call.
		guiFont = FileUtility.LoadResource ("Fonts/PixelMplus12-Regular") as Font;

        _curOnigiriNum = PlayerParamsManager.GetInstance().getRiceBall();
        DebugUtility.onigiriNum = _curOnigiriNum.ToString();

        _curDungeonKeyNum = PlayerParamsManager.GetInstance().getEventKey();
        if (GameState.GetInstance() != null)
        {
            // Starts the floor field at the player's current floor.
            this.floorNoStr = GameState.GetInstance().GetPlayer().GetCurrentFloor().ToString();
        }

        if (App.GetInstance() != null)
        {
            // The sub-state name taken here fixes which menu OnGUI shows for as long as this view
            // lives.
            this.currentState = App.GetInstance().GetCurrentSubState().name;
        }
    }

    private void SetDebugText()
	{
		DateTime _dateNow	= DateTime.Now;
		// Elapsed time since DebugUtility.startTime, printed as hh:mm:ss with two digits each; 1 h
		// 5 min 9 s shows as 01:05:09.
		TimeSpan _ts		= _dateNow - DebugUtility.startTime;
		
        // プレイ時間
		_debugStr += "・総プレイ時間：" + _ts.Hours.ToString("D2") + ":" + _ts.Minutes.ToString("D2") + ":" + _ts.Seconds.ToString("D2") + "\n";
			
		// 死亡回数
		_debugStr += "・死んだ回数　：" + DebugUtility.deadCount + "\n";
			
		// 開発レベル
		_debugStr += "・開発レベル　：" + SaveDataManager.GetInstance().PlayerParams.level.ToString() + "\n";
		
		// 開発のEXP
		_debugStr += "・開発ＥＸＰ　：" + SaveDataManager.GetInstance().PlayerParams.exp.ToString() + "\n";

        // 所持GP
		_debugStr += "・所持ＧＯＬＤ：" + SaveDataManager.GetInstance().PlayerParams.gp.ToString() + "\n";

        // 所持おにぎり
        _debugStr += "・所持オニギリ：" + _curOnigiriNum.ToString() + "\n";

        _debugStr += "・所持黄金の鍵：" + _curDungeonKeyNum.ToString() + "\n";

        // 失ったカケラ
        _debugStr += "・所持カケラ　：" + PlayerParamsManager.GetInstance().getKakera().ToString() + "\n";

        // AP最大値
        _debugStr += "・元気ＭＡＸ値：" + SaveDataManager.GetInstance().PlayerParams.maxAp.ToString() + "\n";

        // 現在の元気
        _debugStr += "・元気現在値　：" + PlayerParamsManager.GetInstance().localAP.ToString() + "\n";

        // 残り元気回復時間
        _debugStr += "・元気１回復迄：" + DebugUtility.apTime + "\n";

        

        // Two blank lines separate this block from the stats that the dungeon menu appends.
        _debugStr += "\n\n";

        // Full-screen boxes behind the menus, drawn here because SetDebugText runs before any
        // menu.
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

        GUIStyle _labelSkin = new GUIStyle();

        _labelSkin.normal.textColor = Color.red;

        _labelSkin.fontSize = 20;

        // ユーザーID表示
        GUI.Label(new Rect(0, 0, 360, 24), PlayerParamsManager.GetInstance().GetUserID(), _labelSkin);
        // Concatenating with an empty string turns the version code into label text.
        GUI.Label(new Rect(0, 24, 200, 24), AndroidPackageInfo.GetAppVersionCode() + string.Empty, _labelSkin);

        _labelSkin.fontSize = 12;
        uint _monoUsedSize   = UnityEngine.Profiler.GetMonoUsedSize();
        uint _monoHeapSize   = UnityEngine.Profiler.GetMonoHeapSize();
        uint _totalUsedSize  = UnityEngine.Profiler.GetTotalAllocatedMemory();
        uint _totalHeapSize  = UnityEngine.Profiler.GetTotalReservedMemory();

        // Percent of reserved memory in use; 50 MB used of a 200 MB heap gives 25.0, and the float
        // factor keeps the division from being an integer division.
        string message = string.Format(
            "メモリ使用率\n" +
            "mono:{0:f1}％\n" +
            "total:{1:f1}％",
            100.0f * _monoUsedSize / _monoHeapSize,   // mono使用率
            100.0f * _totalUsedSize / _totalHeapSize);// total使用率
        GUI.Label(new Rect(240, 0, 200, 48), message, _labelSkin);

        // 通常の設定を戻す。
        _labelSkin.fontSize = 20;
        // Captures the button size again after the header labels, before the menus change it.
        _originalSize = GUI.skin.button.fontSize;
	}

    private void seClick()
    {
        // Positive sound for accepted presses; seCancel plays the negative sound for cancels and
        // rejected input, and seWarning plays a failure sound for deletion.
        DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
    }

    private void seCancel()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
    }

    private void seWarning()
    {
        DRAudioManager.GetInstance().PlaySE("result_mission_failed", null);
    }

    private System.Collections.IEnumerator SendSaveData()
    {
        // Target of the upload; attaching a form makes the request a POST.
        string apiUrl = "http://savedata.example/test/api/savedata.php";

        WWWForm form = new WWWForm();
        form.AddField("version", Application.version);
        // Sends the app version and the save data string returned by GetDataStringForHikkoshi.
        form.AddField("savedata", SaveDataManager.GetInstance().GetDataStringForHikkoshi());

        WWW www = new WWW(apiUrl, form);
        // Waits until the request has finished before checking its error.
        yield return www;

        // エラーなし
        if (www.error == null)
        {
            // Plays a sound only on success; a failed request ends without any feedback.
            DRAudioManager.GetInstance().PlaySE("itemuse", null);
        }
    }
}
