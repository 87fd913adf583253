/*
 * Persists per-player event scheduling state and stamp-sheet progress, and chooses which scripted
 * room event to start. Read and Write move the fields through StringData as id-tagged values
 * between OBJECT_START and OBJECT_END, and Reset supplies the default for any id the stream leaves
 * out. CheckEventReadyThenCall first runs the daily flag reset. It then polls a fixed list of
 * event sources in priority order and dispatches the first event id found to the Lua context. The
 * lastTimes and waitTimes lists hold one slot per eCheckId value, and the Get/Set time methods
 * address them by that enum's names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SaveData
{
[System.Serializable]
public class EventControl
{
	//----------------------------------------------------------
	// Const & Types & Enums
	//----------------------------------------------------------
	protected enum eId {
		/// <summary>
		/// Numeric tags written before each value in the stream and mapped back by Read, so
		/// existing numbers must stay fixed for older saves to load.
		/// </summary>
		invalid	= -1,
		lastTimes		= 0,
		waitTimes		= 1,
		unixtimeAtInstall		= 2,
		unixtimeLastFlagReset		= 3,
		numFlagReset		= 4,
		isWelcomCampaignActive		= 5,
		curSheet = 6,
		curStamp = 7,
		totalSheet = 8,
		totalStamp = 9,
		finishSheet = 10,
		max
	};
	
	/// <summary>
	/// Slot order of lastTimes and waitTimes. The enum names double as the string targets accepted
	/// by the Get/Set time methods, and max gives the slot count of 7.
	/// </summary>
	protected enum eCheckId {
		Time		= 0,
		Day			= 1,
		Interval_A	= 2,
		Interval_B	= 3,
		Interval_C	= 4,
		Interval_D	= 5,
		Interval_E	= 6,
        max
    }

	//----------------------------------------------------------
	// Fields
	//----------------------------------------------------------
	[SerializeField]
	protected List<long> m_lListLastTimes;
	[SerializeField]
	protected List<long> m_lListWaitTimes;
	/// <summary>
	/// Server time of the first flag reset; zero or below makes checkFlagResetForGoship treat the
	/// next call as a first run.
	/// </summary>
	[SerializeField]
	protected System.Int64 m_lUnixtimeAtInstall;
	[SerializeField]
	protected System.Int64 m_lUnixtimeLastFlagReset;
	[SerializeField]
	protected int m_nNumFlagReset;
	[SerializeField]
	protected bool m_bIsWelcomCampaignActive;

	[SerializeField]
	protected int m_nCurSheet;
	[SerializeField]
	protected int m_nCurStamp;
	[SerializeField]
	protected int m_nTotalSheet;
	[SerializeField]
	protected int m_nTotalStamp;
	/// <summary>
	/// One-based number of the last completed sheet, set to curSheet + 1 when a sheet fills; 0
	/// means none recorded.
	/// </summary>
	[SerializeField]
	protected int m_nFinishSheet;


	//----------------------------------------------------------
	// Properties
	//----------------------------------------------------------
	public List<long> lastTimes{ get{return m_lListLastTimes;} set{ m_lListLastTimes = value; } }
	public List<long> waitTimes{ get{return m_lListWaitTimes;} set{m_lListWaitTimes = value;} }
	public System.Int64 unixtimeAtInstall { get{return m_lUnixtimeAtInstall;} set{m_lUnixtimeAtInstall = value;} }
	public System.Int64 unixtimeLastFlagReset { get{return m_lUnixtimeLastFlagReset;} set{m_lUnixtimeLastFlagReset = value;} }
	public int numFlagReset { get{return m_nNumFlagReset;} set {m_nNumFlagReset = value;} }
	public bool isWelcomCampaignActive { get{return m_bIsWelcomCampaignActive;} set { m_bIsWelcomCampaignActive = value; } }
	public int curSheet { get{return m_nCurSheet;} set { m_nCurSheet = value; } }
	public int curStamp{ get{return m_nCurStamp;} set { m_nCurStamp = value; } }
	public int totalSheet{ get{return m_nTotalSheet;} set { m_nTotalSheet = value; } }
	public int totalStamp{ get{return m_nTotalStamp;} set { m_nTotalStamp = value; } }
	public int finishSheet{ get{return m_nFinishSheet;} set { m_nFinishSheet = value; } }

	//----------------------------------------------------------
	// Function
	//----------------------------------------------------------
	public EventControl()
	{
		Reset();
	}
	
	public EventControl(StringData sd)
	{
		// Reset runs first so any id missing from the stream keeps its default instead of being
		// left null.
		Reset();
		Read(sd);
	}

	public void Reset()
	{
		// Both lists are rebuilt with one zero per eCheckId slot, which the indexed writes
		// elsewhere rely on.
		lastTimes = new List<long>();
		waitTimes = new List<long>();
		for ( int i = 0; i < (int)eCheckId.max; i++ ){
			lastTimes.Add(0);
			waitTimes.Add(0);
		}
		unixtimeAtInstall = 0;
		unixtimeLastFlagReset = 0;
		numFlagReset = 0;
		isWelcomCampaignActive = false;
		curSheet = 0;
		curStamp = 0;
		totalSheet = 0;
		totalStamp = 0;
		finishSheet = 0;
	}

	public void Read(StringData sd) 
	{
		// Consumes id/value pairs until OBJECT_END; an id with no case here reads no value.
		// Without a leading OBJECT_START every field keeps its current value.
		if ( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START) ){
			while ( !sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END) ){
				eId nTypeID = (eId)sd.ReadNextId();
				switch (nTypeID) {
				case eId.lastTimes:			lastTimes = sd.ReadNextDataLongList(); break;
				case eId.waitTimes:			waitTimes = sd.ReadNextDataLongList(); break;
				case eId.unixtimeAtInstall:	unixtimeAtInstall = sd.ReadNextDataLong(); break;
				case eId.unixtimeLastFlagReset:	unixtimeLastFlagReset = sd.ReadNextDataLong(); break;
				case eId.numFlagReset:			numFlagReset = sd.ReadNextDataInt(); break;
				case eId.isWelcomCampaignActive:			isWelcomCampaignActive = sd.ReadNextDataBool(); break;
				case eId.curSheet:			curSheet = sd.ReadNextDataInt(); break;
				case eId.curStamp:			curStamp = sd.ReadNextDataInt(); break;
				case eId.totalSheet:			totalSheet = sd.ReadNextDataInt(); break;
					case eId.totalStamp:			totalStamp = sd.ReadNextDataInt(); break;
				case eId.finishSheet:			finishSheet = sd.ReadNextDataInt(); break;
				}
			}
		}

		// Backfills finishSheet when a save carries totalSheet but no finishSheet: totalSheet 4
		// with finishSheet 0 gives finishSheet 4.
		if( finishSheet == 0 && totalSheet!=0 ){
			finishSheet = totalSheet;
		}
	}

	public void Write(StringData sd) 
	{
		sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);
		// The two time lists are always written. Every other field is written only when non-zero
		// or true, so on load an omitted field falls back to the same default through Reset.
		sd.WriteId((int)eId.lastTimes);
		sd.WriteDataLongList(lastTimes);
		sd.WriteId((int)eId.waitTimes);
		sd.WriteDataLongList(waitTimes);
		if ( unixtimeAtInstall != 0 ){
			sd.WriteId((int)eId.unixtimeAtInstall);
			sd.WriteDataLong(unixtimeAtInstall);
		}
		if ( unixtimeLastFlagReset != 0 ){
			sd.WriteId((int)eId.unixtimeLastFlagReset);
			sd.WriteDataLong(unixtimeLastFlagReset);
		}
		if ( numFlagReset != 0 ){
			sd.WriteId((int)eId.numFlagReset);
			sd.WriteDataInt(numFlagReset);
		}
		if ( isWelcomCampaignActive ){
			sd.WriteId((int)eId.isWelcomCampaignActive);
			sd.WriteDataBool(isWelcomCampaignActive);
		}
		if(curSheet != 0 ){
			sd.WriteId((int)eId.curSheet);
			sd.WriteDataInt(curSheet);
		}
		if( curStamp != 0 ){
			sd.WriteId((int)eId.curStamp);
			sd.WriteDataInt(curStamp);
		}
		if(totalSheet != 0){
			sd.WriteId((int)eId.totalSheet);
			sd.WriteDataInt(totalSheet);
		}
		if( totalStamp != 0 ){
			sd.WriteId((int)eId.totalStamp);
			sd.WriteDataInt(totalStamp);
		}
		if( finishSheet != 0 ){
			sd.WriteId((int)eId.finishSheet);
			sd.WriteDataInt(finishSheet);
		}
		sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
	}

	public bool CheckEventReadyThenCall()
	{
        // Runs before the tutorial gate, so the daily reset and the comeback campaign step happen
        // on every call even when no event can fire.
        checkFlagResetForGoship();

		// カムバックキャンペーン
		SaveDataManager.GetInstance().ComebackCampaign.UpdateCampaignStep();

		// チュートリアル未開始なら処理しない
		if ( !SaveDataManager.GetInstance().Flag.IsTutorialStarted() ){
			return false;
		}

		// Each source below is consulted only while event_id is still null or empty, so the
		// earlier source wins: Mamazon, shop bonus, add-shop purchase event, comeback campaign,
		// welcome campaign, Lua room code, then the time-based checks. The replace-dungeon finish
		// check runs unconditionally between the welcome and Lua steps.
		string event_id = null;
		// マママズのイベントチェック
		if ( string.IsNullOrEmpty(event_id) ){
			event_id = SaveDataManager.GetInstance().UnConsumableData.CheckEventIdForMamazon();
		}

		// 特定商品購入回数の購入後イベントチェック
        if (!DRMasterManager.GetInstance().IsPurchaseReviewVersion() && string.IsNullOrEmpty(event_id))
		{
			// Both shop sources are skipped while IsPurchaseReviewVersion reports true.
			if (SaveDataManager.GetInstance().EventShopBonusItem.IsExistNotReceiveBonusItem())
			{
				event_id = SaveDataManager.GetInstance().EventShopBonusItem.GetReceiveBonusItemEventID();
			}
		}

        if (!DRMasterManager.GetInstance().IsPurchaseReviewVersion() && string.IsNullOrEmpty(event_id))
        {
            string purchaseId = SaveDataManager.GetInstance().PlayerParams.GetNotCompleteAddshopItemEventPurchaseID();
            AddShopItemInfo addShopItemInfo = AddShopItemInfoManager.GetInstance().GetAddShopItemInfoByPurchaseID(purchaseId);
            if (addShopItemInfo != null)
            {
                if (addShopItemInfo.IsExsitEvent())
                {
                    event_id = addShopItemInfo.eventName;
                    // The purchase id is stored under targetPurchaseID only when an event was
                    // found; an info without one only logs an error and leaves event_id empty.
                    SaveDataManager.GetInstance().Flag.setVal("targetPurchaseID", purchaseId);
                }
                else
                {
                    Debug.LogError("Not Found AddShopItemEvent. ShopItemID=" + addShopItemInfo.shopItemId);
                }
            }
        }
		
		// ComebackCampign
		if ( string.IsNullOrEmpty(event_id) ){
			event_id = SaveDataManager.GetInstance().ComebackCampaign.CheckEventIdForCampaign();
		}
		
		// ウェルカムキャンペーン
		if ( string.IsNullOrEmpty(event_id) ){
			event_id = checkEventIdForWelcomeCampaign();
		}
		
		// 入れ替えダンジョンの監禁イベントチェック
		DRMasterManager.GetInstance().CheckThenCallFinishEventForReplaceDungeon();
		
		// 部屋イベント用のLuaコードチェック
		if ( string.IsNullOrEmpty(event_id) ){
			event_id = checkEventIdForLuaCode();
		}
		
		// 時間帯によるイベント
		if ( string.IsNullOrEmpty(event_id) ){
			event_id = checkEventIdForGoship();
		}
		
		// The chosen id is not kept, so if the duck check below fails the next call repeats the
		// selection. Side effects already made, such as the targetPurchaseID flag, stay in place.
		if ( event_id != null ){
			Debug.LogWarning("@@@ CheckEventReadyThenCall: CALL EVENT id="+event_id);
			
			// あひる待機中なら処理しない
			{
				// The Lua function must return exactly the string "true"; any other result,
				// including a non-string, cancels dispatch and returns false.
				SLua.LuaFunction efunc = MelteRen.GetInstance().luaContext["is_duck_event_ready"] as SLua.LuaFunction;
				object luares = efunc.call();
				string strRes = luares as string;
				if ( strRes != "true" ){
					Debug.LogError("@@@ CheckEventReadyThenCall: ducks are not ready...");
					return false;
				}
			}
			
			// 直後のイベント発動のために監視クラスは解体する
			MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
			
			// イベントを発動する
			string escapedId = event_id.Replace("\\", "\\\\").Replace("'", "\\'");
			// Backslashes are doubled before single quotes are escaped, so the id sits inside the
			// single-quoted Lua literal without the quote escapes being doubled again; a'b becomes
			// a\'b.
			MelteRen.GetInstance().luaContext.doString("DispatchEvent('"+escapedId+"')");
			
			return true;
		}
		
		return false;
	}

	//--------------------------------------------
	// プライベート関数
	//--------------------------------------------
	private string checkEventIdForLuaCode()
	{
		// A non-string or empty result becomes null, so CheckEventReadyThenCall moves on to the
		// next source.
		object resobj = MelteRen.GetInstance().CallFunction("RoomRewordEvent.CheckEventForAlrelinRoom");
		string resstr = resobj as string;
		if ( !string.IsNullOrEmpty(resstr) ){
			return resstr;
		}

		return null;
	}

	private string checkEventIdForWelcomeCampaign()
	{
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForWelcomeCampaign"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForWelcomeCampaign");
			// The lookup in luaContext beforehand means a script lacking this function yields null
			// without a call.
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}

		return null;
	}

	private string checkEventIdForGoship()
	{
		// With the control disabled none of the seven checks run. Otherwise they are tried as
		// Time, Day, then Interval A to E, and the first non-empty string is returned; a missing
		// Lua function is skipped.
		if ( !DRMasterManager.GetInstance().IsGoshipEventControlEnable() ){
			return null;
		}
		
		// 時間帯によるイベント
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForTime"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForTime");
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}
		
		// 日付によるイベント
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForDay"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForDay");
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}
		
		// カスタムイベント_A
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForIntervalA"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForIntervalA");
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}
		
		// カスタムイベント_B
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForIntervalB"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForIntervalB");
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}
		
		// カスタムイベント_C
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForIntervalC"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForIntervalC");
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}
		
		// カスタムイベント_D
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForIntervalD"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForIntervalD");
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}
		
		// カスタムイベント_E
		// LuaFunc存在チェック
		if(MelteRen.GetInstance().luaContext["RoomEvent.CheckEventForIntervalE"] != null){
			// Luaを実行しイベント判定
			object resobj = MelteRen.GetInstance().CallFunction("RoomEvent.CheckEventForIntervalE");
			string resstr = resobj as string;
			if ( !string.IsNullOrEmpty(resstr) ){
				return resstr;
			}
		}
		
		return null;
	}

	// 初回起動時・日付変更時のフラグリセット
	private bool checkFlagResetForGoship()
	{
		// Same gate as checkEventIdForGoship: while it is off, the stored times and counters are
		// left untouched.
		if ( !DRMasterManager.GetInstance().IsGoshipEventControlEnable() ){
			return false;
		}
		
		bool bIsExecute = false;

		// Server time is used for every stamp here; the local calendar day is derived from it
		// below.
		Int64 now = PlayerParamsManager.GetInstance().GetServerTime();
		
		// アンインストール or 初回起動時の処理
		if ( unixtimeAtInstall <= 0 ){
			// 行動ログ
			PlayerParamsManager.GetInstance().AddItemLog("* UWASA ALL RESET *", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
			// 全チェックフラグをリセットして、実行カウンターをリセットする
			Debug.LogWarning("@@@ EventControl.CheckFlagReset: ALL RESET");
			// Indexes slots 0 to 6 directly, so both lists need at least eCheckId.max entries, as
			// Reset provides. This branch also falls into the common reset block below, taking
			// numFlagReset from 0 to 1, so the first-run log reads DAY:1.
			for ( int i = 0; i < (int)eCheckId.max; i++ ){
				lastTimes[i]	= now;
				waitTimes[i]	= now;
			}
			// 初回起動時サーバ時刻
			unixtimeAtInstall = now;
			// 最終リセット時の時刻
			unixtimeLastFlagReset = now;
			// 初回起動日なら0
			numFlagReset = 0;
			// ここで実行フラグ返して落とす
			bIsExecute = true;
		}
		// 日付変更時の処理
		else {
			// ローカル時刻を取得
			string localDate = LocaleTimeInfo.GetUnixTimeStamp(now);
			// Both stamps are reduced to a digits-only integer. The comparison orders days
			// correctly as long as the formatted date has fixed-width year, month and day fields
			// in that order.
			string localDatePrev = LocaleTimeInfo.GetUnixTimeStamp(unixtimeLastFlagReset);

			// space 以降を切り捨て 2015/01/01 09:44:55 → 2015/01/01
			localDate = localDate.Substring( 0, localDate.IndexOf(' ') );
			localDatePrev = localDatePrev.Substring( 0, localDatePrev.IndexOf(' ') );
			// slash を切り捨て 2015/01/01 → 20150101
			localDate = localDate.Replace("/", string.Empty);
			localDatePrev = localDatePrev.Replace("/", string.Empty);

			// 整数比較
			int iDate = 0;
			int iDatePrev = 0;
			// If either string fails to parse, no reset happens. Only a strictly larger value
			// triggers a reset, so repeated calls on one local day reset once. A smaller value
			// only logs INVALID DATE and keeps unixtimeLastFlagReset unchanged.
			if ( int.TryParse(localDate, out iDate) && int.TryParse(localDatePrev, out iDatePrev) ) {
				// 昨日よりも今日だったら実行フラグ返して落とす
				if ( iDate > iDatePrev ){
					Debug.LogWarning("@@@ EventControl.CheckFlagReset: DAILY RESET: "+localDate+" > "+localDatePrev);
					bIsExecute = true;
				}
				// おかしい
				else if ( iDate != iDatePrev ){
					Debug.LogWarning("@@@ EventControl.CheckFlagReset: INVALID DATE: "+localDate+" != "+localDatePrev);
				}
			}
		}

		// リセット実行
		if ( bIsExecute ){
			// リセット日更新
			unixtimeLastFlagReset = now;
			// 実行回数を加算
			numFlagReset++;
			// Lua側の日次フラグをリセットする
			object resobj = MelteRen.GetInstance().luaContext["RoomEvent.ResetDailyFlags"];
			// ResetDailyFlags is called only if the Lua side defines it; the reset time and
			// counter are updated either way.
			if(resobj != null){
				MelteRen.GetInstance().CallFunction("RoomEvent.ResetDailyFlags");
			}
			// 行動ログ
			PlayerParamsManager.GetInstance().AddItemLog("* UWASA DAY:"+numFlagReset+" *", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
		}
		
		return bIsExecute;
	}

	// 最終更新時刻の取得
	public long GetLastTime(string target)
	{
		// Matches target against the eCheckId names with case-sensitive equality, so "Interval_C"
		// reads slot 4; an unknown name logs an error and returns -1.
		for ( int i = 0; i < (int)eCheckId.max; i++ ){
			string key = ((eCheckId)i).ToString();
			if ( target == key ){
				return lastTimes[i];
			}
		}

		Debug.LogError("@@@ GetLastTime: INVALID TARGET: "+target);
		return -1;
	}

	// 最終更新時刻の設定
	public void SetLastTime(string target, long unixtime)
	{
		// "All" なら全チェックに対して
		if ( target == "All" ){
			// "All" overwrites every slot. Otherwise only the slot whose enum name matches is set,
			// and an unknown name just logs an error.
			for ( int i = 0; i < (int)eCheckId.max; i++ ){
				lastTimes[i] = unixtime;
			}
			return;
		}

		// それ以外は個別指定する
		for ( int i = 0; i < (int)eCheckId.max; i++ ){
			string key = ((eCheckId)i).ToString();
			if ( target == key ){
				// 実行可能になった時刻を設定する
				lastTimes[i] = unixtime;
				return;
			}
		}

		Debug.LogError("@@@ SetLastTime: INVALID TARGET: "+target);
	}

	// イベント可能チェックまでの待機時間を取得
	public long GetWaitTime(string target)
	{
		// Same lookup as GetLastTime, returning -1 for an unknown target.
		for ( int i = 0; i < (int)eCheckId.max; i++ ){
			string key = ((eCheckId)i).ToString();
			if ( target == key ){
				return waitTimes[i];
			}
		}
		
		Debug.LogError("@@@ GetWaitTime: INVALID TARGET: "+target);
		return -1;
	}
	
	// イベント可能チェックまでの待機時間を設定
	public void SetWaitTime(string target, long unixtime)
	{
		// "All" なら全チェックに対して
		if ( target == "All" ){
			// Mirrors SetLastTime for the waitTimes list, including the "All" case.
			for ( int i = 0; i < (int)eCheckId.max; i++ ){
				waitTimes[i] = unixtime;
			}
			return;
		}
		
		// それ以外は個別指定する
		for ( int i = 0; i < (int)eCheckId.max; i++ ){
			string key = ((eCheckId)i).ToString();
			if ( target == key ){
				// イベント可能チェックまでの待機時間を設定する
				waitTimes[i] = unixtime;
				return;
			}
		}
		
		Debug.LogError("@@@ SetWaitTime: INVALID TARGET: "+target);
	}

	// ウエルカムキャンペーンを開始する
	public void CheckForWelcomeCampaign()
	{
		// availableでないためチェックしない
		if ( !DRMasterManager.GetInstance().IsWelcomeCampaignEnable() ){
			// When the master switch is off, nothing is logged and the flag keeps its value.
			return;
		}
		
		// ログ追加
		PlayerParamsManager.GetInstance().AddItemLog("* WELCOME CAMPAIGN ON *", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
		
		Debug.LogWarning("@@@ WELCOME CAMPAIGN START !!");
		isWelcomCampaignActive = true;
	}

	/// <summary>
	/// 日付変更時にスタンプシートのスタンプ進行を行います
	/// </summary>
	public void FixStampSheetThenNextDay()
	{
		// 現在のスタンプシートを取得
		StampSheetMasterData stampMaster = StampSheetMasterManager.GetInstance().GetMasterData("normal_"+(curSheet+1).ToString());
		// マスター取得成功
		if(stampMaster != null)
		{
			// 解放チェック用の文字列をセット
			string unLockCondition = string.Empty;
			// 配列範囲内かチェック
			if(0 <= curStamp && curStamp < 30)
				unLockCondition = stampMaster.arrBonus[curStamp];// ご褒美の品を取得
			// ご褒美が存在する場合
			if(!string.IsNullOrEmpty(unLockCondition))
				App.GetInstance().PresentItem(unLockCondition,1,UserItem.eLogFrom.SSS.ToString(),unLockCondition == "onigiri1");// 配布
		}
		// スタンプシートの進行
		totalStamp += 1;
		// The counters advance even when the master lookup failed, so a missing sheet only skips
		// the reward. The master key is "normal_" plus curSheet + 1, so sheet 0 reads normal_1,
		// and the reward index is the stamp count before this increment.
		curStamp += 1;
		// 30あつまったらシート進行
		if(curStamp >= 30)
		{
			// Worked case with sheetMax 3: curSheet 2 and curStamp 29 give curStamp 30, so
			// finishSheet becomes 3 and totalSheet grows by one. curSheet then moves to 3 and is
			// clamped back to 2, and curStamp returns to 0.
			finishSheet = curSheet + 1;
			totalSheet += 1;
			curSheet += 1;// シート進行
			int sheetMax = StampSheetMasterManager.GetInstance().GetSheetMax();
			if(curSheet >= sheetMax)
				curSheet = sheetMax - 1;
			curStamp = 0;// スタンプを0に戻す
		}
	}

	/// <summary>
	/// 完成済みのシートに留まっている場合の救済方法
	/// </summary>
	public bool CheckStampSheetLoopedThenFix()
	{
		// シート完成情報が有りかつ現在のシートとシート完成情報のシートが同じだったら
		if(0 < finishSheet && finishSheet >= curSheet + 1)
		{
			// Moves past a sheet that finishSheet marks complete, but only when a next sheet
			// exists. In the case above, finishSheet 3 and curSheet 2 pass the first test, yet 2 +
			// 1 < 3 fails, so false is returned.
			int sheetMax = StampSheetMasterManager.GetInstance().GetSheetMax();
			if(curSheet+1 < sheetMax)
			{
				curSheet += 1;// シート進行
				curStamp = 0;// スタンプを0に戻す
				return true;
			}
		}
		return false;
	}
}

}
