using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

public class App : StateMachine
{
	
	// Constant
	// 高速演出判定用のカウント数.
	private const float FAST_FORWARD_PRESS_COUNT_ROOM = 0.65f;
	private const float FAST_FORWARD_PRESS_COUNT_DUNGEON = 0.25f;
	
	// 起動開始からの経過時間.
	private float _startTime;
	// ゲーム中かどうか.
	private bool _isGameStart;
	// アプリ再起動が必要かどうか.
	private bool _isReboot;
	// Luaファイルの確認処理が完了したかどうか.
	private bool _isLuaCheckDone;
	// Asset Bundle ファイルの確認が終了しているかどうか.
	private bool _isAssetBundleCheckDone;
	// 必須Luaファイルの読み込みが完了したかどうか.
	private bool _isCompleteLoadNecessaryLuaFile;
	// バックグラウンドやホームから復帰した際に呼ばれるデリゲード.
	public Action<bool> gameApplicationPauseCallback;
	// ロックダンジョン呪文から読み取った文字列.
	private string _parsedLockDungeonSpellFrom;
	// WebView が吐き出したあとで、加工したURL.
	private string _imageUrlFromWebView;
	// 特権ユーザかどうか.
	private static bool s_bIsPrivilegedUser = false;
	
	
	// 現在押されているボタンの押下回数.
	private float _currentFastForwardPressCount;
	
	// 現在処理中のリクエスト.
	private eRequest _currentRequest;
	// ドラクエ古王国のアップデート処理（ロード画面）中に発生した通信エラーの際にタイトルに戻るまでのタッチ数.
	private int _currentTapCountWhenIncompleteDungeon;
	// ドラクエ古王国のアップデート処理（ロード画面）中に発生した壊れたデータによるエラーの際にタイトルに戻るまでのタッチ数.
	private int _currentTapCountWhenDungeonSaveDataError;
	// 特定のデバイス以外では動作させない仕様ができた時にタッチ数.
	private int _currentTapCountWhenDisplayNotSupported;
	
	
	// 再生時間が実時間である Time.time を代表する値.
	private float _realDeltaTime = 0.0f;
	private float _lastRealTime = 0.0f;

    System.Action<bool> _removeDungeonSaveDataCallbackWhenDataError;

    List<SupportListMasterData> supportDataList = new List<SupportListMasterData>();

    List<PresentListMasterData> presentDataList = new List<PresentListMasterData>();

    private bool _isSkipLoadAssetBundleFile;

    public enum eHttpRequestState
    {
    	None,
    	Requesting,
    	Done,
    }
    public eHttpRequestState httpRequestState = eHttpRequestState.None;

    public enum eResult
    {
    	ReturnToTitle,
    	ReturnToDungeon,
    	NowSupportMoving,
    	Complete,
    }

    public enum eRequest
    {
    	UpdateMaster,
    	IncompleteDungeonCheck,
    	VersionCheck,
    	MaintenanceCheck,
    	ShowAgreement,
    	UpdateContentsCheck,
    	UdidResetCheck,
    	FraudCheck,
    	ApologyCheck,
    	PresentCheck,
    	ShowAnnouncement,
    	PrivilegedCheck,
    	DeviceCheck,
    	StorageCheck,
    	CheckSaveData,
    	NowSupportMoving,
    	Complete,
    }

    static App instance = null;

    static bool s_bIsSkipLoadAssetBundleFile = false;

    private bool _isBinaryVersionUpRequired;
    public bool IsBinaryVersionUpRequired
    {
        get{ return this._isBinaryVersionUpRequired; }
    }


    static string[] necessaryBootLuaFiles = new string[]{
														"CSharpFunctions/CSharpFunctions_MelteRen",
														"CSharpFunctions/CSharpFunctions_ActorManager",
														"CSharpFunctions/CSharpFunctions_EventSequenceFunctions",
														"CSharpFunctions/CSharpFunctions_GameSkillFunctions",
														"StateMachine",
														"Main",
														"Utils",
														"Levels",
														"EventSequenceUtils",
													  };
	static string[] necessaryBootAfterLuaFiles = new string[]{
														"Title",
														"Home",
														"Enhance",
														"Evolution",
														"Legend",
														"RankingTable",
														"MenuLevelTable",
														"MenuFunctionUnlockTable",
														"AlrelinMenuUnlockTable",
														"ItemSortKey",
														"Equipment/EnhanceMatrix",
														"Equipment/EnhanceLevelTable",
													  };
	
    static string[] necessaryLuaDirs = new string[]{
														"Contents",
														"Contents/LuaScripts",
														"Contents/LuaScripts/Event",
														"Contents/LuaScripts/Equipment",
														"Contents/LuaScripts/CSharpFunctions",
													  };

	public string parsedLockDungeonSpellFrom
	{
		get{return _parsedLockDungeonSpellFrom;}
		set{_parsedLockDungeonSpellFrom = value;}
	}

	public string imageUrlFromWebView
	{
		get{return _imageUrlFromWebView;}
		set{_imageUrlFromWebView = value;}
	}

	public bool isLuaLoadDirect
	{
		get{return false;}
	}

	public bool isLuaLoadAllAtBoot
	{
		get{return false;}
	}

	public bool isLuaLoadDebugCode
	{
		get{return false;}
	}

    public bool isLuaDumpCompileHistory
    {
        get{return false;}
    }
    
	public bool isTestShopProductAll
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestAgreement
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestVersionUp
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestMaintenance
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestUdidResetUser
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestFraudUser
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestApology
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestPresent
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestPrivilegedUser
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestDeviceBlock
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestSpellTweetBlock
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestLowStorage
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestNowSupportMoving
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestForceAnnouncement
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isTestMasterAccess
	{
		get{
			bool val = false;
			return val;
		}
	}

    public bool isTestPrgMasterAccess
    {
        get{
            bool val = false;
            return val;
        }
    }

    public bool isTestWorkMasterAccess
    {
        get{
            bool val = false;
            return val;
        }
    }

    public bool isTestPreProductionAccess
    {
        get{
            bool val = false;
            return val;
        }
    }

	public bool isTestProductionAccess
	{
		get{
			bool val = false;
			return val;
		}
	}

	public bool isServerToolEnable
	{
		get{
			return true;
		}
	}

	public string BootLanguage
	{
		get{
			return string.Empty;
		}
	}

	public string BootRegion
	{
		get{
			return string.Empty;
		}
	}

	public static App GetInstance ()
	{
		return instance;
	}

	protected override void EvStateEnter() 
	{
        ScreenUtility.UpdateOriginalScreenSize();
        Profiler.Reset();

        if (Utility.isIPhone())
        {
            Debug.Log("@@@ DEVICE IS [iOS/iPhone]");
            if (ScreenUtility.OriginalScreenWidth >= 641)
            {
                Screen.SetResolution(
                    640, 1136,
                    true, 30
                );
            }
        }
        else if (Utility.isIPad())
        {
            //MEMO:iPadミニ4,iPad Air2などRetinaSクラス以上でiPhoneAssetBundleが描画崩れするため、本処理を入れる. 他にandroid D1XC4 で上部黒枠が発生していた
            Screen.SetResolution(720, 960, true, 30); //Portrait
        }
        else
        {
            Debug.Log("@@@ DEVICE IS [Android]");
            
            float baseScreenWidth = 640f;
            float baseScreenHeight = 1136f;
            float screenWidthRate = baseScreenWidth/ScreenUtility.OriginalScreenWidth;
            float screenHeightRate = baseScreenHeight/ScreenUtility.OriginalScreenHeight;

            float screenRate = (screenWidthRate < screenHeightRate) ? screenWidthRate : screenHeightRate;
            Debug.Log("devA >>> ScreenUtility.OriginalAspectRatio = "+ScreenUtility.OriginalAspectRatio);
            if (ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_3_2)
            {
                /*
                 * Android で 16:10 以下(3:2)の比率用のスクリーン比率を設定出来るように新規対応
                 * ASPECT_RATIO_UNDER_16x10 は、"UNDER_" が付いていますが、描画は 1136 / 640.0f で rate を作り3:2になります
                 */
                screenRate = (screenWidthRate < screenHeightRate) ? screenHeightRate : screenWidthRate;
            }

            if(screenRate > 1.0f)//小さくはしない
            {
                screenRate = 1.0f;
            }
            
            int width = (int)((float)ScreenUtility.OriginalScreenWidth * screenRate);
            int height = (int)((float)ScreenUtility.OriginalScreenHeight * screenRate);
            
            int largemin = height*2/3;//長辺

            //上下を黒枠にするのでX軸の采配を見る.
            if( (width >= largemin) && (ScreenUtility.OriginalScreenHeight >= 960) )
            {
                width = (width * 960) / height;
                height = 960;
            }
            
            int w = (width/8)*8;
            int h = (height/8)*8;
            
            Debug.Log("@@@ [Android] ScreenWidth="+ScreenUtility.OriginalScreenWidth+", ScreenHeight="+ScreenUtility.OriginalScreenHeight+", screenRate="+screenRate);
            Debug.Log("@@@ [Android] SetResolution: width="+w+"("+width+"), height="+h+"("+height+")");

            if (w < 640 || h < 960)
            {
                Vector2 screenSize = ScreenUtility.CalculateScreenSizeForLowResolutionDevice();
                w = (int)screenSize.x;
                h = (int)screenSize.y;
            }

            Screen.SetResolution(
                w, h,
                true, 30
                );
        }

		if (instance == null)
		{
            CSharpEvent.ResetStatic();
			Application.targetFrameRate = 30;
			
			Profiler.StartProfile("App_EvStateEnter DRAudioManager");
			// シーン上にDRAudioManagerがない場合
			GameObject localDRAudioManagerPref = FileUtility.LoadResource("Prefabs/Common/DRAudioManager") as GameObject;
			GameObject localDRAudioManager = (GameObject)Instantiate(localDRAudioManagerPref);
			localDRAudioManager.transform.position = Vector3.zero;
			Profiler.EndProfile("App_EvStateEnter DRAudioManager");
			
			Profiler.StartProfile("App_EvStateEnter LocalizedStringManager");
			LocalizedStringManager.GetInstance().LoadLocalizedString();
			Profiler.EndProfile("App_EvStateEnter LocalizedStringManager");
			
			Profiler.StartProfile("App_LoadItemMaster");
			ItemMasterManager.GetInstance().LoadMasterData();
			Profiler.EndProfile("App_LoadItemMaster");
			
			Profiler.StartProfile("App_LoadEquipmentsMaster");
			EquipmentsMasterManager.GetInstance().LoadMasterData();
			Profiler.EndProfile("App_LoadEquipmentsMaster");
			
			Profiler.StartProfile("App_LoadMonsterMaster");
			MonsterMasterManager.GetInstance().LoadMasterData();
			Profiler.EndProfile("App_LoadMonsterMaster");
			
			Profiler.StartProfile("App_LoadDungeonsMaster");
			DungeonsMasterManager.GetInstance().LoadMasterData(false);
			Profiler.EndProfile("App_LoadDungeonsMaster");
			
			Profiler.StartProfile("App_LoadMonsterGroupMaster");
			MonsterGroupMasterManager.GetInstance().LoadMasterData();
			Profiler.EndProfile("App_LoadMonsterGroupMaster");
			
			Profiler.StartProfile("App_LoadTreasureContentsMaster");
			TreasureContentsMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadTreasureContentsMaster");
			
			Profiler.StartProfile("App_LoadItemCollectionMaster");
			ItemCollectionMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadItemCollectionMaster");
			
			Profiler.StartProfile("App_LoadPhaseChangeMaster");
			PhaseChangeMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadPhaseChangeMaster");
			
			Profiler.StartProfile("App_LoadTrapMaster");
			TrapMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadTrapMaster");
			
			Profiler.StartProfile("App_LoadSkillScript");
			SkillMasterManager.GetInstance().LoadSkillScript();
			Profiler.EndProfile("App_LoadSkillScript");
			
			Profiler.StartProfile("App_LoadMonsterAIScript");
			AIMasterManager.GetInstance().LoadMonsterAIScript();
			Profiler.EndProfile("App_LoadMonsterAIScript");
			
			Profiler.StartProfile("App_LoadHaraheriAdventurerMaster");
			HaraheriAdventurerMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadHaraheriAdventurerMaster");

			Profiler.StartProfile("App_LoadPresentItemSpellMaster");
			PresentItemSpellMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadPresentItemSpellMaster");
			
			Profiler.StartProfile("App_LoadPresentDungeonSpellMaster");
			PresentDungeonSpellMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadPresentDungeonSpellMaster");
			
			Profiler.StartProfile("App_LoadCreditMaster");
			CreditMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadCreditMaster");
			
			Profiler.StartProfile("App_LoadBonusItemMaster");
			BonusItemMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadBonusItemMaster");
			
			Profiler.StartProfile("App_LoadBonusDungeonMaster");
			BonusDungeonMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadBonusDungeonMaster");
			
			Profiler.StartProfile("App_LoadStampSheetMaster");
			StampSheetMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadStampSheetMaster");
			
			Profiler.StartProfile("App_LoadCollectionRewardMasterManager");
			CollectionRewardMasterManager.GetInstance().LoadMasterData ();
			Profiler.EndProfile("App_LoadCollectionRewardMasterManager");

			Profiler.StartProfile("App_LoadJalnotorMusicMasterManager");
			JalnotorMusicMasterManager.GetInstance ().LoadMasterData ();
			Profiler.EndProfile("App_LoadJalnotorMusicMasterManager");

			Profiler.StartProfile("App_LoadExchangeItemMasterManager");
			ExchangeItemMasterManager.I.LoadMasterData ();
			Profiler.EndProfile("App_LoadExchangeItemMasterManager");
		}

		DebugUtility.startTime = DateTime.Now;

		instance = this;
		_currentRequest = eRequest.UpdateMaster;
		_currentTapCountWhenIncompleteDungeon = 0;
        _currentTapCountWhenDungeonSaveDataError = 0;
		_isSkipLoadAssetBundleFile = false;
		ClearLastRealTime();
		
		ShopItemMasterManager.GetInstance().SetProductDomain();
        Profiler.StartProfile("App_EvStateEnter InAppPurchasePlugin.Initialize");
        InAppPurchasePlugin.Initialize(() => {
			PlayerParamsManager.GetInstance().SetSaveDataErrorCode("000");
		});
		Profiler.EndProfile("App_EvStateEnter InAppPurchasePlugin.Initialize");

		Profiler.StartProfile("App_EvStateEnter SaveUtility.LoadSaveData");
		SaveUtility.LoadSaveData((string error) => {
			PlayerParamsManager.GetInstance().SetSaveDataErrorCode(error);
		});
		if(!string.IsNullOrEmpty(this.BootRegion))
		{
			SaveDataManager.GetInstance().REGION = this.BootRegion;
		}
		if(!string.IsNullOrEmpty(this.BootLanguage))
		{
			SaveDataManager.GetInstance().LANG = this.BootLanguage;
		}
		UpdateRegionThenLang();

		SetUserIDForSmartBeat();
		SetUserIdForMetaps();
		Profiler.EndProfile("App_EvStateEnter SaveUtility.LoadSaveData");
		
		GameCenterPlugin.Initialize();
		UpdateJailbrokenFlag();

		if (!string.IsNullOrEmpty(PlayerParamsManager.GetInstance().GetUpdateAssetBundleFileListDate()) && !SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle)
		{
			SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = true;
		}
		
		if (!SaveDataManager.GetInstance().PersistentData.isFirstBootEnabledSSAssetBundleVersion)
		{
			PlayerParamsManager.GetInstance().SetUpdateAssetBundleFileListDate(string.Empty);
			SaveDataManager.GetInstance().PersistentData.isFirstBootEnabledSSAssetBundleVersion = true;
		}

		string cachesPath = FileUtility.contentsFolder + "AssetBundle/";
		if (!Directory.Exists(cachesPath)) 
		{
			Directory.CreateDirectory(cachesPath);
		}

		Profiler.StartProfile("App_EvStateEnter Play");
		QUABERENActionDelay.Action(0.2f).Play(() => {
			if (PlayerParamsManager.GetInstance().purchaseState == ePurchaseState.BAD_ACCESS_ERROR)
			{
				return;
			}
			if (!PlayerParamsManager.GetInstance().IsSaveDataBroken())
			{
				DetectLockDungeonSpellRequest();
			}
			
			CountryCodeInfo.CheckThenGetCounrtryCode(() => {
				this.ChangeSubState("TitleState");
			});
		});
		Profiler.EndProfile("App_EvStateEnter Play");
		Profiler.PrintResults();
	}

