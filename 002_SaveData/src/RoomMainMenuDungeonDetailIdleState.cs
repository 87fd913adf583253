/*
 * Runs the resting state of the dungeon detail screen: it opens the detail view when needed, wires
 * the view's button callbacks to its handlers, and routes each press to the next sibling state.
 * The callbacks are set in CompleteFadeAction and cleared in EvStateExit, so the view reacts only
 * while this state is current, and the wiring waits until any fade has finished. A start request
 * passes the special-key, lock and equipment-mission checks before ChangeConnectState picks the
 * key-check or connect state. The monster and dungeon description is also built here and handed to
 * the parent for the description state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class RoomMainMenuDungeonDetailIdleState : StateMachine
{
	public RoomMainMenuDungeonDetailIdleState()
	{
	}
	
    protected override void EvStateEnter()
    {
        // A new view is built only when none is active, and its fade-completion callback does the
        // wiring.
        if (!RoomViewController.GetInstance().IsActiveDungeonDetailView())
        {
            SelectedDungeonInfo selectedDungeonInfo = RoomState.GetInstance().onSelectedDungeonInfo;
            // The selected dungeon is recorded through PlayerParamsManager before the view is
            // built from the same SelectedDungeonInfo fields.
            PlayerParamsManager.GetInstance().updateDungeonSelected(selectedDungeonInfo.id, null,selectedDungeonInfo.craftKey);
            RoomViewController.GetInstance().AddDungeonDetailView(CompleteFadeAction,
                selectedDungeonInfo.id, selectedDungeonInfo.lockDungeonKey, selectedDungeonInfo.lockDungeonPlayCount, selectedDungeonInfo.lockDungeonLevel, selectedDungeonInfo.craftKey, selectedDungeonInfo.isYamanote);
        }
        else
        {
            // クエストのステートマシンからの戻りの時は, Fadeが起きない.
            CompleteFadeAction();
        }
    }

    protected override void EvStateExit()
    {
        // Clearing every callback here keeps presses from reaching this state's handlers once
        // another state has taken over; EvPressEscapeKey also relies on the cancel callback being
        // null outside idle.
        var dungeonDetailView = RoomViewController.GetInstance().GetDungeonDetailView();
        dungeonDetailView.onPressStartButtonCallback = null;
        dungeonDetailView.onPressCancelButtonCallback = null;
        dungeonDetailView.onPressItemButtonCallback = null;
        dungeonDetailView.onPressWindowCallback = null;
        dungeonDetailView.SetTreasureButtonActive(false);
        dungeonDetailView.SetBossItemWindowButtonActive(false);
        dungeonDetailView.SetOnPressDoorCallback(null);
    }

    /// <summary>
    /// Runs after the fade, or directly when the view already exists; within this class it is the
    /// only place that attaches the handlers and enables the treasure and boss item buttons.
    /// </summary>
    private void CompleteFadeAction()
    {
        var dungeonDetailView = RoomViewController.GetInstance().GetDungeonDetailView();
        dungeonDetailView.onPressStartButtonCallback = this.OnStart;
        dungeonDetailView.onPressCancelButtonCallback = this.OnCancel;
        dungeonDetailView.onPressItemButtonCallback = this.OnItem;
        dungeonDetailView.onPressWindowCallback = this.OnPressWindow;
        dungeonDetailView.SetTreasureButtonActive(true);
        dungeonDetailView.SetBossItemWindowButtonActive(true);
        dungeonDetailView.SetOnPressDoorCallback(this.OnPressDoor);
    }

    private void OnStart(DungeonDetailView.eDungeonViewState viewState)
    {
        DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
        // Checks run in a fixed order: Event dungeons go to the special key state, locked ones ask
        // for confirmation, and only the rest reach the equipment mission check.
        if (viewState == DungeonDetailView.eDungeonViewState.Event)
        {
            // 特別な鍵用の処理
            this.ChangeState("RoomMainMenuDungeonDetailCheckSpecialKeyState");
            return;
        }
        if (viewState == DungeonDetailView.eDungeonViewState.Lock)
        {
            // ダイアログを表示して、開錠or中止を選択させる
            string text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_005_Ver131", true), "1");
            // ここではいが押されたらダンジョンの鍵処理へ飛ぶ
            DialogController.GetInstance().ShowCommonSelectWindow(null, text, "center", 0, delegate
            {
                DialogController.GetInstance().HideCommonWindow();
                DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                this.ChangeConnectState();
            }, delegate
            {
                DialogController.GetInstance().HideCommonWindow();
                DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
            }, false, false);
            return;
        }
        DungeonsMasterData masterData = DungeonsMasterManager.GetInstance().GetMasterData(RoomState.GetInstance().onSelectedDungeonInfo.id, true, 0);
        // Only dungeons whose challenge mission ID contains Mission_Equipments are gated on
        // equipment; the mission tags of the four equipped items (weapon, shield, armor, helmet)
        // are passed to the master data to decide.
        if (!string.IsNullOrEmpty(masterData.challengeMissionID) && masterData.challengeMissionID.Contains("Mission_Equipments"))
        {
            string weapon = SaveDataManager.GetInstance().PlayerParams.weapon;
            string shield = SaveDataManager.GetInstance().PlayerParams.shield;
            string armor = SaveDataManager.GetInstance().PlayerParams.armor;
            string helmet = SaveDataManager.GetInstance().PlayerParams.helmet;
            string[] missionTagArray = EquipmentsMasterManager.GetInstance().GetMasterData(weapon).GetMissionTagArray();
            string[] missionTagArray2 = EquipmentsMasterManager.GetInstance().GetMasterData(shield).GetMissionTagArray();
            string[] missionTagArray3 = EquipmentsMasterManager.GetInstance().GetMasterData(armor).GetMissionTagArray();
            string[] missionTagArray4 = EquipmentsMasterManager.GetInstance().GetMasterData(helmet).GetMissionTagArray();
            bool flag = masterData.IsEnabledDungeonReferenceNecessaryMissionTag(missionTagArray, missionTagArray2, missionTagArray3, missionTagArray4);
            // When the equipment does not qualify, a message window is shown and the start is
            // abandoned; closing it only plays a sound, so the player stays in idle.
            if (!flag)
            {
                string[] array = new string[]
                {
                    string.Empty
                };
                array[0] = LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_006", true);
                DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomMessagePannelPref, array, "center", 0, false, 0f, delegate
                {
                    DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
                }, false, false, true, false, false, string.Empty, false, false);
                return;
            }
        }
        this.ChangeConnectState();
    }

    private void OnCancel()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
        ChangeState("RoomMainMenuDungeonDetailReturnState");
    }

    private void OnItem()
    {
        List<string> unlockAlrelinFunctions = SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions;
        // The inventory opens only if AlrelinFunction_002 is unlocked; otherwise the press only
        // logs a warning.
        bool flag = unlockAlrelinFunctions != null && unlockAlrelinFunctions.Count > 0 && unlockAlrelinFunctions.Contains("AlrelinFunction_002");
        if (flag)
        {
            DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
            this.ChangeState("RoomMainMenuDungeonDetailInventoryState");
        }
        else
        {
            Debug.LogWarning("RoomMainMenuDungeonDetailIdleState OnItem !isUnlockInventory");
        }
    }

    private void OnPressWindow()
    {
        DungeonsMasterData masterData = DungeonsMasterManager.GetInstance().GetMasterData(RoomState.GetInstance().onSelectedDungeonInfo.id, true, 0);
        string monsterTypes = masterData.GetMonsterTypes();
        string[] separator = new string[]
        {
            "iMT"
        };
        // The monster type string is split on the separator with empty pieces dropped, and each
        // piece is parsed as an integer and turned into its eType name; e.g. "2iMT5" gives "2" and
        // "5", then the names of values 2 and 5. A non-numeric piece makes int.Parse throw, and an
        // empty string leaves the array null.
        string[] array = (!string.IsNullOrEmpty(monsterTypes)) ? monsterTypes.Split(separator, StringSplitOptions.RemoveEmptyEntries) : null;
        string[] array2 = null;
        if (array != null && array.Length > 0)
        {
            array2 = new string[array.Length];
            for (int i = 0; i < array2.Length; i++)
            {
                array2[i] = ((MonsterMasterData.eType)Enum.ToObject(typeof(MonsterMasterData.eType), int.Parse(array[i]))).ToString();
            }
        }
        var mainStateMachine = this.GetParentStateMachine() as RoomMainMenuDungeonDetailState;
        // The description is stored on the parent so the description state can read it; when it
        // comes back empty there is no state change and the press has no visible effect.
        mainStateMachine.dungeonDetailDescription = this.CreateDungeonDetailDiscriotion(array2);
        bool flag = !string.IsNullOrEmpty(mainStateMachine.dungeonDetailDescription);
        if (flag)
        {
            ChangeState("RoomMainMenuDungeonDetailShowDescriptionState");
        }
    }

    private void OnPressDoor(int index)
    {
        DungeonsMasterData masterData = DungeonsMasterManager.GetInstance().GetMasterData(RoomState.GetInstance().onSelectedDungeonInfo.id, true, 0);
        // index must be a valid position in detailContentsInfoList, or the indexer throws.
        DungeonsDetailContentsInfo dungeonsDetailContentsInfo = masterData.detailContentsInfoList[index];
        // The item window is closed by OnPressItemWindowBlockCollision, which receives the same
        // index back.
        RoomViewController.GetInstance().GetDungeonDetailView().CreatePyramidItemWindowView(index, dungeonsDetailContentsInfo.GetLocalizedDoorName(), dungeonsDetailContentsInfo.detailItemList, new Action<int>(this.OnPressItemWindowBlockCollision));
        
        // アイコンを非表示にする.
        string selectedDungeonDoorID = string.Format("{0}_{1}", RoomState.GetInstance().onSelectedDungeonInfo.id, index.ToString());
        SaveDataManager.GetInstance().PlayerParams.updateSpecialDoorSelected(selectedDungeonDoorID);
        RoomViewController.GetInstance().GetDungeonDetailView().RemoveSpecialDungeonDoorNewIcon(index);
    }

    private void OnPressItemWindowBlockCollision(int index)
    {
        RoomViewController.GetInstance().GetDungeonDetailView().DestroyPyramidItemWindowView(index);
    }

    /// <summary>
    /// Shared exit for a confirmed start: dungeons that need a dungeon key go through the key check
    /// state first, others go straight to the server connect.
    /// </summary>
    private void ChangeConnectState()
    {
        DungeonsMasterData masterData = DungeonsMasterManager.GetInstance().GetMasterData(RoomState.GetInstance().onSelectedDungeonInfo.id, true, 0);
        bool flag = masterData.IsNecessaryDungeonsKey();
        if (flag)
        {
            ChangeState("RoomMainMenuDungeonDetailCheckDungeonKeyState");
        }
        else
        {
            ChangeState("RoomMainMenuDungeonDetailConnectState");
        }
    }

    /// <summary>
    /// ダンジョン詳細表示のための文字列の作成
    /// </summary>
    /// <param name="monsterTypeStringArray">モンスタータイプの文字列（日本語）配列</param>
    /// <returns>ダンジョン詳細表示のための文字列</returns>
    private string CreateDungeonDetailDiscriotion(string[] monsterTypeStringArray)
    {
        // Builds the text in two parts, first the description of each monster type that has one
        // and then the dungeon's own description, with a blank line between consecutive parts. An
        // entry is used only if its key exists and its text is non-empty; if none is found the
        // result is an empty string.
        string key = string.Empty;
        string text = string.Empty;

        if (monsterTypeStringArray != null && monsterTypeStringArray.Length > 0)
        {
            foreach (string type in monsterTypeStringArray)
            {
                key = string.Format("UI_DungeonDetail_Monster_Description_{0}", type);
                string textValue = LocalizedStringManager.GetInstance().getLocalizedString(key, true);
                bool isExistString = LocalizedStringManager.GetInstance().IsExistLocalizedStringID(key);
                if (isExistString && !string.IsNullOrEmpty(textValue))
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        text += "\n\n";
                    }
                    text += textValue;
                }
            }
        }

        {
            string id = RoomState.GetInstance().onSelectedDungeonInfo.id;
            // For example "Dungeon_Lock_07" loses its last two characters and becomes
            // "Dungeon_Lock_", so numbered lock dungeons share one description key; this relies on
            // a two-character suffix.
            if( id.StartsWith("Dungeon_Lock_") )
            {
                // Lock_00 の場合 末尾の番号を除去
                id = id.Substring( 0, id.Length - 2 );
            }
            key = string.Format("UI_DungeonDetail_Dungeon_Description_{0}", id);

            string dungeon_text = LocalizedStringManager.GetInstance().getLocalizedString(key, true);
            bool dungeon_isExistString = LocalizedStringManager.GetInstance().IsExistLocalizedStringID(key);
            if (dungeon_isExistString && !string.IsNullOrEmpty(dungeon_text))
            {
                if (!string.IsNullOrEmpty(text))
                {
                    text += "\n\n";
                }
                text += dungeon_text;
            }
        }

        return text;
    }

    public void EvPressEscapeKey()
    {
        // Escape is ignored while any item, equipment, skill, status, common or pyramid item
        // window is open, so it only ever acts on the top-level detail screen.
        if (RoomViewController.GetInstance().IsItemDetailOpen() || 
            RoomViewController.GetInstance().IsEquipmentDetailOpen() ||
            DialogController.GetInstance().IsCommonSkillWindowOpen() ||
            DialogController.GetInstance().IsCommonPlayerStatusWindowOpen() ||
            DialogController.GetInstance().IsCommonWindowOpen() ||
            RoomViewController.GetInstance().GetDungeonDetailView().IsShowPyramidItemWindowView())
        {
            Debug.LogWarning("RoomMainMenuDungeonDetailIdleState EvPressEscapeKey IsItemDetailOpen");
            return;
        }
        
        DungeonDetailView dungeonDetailView = RoomViewController.GetInstance().GetDungeonDetailView();
        // Escape behaves like the cancel button, and only while that callback is wired, that is
        // after the fade has finished and before EvStateExit.
        if (dungeonDetailView != null && dungeonDetailView.onPressCancelButtonCallback != null)
        {
            dungeonDetailView.onPressCancelButtonCallback();
        }
    }
}
