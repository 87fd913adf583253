using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ゲーム開始時の通信。
// - メンテナンスチェック
// - サーバーとの疎通テスト（ゲーム起動時間）
// - アセットバンドルの更新
// - ゲームデータのロード
public class TitleLoadMasterState : StateMachine {

    // インベントリ交換処理結果
    private Dictionary<string, int> _convertInventoryItemResultTargetPurchaseItem;

    public TitleLoadMasterState(){
    }

    protected override void EvStateEnter(){

        this.UpdateMasterDataRequest();
    }

    protected override void EvStateExit(){
        //nop
    }
    

    private void UpdateMasterDataRequest(){

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        App.GetInstance().UpdateAppContentsRequest((App.eResult result) =>{

            this.ConvertInventoryItemTargetPurchaseItem();
            
            JalnotorMusicManager.GetInstance().Init(DRAudioManager.GetInstance());

            // 石で交換対象のアイテムを表示
            this.ShowConvertPurchaseItemResult(() =>
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    LocalNotificationManager.GetInstance().ResetAll();

                    PlayerParamsManager.GetInstance().UpdateUnixTime(() => 
                        {
                            // メンテナンス後の場合リロードする
                            if(result == App.eResult.ReturnToTitle){

                                App.GetInstance().ReloadScene();

                                return;
                            }

                            // 初期化処理
                            this.InitAfterLoadMaster();

                            // PlayerParams.dungeonSelectedがDungeon_Lock_{n}の場合、{n}-{0~9}を確認してない場合は追加
                            this.UpdatePlayerParamsDungeonSelected();

                            if(result == App.eResult.Complete){

                                // 期限切れの限定アイテムを削除
                                if( DRMasterManager.GetInstance().IsCleanExpiredSpell() ){

                                    int clean_time = (int)PlayerParamsManager.GetInstance().GetServerTime() - 604800; // ＊＊＊＊＊７日後に削除
                                    int clean_num = InAppPurchasePlugin.CleanExpiredGiftSpells(RegionInfo.Region, clean_time);
                                    if(clean_num > 0){

                                        Debug.LogWarning("@@@ CLEAN EXPIRED SPELL: num="+clean_num);
                                        PlayerParamsManager.GetInstance().AddItemLog("clean num: " + clean_num, SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1 );

                                        // あとしまつ !!
                                        PlayerParamsManager.GetInstance().AddItemLog("** EXPIRED SPELL **", SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1 );
                                    }
                                }

                                //次のステート
                                this.ChangeState("TitlePlayEventState");
                            }

                            if(result == App.eResult.NowSupportMoving){

                                //対応中の状態にする
                                this.ChangeState("TitleNowSupportMovingState");
                            }

                            // ゲーム復帰（ゲーム中だった）
                            else if(result == App.eResult.ReturnToDungeon){
                                // 続きから
                                base.StartCoroutine(this.ChangeIncompleteDungeon());
                            }
                        });
                });


        },
            true,
            App.eRequest.UpdateMaster,
            App.eRequest.DeviceCheck,
            App.eRequest.StorageCheck,
            App.eRequest.VersionCheck,
            App.eRequest.PrivilegedCheck,
            App.eRequest.MaintenanceCheck,
            App.eRequest.UpdateContentsCheck,
            App.eRequest.NowSupportMoving,
            App.eRequest.ShowAgreement, 
            App.eRequest.UdidResetCheck ,
            App.eRequest.FraudCheck ,
            App.eRequest.ApologyCheck ,
            App.eRequest.PresentCheck,
            App.eRequest.ShowAnnouncement ,
            App.eRequest.CheckSaveData ,
            App.eRequest.IncompleteDungeonCheck
            );
    }

    // 遊んでいた迷宮を復帰
    private IEnumerator ChangeIncompleteDungeon()
    {
        EventSequenceFunctions.GetInstance().ExcuteEventFadeOut("1", "1000", "4000");
        yield return new WaitForSeconds(1.0f);
        if (Utility.IsLowSpecDevice())
        {
            SystemUIController.GetInstance().ShowLoadingText();
        }

        yield return new WaitForSeconds(Time.deltaTime);

        App.GetInstance().UpdateGameStartFlg();
        PlayerParamsManager.GetInstance().AddItemLog("** RESTART DUNGEON **", SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1 );
        TitleState.GetInstance().ChangeState("RoomState");
    }

    // 選択中迷宮情報を更新
    private void UpdatePlayerParamsDungeonSelected()
    {
        if (!SaveDataManager.GetInstance().PersistentData.isUpdatePlayerParamsDungeonSelected)
        {
            List<string> updatedDungeonIDList = new List<string>();

            if (SaveDataManager.GetInstance().PlayerParams.dungeonSelected.Count > 0)
            {
                for (int i = 0; i< SaveDataManager.GetInstance().PlayerParams.dungeonSelected.Count;i ++)
                {
                    string dungeonID = SaveDataManager.GetInstance().PlayerParams.dungeonSelected[i];
                    if (dungeonID.StartsWith("Dungeon_Lock_"))
                    {
                        int targetDungeonID;
                        if (int.TryParse(dungeonID.Replace("Dungeon_Lock_", string.Empty), out targetDungeonID))
                        {
                            // 10種確認する
                            int findCount = 10;
                            for(int findIndex = 0; findIndex < findCount; findIndex ++)
                            {
                                // 検索対象の迷宮ID
                                string findDungeonID = string.Format("{0}-{1}", dungeonID, PlayerParamsManager.GetInstance().CreateFolkCraftID(findIndex));

                                // 未登録なら登録
                                if (!updatedDungeonIDList.Contains(findDungeonID))
                                {
                                    updatedDungeonIDList.Add( findDungeonID );
                                }
                            }
                        }
                        else
                        {
                            Debug.LogError("TitleLoadMasterState UpdatePlayerParamsDungeonSelected TryParse error. dungeonID:" + dungeonID);
                        }
                    }
                }
            }

            // リストアップした迷宮IDを追加
            if (updatedDungeonIDList.Count > 0)
            {
                foreach(string updatedDungeonID in updatedDungeonIDList)
                {
                    // 未登録なら追加
                    if (!SaveDataManager.GetInstance().PlayerParams.dungeonSelected.Contains( updatedDungeonID ))
                    {
                        SaveDataManager.GetInstance().PlayerParams.dungeonSelected.Add(updatedDungeonID);
                        Debug.LogWarning("TitleLoadMasterState UpdatePlayerParamsDungeonSelected dungeonSelected Add:" + updatedDungeonID);
                    }
                }
            }

            Debug.LogWarning("TitleLoadMasterState UpdatePlayerParamsDungeonSelected updatedDungeonIDList.Count:" + updatedDungeonIDList.Count );

            SaveDataManager.GetInstance().PersistentData.isUpdatePlayerParamsDungeonSelected = true;
        }
    }

    /// <summary>
    /// マスターデータロード後の初期化処理
    /// </summary>
    public void InitAfterLoadMaster()
    {
        // lua初期化
        MelteRen.GetInstance().luaContext.doString("SetProductionBuild('true')");
        if (App.GetInstance().isLuaLoadDebugCode)
        {
            MelteRen.GetInstance().luaContext.doString("SetDebugBuild('true')");
        }

        // Official device env(production: 1, else 0)
        int officialDeviceFlg = 0;
#if ENVIRONMENT_PRODUCTION || ENVIRONMENT_PRE_PRODUCTION
        Debug.Log("(ENVIRONMENT_PRODUCTION || ENVIRONMENT_PRE_PRODUCTION) build");
        officialDeviceFlg = 1;
#endif

        // GameCenter自動認証（デバイスのみに限定）
        GameCenterPlugin.LoginUser(officialDeviceFlg);

        // 課金アイテムリスト（SKUリスト）
        string[] produts = ShopItemMasterManager.GetInstance().GetProducts();
        
        // アイテムロード(IAP)
        InAppPurchasePlugin.LoadProducts(produts);

        //テクスチャバンドルの初期化
        DRAssetBundleManager.GetInstance().InitSpriteStudioAssetBundleInfo();

        // 迷宮データロード
        DungeonsMasterManager.GetInstance().LoadDungeonsListData();

        // モンスターコレクション
        RoomViewController.GetInstance().AddMonsterCollectionObject();

		// 装備コレクション
        RoomViewController.GetInstance().AddSetEquipCollectionObject();

        // メニュー画面への遷移かダンジョンへの遷移かの情報を作成する（lua側で参照する為）
        App.GetInstance().UpdateGameStartFlg();

        SaveDataManager.GetInstance().ComebackCampaign.UpdateCampaignStep();
        SaveDataManager.GetInstance().ComebackCampaign.CheckCampaignStartAtBoot();

        PlayerParamsManager.GetInstance().checkKeyGetFlag();
        PlayerParamsManager.GetInstance().checkKakeraGetFlag();
    }

    // 石で交換対象にあったアイテム情報をインベントリから除外して置き換える
    private void ConvertInventoryItemTargetPurchaseItem()
    {
        // 交換したアイテムの保管リスト
        _convertInventoryItemResultTargetPurchaseItem = new Dictionary<string, int>();

        // インベントリ交換
        List<SaveData.UserItem> list = SaveDataManager.GetInstance().PlayerParams.userItems.Item;
        if (list != null && list.Count > 0)
        {
            // 対象のアイテムを交換用アイテムに加算した上で除外する。

            // 課金対象になるアイテムを除外しないといけないので逆順
            for (int i = list.Count - 1; i >= 0; i--)
            {
                SaveData.UserItem item = list[i];

                // id名で判定する
                if (item.id.StartsWith("SpecialDrop_"))
                {
                    PlayerParamsManager.GetInstance().AddUserItem(item.id, string.Empty, "0", SaveData.UserItem.eLogFrom.Rst.ToString());

                    // インベントリから除外する
                    SaveDataManager.GetInstance().PlayerParams.removeUserItem(item.time);

                    int changeCount = _convertInventoryItemResultTargetPurchaseItem.ContainsKey(item.id) ? _convertInventoryItemResultTargetPurchaseItem[item.id] : 0;
                    if (changeCount == 0)
                    {
                        _convertInventoryItemResultTargetPurchaseItem.Add(item.id, 1);
                    }
                    else
                    {
                        changeCount += 1;
                        _convertInventoryItemResultTargetPurchaseItem[item.id] = changeCount;
                    }

                Debug.LogWarning("TitleLoadMasterState EvStateEnter convert itemID:" + item.id );
                }
            }

            if (_convertInventoryItemResultTargetPurchaseItem.Count > 0)
            {
                PlayerParamsManager.GetInstance().Save();
            }
        }
    }

    // 石で交換対象にあったアイテムの結果を表示
    private void ShowConvertPurchaseItemResult(System.Action callback)
    {
        if (_convertInventoryItemResultTargetPurchaseItem == null || _convertInventoryItemResultTargetPurchaseItem.Count == 0)
        {
            if (callback != null)
            {
                callback.Invoke();
            }

            return;
        }

        List<string> messageList = new List<string>();        //表示用のメッセージ配列

        // リストアップしてから表示用の配列に変換する
        foreach (string itemID in _convertInventoryItemResultTargetPurchaseItem.Keys)
        {
            int convertItemCount = _convertInventoryItemResultTargetPurchaseItem[itemID];
            int nowCount = 0;

            // 倉庫
            if (itemID == "SpecialDrop_Souko")
            {
                nowCount = PlayerParamsManager.GetInstance().GetItemMax();
            }

            // かけら
            else if (itemID == "SpecialDrop_Kakera")
            {
                nowCount = PlayerParamsManager.GetInstance().getKakera();
            }

            // おにぎり
            else if (itemID == "SpecialDrop_Onigiri")
            {
                nowCount = PlayerParamsManager.GetInstance().getRiceBall();
            }

            // イベント鍵
            else if (itemID == "SpecialDrop_DungeonKey")
            {
                nowCount = PlayerParamsManager.GetInstance().getEventKey();
            }

            // 迷宮の鍵
            else if (itemID.Contains("SpecialDrop_CustomDungeonKey"))
            {
                nowCount = PlayerParamsManager.GetInstance().getDungeonKeyCount(itemID);
            }

            // ギミックイベント用アイテム(おみくじ)
            else if (itemID.Contains("SpecialDrop_EventItem"))
            {
                nowCount = PlayerParamsManager.GetInstance().getEventItemCount(itemID);
            }

            string convertItemName = string.Empty;
            ItemMasterData itemMasterData = null;
            itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemID);
            if (itemMasterData != null)
            {
                convertItemName = itemMasterData.GetLocalizedName();
            }

            messageList.Add(string.Format(LocalizedStringManager.GetInstance().getLocalizedString("ConvertPurchaseItem_000", true),
                convertItemName, (nowCount - convertItemCount).ToString(), nowCount.ToString()));
        }

        string[] messageArray = messageList.ToArray();

	    // 表示
	    GameObject panelPref = RoomViewController.GetInstance().roomAlertPannelPref;
        DialogController.GetInstance().ShowCommonWindow(panelPref, messageArray, "center", 0, false, 0f, () =>
        {
            DialogController.GetInstance().dialogUI.RemoveModal();

            // 終了処理
            if (callback != null)
            {
                callback.Invoke();
            }
        },
        false, false, false, true, false, string.Empty, false, true);
        DialogController.GetInstance().dialogUI.SetPivotCenter();
    }
}