    public void UpdateJailbrokenFlag()
    {
        Debug.Log("App UpdateJailbrokenFlag");
        SaveDataManager.GetInstance().IS_JAIL_BREAK = InAppPurchasePlugin.IsJailbroken();
        if (!SaveDataManager.GetInstance().IS_JAIL_BREAK)
        {
            Debug.Log("App UpdateJailbrokenFlag IS_JAIL_BREAK: FALSE");
        }
        else
        {
            Debug.LogError("App UpdateJailbrokenFlag IS_JAIL_BREAK: TRUE");
            SaveDataManager.GetInstance().IS_JAIL_BREAK_LOG = true;
        }
    }

	public void UpdateItemShopContentsIDsForCurrentUser()
	{
		Debug.Log("App UpdateItemShopContentsIDsForCurrentUser");
		
		//魔法書セットがあったら5品目を追加.
		if (SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions.Contains("AlrelinFunction_002"))
		{
			string[] spells = {
				"PotionP",	//スロウンの書
				"PotionD",	//こかすの書
				"ScrollS",	//へとへとの書
				"ScrollM",	//キャストオフの書
				"ScrollT"	//とてとての書
			};
			foreach (string spell in spells)
			{
				if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Contains(spell))
				{
					SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Add(spell);
				}
			}
			Debug.Log("App UpdateItemShopContentsIDsForCurrentUser AlrelinFunction_002 count:"+SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Count);
		}

		if (SaveDataManager.GetInstance().Flag.checkValAsBool("dungeon_203_clear"))
		{
			string[] spells = {
				"ScrollP",	//サンレーの書
				"ItemR",	//レミラーマ
				"ScrollH",	//ミナデインの書
				"RingF",	//頭上安全グール
				"ItemB",	//魔導師のローブ
				"ItemD",	//吸血刀シベルスラッシャー
			};
			foreach (string spell in spells)
			{
				if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Contains(spell))
				{
					SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Add(spell);
				}
			}
			Debug.Log("App UpdateItemShopContentsIDsForCurrentUser dungeon_203_clear count:"+SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Count);
		}

		if (SaveDataManager.GetInstance().Flag.checkValAsBool("dungeon_303_clear"))
		{
			string[] spells = {
				"RingH",	//おおきづち
				"ScrollK",	//バギクロスの書
				"ScrollG",	//燃えるひのきのぼうの書
				"RingI",	//フリクティのゆびわ
				"ItemI",	//戦士の胸当て
				"ScrollW",	//吹き飛ばしの杖・改
				"ItemM",	//ゾーマの兜
			};
			foreach (string spell in spells)
			{
				if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Contains(spell))
				{
					SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Add(spell);
				}
			}
			Debug.Log("App UpdateItemShopContentsIDsForCurrentUser dungeon_303_clear count:"+SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Count);
		}

		if (SaveDataManager.GetInstance().Flag.checkValAsBool("dungeon_403_clear"))
		{
			string[] spells = {
				"ScrollF",	//スカラの書
				"ItemC",	//ロトの鎧
				"ScrollD",	//メラゾーマの書
				"ScrollI",	//メラガイアーの書
				"RingT",	//ヒミズのゆびわ
				"ScrollB",	//斬撃の書
				"ScrollZ",	//ドレットノートの書
				"ScrollR",	//刃風の書
			};
			foreach (string spell in spells)
			{
				if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Contains(spell))
				{
					SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Add(spell);
				}
			}
			Debug.Log("App UpdateItemShopContentsIDsForCurrentUser dungeon_403_clear count:"+SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Count);
		}

		{
			List<string> inventoryKeys = new List<string>();
			foreach (string key in ItemMasterManager.GetInstance().GetMasterDataKey())
			{
				ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(key);
				if (itemMaster.category == ItemMasterData.eCategory.Inventory
					&& !string.IsNullOrEmpty(itemMaster.sort)
					&& ItemSortMasterManager.GetInstance().itemSortMaster.ContainsKey(itemMaster.sort)
				){
					inventoryKeys.Add(key);
				}
			}

			List<SaveData.ItemLogCell> itemLogCells = SaveDataManager.GetInstance().ItemLog.listCell;
			List<SaveData.UserItem> userItems = SaveDataManager.GetInstance().PlayerParams.userItems.Item;

			foreach (string itemID in inventoryKeys)
			{
				if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Contains(itemID))
				{
					bool isUpdate = false;
					if (userItems != null && userItems.Count > 0)
					{
						SaveData.UserItem item = userItems.Find(delegate(SaveData.UserItem i) {
							return (i.id == itemID);
						});
						isUpdate = (item != null);
					}
					if (!isUpdate && itemLogCells != null && itemLogCells.Count > 0)
					{
						SaveData.ItemLogCell item = itemLogCells.Find( delegate(SaveData.ItemLogCell i) {
							return (i.m_strKey.Split('|')[0] == itemID);
						});
						isUpdate = (item != null);
					}
					if (isUpdate)
					{
						SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Add(itemID);
						Debug.Log("App UpdateItemShopContentsIDsForCurrentUser isUpdate:true count:"+SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Count);
					}
				}
			}
		}
	}

	public void AddSaveDataErrorWindow(string errorCode)
	{
    	SystemUIController.GetInstance().ShowSaveDataErrorWindow(() => {
    		/* スタブを読んでいるだけなので、繋ぎ変える */
    		SystemUIController.GetInstance().HideWarningWindow();
    		RoomViewController.GetInstance().AddCsMenuView(()=>{
    			ReloadSaveDataErrorWindow(errorCode);
    		});
    	}, errorCode);
	}
	
	private void ReloadSaveDataErrorWindow(string errorCode)
	{
		// 自分自身を呼ぶ.
		this.AddSaveDataErrorWindow(errorCode);
	}
	
	public void UpdateGameStartFlg()
	{
		_isGameStart = true;
	}
	
	public void ResetGameStartFlg()
	{
		_isGameStart = false;
	}
	
	public bool GetGameStartFlg()
	{
		return _isGameStart;
	}
	
	public void ClearLastRealTime()
	{
		_realDeltaTime = 0.0f;
		_lastRealTime = 0.0f;
	}
	
	private void Update()
	{
		if (_lastRealTime == 0.0f)
		{
			_lastRealTime = Time.realtimeSinceStartup;
		}
		_realDeltaTime = Time.realtimeSinceStartup - _lastRealTime;
		if (_realDeltaTime < 0.0f)
		{
			_realDeltaTime = 0.0f;
		}
		_lastRealTime = Time.realtimeSinceStartup;
		
		if (TimeApiManager.GetInstance() != null && TimeApiManager.GetInstance().isSeverAccessSuccess)
		{
			PlayerParamsManager.GetInstance().UpdateSeverTime(_realDeltaTime);
			PlayerParamsManager.GetInstance().recoverApByTime(_realDeltaTime);
		}
		
		// Androidの「[戻る]ボタン」を消したら、xcodeから落とせなくなるので、注意。

		// [戻る]ボタンを強制的に、[EscapeKey]ボタンにしておく.
		if (Input.GetKeyDown(KeyCode.Escape) && !DialogController.GetInstance().IsCommonWindowOpen() && !RoomViewController.GetInstance().IsShowPostToTwitterView())
		{
			// Call時に、カレントのステートに投げる.
			this.CallEvent(this.gameObject, "EvPressEscapeKey");
		}

		// ドラクエ古王国のアップデート処理（ロード画面）中にタップ数が一定数に達した場合はタイトルへ戻す.
		if (_currentRequest == eRequest.IncompleteDungeonCheck &&
			this.GetCurrentSubState().name == "TitleState")
		{
			// 再開/新規選択ダイアログの場合
			if (DialogController.GetInstance () != null
				&& DialogController.GetInstance ().IsCommonWindowOpen ()
				&& RoomViewController.GetInstance () != null
				&& !RoomViewController.GetInstance().IsShowWebView())
			{
				// ドラクエ古王国のアップデート処理（ロード画面）中にタップ数を取る.
				if (Input.touchCount > 0)
				{
					Touch t1 = Input.GetTouch(0);
					if (t1.phase == TouchPhase.Began)
					{
						_currentTapCountWhenIncompleteDungeon += 1;
					}
				}
				
				// ドラクエ古王国のアップデート処理（ロード画面）中にタップ数が一定数に達した場合はダイアログを表示.
				if (_currentTapCountWhenIncompleteDungeon >= 30)
				{
					_currentTapCountWhenIncompleteDungeon = 0;
					RoomViewController.GetInstance().AddCsMenuView(null);
				}
			}
            else if (_removeDungeonSaveDataCallbackWhenDataError != null && SystemUIController.GetInstance().IsShowWarningWindow())
            {
                // ドラクエ古王国のアップデート処理（ロード画面）中にタップ数を取る.
                if (Input.touchCount > 0)
                {
                    Touch t1 = Input.GetTouch(0);
                    if (t1.phase == TouchPhase.Began)
                    {
                        _currentTapCountWhenDungeonSaveDataError += 1;
                    }
                }

                // ドラクエ古王国のアップデート処理（ロード画面）中にタップ数が一定数に達した場合はダイアログを表示.
                if (_currentTapCountWhenDungeonSaveDataError >= 30)
                {
                    SystemUIController.GetInstance().HideWarningWindow();
                    _currentTapCountWhenDungeonSaveDataError = 0;
                    RemoveIncompleteDungeonSaveDataRequest(_removeDungeonSaveDataCallbackWhenDataError);
                    _removeDungeonSaveDataCallbackWhenDataError = null;
                }
            }
		}
		
		// 特定のバージョン意外で動かさない仕様ができた場合に、タイトルへ戻る前にタップ数が一定数に達した場合はタイトルへ戻す.
		else if (_currentRequest == eRequest.DeviceCheck &&
				SystemUIController.GetInstance().IsShowDisplayNotSupported())
		{
			// 特定のデバイス以外では動作させない仕様ができた時に、タイトルへ戻る前にタップ数を取る.
			if (Input.touchCount > 0)
			{
				Touch t1 = Input.GetTouch(0);
				if (t1.phase == TouchPhase.Began)
				{
					_currentTapCountWhenDisplayNotSupported += 1;
				}
			}
			
			// 特定のデバイス以外では動作させない仕様ができた時に、一定数に達した場合はダイアログを表示.
			if (_currentTapCountWhenDisplayNotSupported >= 30)
			{
				SystemUIController.GetInstance ().SetActiveDisplayNotSupported (false);
				
				_currentTapCountWhenDisplayNotSupported = 0;
				RoomViewController.GetInstance().AddCsMenuView(() => {
					SystemUIController.GetInstance().SetActiveDisplayNotSupported(true);
				});
			}
		}
	}
	
	public void RemoveDungeonSaveData(bool isWrite = true)
	{
		SaveDataManager.GetInstance().Dungeon = new Dictionary<string, string>();
		if (isWrite)
		{
			SaveUtility.Write("serializeSaveData");
		}
	}
	
	private void OnApplicationPause(bool pauseStatus)
	{
		instance = this;
		Debug.Log("App OnApplicationPause pauseStatus:"+pauseStatus);
		ClearLastRealTime();
		if (PlayerParamsManager.GetInstance().IsSaveDataBroken())
		{
			Debug.LogError("App OnApplicationPause PlayerParamsManager.GetInstance ().IsSaveDataBroken():true");
			return;
		}
		if (pauseStatus)
		{
    		Debug.Log("applicationWillResignActive or onPause _isGameStart:"+_isGameStart);
    		if (gameApplicationPauseCallback != null)
    		{
    			gameApplicationPauseCallback(pauseStatus);
    		}
			if (_isGameStart)
			{
				this.Save();
			}
    	}
    	else
    	{
    		if (_isGameStart)
    		{
	    		if (RoomViewController.GetInstance() != null)
	    		{
	    			RoomViewController.GetInstance().uiCamera[0].enabled = true;
	    		}

	    		DetectLockDungeonSpellRequest();
				
    			PlayerParamsManager.GetInstance().SetCheckCleanupEnableOnLocal();
				PlayerParamsManager.GetInstance().UpdateLocalUnixTimeByResume();
	    		this.CallEvent(this.gameObject, "EvOnApplicationResume");
    		}
    	}
    	if (EventSequenceFunctions.GetInstance() != null && _isGameStart)
		{
			EventSequenceFunctions.GetInstance().UpdateApplicationPause(pauseStatus);
		}
		if (_isGameStart)
		{
			LocalNotificationManager.GetInstance().UpdateApplicationPause(pauseStatus);
		}
    }

    private void Save()
    {
		PlayerParamsManager.GetInstance().Save();
		Resources.UnloadUnusedAssets();
        GC.Collect();
    }
	
	private void DetectLockDungeonSpellRequest()
	{
		if (SaveDataManager.GetInstance().IS_JAIL_BREAK
			&& DRMasterManager.GetInstance().IsPlayBlockForJB())
		{
			return;
		}
		
		string url = EventSequenceFunctions.GetInstance().GetLockDungeonShareURL();
		URLSchemePlugin.DeleteURLParams();
		if (CheckSpellFormat(url))
		{
			_parsedLockDungeonSpellFrom = url;
			string message = LocalizedStringManager.GetInstance().getLocalizedString("UI_Detect_Lock_Dungeon_Spell_000");
			string sfx = "event_alrelin_yorokobi_04";
			float showTime = 1.5f;
			SystemUIController.GetInstance().ShowBannerRequest(message, sfx, showTime);
		}
		else
		{
			_parsedLockDungeonSpellFrom = null;
		}
	}
	
	public bool CheckSpellFormat(string spell)
	{
		// ロックダンジョンが有効かチェック
		if (SaveDataManager.GetInstance().Flag.IsLockDungeonEnabled())
		{
			// 預かり品と同名の呪文かチェック(共通処理)
			spell = Utility.AdjustLockDungeonSpellString(spell);
			
			// 指定の文字のみで構成された呪文であるかチェック
			if(!Utility.IsSpellCodeValid(spell))
			{ 
				return false;
			}

			// プレゼントスペルかどうかチェック
			if (CheckPresentSpell(spell))
			{
				return true;
			}
			
			// 指定の文字長より短い場合はスペルとみなさない
			return Utility.IsLockDungeonSpellLengthValid(spell);
		}
		// ロックダンジョンが無効の場合
		else
		{
			return false;
		}
	}

	bool CheckPresentSpell(string spell)
	{
		// プレゼントアイテムスペルかどうかチェック.
		string presentItemSpellID = PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellId(spell);
		if (!string.IsNullOrEmpty(presentItemSpellID))
		{
			return true;
		}
		// プレゼントダンジョンスペルかどうかチェック.
		presentItemSpellID = PresentDungeonSpellMasterManager.GetInstance().GetPresentDungeonSpellId(spell);
		if (!string.IsNullOrEmpty(presentItemSpellID))
		{
			return true;
		}

		return false;
	}

	public void ReDownloadAssetBundleRequest(Action callback)
	{
		StartCoroutine(DelayReDownloadAssetBundleRequest(callback, 0.1f));
	}

	private IEnumerator DelayReDownloadAssetBundleRequest(Action callback, float delay)
	{
		yield return new WaitForSeconds(delay);
		bool request = false;
		if (SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle)
		{
			// ダウンロード可能.
			
			// 2本指を検出した場合.
			Debug.Log("App ReDownloadAssetBundleRequest Input.touchCount:"+Input.touchCount);
			if (Input.touchCount >= 2)
			{
				Debug.Log("TitleState ReDownloadAssetBundleRequest touch position 1:"+Input.GetTouch(0).position+" 2:"+Input.GetTouch(1).position);
				// ダウンロード遷移可能.
				Touch t1 = Input.GetTouch(0);
				
				// 分岐1.「1本指が画面上（=下）部1/4領域内にあるか？」

				Vector2 t1Position = t1.position;
				// ワールド座標でいう、UV座標（=下）部1/4領域かどうか
				if (t1Position.y >= ((float)Screen.height * 0.75f))
				{
					// 分岐2.「もう1本の指も上記条件を満たすか？」
					// Touchインスタンスを使って、ダウンロード遷移条件を満たすかチェックする
					Touch t2 = Input.GetTouch(1);
					Vector2 t2Position = t2.position;
					// ワールド座標でいう、UV座標（=下）部1/4領域かどうか
					if (t2Position.y >= ((float)Screen.height * 0.75f))
					{
						request = true;
					}
				}
			}
		}

		if (request)
		{
			GameObject layer = RoomViewController.GetInstance().roomMessagePannelPref;
			string text = LocalizedStringManager.GetInstance().getLocalizedString("Title_ReDownloadAssetBundleRequest");
			DialogController.GetInstance().ShowCommonSelectWindow(layer, text, "center", 0, true, () => {
				DRAudioManager.GetInstance().PlaySE("system_button_possitive");
				_isSkipLoadAssetBundleFile = true;
				DialogController.GetInstance().HideCommonWindow ();
				SaveDataManager.GetInstance().PersistentData.ResetForAssetBundleNotFound();
				if (callback != null)
				{
					callback();
				}
			}, () => {
				// キャンセル.
				DRAudioManager.GetInstance().PlaySE("system_button_negative");
				DialogController.GetInstance().HideCommonWindow();
				
				if (callback != null)
				{
					callback();
				}
			}, false, true, true);
		}
		else
		{
			if (callback != null)
			{
				callback();
			}
		}
	}

	public void LoadNecessaryLuaFileRequest(Action callback, Action errorCallback)
	{
		if (_isCompleteLoadNecessaryLuaFile)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		Profiler.Reset();
		UnpackScriptableObjectBundles(delegate(bool isUnpack)
  		{
			bool isSkipLoadLuaCode = !isUnpack;
			this.LoadNecessaryLuaFile(callback, 0, errorCallback, isSkipLoadLuaCode);
		});
	}
	
	private void UnpackScriptableObjectBundles(Action<bool> callback)
	{
		if (isLuaLoadDirect)
		{
			if (callback != null)
			{
				callback(false);
			}
			return;
		}
		
		if (SaveDataManager.GetInstance().PersistentData.isCompleteUnpackScriptableObject && DRAssetBundleManager.GetInstance().IsScriptableObjectExist())
		{
			if (callback != null)
			{
				callback(true);
			}
			return;
		}
		
		// ScriptableObject の Bundle が存在しない場合.
		string path = "ScriptableObjectBundlesForAndroid.zip";
		string cachesPath = FileUtility.cachesFolder + path;
		
		// cachesフォルダにダウンロード済みの場合.
		if (System.IO.File.Exists(cachesPath))
		{
			StreamAssetDownloader.GetInstance().UnpackResources ("ScriptableObjectBundlesForAndroid.zip", "AssetBundle/", AppInfo.zipPass, true, () => {
					SaveDataManager.GetInstance().PersistentData.isCompleteUnpackScriptableObject = true;
					
					if (callback != null)
					{
						callback(true);
					}
				}
			);
		}
		// cachesフォルダにダウンロードされていない場合.
		// （セーブデータロールバック）.
		else
		{
			SaveDataManager.GetInstance().PersistentData.ResetForAssetBundleNotFound();
			
			if (callback != null)
			{
				callback(false);
			}
		}

	}
	
	/// <summary>
	/// 追加ダウンロードLuaファイルを確認して、リクエストする.
	/// </summary>
	private void LoadNecessaryLuaFile(Action callback, int index, Action errorCallback = null, bool isSkipLoadLuaCode = false)
	{
		if (index == 0 && !isLuaLoadDirect)
		{
			LuaCodeMasterDataObject luaCodeMasterDataObject = null;
			if (!isSkipLoadLuaCode)
			{
				bool isErrorOccurred = false;
				DRAssetBundleManager.GetInstance().onLoadErrorAssetBundleFile = () => {
					isErrorOccurred = true;
				};
				luaCodeMasterDataObject = this.GetLuaCodeMasterDataFromAssetBundle();
				DRAssetBundleManager.GetInstance().onLoadErrorAssetBundleFile = null;
				if (isErrorOccurred)
				{
					s_bIsSkipLoadAssetBundleFile = true;
					if (errorCallback != null)
					{
						errorCallback();
					}
					return;
				}
			}
			if (luaCodeMasterDataObject != null && luaCodeMasterDataObject.IsValid())
			{
				Profiler.StartProfile("App_LoadNecessaryLuaFile_LuaCodeMasterManager.UpdateMasterData()");
				LuaCodeMasterManager.GetInstance().UpdateMasterData(luaCodeMasterDataObject);
				Profiler.EndProfile("App_LoadNecessaryLuaFile_LuaCodeMasterManager.UpdateMasterData()");
			}
			else
			{
				Profiler.StartProfile("App_LoadNecessaryLuaFile_LuaCodeMasterManager.LoadMasterData()");
				LuaCodeMasterManager.GetInstance().LoadMasterData();
				Profiler.EndProfile("App_LoadNecessaryLuaFile_LuaCodeMasterManager.LoadMasterData()");
			}
		}

		
		float per = (float)index / (float)this.GetNecessaryLuaFilesLength();
		SystemUIController.GetInstance().ShowLoadingIndicator(per, null, ((int)(per * 100)).ToString() + "% 1/2");

		// 必須項目全てが終わった場合は 再帰処理を終える.
		if (index >= GetNecessaryLuaFilesLength())
		{
			Profiler.PrintResults();
			_isCompleteLoadNecessaryLuaFile = true;
			StartCoroutine(DelayOnCompleteLoadNecessaryLuaFile(callback));
		}
		else
		{
			StartCoroutine(DelayLoadNecessaryLuaFile(() => { LoadNextNecessaryLuaFile (callback, index); }, index));
		}
	}
	
	private void LoadNextNecessaryLuaFile(Action callback, int index)
	{
		this.LoadNecessaryLuaFile(callback,index+1, null, false);
	}

	private IEnumerator DelayLoadNecessaryLuaFile(Action callback, int index)
	{
		// .lua の前半部分
		string path = Path.Combine(FileUtility.GetContentsPath(), "LuaScripts/");
		string file = null;
		if (index < necessaryBootLuaFiles.Length)
		{
			file = necessaryBootLuaFiles[index];
		}
		else if (index >= necessaryBootLuaFiles.Length && index < necessaryBootLuaFiles.Length + this.GetLuaCodeMasterLength())
		{
			// 次のIF文内に統合
			file = "Event/EventSequences";
		}
		else
		{
			int bootAfterIndex = index - (necessaryBootLuaFiles.Length + this.GetLuaCodeMasterLength());
			file = necessaryBootAfterLuaFiles[bootAfterIndex];
		}
		
		if (file == "Event/EventSequences" && !isLuaLoadDirect)
		{
			int masterIndex = index - (necessaryBootLuaFiles.Length);
			Profiler.StartProfile("App_DelayLoadNecessaryLuaFile_LuaCodeMasterManager.LoadForBootAtIndex() index:"+masterIndex);
			LuaCodeMasterManager.GetInstance().LoadForBootAtIndex(masterIndex, false);
			Profiler.EndProfile("App_DelayLoadNecessaryLuaFile_LuaCodeMasterManager.LoadForBootAtIndex() index:"+masterIndex);
		}
		else
		{
			Profiler.StartProfile("App_DelayLoadNecessaryLuaFile_"+file);
			MelteRen.GetInstance().LoadLuaScript(path, file);
			Profiler.EndProfile("App_DelayLoadNecessaryLuaFile_"+file);
		}
		
		yield return new WaitForSeconds(Time.deltaTime);
		if (callback != null)
		{
			callback();
		}
	}

	private IEnumerator DelayOnCompleteLoadNecessaryLuaFile(Action callback)
	{
		float delay = 0.5f;
		yield return new WaitForSeconds(delay);
		
		string path = Path.Combine(FileUtility.GetContentsPath(), "LuaScripts");
		if(Directory.Exists(path))
		{
			DeleteDirectory(new DirectoryInfo(path));
		}

		SystemUIController.GetInstance().HideLoadingIndicator();
		if (callback != null)
		{
			callback();
		}
	}

	private int GetNecessaryLuaFilesLength()
	{
		int nece = App.necessaryBootLuaFiles.Length;
		int luaCode = this.GetLuaCodeMasterLength();
		int afterLuaCode = App.necessaryBootAfterLuaFiles.Length;
		return nece + luaCode + afterLuaCode;
	}
	
	private int GetLuaCodeMasterLength()
	{
		if (!isLuaLoadDirect)
		{
			int ret = LuaCodeMasterManager.GetInstance().GetMasterDataLength();
			return ret;
		}
		else
		{
			return 1;
		}
	}

    public void DeleteDirectory(System.IO.DirectoryInfo hDirectoryInfo)
    {
        foreach (FileInfo hFileInfo in hDirectoryInfo.GetFiles())
        {
            // 読み取り専用属性を解除.
            if ((hFileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                hFileInfo.Attributes = FileAttributes.Normal;
            }
        }

        foreach (DirectoryInfo hChildDirectory in hDirectoryInfo.GetDirectories())
        {
            this.DeleteDirectory(hChildDirectory);
        }

        // 読み取り専用属性を解除.
        if ((hDirectoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
            hDirectoryInfo.Attributes = FileAttributes.Directory;
        }

        hDirectoryInfo.Delete(true);
    }

	public static string[] GetNecessaryLuaFiles()
	{
		List<string> resultFiles = new List<string>();
		resultFiles.AddRange(necessaryBootLuaFiles);
		resultFiles.Add("Event/EventSequences");
		resultFiles.AddRange(necessaryBootAfterLuaFiles);
        return resultFiles.ToArray();
	}
	
	public static string[] GetNecessaryLuaDirs()
	{
		return necessaryLuaDirs;
	}
	
	public void UpdateAppContentsRequest(Action<eResult> callback, bool isTitle, params eRequest[] requests)
	{
		EventSequenceFunctions.GetInstance().pushIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;
		
		_isReboot = false;
		_isLuaCheckDone = false;
		_isAssetBundleCheckDone = false;
		
		this.httpRequestState = eHttpRequestState.Requesting;
		UpdateAppContents(callback, isTitle, 0, requests);
	}

	private void UpdateAppContents(Action<eResult> callback, bool isTitle, int index, eRequest[] requests, string subRequestKey = null)
	{
		if (_isReboot && _isLuaCheckDone && _isAssetBundleCheckDone)
		{
			// Luaファイルダウンロードが終了しているということは、セーブデータにフラグを書き込む必要がないため、PlayerParamsManager.Save() を使用する.
			DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
			
			string binaryVersion = "2.9.3";
			string appVersion = AppInfo.buildVersion;
			string assetBundlesDate = (masterData.updateAssetBundleFileListDate == null) ? string.Empty : masterData.updateAssetBundleFileListDate;
			PlayerParamsManager.GetInstance().AddItemLog("FreeStrg: "+InAppPurchasePlugin.GetStorageSizeMB()+"MB", SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("OldAstVer: "+DRAssetBundleManager.GetInstance().GetScriptableObjectVersion(), SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("AstBndl: "+assetBundlesDate, SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("BldVer: "+appVersion, SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("BinVer: "+binaryVersion, SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("** DATA UPDATE **", SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
			
			PlayerParamsManager.GetInstance().Save();
			this.httpRequestState = eHttpRequestState.Done;
			
			DialogController.GetInstance ().dialogUI.AddModal(false, false, false);
			RoomViewController.GetInstance ().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0.0f, RoomViewController.GetInstance ().roomAlertPannelPref.transform.localPosition.z);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;

            string[] message = new string[1];
            message[0] = LocalizedStringManager.GetInstance().getLocalizedString("AppAlert_DownloadFinish");
			GameObject layer = RoomViewController.GetInstance ().roomAlertPannelPref;
			DialogController.GetInstance().ShowCommonWindow(	layer, 
																message, 
																"center", 
																0, 
																false, 
																0f, () => {
																	// Luaファイルダウンロードが終了しているということは、セーブデータにフラグを書き込む必要がないため、PlayerParamsManager.Save() を使用する.
																	DialogController.GetInstance().dialogUI.RemoveModal();
																	EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
																	if (callback != null)
																	{
																		callback(eResult.ReturnToTitle);
																	}
																}, 
																false, false, true, true);
            DialogController.GetInstance().dialogUI.SetPivotCenter();
        }
		else if (requests == null || index >= requests.Length)
		{
			Debug.Log("App UpdateAppContents (callback != null):"+(callback != null));
			_currentRequest = eRequest.Complete;
			this.httpRequestState = eHttpRequestState.Done;
			EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
			if (callback != null)
			{
				callback(eResult.Complete);
			}
		}
		else
		{
			Debug.Log(string.Format("App UpdateAppContents requests[{0}]:{1} max:{2}", index, requests[index], requests.Length));
			_currentRequest = requests[index];
			if (requests[index] == eRequest.UpdateMaster)
			{
                Debug.Log("@@@ App [UpdateMaster] START...");
				this.UpdateMasterDataRequest((DRMasterData master) => {
                    Debug.Log("@@@ App [UpdateMaster] DONE!");

                    SystemUIController.GetInstance().StopLoopCheckingText();
                    SystemUIController.GetInstance().HideWarningWindow();
					
					// ゲーム中でない場合は、商品登録結果をサーバへ送って検査する.
					if (!this.GetGameStartFlg()) {
						Dictionary<string, ShopItemData> shopItems = ShopItemManager.GetInstance().GetShopItemDictionary();
						String body = "{\"inventoryMaster\":[";
						if (shopItems != null)
						{
							// KeyList作成.
							foreach (string key in shopItems.Keys) {
								string prodID = shopItems[key].productID;
								string newProdID = ShopItemMasterManager.GetInstance().productDomain+prodID;
								string recordID = shopItems[key].SQLRecordID;
								string val = shopItems[key].val.ToString();
								string consume = shopItems[key].consume ? "true" : "false";
								consume = "true";

								body += "{";
								body += "\"productId\": \"" + newProdID + "\",";
								if (recordID != String.Empty) {
									body += "\"inventoryId\": \"" + ShopItemMasterManager.GetInstance().productDomain + recordID + "\",";
								}
								body += "\"amount\": \"" + val + "\",";
								body += "\"consume\": \"" + consume + "\"";
								body += "},";
							}
						}
						body += "]}";
						body = body.Replace("},]}","}]}");
						InAppPurchasePlugin.setupInventoryMaster(body);
						
						QUABERENActionDelay.Action(0.2f).Play(()=>{
							PlayerParamsManager.GetInstance().Load();
							PlayerParamsManager.GetInstance().CreateUserID();
							SetUserIDForSmartBeat();
							SetUserIdForMetaps();
							this.UpdateNextAppContents(callback, isTitle, index, requests);
						});
					}else{
						this.UpdateNextAppContents(callback, isTitle, index, requests);
					}
				});
				
			}
			else if (requests[index] == eRequest.IncompleteDungeonCheck)
			{
				if (isTitle)
				{
					this.IncompleteDungeonCheckRequest((bool isChangeGameState) => {
						if (isChangeGameState)
						{
							StartCoroutine(LoadDownloadLuaFiles(() => {
								StartCoroutine(LoadDownloadAssetBundleFiles((bool success) => {
									SystemUIController.GetInstance().HideLoadingIndicator();
									this.httpRequestState = eHttpRequestState.Done;
									if (success)
									{
										EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
										if (callback != null)
										{
											callback(eResult.ReturnToDungeon);
										}
									}
									else
									{
										this.AddLoadAssetBundleErrorDialog();
									}
								}, 0.5f));
							}));
						}
						else
						{
							this.UpdateNextAppContents(callback, isTitle, index, requests);
						}
					});
				}
				else
				{
					// スキップ.
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				}	
			}
			else if (requests[index] == eRequest.VersionCheck)
			{
				DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
				string binaryVersion = "2.9.3";
				bool isVersionUp = false;
				if (masterData.latestAppVersion != binaryVersion && !masterData.isAppVersionIgnore)
				{
					isVersionUp = true;
				}
				
				// バイナリとAssetBundleのbuildVersionが一致しなかったら、強制アップデートにする
				if (isVersionUp && masterData.buildCheckVersion == binaryVersion)
				{
					isVersionUp = false;
				}
				
				if (isVersionUp || isTestVersionUp)
				{
					SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(false);
					SystemUIController.GetInstance().HideWarningWindow();
					
					if (_isGameStart)
					{
						PlayerParamsManager.GetInstance().Save();
					}

					_isBinaryVersionUpRequired = true;

					SystemUIController.GetInstance().ShowUpdateRequestWindow(masterData.latestAppVersion);
					SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(true);
				}
				else
				{
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				}
			}
			else if (requests[index] == eRequest.MaintenanceCheck)
			{
				DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
				bool isMaintenance = masterData.isMaintenanceMode || isTestMaintenance;
				if (isMaintenance && s_bIsPrivilegedUser)
				{
					Debug.LogWarning("@@@ [PrivilegedUser] SKIP MAINTENANCE MODE!!");
					isMaintenance = false;
				}
				
				if (isMaintenance)
				{
					string finishDateString = masterData.finishMaintenanceDate;
					SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(false);
					SystemUIController.GetInstance().ShowMaintenanceModeWindow(finishDateString, isTitle, () => {
						DRAudioManager.GetInstance().PlaySE("system_button_possitive");

						if (isTitle)
						{
							SystemUIController.GetInstance().PlayLoopCheckingText();
							UpdateRetryAppContents(callback, isTitle, 0, requests, 0.0f, null);
						}
						else
						{
							// ゲーム開始後にメンテナンスモードへ移行したので、ジャバ死を防ぐ為にタイトルへ戻す.
							PlayerParamsManager.GetInstance().Save();
							this.httpRequestState = eHttpRequestState.Done;
							SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(false);
							SystemUIController.GetInstance().HideWarningWindow();
							EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
							if (callback != null)
							{
								callback(eResult.ReturnToTitle);
							}
						}
					});
					SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(true);
				}
				else
				{
					SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(false);
					SystemUIController.GetInstance().HideWarningWindow();
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				}
			}
			else if (requests [index] == eRequest.ShowAgreement)
			{
				bool isShowAgreement = PlayerParamsManager.GetInstance ().IsShowAgreement ();
				if (!isShowAgreement || isTestAgreement)
				{
					TrackEventUtility.TrackEventWithRegion ("investigation", "規約表示");
					SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(false);

					SystemUIController.GetInstance ().ShowAgreement((string key) =>{
						SystemUIController.GetInstance().HideWebView();
						if (key == "Left")
						{
							DRAudioManager.GetInstance().PlaySE("system_button_possitive");

							PlayerParamsManager.GetInstance().SetShowAgreement(true);
							SaveDataManager.GetInstance().EventControl.CheckForWelcomeCampaign();
							this.UpdateNextAppContents(callback, isTitle, index, requests);

							TrackEventUtility.TrackEventWithRegion ("investigation", "規約同意");
						}
						else
						{
							DRAudioManager.GetInstance().PlaySE("system_button_negative");
							UpdateRetryAppContents(callback, isTitle, index, requests, 0.5f, null);

							TrackEventUtility.TrackEventWithRegion ("investigation", "規約拒否");
						}
					},
					null, (WebViewEventContext failEvent) => {

						SystemUIController.GetInstance().HideWebView();
						
						if (failEvent != null)
						{
							Debug.Log("App ShowAgreementRequest failEvent errorCode:"+failEvent.errorCode+" errorDomain:"+failEvent.errorDomain+" errorMessage:"+failEvent.errorMessage);
						}
						else
						{
							Debug.Log("App ShowAgreementRequest failEvent = null" );
						}
						// バックボタンで画面遷移した場合に、errorCode: -999 になるので、その場合は、ネットワークのエラー表示を出さない
						if (failEvent != null && failEvent.errorCode != -999)
	                    {
							string errorCode = string.Format("code:{0}", failEvent.errorCode.ToString());
							SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
								SystemUIController.GetInstance().HideWarningWindow();
								UpdateRetryAppContents(callback, isTitle, index, requests, 0.5f, null);
							}, errorCode);
						}
						else
						{
							Debug.LogWarning("@@@ RETRY AGREEMENT...");
							// スプラッシュ画面選択時の処理
							UpdateRetryAppContents(callback, isTitle, index, requests, 0.5f, null);
						}
						
					});
				}
				else
				{
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				}
			}
			else if (requests[index] == eRequest.UpdateContentsCheck && string.IsNullOrEmpty(subRequestKey))
			{
				_isLuaCheckDone = true;
				
				DownloadLuaFileListManager.GetInstance().UpdateDownloadLuaFileList((DownloadLuaFileListInfo[] downloadLuaFileArray) => {
					
					if (downloadLuaFileArray != null && downloadLuaFileArray.Length > 0)
					{
						if (isTitle)
						{
							_isReboot = true;
							DownloadLuaFileRequest(() => {
								UpdateAppContentsWithSubRequestKey(callback, isTitle, index, requests, "AssetBundle");
							}, downloadLuaFileArray, 0);
						}
						else
						{
							PlayerParamsManager.GetInstance().Save();
							this.httpRequestState = eHttpRequestState.Done;
							DialogController.GetInstance().dialogUI.AddModal(false, false, false);
							RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0.0f, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
							
							string[] message = new string[1];
                            message[0] = LocalizedStringManager.GetInstance().getLocalizedString("AppAlert_DownloadStart");
							GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
							DialogController.GetInstance().ShowCommonWindow(	layer,
																				message, 
																				"center", 
																				0, 
																				false, 
																				0f, 
																				() => {
																					DialogController.GetInstance().dialogUI.RemoveModal();
																					EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
																					if (callback != null)
																					{
																						callback(eResult.ReturnToTitle);
																					}
																				}, 
																				false, 
																				false, 
																				true, 
																				true);
							DialogController.GetInstance().dialogUI.SetPivotCenter();
						}
					}
					else
					{
						if (isTitle)
						{
							StartCoroutine(LoadDownloadLuaFiles(() => {
									UpdateAppContentsWithSubRequestKey(callback, isTitle, index, requests, "AssetBundle");
							}));
						}
						else
						{
							UpdateAppContentsWithSubRequestKey(callback, isTitle, index, requests, "AssetBundle");
						}
					}
				}, (string error) => {
					SystemUIController.GetInstance().HideLoadingIndicator();
					Debug.Log("App UpdateContentsRequest error:"+error);
					string errorCode = error;
					
					SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
						SystemUIController.GetInstance().HideWarningWindow();
						UpdateRetryAppContents(callback, isTitle, index, requests);
					}, errorCode);
				});
			}
			else if (requests[index] == eRequest.UpdateContentsCheck && subRequestKey == "AssetBundle")
			{
				_isAssetBundleCheckDone = true;
				
				DownloadAssetBundleFileListManager.GetInstance().UpdateDownloadAssetBundleFileList((DownloadAssetBundleFileListInfo[] downloadAssetBundleFileArray) => {
					
					if (downloadAssetBundleFileArray != null)
					{
						string updateAssetBundleFileListDate = DRMasterManager.GetInstance().GetMasterData().updateAssetBundleFileListDate;
						PlayerParamsManager.GetInstance().UpdateCurrentAssetBundleFileListDate(updateAssetBundleFileListDate);
						
						if (isTitle)
						{
							_isReboot = true;
							DRAssetBundleManager.GetInstance().UnlaodScriptableObject(true);
							DownloadAssetBundleFileRequest(() => {
								SystemUIController.GetInstance().HideLoadingIndicator();
								this.UpdateNextAppContents(callback, isTitle, index, requests);
							}, downloadAssetBundleFileArray, 0);
						}
						else
						{
							PlayerParamsManager.GetInstance().Save();
							this.httpRequestState = eHttpRequestState.Done;
							DialogController.GetInstance().dialogUI.AddModal(false, false, false);
							RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0.0f, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
							
							string[] message = new string[1];
                            message[0] = LocalizedStringManager.GetInstance().getLocalizedString("AppAlert_DownloadStart");
							GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
							DialogController.GetInstance().ShowCommonWindow(	layer,
																				message, 
																				"center", 
																				0, 
																				false, 
																				0f, 
																				() => {
																					DialogController.GetInstance().dialogUI.RemoveModal();
																					EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
																					if (callback != null)
																					{
																						callback(eResult.ReturnToTitle);
																					}
																				},
																				false, 
																				false, 
																				true, 
																				true);
							DialogController.GetInstance().dialogUI.SetPivotCenter();
						}
					}
					else
					{
						if (isTitle)
						{
							StartCoroutine(LoadDownloadAssetBundleFiles((bool success) => {
								SystemUIController.GetInstance().HideLoadingIndicator();
								if (success)
								{
									this.UpdateNextAppContents(callback, isTitle, index, requests);
								}
								else
								{
									this.AddLoadAssetBundleErrorDialog();
								}
							}, 0.5f));
						}
						else
						{
							this.UpdateNextAppContents(callback, isTitle, index, requests);
						}
					}
				}, (string error) => {
					SystemUIController.GetInstance().HideLoadingIndicator();
					Debug.Log("App UpdateContentsRequest error:"+error);
					string errorCode = error;
					
					SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
						SystemUIController.GetInstance().HideWarningWindow();
						UpdateRetryAppContents(callback, isTitle, index, requests, 0.0f, "AssetBundle");
					}, errorCode);
				});
			}
			else if (requests [index] == eRequest.UdidResetCheck)
			{
				//--------------------
				// UUID再発行チェック.
				bool isUdidReset = false;
				string deviceUUID = InAppPurchasePlugin.GetUUId ();
				if (deviceUUID != SaveDataManager.GetInstance().UUID)
				{
					//UUIDが異なるのでgetListをたたいて確認する
					isUdidReset = true;
				}
				if (isUdidReset)
				{
					//--------------------
					// UDID再発行対象ユーザリスト取得リクエスト.
					Debug.LogWarning("@@@ NEED UDID RESET CHECK");
					CheckUdidResetRequest((bool isReset) => {
						if (isTestUdidResetUser) {
							isReset = true;
						}
						if (isReset)
						{
							string newUUID = InAppPurchasePlugin.GetUUId ();
							SaveDataManager.GetInstance().UUID = newUUID;
							Debug.LogWarning("@@@ UUID RESET: "+newUUID);
							
							DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
							PlayerParamsManager.GetInstance().SetDownloadUdidResetUserListDate(masterData.updateUdidResetUserListDate);
							
							PlayerParamsManager.GetInstance().AddItemLog("** UDID RESET **", SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
							
							SaveUtility.Write("serializeSaveData");
							
							string[] message = new string[1];
                            message[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_UdidResetAlert_000");
							GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
							DialogController.GetInstance().ShowCommonWindow(	layer,
																				message, 
																				"center", 
																				0, 
																				false, 
																				0f, () => {
																					this.UpdateNextAppContents(callback, isTitle, index, requests);
																				}, 
																				false, 
																				false, 
																				true, 
																				true);
							DialogController.GetInstance().dialogUI.SetPivotCenter();
						}
						else
						{
							this.UpdateNextAppContents(callback, isTitle, index, requests);
						}
					});
				}
				else
				{
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				}
			}
			else if (requests [index] == eRequest.FraudCheck)
			{
				bool isVerifyAppId = true;
				bool isFraud = false;
				string deviceUUID = InAppPurchasePlugin.GetUUId ();
				string saveDataUUID = SaveDataManager.GetInstance().UUID;
				if (deviceUUID != saveDataUUID)
				{
					isVerifyAppId = false;
					isFraud = true;
				}
				Debug.Log ("App UpdateAppContents eRequest.UpdateMaster deviceUUID:" + deviceUUID + " saveDataUUID:" + saveDataUUID);
				if (isFraud)
				{
					Debug.LogErrorForSmartBeat("@@@ Fraud Check Error : [FraudCheck] deviceUUID="+deviceUUID+", saveDataUUID="+saveDataUUID);
				}
				// JailBreak.
				if (SaveDataManager.GetInstance().IS_JAIL_BREAK
					&& DRMasterManager.GetInstance().IsPlayBlockForJB()
					)
				{
					Debug.Log("@@@ [METAPS]: TrackEvent( fraud_check, jail_break_error )");
					MetapsAnalyticsScript.TrackEvent("fraud_check", "jail_break_error", 1);
					this.ShowJailBreakWindowRequest();
				}
				else if (!isVerifyAppId && !s_bIsPrivilegedUser)
				{

					SystemUIController.GetInstance ().ShowFraudWindow (true, null);
				}
				else
				{
					DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
					Debug.Log("不正チェック開始:"+masterData.isEnabledFraudLock);
					if (masterData != null && masterData.isEnabledFraudLock || isTestFraudUser)
					{
						//-------------------
						// 不正チェック.
						this.CheckFraudRequest((bool isFraud1) => {
							if (isTestFraudUser) {
								isFraud1 = true;
							}
							if (isFraud1)
							{
								ShowFraudWindowRequest(isTitle, () => {
									SystemUIController.GetInstance().HideWarningWindow();
									if (isTitle)
									{
										UpdateRetryAppContents(callback, isTitle, index, requests);
									}
									else
									{
										PlayerParamsManager.GetInstance().Save();
										this.httpRequestState = eHttpRequestState.Done;
										EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
										if (callback != null)
										{
											callback(eResult.ReturnToTitle);
										}
									}
								});
							}
							else
							{
								AbstractVeryfication(callback, isTitle, index, requests);
							}
						});
					}
					else
					{
						AbstractVeryfication(callback, isTitle, index, requests);
					}
				}
			}
			else if (requests [index] == eRequest.ApologyCheck)
			{
				this.CheckApologyRequest(() => {
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				});
			}
			else if (requests [index] == eRequest.PresentCheck)
			{
				this.CheckPresentRequest(() => {
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				});
			}
			else if (requests [index] == eRequest.ShowAnnouncement)
			{
				this.CheckAnnouncementRequest(() => {
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				});
			}
			else if (requests [index] == eRequest.PrivilegedCheck)
			{
				this.CheckPrivilegedRequest((bool isPrivileged) => {
					s_bIsPrivilegedUser = isPrivileged || isTestPrivilegedUser;
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				});
			}
			else if (requests [index] == eRequest.DeviceCheck)
			{
				bool isBlockDevice = false;
				
				isBlockDevice = DRMasterManager.GetInstance().IsDeviceBlocked (640, 960);
				if (isBlockDevice || isTestDeviceBlock)
				{
					this.ShowDisplayNotSupported ();
				}
				else
				{
					this.UpdateNextAppContents (callback, isTitle, index, requests);
				}
			}
			else if (requests [index] == eRequest.StorageCheck)
			{
				bool isLowStorage = DRMasterManager.GetInstance().IsLowStorageDevice ();
				
				if (isLowStorage || isTestLowStorage)
				{
					this.ShowLowStorageWindowRequest();
				}
				else
				{
					this.UpdateNextAppContents (callback, isTitle, index, requests);
				}
			}
			else if (requests [index] == eRequest.CheckSaveData)
			{
				if (CheckSaveDataForBoot())
				{
					Debug.LogWarning("@@@ SAVE DATA CHECK START!!");
					StartCoroutine(WaitCheckSaveDataFinished(() => {
						Debug.LogWarning("@@@ SAVE DATA CHECK FINISH!!");
						SaveUtility.Write("serializeSaveData");
						UpdateNextAppContents(callback, isTitle, index, requests);
					}));
				}
				else
				{
					UpdateNextAppContents(callback, isTitle, index, requests);
				}
			}
			else if (requests [index] == eRequest.NowSupportMoving)
			{
				bool isHikkoshi = SaveDataManager.GetInstance().IS_HIKKOSHI_NOW;
				if (isHikkoshi || isTestNowSupportMoving)
				{
					//--------------------
					// [引越し] を優先で起動する.
					_currentRequest = eRequest.Complete;
					this.httpRequestState = eHttpRequestState.Done;
					EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
					if (callback != null)
					{
						callback(eResult.NowSupportMoving);
					}
				}
				else
				{
					this.UpdateNextAppContents(callback, isTitle, index, requests);
				}
			}
		}
	}
	
	private void UpdateNextAppContents(Action<eResult> callback, bool isTitle, int index, eRequest[] requests)
	{
		this.UpdateAppContents(callback, isTitle, index+1, requests);
	}
	
	private void UpdateAppContentsWithSubRequestKey(Action<eResult> callback, bool isTitle, int index, eRequest[] requests, string subRequestKey)
	{
		this.UpdateAppContents(callback, isTitle, index, requests, subRequestKey);
	}
	
	private void UpdateRetryAppContents(Action<eResult> callback, bool isTitle, int index, eRequest[] requests, float delay = 0.0f, string subRequestKey = null)
	{
		if (delay <= 0.0f)
		{
			UpdateAppContents(callback, isTitle, index, requests, subRequestKey);
		}
		else
		{
			StartCoroutine(DelayUpdateRetryAppContents(callback, isTitle, index, requests, delay, subRequestKey));
		}
	}
	
	private IEnumerator DelayUpdateRetryAppContents(Action<eResult> callback, bool isTitle, int index, eRequest[] requests, float delay, string subRequestKey = null)
	{
		yield return new WaitForSeconds(delay);
		UpdateAppContents(callback, isTitle, index, requests, subRequestKey);
	}
	
	private void AbstractVeryfication(Action<eResult> callback, bool isTitle, int index, eRequest[] requests)
	{
		Debug.Log ("履歴不正チェック開始:" + _isGameStart);
		// ゲーム中 もしくは ゲーム中でない場合は、購入状況の確認をおこなう.
		if (!_isGameStart)
		{
			bool veryfyAppID = InAppPurchasePlugin.VerifyAppId();
			bool veryfyPurchaseHist = InAppPurchasePlugin.VerifyPurchaseHistory();
			bool veryfyUseItem = InAppPurchasePlugin.VerifyLog ();
			Debug.Log ("veryfyAppID:" + veryfyAppID);
			Debug.Log ("veryfyPurchaseHist:" + veryfyPurchaseHist);
			Debug.Log ("veryfyUseItem:" + veryfyUseItem);
			
			if (veryfyAppID && veryfyPurchaseHist && veryfyUseItem)
			{
				Debug.Log ("履歴不正チェック結果:不正無し");
				UpdateNextAppContents (callback, isTitle, index, requests);
			}
			else
			{
				Debug.Log ("履歴不正チェック結果:不正あり");
				ShowFraudWindowRequest(isTitle, () =>
                                           {
                    SystemUIController.GetInstance().HideWarningWindow();
                    if (isTitle)
                    {
                    UpdateRetryAppContents(callback, isTitle, index, requests);
                    }
                    else
                    {
                    PlayerParamsManager.GetInstance().Save();
                    this.httpRequestState = eHttpRequestState.Done;
                    EventSequenceFunctions.GetInstance().popIsEnableLuaTouchEvent();	// LuaのT.SetEventTouch_Enable(ture/false)を操作　機能統一のため
                    if (callback != null)
                    {
                    callback(eResult.ReturnToTitle);
                    }
                    }
                });
			}
			
		}
		else
		{
			UpdateNextAppContents (callback, isTitle, index, requests);
		}
	}
	
	public void UpdateMasterDataRequest(Action<DRMasterData> callback)
	{
		SystemUIController.GetInstance().PlayLoopCheckingText();
		Debug.Log ("App UpdateMasterDataRequest UpdateMasterData");
        DRMasterManager.GetInstance().UpdateMasterData((DRMasterData master) => {
			Debug.Log ("App UpdateMasterDataRequest UpdateSoundListRequest");
			this.UpdateSoundListRequest(() => {
				Debug.Log ("App UpdateMasterDataRequest UpdateLockDungeonContentsMasterRequest");
				this.UpdateLockDungeonContentsMasterRequest(() => {
					Debug.Log ("App UpdateMasterDataRequest UpdateShopItemsMasterRequest");
					this.UpdateShopItemsMasterRequest(() => {
						Debug.Log ("App UpdateMasterDataRequest UpdatePriceTableRequest");
						this.UpdatePriceTableRequest(() => {
							Debug.Log ("App UpdateMasterDataRequest UpdatePresentItemSpellRequest");
							this.UpdatePresentItemSpellRequest(() => {
								Debug.Log ("App UpdateMasterDataRequest (callback != null):" + (callback != null));
								UpdateTweetAccountBanListRequest(() => {
									Debug.Log ("App UpdateTweetAccountBanListRequest (callback != null):" + (callback != null));
									if (callback != null){
										callback(master);
									}
								});
							});
						});
					});
				});
			});
		}, (string error) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			Debug.Log("App UpdateMasterDataRequest error:"+error);
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryUpdateMasterDataRequest (callback);
			}, errorCode);
		});
	}
	
	private void RetryUpdateMasterDataRequest(Action<DRMasterData> callback)
	{
		this.UpdateMasterDataRequest (callback);
	}
	
	private void UpdateLockDungeonContentsMasterRequest(Action callback)
	{
		LockDungeonContentsManager.GetInstance().UpdateTable(() => {
			if (callback != null){
				callback();
			}
		}, (string error) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			Debug.Log("App UpdateLockDungeonContentsMasterRequest error:"+error);
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryUpdateLockDungeonContentsMasterRequest (callback);
			}, errorCode);
		});
	}
	
	private void RetryUpdateLockDungeonContentsMasterRequest(Action callback)
	{
		this.UpdateLockDungeonContentsMasterRequest (callback);
	}

	private void UpdateShopItemsMasterRequest(Action callback)
	{
		ShopItemManager.GetInstance().UpdateTable(() => {
			if (callback != null){
				callback();
			}
		}, (string error) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			Debug.Log("App UpdateShopItemsMasterRequest error:"+error);
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryUpdateShopItemsMasterRequest (callback);
			}, errorCode);
		});
	}
	
	private void RetryUpdateShopItemsMasterRequest(Action callback)
	{
		this.UpdateShopItemsMasterRequest (callback);
	}

	private void UpdateTweetAccountBanListRequest(Action callback)
	{
		TweetAccountBanListMasterManager.GetInstance().UpdateList(() => {
			if (callback != null){
				callback();
			}
		}, (string error) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			Debug.Log("App UpdateTweetAccountBanListRequest error:"+error);
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryUpdateTweetAccountBanListRequest (callback);
			}, errorCode);
		});
	}


	private void RetryUpdateTweetAccountBanListRequest(Action callback)
	{
		this.UpdateTweetAccountBanListRequest (callback);
	}

	private void UpdateSoundListRequest(Action callback)
	{
		DRAudioManager.GetInstance ().UpdateSoundListRequest(() => {
			if (callback != null){
				callback();
			}
		}, (string error) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			Debug.Log("App UpdateSoundListRequest error:"+error);
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryUpdateSoundListRequest (callback);
			}, errorCode);
		});
	}
	
	private void RetryUpdateSoundListRequest(Action callback)
	{
		this.UpdateSoundListRequest (callback);
	}

	private void UpdatePriceTableRequest(Action callback)
	{
		PriceTableManager.GetInstance().UpdateTable(() => {
			if (callback != null){
				callback();
			}
		}, (string error) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			Debug.Log("App UpdatePriceTableRequest error:"+error);
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryUpdatePriceTableRequest (callback);
			}, errorCode);
		});
	}
	
	private void RetryUpdatePriceTableRequest(Action callback)
	{
		this.UpdatePriceTableRequest (callback);
	}

	private void UpdatePresentItemSpellRequest(Action callback)
	{
		PresentItemSpellMasterManager.GetInstance().UpdateMasterDataFromZip(() => {
			if (callback != null){
				callback();
			}
		}, (string error) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			Debug.Log("App UpdatePresentItemSpellRequest error:"+error);
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryUpdatePresentItemSpellRequest (callback);
			}, errorCode);
		});
	}
	
	private void RetryUpdatePresentItemSpellRequest(Action callback)
	{
		this.UpdatePresentItemSpellRequest (callback);
	}

	private void IncompleteDungeonCheckRequest(Action<bool> callback)
	{
		bool hasIncompleteDungeonID = PlayerParamsManager.GetInstance().HasIncompleteDungeonID();
		if (hasIncompleteDungeonID)
		{
			string incompleteDungeonID = PlayerParamsManager.GetInstance().GetIncompleteDungeonID();
			long incompleteDungeonFolkCraftKey = PlayerParamsManager.GetInstance().GetIncompleteDungeonFolkCraftKey();
			string dungeonName = string.Empty;
			int dungeonFloorNo = 1;
			bool isErrorOccurred = false;
			DungeonSaveData dungeonSaveData = DungeonSaveDataManager.GetInstance().GetSaveData((string error) => {
				isErrorOccurred = true;
			});
			if (!isErrorOccurred)
			{
				if (dungeonSaveData != null)
				{
                    dungeonName = DungeonsMasterManager.GetInstance().ConvertDungeonName(incompleteDungeonID, dungeonSaveData.dungeonName, incompleteDungeonFolkCraftKey);
                    dungeonFloorNo = Mathf.Max(dungeonSaveData.floorNo, 1);
					if (dungeonSaveData.floorType != MapLoader.eFloorType.Normal)
					{
						dungeonFloorNo = 0;
					}
				}
				else
				{
					DungeonsMasterData dungeonMaster = DungeonsMasterManager.GetInstance().GetMasterData(incompleteDungeonID, false);
					if (dungeonMaster != null)
					{
                        dungeonName = DungeonsMasterManager.GetInstance().ConvertDungeonName(incompleteDungeonID, dungeonMaster.GetLocalizedName(false), incompleteDungeonFolkCraftKey);
                    }
				}
				this.AddIncompleteDungeonDialog(callback, dungeonName, dungeonFloorNo);
			}
			else
			{
				this.AddIncompleteDungeonErrorWindow(callback);
			}
		}
		else
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}
	
	private void AddIncompleteDungeonDialog(Action<bool> callback, string name, int floorNo)
	{
		GameObject layer = RoomViewController.GetInstance().roomMessagePannelPref;
		string text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Return_To_Dungeon_001", false), name, floorNo.ToString());
		if (floorNo <= 0)
		{
			text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Return_To_Dungeon_001", false), name, "??");
		}
		DialogController.GetInstance().ShowCommonSelectWindow(layer, text, "center", 0, true, () => {
			if (RoomViewController.GetInstance() != null && !RoomViewController.GetInstance().IsShowWebView())
			{
				DRAudioManager.GetInstance().PlaySE("system_button_possitive");

				DialogController.GetInstance().HideCommonWindow();
				if (callback != null)
				{
					callback(true);
				}
			}
		}, () => {
			if (RoomViewController.GetInstance() != null && !RoomViewController.GetInstance().IsShowWebView())
			{
				DRAudioManager.GetInstance().PlaySE("system_button_negative");

				DialogController.GetInstance().HideCommonWindow();
				RemoveIncompleteDungeonSaveDataRequest (callback);
			}
		}, false, false, false);
	}
	
	private void RemoveIncompleteDungeonSaveDataRequest(Action<bool> callback)
	{
		GameObject layer = RoomViewController.GetInstance().roomMessagePannelPref;
		string text = LocalizedStringManager.GetInstance().getLocalizedString("Return_To_Dungeon_002", false);
		DialogController.GetInstance().ShowCommonSelectWindow(layer, text, "center", 0, true, () => {
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");

			DialogController.GetInstance().HideCommonWindow();

			// ダンジョン内処理を再取得して合算
			DungeonSaveData saveData = DungeonSaveDataManager.GetInstance().GetSaveData(null);
			
			if (saveData != null) {
				List<string> itemHistory = saveData.acquiredItemHistoryList;
				
				if (itemHistory != null && itemHistory.Count > 0) {
					foreach (string item in itemHistory) {
						Debug.Log (string.Format ("App RemoveIncompleteDungeonSaveDataRequest itemShopContentsIDs.Contains({0}):{1}", item, SaveDataManager.GetInstance ().PlayerParams.itemShopContentsIDs.Contains (item).ToString ()));
						if (!SaveDataManager.GetInstance ().PlayerParams.itemShopContentsIDs.Contains (item)) {
							SaveDataManager.GetInstance ().PlayerParams.itemShopContentsIDs.Add (item);
						}
					}
				}
			}
			
			// 進行情報を削除
			PlayerParamsManager.GetInstance().RemoveIncompleteDungeonInfo();
			this.RemoveDungeonSaveData(false);

			PlayerParamsManager.GetInstance().Save();
			if (callback != null)
			{
				callback(false);
			}
		}, () => {
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
			DialogController.GetInstance().HideCommonWindow();
			IncompleteDungeonCheckRequest(callback);
		}, false, false, false);
	}
	
	private void AddIncompleteDungeonErrorWindow(Action<bool> callback)
	{
        this._removeDungeonSaveDataCallbackWhenDataError = callback;
        SystemUIController.GetInstance().ShowSaveDataErrorWindow(() => {
    		/* スタブを読んでいるだけなので、繋ぎ変える */
            this._removeDungeonSaveDataCallbackWhenDataError = null;
    		SystemUIController.GetInstance().HideWarningWindow();
    		RoomViewController.GetInstance().AddCsMenuView(()=>{
    			ReloadIncompleteDungeonErrorWindow(callback);
    		});
    	}, "002");
	}
	
	private void ReloadIncompleteDungeonErrorWindow(Action<bool> callback)
	{
		// 自分自身を呼ぶ.
		this.AddIncompleteDungeonErrorWindow(callback);
	}
	
	private void DownloadLuaFileRequest(Action callback, DownloadLuaFileListInfo[] downloadLuaFileArray, int index = 0)
	{
		if (downloadLuaFileArray == null || index >= downloadLuaFileArray.Length)
		{
			SystemUIController.GetInstance().ShowLoadingIndicator(0.25f, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_002", false), "25% 2/2");
			PlayerParamsManager.GetInstance().SetDownloadLuaFileListDate(DRMasterManager.GetInstance().GetMasterData().updateLuaFileListDate);
			if (callback != null)
			{
				callback();
			}
		}
		else
		{
			string prevDate = PlayerParamsManager.GetInstance().GetDownloadLuaFileDate(downloadLuaFileArray[index].downloadFileName);
			Debug.Log("DownloadLuaFileRequest prevDate:"+prevDate+" updateDate:"+downloadLuaFileArray[index].updateDate);
			if (string.IsNullOrEmpty(prevDate) || prevDate != downloadLuaFileArray[index].updateDate)
			{
				string date = "?p=" + WWW.EscapeURL(downloadLuaFileArray[index].updateDate);
				
				string url = ServerInfo.FileServerURL + "lua/" + downloadLuaFileArray[index].downloadFileName;
				Debug.Log( "@@@------------------------------------------------");
				Debug.Log(	"@@@ START LUA DOWNLOAD: "+url);
                string folderName = "Lua/";
                StreamAssetDownloader.GetInstance().StartDownloadRequest(url, date, folderName, () => {
					PlayerParamsManager.GetInstance().SetDownloadLuaFileDate(downloadLuaFileArray[index].downloadFileName, downloadLuaFileArray[index].updateDate);
					this.NextDownloadLuaFileRequest(callback, downloadLuaFileArray, index);
				}, (string error) => {
					SystemUIController.GetInstance().HideLoadingIndicator();
					Debug.Log("App DownloadLuaFileRequest error:"+error+" url:"+url);
					string errorCode = error;
					SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
						SystemUIController.GetInstance().HideWarningWindow();
						this.RetryDownloadLuaFileRequest(callback, downloadLuaFileArray, index);
					}, errorCode);
				}, (float progress) => {
					float per = (((float)index/(float)downloadLuaFileArray.Length) + (progress/(float)downloadLuaFileArray.Length)) * 0.25f;
					SystemUIController.GetInstance().ShowLoadingIndicator(per, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_002", false), ((int)(per * 100)).ToString() + "% 2/2");
				}, AppInfo.zipPass, true, false);
			}
			else
			{
				this.NextDownloadLuaFileRequest(callback, downloadLuaFileArray, index);
			}
		}
	}
	
	private void NextDownloadLuaFileRequest(Action callback, DownloadLuaFileListInfo[] downloadLuaFileArray, int index)
	{
		this.DownloadLuaFileRequest(callback, downloadLuaFileArray, index+1);
	}
	
	private void RetryDownloadLuaFileRequest(Action callback, DownloadLuaFileListInfo[] downloadLuaFileArray, int index)
	{
		this.DownloadLuaFileRequest(callback, downloadLuaFileArray, index);
	}
	
	private IEnumerator LoadDownloadLuaFiles(Action callback, float startProgress = 0.0f)
	{
		SystemUIController.GetInstance().ShowLoadingIndicator(startProgress, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_003", false), ((int)(startProgress * 100)).ToString() + "% 2/2");
		yield return new WaitForSeconds(Time.deltaTime);
		
		// LuaのPathはサンプルソースから拾ってきたものをそのまま.
		string path = FileUtility.contentsFolder+"Lua/";
		if(Directory.Exists(path))
		{
			string[] files = Directory.GetFiles(path, "*.lua", SearchOption.AllDirectories);
			if (files != null && files.Length > 0) {
				List<string> loadFileNameList = new List<string>();
				foreach(string file in files) {
					string loadFileName = file.Replace(path, string.Empty);
					// Mac嫌い.
					if (!(loadFileName.Contains ("._"))) {
						loadFileNameList.Add (loadFileName.Replace (".lua", string.Empty));
					}
				}
				
				if (loadFileNameList.Count > 0) {
					int index = 0;
					foreach(string file in loadFileNameList)
					{
						MelteRen.GetInstance().LoadLuaScript(path, file);
                        float currentProgress = startProgress + ((0.5f - startProgress) * ((float)index / (float)loadFileNameList.Count));
						SystemUIController.GetInstance().ShowLoadingIndicator(currentProgress, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_003", false), ((int)(currentProgress * 100)).ToString() + "% 2/2");
						yield return new WaitForSeconds(Time.deltaTime);
						index++;
					}
				} else {
					yield return new WaitForSeconds(Time.deltaTime);
				}
			}
		}
		SystemUIController.GetInstance().ShowLoadingIndicator(0.5f, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_003", false), "50% 2/2");
		yield return new WaitForSeconds(Time.deltaTime);
		EnhanceLevelMasterManager.GetInstance().LoadEnhanceLevelMaster();
		EnhanceMatrixMasterManager.GetInstance().LoadEnhanceMatrixMaster();
		ItemSortMasterManager.GetInstance().LoadItemSortMaster();
		
		if (callback != null)
		{
			callback();
		}
	}
	
	private void DownloadAssetBundleFileRequest(Action callback, DownloadAssetBundleFileListInfo[] downloadAssetBundleFileArray, int index = 0)
	{
		// 「ダウンロードするファイル数」を昇り順にしか表示しないので、「ダウンロードしたファイル数」に割り込ませる.
		string fileNo = "1/1";
		if (downloadAssetBundleFileArray != null && downloadAssetBundleFileArray.Length > 0)
		{
			fileNo = string.Format("{0,2}/{1,-2}", (index+1).ToString(), downloadAssetBundleFileArray.Length.ToString());
		}
        string assetBundleCode = LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_DispCode_001") + fileNo;
		SystemUIController.GetInstance().SetIndicatorAssetBundleCode(assetBundleCode);
        SystemUIController.GetInstance().SetIndicatorAlertLabelText(LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Alert_001"));
		
		if (downloadAssetBundleFileArray == null || index >= downloadAssetBundleFileArray.Length)
		{
			SystemUIController.GetInstance().ShowLoadingIndicator(1f, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_002", false), ((int)(100)).ToString() + "%");
			string updateDate = PlayerParamsManager.GetInstance().GetCurrentAssetBundleFileListDate();
			PlayerParamsManager.GetInstance().SetUpdateAssetBundleFileListDate(updateDate);
			PlayerParamsManager.GetInstance().ResetCurrentAssetBundleFileListDate();
			if (callback != null)
			{
				callback();
			}
		}
		else
		{
			string version = downloadAssetBundleFileArray[index].version;
			string name = downloadAssetBundleFileArray[index].fileName;
			string date = downloadAssetBundleFileArray[index].updateDate;
			
			/*
			 * ファイル名を LowerCase.
			 */
			string _tmp_lower_file_name = name.ToLower();
			bool _is_collect_file = _tmp_lower_file_name.Contains(".zip");
			bool _is_zip_file = false;
			if ( (_tmp_lower_file_name.Contains(".zip")) && (name.Contains("ScriptableObjectBundles")) ) {
				_is_zip_file = true;
			}

			string date1 = "?p=" + WWW.EscapeURL(date);
			
			string url1 = ServerInfo.FileServerURL + "assetbundles_for_android/" + version + "/" + name;
			Debug.Log( "@@@------------------------------------------------");
			Debug.Log(	"@@@ START ASSET BUNDLE DOWNLOAD: "+url1);
			
			StreamAssetDownloader.GetInstance().StartDownloadRequest(url1, date1, "AssetBundle/",  () => {
				if (name.Contains("ScriptableObjectBundles"))
				{
					SaveDataManager.GetInstance().PersistentData.isCompleteUnpackScriptableObject = false;
				}
				PlayerParamsManager.GetInstance().SetUpdateAssetBundleFileDate(name, date);
				SaveUtility.Write("serializeSaveData");
				
				// 次のダウンロードファイルリクエストをおこない、下記デリゲードで停止しながらループ文と同じことをしている.
				this.NextDownloadAssetBundleFileRequest(callback, downloadAssetBundleFileArray, index);
			}, (string error) => {
				SystemUIController.GetInstance().HideLoadingIndicator();
				Debug.LogWarning("App DownloadAssetBundleFileRequest error:"+error+" url:"+url1);
				string errorCode = error;
				
				SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
					SystemUIController.GetInstance().HideWarningWindow();
					this.RetryDownloadAssetBundleFileRequest(callback, downloadAssetBundleFileArray, index);
				}, errorCode);
			}, (float progress) => {
				float per = (((float)index/(float)downloadAssetBundleFileArray.Length) + (progress/(float)downloadAssetBundleFileArray.Length));
				SystemUIController.GetInstance().ShowLoadingIndicator(per, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_002", false), ((int)(per * 100)).ToString() + "%");
			}, AppInfo.zipPass, _is_collect_file, _is_zip_file);
		}
	}
	
	private void NextDownloadAssetBundleFileRequest(Action callback, DownloadAssetBundleFileListInfo[] downloadAssetBundleFileArray, int index)
	{
		this.DownloadAssetBundleFileRequest(callback, downloadAssetBundleFileArray, index+1);
	}
	
	private void RetryDownloadAssetBundleFileRequest(Action callback, DownloadAssetBundleFileListInfo[] downloadAssetBundleFileArray, int index)
	{
		this.DownloadAssetBundleFileRequest(callback, downloadAssetBundleFileArray, index);
	}
	
	private IEnumerator LoadDownloadAssetBundleFiles(Action<bool> callback, float startProgress = 0.0f)
	{
		SystemUIController.GetInstance().ShowLoadingIndicator(startProgress, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_003", false), ((int)(startProgress * 100)).ToString() + "% 2/2");
		yield return new WaitForSeconds(Time.deltaTime);
		bool isErrorOccurred = false;
		DRAssetBundleManager.GetInstance().onLoadErrorAssetBundleFile = () => {
			isErrorOccurred = true;
		};
		AssetBundle bundle = DRAssetBundleManager.GetInstance().LoadScriptableObject(false, false);
		DRAssetBundleManager.GetInstance().onLoadErrorAssetBundleFile = null;
		if (isErrorOccurred)
		{
			if (callback != null)
			{
				callback(false);
			}
			yield break;
		}
		if (bundle != null)
		{
			string strCRC = LocalizedStringManager.GetInstance().getLocalizedString("Title_ScriptableObject_DataVersion_001") + DRAssetBundleManager.GetInstance().GetScriptableObjectVersion();
			SystemUIController.GetInstance().SetIndicatorAssetBundleCode(strCRC);
			string[] inBundleList = bundle.GetAllAssetNames();
			int inBundleIndex = 0;
			foreach(string inBundleNameString in inBundleList)
			{
				if (inBundleNameString.Contains("bonusitemmasterdataobject_add"))
				{
					BonusItemMasterManager.GetInstance().UpdateMasterData(bundle.LoadAsset<BonusItemMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("bonusdungeonmasterdataobject_add"))
				{
					BonusDungeonMasterManager.GetInstance().UpdateMasterData(bundle.LoadAsset<BonusDungeonMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("dungeonsmasterdataobject_add"))
				{
					DungeonsMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<DungeonsMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("dungeonscommonmasterdataobject_add"))
				{
					DungeonsMasterManager.GetInstance().SetMasterDataObjectCommonAdd(bundle.LoadAsset<DungeonsCommonMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("dungeonsmasterdataobject_lockdungeonbonus_add"))
				{
					DungeonsMasterManager.GetInstance().SetMasterDataObjectLockBonusAdd(bundle.LoadAsset<DungeonsMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("dungeonsmasterdataobject_lockdungeonrarity_add"))
				{
					DungeonsMasterManager.GetInstance().SetMasterDataObjectLockRarityAdd(bundle.LoadAsset<DungeonsMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("dungeonsmasterdataobject_lockdungeontype_add"))
				{
					DungeonsMasterManager.GetInstance().SetMasterDataObjectLockTypeAdd(bundle.LoadAsset<DungeonsMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("equipmentsmasterdataobject_add"))
				{
					EquipmentsMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<EquipmentsMasterDataObject>(inBundleNameString));

					// SSアセットバンドルがあれば、存在する装備のみ選択対象にする
					EquipmentsMasterManager.GetInstance().ForceUpdateMatchEquipmentDataArray();
				}
				else if (inBundleNameString.Contains("exchangeitemmasterdataobject_add"))
				{
					ExchangeItemMasterManager.I.SetMasterDataObjectAdd(bundle.LoadAsset<ExchangeItemMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("itemmasterdataobject_add"))
				{
					ItemMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<ItemMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("localizedstringobject_add"))
				{
					LocalizedStringManager.GetInstance().SetLocalizedStringObjectAdd(bundle.LoadAsset<LocalizedStringObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("monsteraitableluaobject_add"))
				{
					AIMasterManager.GetInstance().SetMonsterAITableLuaObjectAdd(bundle.LoadAsset<MonsterAITableLuaObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("monstergroupmasterdataobject_add"))
				{
					MonsterGroupMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<MonsterGroupMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("monstersmasterdataobject_add"))
				{
					MonsterMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<MonstersMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("phasechangemasterdataobject_add"))
				{
					Debug.Log("@@@ [UPDATE]: phasechangemasterdataobject_add");
					PhaseChangeMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<PhaseChangeMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("skilltableluaobject_add"))
				{
					SkillMasterManager.GetInstance().SetSkillTableLuaObjectAdd(bundle.LoadAsset<SkillTableLuaObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("trapmasterdataobject_add"))
				{
					Debug.Log("@@@ [UPDATE]: trapmasterdataobject_add");
					TrapMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<TrapMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("treasurecontentsmasterdataobject_add"))
				{
					TreasureContentsMasterManager.GetInstance().UpdateMasterDataObjectAdd(bundle.LoadAsset<TreasureContentsMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("itemcollectionmasterdataobject_add"))
				{
					ItemCollectionMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<ItemCollectionMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("creditmasterdataobject_add"))
				{
					CreditMasterManager.GetInstance().UpdateMasterData(bundle.LoadAsset<CreditMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("haraheriadventurermasterdataobject_add"))
				{
					HaraheriAdventurerMasterManager.GetInstance().UpdateMasterData(bundle.LoadAsset<HaraheriAdventurerMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("presentitemspellmasterdataobject_add"))
				{
					PresentItemSpellMasterManager.GetInstance().UpdateMasterData(bundle.LoadAsset<PresentItemSpellMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("presentdungeonspellmasterdataobject_add"))
				{
					PresentDungeonSpellMasterManager.GetInstance().UpdateMasterData(bundle.LoadAsset<PresentDungeonSpellMasterDataObject>(inBundleNameString));
				}
                else if (inBundleNameString.Contains("luacodemasterdataobject_add"))
                {
                    // luaファイルの追加のみなので、ここでは何もしない
                }
				else if (inBundleNameString.Contains("dungeonmapobject_add"))
                {
					DungeonMapManager.GetInstance().SetDungeonMapObjectAdd(bundle.LoadAsset<DungeonMapObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("stampsheetmasterdataobject_add"))
				{
					StampSheetMasterManager.GetInstance().UpdateMasterData(bundle.LoadAsset<StampSheetMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("bouzumusicmasterdataobject_add"))
				{
					JalnotorMusicMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<JalnotorMusicMasterDataObject>(inBundleNameString));
				}
				else if (inBundleNameString.Contains("collectionrewardmasterdataobject_add"))
				{
					CollectionRewardMasterManager.GetInstance().SetMasterDataObjectAdd(bundle.LoadAsset<CollectionRewardMasterDataObject>(inBundleNameString));
				}
				inBundleIndex++;
				float val = 1.0f - startProgress;
				float progress = startProgress + (val * ((float)inBundleIndex/(float)inBundleList.Length));
				SystemUIController.GetInstance().ShowLoadingIndicator(progress, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_002", false), ((int)(progress * 100)).ToString() + "% 2/2");
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}
		SystemUIController.GetInstance().ShowLoadingIndicator(1.0f, LocalizedStringManager.GetInstance().getLocalizedString("UpdateContents_Title_003", false), "100% 2/2");
		float delay = 0.5f;
		yield return new WaitForSeconds(delay);
		if (callback != null)
		{
			callback(true);
		}
	}
	
	private void AddLoadAssetBundleErrorDialog()
	{
		string[] message = new string[1];
        message[0] = LocalizedStringManager.GetInstance().getLocalizedString("AppAlert_LoadAssetBundleError");
		GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
		DialogController.GetInstance().ShowCommonWindow(	layer,
															message, 
															"center", 
															0, 
															false, 
															0f, 
															() => {
																DialogController.GetInstance().dialogUI.RemoveModal();
																SaveDataManager.GetInstance().PersistentData.ResetForAssetBundleNotFound();
																PlayerParamsManager.GetInstance().Save();
																ReloadScene();
															},
															false, 
															false, 
															true, 
															true);
	}
	
	private LuaCodeMasterDataObject GetLuaCodeMasterDataFromAssetBundle()
	{
		try
		{
			if (!_isSkipLoadAssetBundleFile && !s_bIsSkipLoadAssetBundleFile)
			{
				AssetBundle bundle = DRAssetBundleManager.GetInstance().LoadScriptableObject(false, true);
				if (bundle != null)
				{
					string[] inBundleList = bundle.GetAllAssetNames();
					foreach(string inBundleNameString in inBundleList)
					{
						if (inBundleNameString.Contains("luacodemasterdataobject_add"))
						{
							LuaCodeMasterDataObject masterData = bundle.LoadAsset<LuaCodeMasterDataObject>(inBundleNameString);
							return masterData;
						}
					}
				}
			}
			else
			{
				_isSkipLoadAssetBundleFile = false;
				s_bIsSkipLoadAssetBundleFile = false;
			}
		}
		catch(Exception e)
		{
			Debug.LogError("App GetLuaCodeMasterDataFromAssetBundle error:"+e.Message);
			SaveDataManager.GetInstance().PersistentData.ResetForAssetBundleNotFound();
		}
		return null;
	}
	
	private void CheckUdidResetRequest(Action<bool> callback)
	{
		SystemUIController.GetInstance().PlayLoopCheckingText();
		UdidResetUserListMasterManager.GetInstance().UpdateUdidResetUserListRequest((string[] userIDArray) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			string userID = PlayerParamsManager.GetInstance().GetUserID();
			bool isUdidReset = false;
			if (userIDArray != null && userIDArray.Length > 0)
			{
				foreach (string id in userIDArray)
				{
					if (string.Equals(userID, id))
					{
						isUdidReset = true;
						break;
					}
				}
			}
			if (!isUdidReset)
			{
				// [UDIDリセット] 対象ユーザ以外.
				DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
				PlayerParamsManager.GetInstance().SetDownloadUdidResetUserListDate(masterData.updateUdidResetUserListDate);
				if (callback != null)
				{
					callback(false);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(true);
				}
			}
		}, (string error) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			Debug.Log("App CheckUdidResetRequest error:"+error);
			string errorCode = error;
			
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryCheckUdidResetRequest(callback);
			}, errorCode);
		});
	}
	
	private void RetryCheckUdidResetRequest(Action<bool> callback)
	{
		this.CheckUdidResetRequest (callback);
	}
	
	private void CheckFraudRequest(Action<bool> callback)
	{
		SystemUIController.GetInstance().PlayLoopCheckingText();
		FraudUserListMasterManager.GetInstance().UpdateFraudUserListRequest((string[] userIDArray) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			string userID = PlayerParamsManager.GetInstance().GetUserID();
			bool isFraud = false;
            if (userIDArray != null && userIDArray.Length > 0) {
                foreach (string id in userIDArray) {
                    if (string.Equals(userID, id)) {
                        isFraud = true;
                        break;
                    }
                }
            }
			
			DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData ();
			if (!isFraud || (masterData != null && !masterData.isEnabledFraudLock))
			{
				PlayerParamsManager.GetInstance().SetDownloadFraudUserListDate(masterData.updateFraudUserListDate);
				if (callback != null)
				{
					callback(false);
				}
			}
			else
			{
				if (callback != null)
				{
					callback(true);
				}
			}
		}, (string error) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			Debug.Log("App CheckFraudRequest error:"+error);
			string errorCode = error;
			
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryCheckFraudRequest(callback);
			}, errorCode);
		});
	}
	
	private void RetryCheckFraudRequest(Action<bool> callback)
	{
		this.CheckFraudRequest (callback);
	}
	
	private void ShowJailBreakWindowRequest()
	{
		RoomViewController.GetInstance().uiCamera[0].enabled = false;
		RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0.0f, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
		GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
		
		// JailBrokenの場合、Toppageの方 のDialogがONになる問題を回避.
		layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
		layer.GetComponent<UIPanel>().startingRenderQueue = 9402;

		string[] message = new string[1];
        message[0] = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_Fraud_002", false);
		DialogController.GetInstance().ShowCommonWindow(	layer, 
															message, "center", 0, false, 
															0f, 
															null, 
															false, 
															false, 
															true, 
															true);
		DialogController.GetInstance().dialogUI.SetPivotCenter();
		QUABERENActionDelay.Action(3.0f).Play(() => {
			EventSequenceFunctions.GetInstance().ExcuteEventFadeOut("1", "1000", "4000");
		});
	}

	private void ShowLowStorageWindowRequest()
	{
		RoomViewController.GetInstance().uiCamera[0].enabled = false;
		RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0.0f, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
		GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
		
		// Toppageの方 のDialogがONになる問題を回避.
		layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
		layer.GetComponent<UIPanel>().startingRenderQueue = 9402;

		string[] message = new string[1];
        message[0] = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_LowStorage_Android", false);
		DialogController.GetInstance().ShowCommonWindow(	layer, 
															message, "center", 0, false, 
															0f, 
															null, 
															false, 
															false, 
															true, 
															true);
		DialogController.GetInstance().dialogUI.SetPivotCenter();
		QUABERENActionDelay.Action(3.0f).Play(() => {
			EventSequenceFunctions.GetInstance().ExcuteEventFadeOut("1", "1000", "4000");
		});
	}
	
	private void ShowFraudWindowRequest(bool isTitle, Action callback)
	{
		if (isTitle)
		{
			SystemUIController.GetInstance ().ShowFraudWindow (true, null);
		}
		else
		{
			SystemUIController.GetInstance ().ShowFraudWindow (false, callback);
		}
	}
	
	private IEnumerator DelayUpdateMasterRequest(Action callback)
	{
		//-------------------
		// マスターデータを更新(1分ディレイ付き).
		float delay = 60.0f;
		yield return new WaitForSeconds(delay);
		this.UpdateMasterDataRequest((DRMasterData newMaster) => {
			SystemUIController.GetInstance().StopLoopCheckingText();
			if (callback != null)
			{
				callback();
			}
		});
	}
	
	private void CheckApologyRequest(Action callback)
	{
		SystemUIController.GetInstance().PlayLoopCheckingText();
		SupportListMasterManager.GetInstance().UpdateSupportListRequest((SupportListMasterData[] supportDataArray) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			supportDataList.Clear();
			if (supportDataArray != null)
			{
				foreach (SupportListMasterData item in supportDataArray)
				{
					supportDataList.Add (item);
				}
			}
			// 詫び石DL.
			if (isTestApology && supportDataList.Count <= 0)
			{
				SupportListMasterData test = new SupportListMasterData();
				test.reason = "000";
				test.itemID = "onigiri1";
				test.count = 5;
				test.date = "2015/09/30 12:00:00";
				supportDataList.Add(test);
			}
			
			DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
			PlayerParamsManager.GetInstance().SetDownloadSupportUserListDate(masterData.updateSupportUserListDate);
			
			if (supportDataList.Count > 0)
			{
				foreach (SupportListMasterData info in supportDataList)
				{
                    if (info.HasEventShopBonusInfo()){
                        SaveDataManager.GetInstance().EventShopBonusItem.AddEventShopItemPurchasedCount(info.purchaseID, info.eventShopBonusItemID, 1);
                        SaveDataManager.GetInstance().EventShopBonusItem.AddEventShopBonusItemInfo(info.purchaseID, info.eventShopBonusItemID);
                    }else if(info.HasAddShopItemInfo()){
                        SaveDataManager.GetInstance().PlayerParams.AddShopItemEventReserveCount(info.purchaseID, info.addShopItemEventReserveCount);
                    }else{
                        PresentItem(info.itemID, info.count, SaveData.UserItem.eLogFrom.Sup.ToString());
                        SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(info.itemID, info.count);
                    }
				}
				SaveUtility.Write("serializeSaveData");
				SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(false);
				ShowApologyWindowRequest(callback);
			}
			else
			{
				if (callback != null)
				{
					callback();
				}
			}
		}, (string error) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			Debug.Log("App CheckApologyRequest error:"+error);
			string errorCode = error;
			
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryCheckApologyRequest(callback);
			}, errorCode);
		}, false);
	}
	
	private void RetryCheckApologyRequest(Action callback)
	{
		this.CheckApologyRequest (callback);
	}
	
	private void ShowApologyWindowRequest(Action callback)
	{
		ShowApologyWindow(0, callback);
	}
	
	private void ShowApologyWindow(int index, Action callback)
	{
		if (supportDataList.Count <= index)
		{
			RoomViewController.GetInstance().UpdateStatusView();
			
			if (SystemUIController.GetInstance().IsShowWarningWindow())
			{
				SystemUIController.GetInstance().HideWarningWindow();
			}
			
			if (callback != null)
			{
				callback();
			}
		}
		else
		{
			SupportListMasterData info = supportDataList[index];
			string date = info.GetDateString();
			string reason = info.GetReasonString();
            string itemID = info.HasEventShopBonusInfo() ? info.eventShopBonusItemID : info.itemID;
			string name = EventSequenceFunctions.GetInstance().ExcuteGetItemName(itemID);

			if (string.IsNullOrEmpty(reason))
			{
				ShowNextApologyWindow(index, callback);
			}
			else
			{
				SystemUIController.GetInstance().ShowApologyWindow(date, reason, name, info.count, () => {
					ShowNextApologyWindow(index, callback);
				});
			}
		}
		
	}
	
	private void ShowNextApologyWindow(int index, Action callback)
	{
		int _index = index + 1;
		ShowApologyWindow(_index, callback);
	}
	
	private void CheckPresentRequest(Action callback)
	{
		SystemUIController.GetInstance().PlayLoopCheckingText();
		PresentListMasterManager.GetInstance().UpdatePresentListRequest((PresentListMasterData[] presentDataArray) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			presentDataList.Clear();
			if (presentDataArray != null)
			{
				foreach (PresentListMasterData item in presentDataArray)
				{
					presentDataList.Add(item);
				}
			}
			// プレゼントDL.
			if (isTestPresent && presentDataList.Count <= 0)
			{
				PresentListMasterData test = new PresentListMasterData();
				test.reason = "TEST_000";
				test.itemID = "onigiri1";
				test.count = 2;
				test.date = "2015/09/30 12:00:00";
				presentDataList.Add(test);
			}
			
			DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
			PlayerParamsManager.GetInstance().SetDownloadPresentListDate(masterData.updatePresentListDate);
			
			if (presentDataList.Count > 0)
			{
				foreach (PresentListMasterData info in presentDataList)
				{
					PresentItem(info.itemID, info.count, SaveData.UserItem.eLogFrom.Prs.ToString());
				}
				SaveUtility.Write("serializeSaveData");
				SystemUIController.GetInstance().SetDoNotOpenAndCloseWarningWindow(false);
				ShowPresentWindowRequest(callback);
			}
			else
			{
				if (callback != null)
				{
					callback();
				}
			}
		}, (string error) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			Debug.Log("App CheckPresentRequest error:"+error);
			string errorCode = error;
			
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryCheckPresentRequest(callback);
			}, errorCode);
		});
	}
	
	private void RetryCheckPresentRequest(Action callback)
	{
		this.CheckPresentRequest (callback);
	}
	
	private void ShowPresentWindowRequest(Action callback)
	{
		ShowPresentWindow(0, callback);
	}
	
	private void ShowPresentWindow(int index, Action callback)
	{
		if (presentDataList.Count <= index)
		{
			RoomViewController.GetInstance().UpdateStatusView();
			
			if (SystemUIController.GetInstance().IsShowWarningWindow())
			{
				SystemUIController.GetInstance().HideWarningWindow();
			}
			
			if (callback != null)
			{
				callback();
			}
		}
		else
		{
			PresentListMasterData info = presentDataList[index];
			string date = info.GetDateString();
			string reason = info.GetReasonString();
			string itemID = info.itemID;
			string name = EventSequenceFunctions.GetInstance().ExcuteGetItemName(itemID);
			
			SystemUIController.GetInstance().ShowPresentWindow(date, reason, name, info.count, () => {
					ShowNextPresentWindow(index, callback);
				});
		}
		
	}
	
	private void ShowNextPresentWindow(int index, Action callback)
	{
		int _index = index + 1;
		ShowPresentWindow(_index, callback);
	}
	
	private void CheckAnnouncementRequest(Action callback)
	{
		string masterUpdateAnnouncementDate = DRMasterManager.GetInstance().GetMasterData().updateEventAnnouncementDate;
		PlayerParamsManager.GetInstance().SetUpdateAnnouncementDate(masterUpdateAnnouncementDate, false);
		if (callback != null)
		{
			callback();
		}
	}
	
	private IEnumerator ReloadAnnouncement(Action callback)
	{
		float delay = 0.5f;
		yield return new WaitForSeconds(delay);
		this.CheckAnnouncementRequest(callback);
	}
	
	private void CheckPrivilegedRequest(Action<bool> callback)
	{
		SystemUIController.GetInstance().PlayLoopCheckingText();
		PrivilegedUserListMasterManager.GetInstance().UpdatePrivilegedUserListRequest((string[] userIDArray) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			string userID = PlayerParamsManager.GetInstance().GetUserID();
			bool isPrivileged = false;
			if (userIDArray != null && userIDArray.Length > 0)
			{
				foreach (string id in userIDArray)
				{
					if (string.Equals(userID, id))
					{
						isPrivileged = true;
						break;
					}
				}
			}
			
			if (!isPrivileged)
			{
				DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
				PlayerParamsManager.GetInstance().SetUpdatePrivilegedUserDate(masterData.updatePrivilegedUserDate);
			}
			if (callback != null)
			{
				callback(isPrivileged);
			}
		}, (string error) => {
			
			SystemUIController.GetInstance().StopLoopCheckingText();
			
			Debug.Log("App CheckPrivilegedRequest error:"+error);
			string errorCode = error;
			
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.RetryCheckPrivilegedRequest(callback);
			}, errorCode);
		});
	}
	
	private void RetryCheckPrivilegedRequest(Action<bool> callback)
	{
		this.CheckPrivilegedRequest (callback);
	}
	
	private void ShowDeviceBlockWindowRequest(Action callback)
	{
		SystemUIController.GetInstance().ShowDeviceBlockWindow(callback);
	}
	
	private void ShowDisplayNotSupported()
	{
		SystemUIController.GetInstance().ShowDisplayNotSupported();
		int apiLevel = 0;
		#if UNITY_ANDROID
		apiLevel = AndroidPackageInfo.GetAPILevelForAndroid ();
		#endif
		Debug.LogErrorForSmartBeat(
			"App ShowDisplayNotSupported deviceModel:"+SystemInfo.deviceModel+" " +
			"width:"+ScreenUtility.OriginalScreenWidth+" " +
			"height:"+ScreenUtility.OriginalScreenHeight+" " +
			"apiLevel:"+apiLevel);
	}
	
	public bool IsCustomerSupportEnable()
	{
		return DRMasterManager.GetInstance().GetMasterData().customerSupportEnable;
	}
	
	public bool IsPurchaseHistoryEnable()
	{
		return DRMasterManager.GetInstance().GetMasterData().purchaseHistoryEnable;
	}
	
	public bool IsItemHistoryEnable()
	{
		return DRMasterManager.GetInstance().GetMasterData().itemHistoryEnable;
	}

	public bool IsSpellTweetEnable()
	{
		return DRMasterManager.GetInstance().GetMasterData().spellTweetEnable;
	}
	
	public bool IsSpellTweetBlocked()
	{
		if (isTestSpellTweetBlock)
		{
			return true;
		}

		string deviceOsVersion = AppInfo.deviceOsVersion;
		return (DRMasterManager.GetInstance().IsSpellTweetBlocked(deviceOsVersion));
	}

	/**
	*	管理番号 に対応する ダンジョン の 討伐数 を取ってくる
	*/
	public int CalculateDungeonBossBeatedCount(string dungeonID)
	{
		DungeonsMasterData dungeonMaster = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID, true);
		if (dungeonMaster == null || string.IsNullOrEmpty(dungeonMaster.bossSiluet))
		{
			if (dungeonMaster == null)
			{
				Debug.LogError("App CalculateDungeonBossBeatedCount dungeonMaster is null. dungeonID:"+dungeonID);
			}
			else if (string.IsNullOrEmpty(dungeonMaster.bossSiluet))
			{
				Debug.LogError("App CalculateDungeonBossBeatedCount dungeonMaster.bossSiluet is empty. dungeonID:"+dungeonID);
			}
			return 0;
		}
		string monsterName = dungeonMaster.bossSiluet.Replace("Detail", string.Empty);
		//共通ボスの場合は同一のボス討伐数を返す
		if(monsterName == "Monster_Masamune"){
			monsterName = "Monster_SeppukuMasamune";
		}else if(monsterName == "Monster_BossKaityou_A"){
			monsterName = "Monster_BossKaityou_B";
		}
		return EventSequenceFunctions.GetInstance().ExcuteGetBeatedMonsterCount(monsterName);
	}

	/**
	 * 高速演出モード判定.
	 */ 
	public bool IsFastForwardMode()
	{
		return Time.timeScale > 1.0f;
	}

	/**
	 * 高速演出モードをon/off切り替え.
	 */ 
	public void SetFastForwardMode(bool isFastForward, Action callback = null, float timeScale = 1.0f, float sePitch = 1.0f, float bgmPitch = 1.0f)
	{
		if (isFastForward)
		{
			float pressCount = (this.GetCurrentSubState().name == "GameState") ? FAST_FORWARD_PRESS_COUNT_DUNGEON : FAST_FORWARD_PRESS_COUNT_ROOM;
			if (_currentFastForwardPressCount < pressCount)
			{
				_currentFastForwardPressCount += Time.deltaTime;
			}
			else
			{
				Application.targetFrameRate = 45;
				Time.timeScale = timeScale;
				DRAudioManager.GetInstance().SetSEPitch(sePitch);
				DRAudioManager.GetInstance().SetLoopSEPitch(sePitch);
				DRAudioManager.GetInstance().SetBGMPitch(bgmPitch);
				if (callback != null)
				{
					callback();
				}
			}
		}
		else
		{
			Application.targetFrameRate = 30;
			_currentFastForwardPressCount = 0.0f;
			Time.timeScale = 1.0f;
			DRAudioManager.GetInstance().SetSEPitch(1.0f);
			DRAudioManager.GetInstance().SetLoopSEPitch(1.0f);
			DRAudioManager.GetInstance().SetBGMPitch(1.0f);
			if (callback != null)
			{
				callback();
			}
		}
	}
	
	/**
	 * LuaのMSMへ通知.
	 */ 
	public void ShowShopAndNewsButtonRequest()
	{
		CallEvent(this.gameObject, "EvShowShopAndNewsButtonRequest");
	}
	
	/**
	 * LuaのMSMへ通知.
	 */ 
	public void ShowOptionRequest()
	{
		CallEvent(this.gameObject, "EvShowOptionRequest");
	}
	
	/**
	 * LuaのMSMへ通知.
	 */ 
	public void ShowSpellFormRequest()
	{
		CallEvent(this.gameObject, "EvShowSpellFormRequest");
	}
	
	/**
	 * LuaのMSMへ通知.
	 */ 
	public void ChangeRoomEventRequest()
	{
		CallEvent(this.gameObject, "EvChangeRoomEventRequest");
	}

	/**
	 * InAppPurchaseコネクト完了時にLuaのMSMへ通知.
	 */
	public void OnCompleteInAppPurchaseConnect()
	{
		CallEvent(this.gameObject, "EvOnCompleteInAppPurchaseConnect");
	}

	/**
	 * 決済処理完了時にLuaのMSMへ通知.
	 */
	public void OnPurchased()
	{
		CallEvent(this.gameObject, "EvOnPurchased");
	}

	/**
	 * 決済処理失敗時にLuaのMSMへ通知.
	 */
	public void OnInAppPurchaseError()
	{
		CallEvent(this.gameObject, "EvOnInAppPurchaseError");
	}

	public void PresentItem(string id, int num, string from, bool isUpdateView = false)
	{
		if (string.IsNullOrEmpty(from))
		{
			from = SaveData.UserItem.eLogFrom.Prs.ToString();
		}
		if (id == "onigiri1")
		{
			PlayerParamsManager.GetInstance().AddOnigiri(num, from);
			if (isUpdateView)
			{
				RoomViewController.GetInstance().UpdateStatusView();
			}
		}
		else if (id == "goodkey1")
		{
			PlayerParamsManager.GetInstance().AddDungeonKey(num, from);
		}
		else if (id == "sokoadd10")
		{
			PlayerParamsManager.GetInstance().AddSokoAdd10(num, from);
		}
		else if (id == "ducks")
		{
			PlayerParamsManager.GetInstance().AddDucks(from);
		}
		else if (id == "hako")
		{
			PlayerParamsManager.GetInstance().AddHako(from);
		}
		else if (id == "memory")
		{
			PlayerParamsManager.GetInstance().AddMemory(from);
		}
		else if (id == "sato")
		{
			PlayerParamsManager.GetInstance().AddSato(from);
		}
		else if (id == "kamenoyu")
		{
			PlayerParamsManager.GetInstance().AddKamenoyu(from);
		}
		else if (id == "jalnotor")
		{
			PlayerParamsManager.GetInstance().AddJalnotor(from);
		}
		else if (id == "pharaoh")
		{
			PlayerParamsManager.GetInstance().AddSuperPharaoh(from);
		}
		else if (id == "premium")
		{
			PlayerParamsManager.GetInstance().AddPremiumSet(from);
		}
		else
		{
			for (; num>0; num--)
			{
				EventSequenceFunctions.GetInstance().ExcuteAddUserItem(id, from);
			}
			if (from == SaveData.UserItem.eLogFrom.SSS.ToString() && !SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle)
			{
				bool isEnabledDownloadAssetBundle = false;
				if (id.Contains("Weapon_") || id.Contains("Shield_") || id.Contains("Armor_") || id.Contains("Helmet_"))
				{
					EquipmentsMasterData equipmentMaster = EquipmentsMasterManager.GetInstance().GetMasterData(id);
					isEnabledDownloadAssetBundle = (equipmentMaster != null && equipmentMaster.material == "none");
				}
				else if (!id.StartsWith("SpecialDrop_"))
				{
					isEnabledDownloadAssetBundle = true;
				}
				SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = isEnabledDownloadAssetBundle;
				
				if (isEnabledDownloadAssetBundle)
				{
					Debug.LogWarning("App PresentItem isEnabledDownloadAssetBundle = true id:"+id);
				}
			}
		}
	}
	
	public void OnSpellFormDataReceived(string result)
	{
		if (CheckSpellFormat(result))
		{
			_parsedLockDungeonSpellFrom = result;
			CallEvent(this.gameObject, "EvSpellFormDataReceived");
		}
		else
		{
			_parsedLockDungeonSpellFrom = null;
		}
	}
	
	public void OnImageUrlReceived(string url)
	{
		_imageUrlFromWebView = url;
		CallEvent(this.gameObject, "EvImageUrlReceived");
	}
	
	public string ConvertMonsterPrefabName(string prefab, bool isReferMonsterCollection = false)
	{
		if (!string.IsNullOrEmpty(prefab))
		{
			bool hasGoki = false;
			if (!isReferMonsterCollection)
			{
				hasGoki = (prefab.Contains("Cockroach") || prefab.Contains("GokiGold"));
			}
			else
			{
				hasGoki = (prefab == "Monster_Insect" || prefab == "Monster_InsectGold");
			}
			DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
			if (hasGoki && masterData != null && masterData.isUnlockMaroyakaGoki && SaveDataManager.GetInstance().PlayerParams.isMaroyakaGoki)
			{
				return string.Format("{0}2", prefab);
			}
		}
		
		return prefab;
	}
	
	public void SetUserIDForSmartBeat()
	{
		string userID = PlayerParamsManager.GetInstance().GetUserID();
		if (!string.IsNullOrEmpty(userID))
		{
			Debug.Log("@@@ [SMART BEAT]: userID="+userID);
			#if UNITY_ANDROID
			SmartBeat.SmartBeat.setUserId(userID);
			#endif
		}
	}
	
	public void SetUserIdForMetaps()
	{
	}
	
	public void SetUserLevelForMetaps()
	{
	}
	
	/* ソコが240買ったよ.購入額、謝罪DLのチェック */
	/* ソコ240 と 課金額の計算 と 謝罪DLのチェック　が 搭載されていないバージョンのユーザに対応する為の処理 */
	/* 古王国が 309 になった時から課金額が正常になる */
	public bool CheckSaveDataForBoot()
	{
		bool isWaitCheck = false;
		
		if (!SaveDataManager.GetInstance().UnConsumableData.checkSoko240Purchased
			|| !SaveDataManager.GetInstance().UnConsumableData.doneCalcTotalPurchasedPrice
			|| !SaveDataManager.GetInstance().UnConsumableData.doneUpdateTotalPurchasedPriceApology
			)
		{
			InAppPurchasePlugin.LoadPurchaseHistory();
			isWaitCheck = true;
		}

		/* 265 以前のバイナリ は stampsheet 89, 90 のループフラグを設定してあるので修正 */
		if (SaveDataManager.GetInstance().EventControl.CheckStampSheetLoopedThenFix())
		{
			int curSheet = SaveDataManager.GetInstance().EventControl.curSheet;
			PlayerParamsManager.GetInstance().AddItemLog("curSheet: "+curSheet, SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("** STAMP SHEET FIX **", SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
		}

		return isWaitCheck;
	}

	public void OnLoadPurchaseHistory(string result)
	{
		if (!SaveDataManager.GetInstance().UnConsumableData.checkSoko240Purchased)
		{
			SaveDataManager.GetInstance().UnConsumableData.CheckPurchaseHistoryForSoko240(result);
		}

		if (!SaveDataManager.GetInstance().UnConsumableData.doneCalcTotalPurchasedPrice)
		{
			SaveDataManager.GetInstance().UnConsumableData.CalcTotalPurchasePrice(result);
		}
	}

	private IEnumerator WaitCheckSaveDataFinished(Action callback)
	{
		yield return new WaitForSeconds(0.1f);
		while (!SaveDataManager.GetInstance().UnConsumableData.checkSoko240Purchased)
		{
			Debug.Log("@@@ SOKO 240 CHECK WAIT...");
			yield return new WaitForSeconds(Time.deltaTime);
		}
		while (!SaveDataManager.GetInstance().UnConsumableData.doneCalcTotalPurchasedPrice)
		{
			Debug.Log("@@@ CALC TOTAL PURCHASED PRICE WAIT...");
			yield return new WaitForSeconds(Time.deltaTime);
		}
		if (!SaveDataManager.GetInstance().UnConsumableData.doneUpdateTotalPurchasedPriceApology)
		{
			CheckUserSupportListForTotalPurchasePrice(callback);
		}
		else
		{
			callback();
		}
	}

	private void CheckUserSupportListForTotalPurchasePrice(Action callback)
	{
		SupportListMasterManager.GetInstance().UpdateSupportListRequest((SupportListMasterData[] supportDataArray) => {
			foreach (SupportListMasterData item in supportDataArray)
			{
				SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(item.itemID, item.count);
			}
			SaveDataManager.GetInstance().UnConsumableData.doneUpdateTotalPurchasedPriceApology = true;
			SaveUtility.Write("serializeSaveData");
			callback();
		}, (string error) => {				
			string errorCode = error;
			SystemUIController.GetInstance().ShowConnectionErrorWindow(() => {
				this.CheckUserSupportListForTotalPurchasePrice(callback);
			}, errorCode);
		}, true);
	}

	public void UpdateRegionThenLang()
	{
		RegionInfo.SetRegion(SaveDataManager.GetInstance().REGION);
		LangInfo.SetLang(SaveDataManager.GetInstance().LANG);
	}

	public void ReloadScene()
	{
		Debug.LogWarning("@@@ *** App.ReloadScene ***");
		EventSequenceFunctions.GetInstance().ExcuteEventPlayable("false", true);
		DRAudioManager.GetInstance().Finish();
		MelteRen.GetInstance().ResetAll();
		Application.LoadLevel("druyoro_reload");
	}

	void OnDestroy()
	{
		Debug.LogWarning("@@@ *** App.OnDestroy ***");
		ActorManager.isSSActive = false;
		ShopItemManager.GetInstance ().ResetShopItemDictionary ();
		MonsterMasterManager.GetInstance().ResetMasterDataKeyArray();
		EquipmentsMasterManager.GetInstance().ResetMasterDataKeyArray();
		LockDungeonSearchView.InitCacheAll();
		instance = null;
	}

}
