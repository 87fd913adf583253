/*
 * Keeps one shared in-memory copy of the player's save state and turns it into a single text
 * string and back. GetDataString writes a version number, then each field tagged with an eId
 * number between object start and end keywords, and puts an MD5 hash of that text in front.
 * ReadDataString checks that hash when the prefix is present, resets the state and hands each
 * tagged value back to its field. Both go through the one StringData buffer in m_oSD, so they must
 * not interleave. The hikkoshi methods reuse this round trip to restore received data under this
 * device's UUID.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;

/// <summary>
/// セーブデータ管理
/// </summary>
[Serializable]
public class SaveDataManager
{
	/// <summary>
	/// The hash prefix is VERIFY_CODE_START, the hex hash, then VERIFY_CODE_END, e.g. "VCP=" + hash
	/// + "," + body; the reader cuts at the first comma, which works because a hex hash holds none.
	/// </summary>
	public const string VERIFY_CODE_START = "VCP=";
	public const string VERIFY_CODE_END = ",";

	/// <summary>
	/// Passed to ReadDataString's errorCallback on a hash mismatch; SetDataStringFromHikkoshi
	/// compares against this exact text to choose its error code.
	/// </summary>
	public const string VERIFY_ERROR_MESS = "MD5-ERROR";

	// バージョン
	public const int SAVE_DATA_VERSION = 2000;

	// 4桁目の桁(0)=重大な改造 1=入力欄による改造1 2=入力欄による改造2 (入力欄とは datastring.inputdata)
	// 3桁目の桁(0)=バックアップが存在しない 1=バックアップが存在する
	public const string READ_SQL_ERROR = "000";			// 0000
														// 1100
	public const string PARSE_SAVE_DATA_ERROR = "001";
	public const string PARSE_DUNGEON_DATA_ERROR = "002";

	/// <summary>
	/// Returned by SetDataStringFromHikkoshi when the callback message equals VERIFY_ERROR_MESS;
	/// every other read error maps to PARSE_SAVE_DATA_ERROR.
	/// </summary>
	public const string VERIFY_SAVE_DATA_ERROR = "010";

	/// <summary>
	/// データ受け渡し用クラス
	/// </summary>
	protected static SaveDataManager instance = null;

	//20140523 ssh起動時のみのjailbreakが検出できないと検出された為、jailbreakの検出を起動時のみではなくランタイムで検知するように変更した。
	//起動時にcheckスレッドが動いた場合にのみ起動時jailbreakを表示するため、確定的なサーバ記録クリアは出来ないにしろ複数回の起動を続ける事でクリアが
	//出来てしまう。
	//そこで、起動時jailbreakを検知した場合は一度保存データに記録し、記録されている間は何度でも起動時jailbreak画面を表示することでユーザーアクションをとる事を
	//事実上不可能にさせる。
	[SerializeField] protected string m_strUUID = null;
	/// <summary>
	/// Written only when true, and Reset leaves it untouched, so once set it stays set through
	/// later resets and through reads whose data omits it.
	/// </summary>
	[SerializeField] protected bool m_bJailBreakLog = false;
	/// <summary>
	/// Like m_bJailBreakLog, this and m_bGod are read and written as tagged flags but never cleared
	/// by Reset.
	/// </summary>
	[SerializeField] protected bool m_bJailBreak = false; // for old version of save data

	[SerializeField] protected bool m_bGod = false; // for old version of save data

	/// <summary>
	/// Written only when above zero; if the data omits it, the reader keeps whatever the instance
	/// already held, since Reset does not touch it.
	/// </summary>
	[SerializeField] protected int m_nVipCount = 0;

	[SerializeField] protected bool m_bTamper = false;

	// 引越し使用データ
	[SerializeField] protected string m_strHikkoshiID = null;
	/// <summary>
	/// Reset clears all the hikkoshi fields, while ResetHikkoshiNow clears only the ID, the code
	/// and the now-flag, leaving done and invalid as they are.
	/// </summary>
	[SerializeField] protected string m_strHikkoshiCode = null;
	[SerializeField] protected bool m_bHikkoshiNow = false;
	[SerializeField] protected bool m_bHikkoshiDone = false;
	[SerializeField] protected bool m_bHikkoshiInvalid = false;

	/// <summary>
	/// LANG, REGION and COUNTRY_CODE are not cleared by Reset, so a read keeps their earlier values
	/// unless the data carries them.
	/// </summary>
	[SerializeField] protected string m_strLang = null;
	[SerializeField] protected string m_strRegion = null;
	[SerializeField] protected string m_strCountryCode = null;
	/// <summary>
	/// Reset replaces every dictionary and list here with a new empty one, which lets GetDataString
	/// read .Count without null checks once the constructor has run.
	/// </summary>
	[SerializeField] protected Dictionary<string, string> m_strDictDungeon = null;
	[SerializeField] protected Dictionary<string, int> m_nDictBeatMonsterHistory = null;
	[SerializeField] protected List<string> m_strListGuideHistory = null;
	//プレイヤーアイテム
	[SerializeField] protected Dictionary<string, int> m_nDictItemHistory = null;
	//BackUp用
	[SerializeField] protected Dictionary<string, int> m_nDictItemHistory0 = null;

	[SerializeField] protected SaveData.PlayerParams m_oPlayerParams;
	[SerializeField] protected SaveData.CommonData m_oCommonData;
	[SerializeField] protected SaveData.UnConsumableData m_oUnConsumableData;
	[SerializeField] protected Dictionary<string, string> m_strDictHaraheriAdventurer = null;
	[SerializeField] protected SaveData.PersistentData m_oPersistentData;
	[SerializeField] protected Dictionary<string, string> m_strDictLockDungeonHistory = null;
	[SerializeField] protected SaveData.FlagData m_oFlag;
	[SerializeField] protected SaveData.ItemLog m_oItemLog;
	[SerializeField] protected SaveData.EventControl m_oEventControl;
	[SerializeField] protected SaveData.ComebackCampaign m_oComebackCampaign;
	[SerializeField] protected SaveData.EventShopBonusItem m_oEventShopBonusItem;

	// セーブデータのキーワード作り上げ用クラス
	protected SaveData.StringData m_oSD = null;
	

	/// <summary>
	/// SaveDataを返す
	/// </summary>
	/// <returns>The instance.</returns>
	public static SaveDataManager GetInstance()
	{
		// Created lazily on first call; the constructor runs Reset, so a fresh instance has empty
		// collections but a null UUID until ReadDataString or the setter assigns one.
		if (instance == null) {
			instance = new SaveDataManager ();
		}

		return instance;
	}


	/// <summary>
	/// SaveDataを削除
	/// </summary>
	public static void RemoveInstance()
	{
		// The next GetInstance builds a new, reset instance; callers still holding the old
		// reference keep working on the old one.
		instance = null;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SaveDataManager()
	{
		// The buffer is created once and reused by every read and write on this instance.
		m_oSD = new SaveData.StringData();
		Reset();
	}

	/// <summary>
	/// UUIDを設定・取得
	/// </summary>
	/// <value>The UUID.</value>
	public string UUID
	{
		get { return m_strUUID; }
		set { m_strUUID = value; }
	}

	// 20140523 jailbreakをチェック済みかどうかのフラグを返す
	public bool IS_JAIL_BREAK_LOG
	{
		get { return m_bJailBreakLog; }
		set { m_bJailBreakLog = value; }
	}

	// jailbreak or not for old version of save data
	public bool IS_JAIL_BREAK
	{
		get { return m_bJailBreak; }
		set { m_bJailBreak = value; }
	}

	// god mode or not for old version of save data
	public bool IS_GOD
	{
		get { return m_bGod; }
		set { m_bGod = value; }
	}

	// 最近潰されたVipCodeの数
	public int VIP_COUNT
	{
		get { return m_nVipCount; }
		set { m_nVipCount = value; }
	}

	public bool IS_TAMPER
	{
		get { return m_bTamper; }
		set { m_bTamper = value; }
	}

	public string HIKKOSHI_ID
	{
		get { return m_strHikkoshiID; }
		set { m_strHikkoshiID = value; }
	}

	public string HIKKOSHI_CODE
	{
		get { return m_strHikkoshiCode; }
		set { m_strHikkoshiCode = value; }
	}

	public bool IS_HIKKOSHI_NOW
	{
		get { return m_bHikkoshiNow; }
		set { m_bHikkoshiNow = value; }
	}

	public bool IS_HIKKOSHI_DONE
	{
		get { return m_bHikkoshiDone; }
		set { m_bHikkoshiDone = value; }
	}

	public bool IS_HIKKOSHI_INVALID
	{
		get { return m_bHikkoshiInvalid; }
		set { m_bHikkoshiInvalid = value; }
	}

	public string LANG
	{
		get { return m_strLang; }
		set { m_strLang = value; }
	}

	public string REGION
	{
		get { return m_strRegion; }
		set { m_strRegion = value; }
	}

	public string COUNTRY_CODE
	{
		get { return m_strCountryCode; }
		set { m_strCountryCode = value; }
	}

	/// <summary>
	/// ダンジョン達成状況を設定・取得
	/// </summary>
	/// <value>The dungeon.</value>
	public Dictionary<string, string> Dungeon
	{
		get { return m_strDictDungeon; }
		set { m_strDictDungeon = value; }
	}

	/// <summary>
	/// 倒したモンスタ毎の撃破数を設定・取得
	/// </summary>
	/// <value>The beat monster history.</value>
	public Dictionary<string, int> BeatMonsterHistory
	{
		get { return m_nDictBeatMonsterHistory; }
		set { m_nDictBeatMonsterHistory = value; }
	}

	/// <summary>
	/// 最初に流れる見せてスキップの設定の記録を取得
	/// </summary>
	public List<string> GuideHistory
	{
		get { return m_strListGuideHistory; }
		set { m_strListGuideHistory = value; }
	}

	/// <summary>
	/// プレイヤーの所持アイテムを設定・取得
	/// </summary>
	/// <value>The item history.</value>
	public Dictionary<string, int> ItemHistory
	{
		get { return m_nDictItemHistory; }
		set { m_nDictItemHistory = value; }
	}

	/// <summary>
	/// プレイヤーの成長記録などを設定・取得
	/// </summary>
	/// <value>The player parameter.</value>
	public SaveData.PlayerParams PlayerParams
	{
		get { return m_oPlayerParams; }
		set { m_oPlayerParams = value; }
	}

	/// <summary>
	/// 共通パラメータ取得
	/// </summary>
	public SaveData.CommonData CommonData
	{
		get { return m_oCommonData; }
		set { m_oCommonData = value; }
	}

	/// <summary>
	/// 消費しない系のデータ
	/// </summary>
	public SaveData.UnConsumableData UnConsumableData
	{
		get { return m_oUnConsumableData; }
		set { m_oUnConsumableData = value; }
	}

	public Dictionary<string, string> HaraheriAdventurer
	{
		get { return m_strDictHaraheriAdventurer; }
		set { m_strDictHaraheriAdventurer = value; }
	}

	/// <summary>
	/// 一連の何度も行う処理で使用するデータ
	/// </summary>
	public SaveData.PersistentData PersistentData
	{
		get { return m_oPersistentData; }
		set { m_oPersistentData = value; }
	}

	public Dictionary<string, string> LockDungeonHistory
	{
		get { return m_strDictLockDungeonHistory; }
		set { m_strDictLockDungeonHistory = value; }
	}

	public SaveData.FlagData Flag
	{
		get { return m_oFlag; }
		set { m_oFlag = value; }
	}

	public SaveData.ItemLog ItemLog
	{
		get { return m_oItemLog; }
		set { m_oItemLog = value; }
	}

	/// <summary>
	/// 運営イベント制御情報
	/// </summary>
	public SaveData.EventControl EventControl
	{
		get { return m_oEventControl; }
		set { m_oEventControl = value; }
	}

	public SaveData.ComebackCampaign ComebackCampaign
	{
		get { return m_oComebackCampaign; }
		set { m_oComebackCampaign = value; }
	}

	public SaveData.EventShopBonusItem EventShopBonusItem
	{
		get { return m_oEventShopBonusItem; }
		set { m_oEventShopBonusItem = value; }
	}

	/// <summary>
	/// 初めて時の状態にする
	/// </summary>
	public void Reset()
	{
		//UUIDはここでは記録しない
		HIKKOSHI_ID = string.Empty;
		HIKKOSHI_CODE = string.Empty;
		IS_HIKKOSHI_NOW = false;
		IS_HIKKOSHI_DONE = false;
		IS_HIKKOSHI_INVALID = false;
		// New empty collections replace the old ones, so references taken earlier through these
		// properties no longer reflect this instance.
		Dungeon = new Dictionary<string, string>();
		BeatMonsterHistory = new Dictionary<string, int>();
		GuideHistory = new List<string>();
		ItemHistory = new Dictionary<string, int>();

		// The item backup is cleared too, so GetDataString(true) right after a reset writes no
		// ItemHistory entry.
		m_nDictItemHistory0 = new Dictionary<string, int>();
		PlayerParams = new SaveData.PlayerParams();
		CommonData = new SaveData.CommonData();
		UnConsumableData = new SaveData.UnConsumableData();

		HaraheriAdventurer = new Dictionary<string, string>();
		// PersistentData is kept across resets: a reset during a read keeps the earlier object
		// unless the data carries its own block.
		if (PersistentData == null) {
			m_oPersistentData = new SaveData.PersistentData();
		}
		LockDungeonHistory = new Dictionary<string, string>();
		Flag = new SaveData.FlagData();
		ItemLog = new SaveData.ItemLog();
		EventControl = new SaveData.EventControl();
		ComebackCampaign = new SaveData.ComebackCampaign();
		EventShopBonusItem = new SaveData.EventShopBonusItem();
	}

	/// <summary>
	/// Reads the save data.
	/// </summary>
	public void ReadDataString(string strData, Action<string> errorCallback = null)
	{
		// Null or empty input starts a new save: state is reset and the UUID is taken from the
		// device, with no errorCallback call, so callers see this as success.
		if (string.IsNullOrEmpty (strData)) {
			Debug.LogWarning ("@@@ NO SAVE DATA FOUND");
			Debug.LogWarning ("@@@ RESET SAVE DATA");
			Reset ();
			// 新しいプレイヤーはこの端末のUUIDを記録する (引っ越しで受け取ったデータと同じ)
			UUID = InAppPurchasePlugin.GetUUId();
		} else {
			// Any exception below, such as a missing comma after the prefix or a malformed field,
			// is caught and logged, and its message goes to errorCallback instead of being thrown.
			try
			{
				bool isVerifyData = false;
				bool isVerifyPass = false;
				string vCode = string.Empty;
				string codeTarget = string.Empty;
                if (strData.StartsWith(VERIFY_CODE_START))
                {
                    isVerifyData = true;
                    int endIndex = strData.IndexOf (VERIFY_CODE_END);
                    // Example: for "VCP=ab12,2000..." endIndex is 8, so vCode is the 4 characters
                    // from index 4 ("ab12") and strData becomes everything after the comma; with
                    // no comma, IndexOf gives -1 and Substring throws into the catch.
                    vCode = strData.Substring(VERIFY_CODE_START.Length, endIndex - VERIFY_CODE_START.Length);
                    strData = strData.Substring (endIndex + 1, strData.Length - (endIndex + 1));
                    // The hash covers only the body after the comma, the same span GetDataString
                    // hashes before adding the prefix; letter case is ignored in the comparison.
                    codeTarget = Utility.CalcMd5(strData);
                    if (vCode.Equals(codeTarget, StringComparison.OrdinalIgnoreCase)) {
                        isVerifyPass = true;
                    }
                }

				// Data without the prefix skips the hash block above and is parsed straight away.
				m_oSD.ReadyForRead (strData);

                // The first value is the version GetDataString wrote. Only 1000 is handled
                // specially: REGION becomes "JP", which survives the later Reset unless the data
                // carries its own REGION entry. Other mismatches are only logged.
                int region = m_oSD.ReadNextDataInt();
                if (region != SAVE_DATA_VERSION) {
                    Debug.LogWarning("@@@ DATA VERSION UPDATE: " + region + " => " + SAVE_DATA_VERSION);

                    if (region == 1000) {
                        REGION = "JP";
                    }
				}


					
				// On a mismatch the method returns before Reset, so existing state stays as it
				// was, apart from a REGION set for version 1000.
				if (isVerifyData) {
					if (!isVerifyPass) {
						Debug.LogErrorForSmartBeat ("@@@ SAVE DATA MD5 UNMATCH:" + vCode + " != " + codeTarget);
						if (errorCallback != null) {	
							errorCallback(VERIFY_ERROR_MESS);
						}
						return;
					} else {
						Debug.LogWarning("@@@ SAVE DATA MD5 VERIFIED");
					}
				}

				// Runs only after verification passes: every field Reset covers starts from its
				// default and stays so if missing from the data, while fields Reset skips keep
				// their previous values.
				Reset();

				// Values are read as id and value pairs until the end keyword. The eId number
				// decides which reader consumes the next value, so the order of fields in the
				// string does not matter here.
				if(m_oSD.CheckNextKeyWord(SaveData.StringData.eKeyWord.OBJECT_START)) {
					while(!m_oSD.CheckNextKeyWord(SaveData.StringData.eKeyWord.OBJECT_END)) {
						switch((eId)m_oSD.ReadNextId()) {
                        case eId.UUID:
                            UUID = m_oSD.ReadNextDataString();
                            break;
						case eId.IS_JAIL_BREAK_LOG:
							IS_JAIL_BREAK_LOG = m_oSD.ReadNextDataBool();
							break;
						case eId.IS_JAIL_BREAK:
							IS_JAIL_BREAK = m_oSD.ReadNextDataBool();
							break;
						case eId.IS_GOD:
							IS_GOD = m_oSD.ReadNextDataBool();
							break;
						case eId.VIP_COUNT:
							VIP_COUNT = m_oSD.ReadNextDataInt();
							break;
						case eId.IS_TAMPER:
							IS_TAMPER = m_oSD.ReadNextDataBool();
							break;
						case eId.HIKKOSHI_ID:
							HIKKOSHI_ID = m_oSD.ReadNextDataString();
							break;
						case eId.HIKKOSHI_CODE:
							HIKKOSHI_CODE = m_oSD.ReadNextDataString();
							break;
						case eId.IS_HIKKOSHI_NOW:
							IS_HIKKOSHI_NOW = m_oSD.ReadNextDataBool();
							break;
						case eId.IS_HIKKOSHI_DONE:
							IS_HIKKOSHI_DONE = m_oSD.ReadNextDataBool();
							break;
						case eId.IS_HIKKOSHI_INVALID:
							IS_HIKKOSHI_INVALID = m_oSD.ReadNextDataBool();
							break;
						case eId.LANG:
							LANG = m_oSD.ReadNextDataString();
							break;
						case eId.REGION:
							REGION = m_oSD.ReadNextDataString();
							break;
						case eId.COUNTRY_CODE:
							COUNTRY_CODE = m_oSD.ReadNextDataString();
							break;
						case eId.Dungeon:
							Dungeon = m_oSD.ReadNextDataStringDictionaryWithCsvAdjust();
							break;
						case eId.BeatMonsterHistory:
							BeatMonsterHistory = m_oSD.ReadNextDataIntDictionary();
							break;
						case eId.GuideHistory:
							GuideHistory = m_oSD.ReadNextDataStringList();
							break;
						case eId.ItemHistory:
							ItemHistory = m_oSD.ReadNextDataIntDictionary();
							// A separate copy is made key by key, so the backup keeps the loaded
							// counts even if ItemHistory changes afterwards; GetDataString(true)
							// writes this copy.
							m_nDictItemHistory0 = new Dictionary<string, int>();
							foreach (string key in ItemHistory.Keys) {
								m_nDictItemHistory0.Add(key, ItemHistory [key]);
							}
							break;
						case eId.PlayerParams:
							PlayerParams = new SaveData.PlayerParams(m_oSD);
							break;
						case eId.CommonData:
							CommonData = new SaveData.CommonData(m_oSD);
							break;
						case eId.UnConsumableData:
							UnConsumableData = new SaveData.UnConsumableData(m_oSD);
							break;
						case eId.HaraheriAdventurer:
							HaraheriAdventurer = m_oSD.ReadNextDataStringDictionaryWithCsvAdjust();
							break;
						case eId.PersistentData:
							PersistentData = new SaveData.PersistentData(m_oSD);
							break;
						case eId.LockDungeonHistory:
							LockDungeonHistory = m_oSD.ReadNextDataStringDictionaryWithCsvAdjust();
							break;
						case eId.Flag:
							Flag = new SaveData.FlagData(m_oSD);
							break;
						case eId.ItemLog:
							ItemLog = new SaveData.ItemLog(m_oSD);
							break;
						case eId.EventControl:
							EventControl = new SaveData.EventControl(m_oSD);
							break;
						case eId.ComebackCampaign:
							ComebackCampaign = new SaveData.ComebackCampaign(m_oSD);
							break;
						case eId.EventShopBonusItem:
							EventShopBonusItem = new SaveData.EventShopBonusItem(m_oSD);
							break;
						}
					}
				}

				m_oSD.Reset();

				// セーブ取得時のAll誤検出の対応策------>>
				PlayerParams.resetAllBase();
				// Runs after every successful parse, on the loaded PlayerParams, or on the fresh
				// one from Reset when the data had none.
				PlayerParams.resetAllMaterial();
				// <<------セーブ取得時のAll誤検出の対応策
			}
			catch(Exception exception)
			{
				// Only the message reaches the caller; SetDataStringFromHikkoshi turns any message
				// other than VERIFY_ERROR_MESS into PARSE_SAVE_DATA_ERROR.
				Debug.LogError("SaveDataManager ReadDataString error:" + exception.Message);
				if (errorCallback != null) {	
					errorCallback(exception.Message);
				}
			}
		}
	}

	/// <summary>
	/// ファイルに保存するデータ文字列を取得
	/// </summary>
	/// <returns>The data string.</returns>
	public string GetDataString(bool isUseUserItemsBackUp = false)
	{
		// The output is the version int, OBJECT_START, id and value pairs, then OBJECT_END. Plain
		// fields and collections are written only when non-default or non-empty; the SaveData
		// object blocks are always written.
		m_oSD.ReadyForWrite ();

		m_oSD.WriteDataInt(SAVE_DATA_VERSION);

		m_oSD.WriteKeyWord(SaveData.StringData.eKeyWord.OBJECT_START);
        // Omitted entries rely on the reader: collections come back empty from Reset, but UUID,
        // flags, counts and language fields stay as the instance already holds them.
        if (!string.IsNullOrEmpty(UUID)) {
			m_oSD.WriteId((int)eId.UUID);
			m_oSD.WriteDataString(UUID);
		}
		if (IS_JAIL_BREAK_LOG) {
			m_oSD.WriteId((int)eId.IS_JAIL_BREAK_LOG);
			m_oSD.WriteDataBool(IS_JAIL_BREAK_LOG);
		}
		if (IS_JAIL_BREAK) {
			m_oSD.WriteId((int)eId.IS_JAIL_BREAK);
			m_oSD.WriteDataBool(IS_JAIL_BREAK);
		}
		if (IS_GOD) {
			m_oSD.WriteId((int)eId.IS_GOD);
			m_oSD.WriteDataBool(IS_GOD);
		}
		if (VIP_COUNT > 0) {
			m_oSD.WriteId((int)eId.VIP_COUNT);
			m_oSD.WriteDataInt(VIP_COUNT);
		}
		if (IS_TAMPER) {
			m_oSD.WriteId((int)eId.IS_TAMPER);
			m_oSD.WriteDataBool(IS_TAMPER);
		}
		if (!string.IsNullOrEmpty(HIKKOSHI_ID)) {
			m_oSD.WriteId((int)eId.HIKKOSHI_ID);
			m_oSD.WriteDataString(HIKKOSHI_ID);
		}
		if (!string.IsNullOrEmpty(HIKKOSHI_CODE)) {
			m_oSD.WriteId((int)eId.HIKKOSHI_CODE);
			m_oSD.WriteDataString(HIKKOSHI_CODE);
		}
		if (IS_HIKKOSHI_NOW) {
			m_oSD.WriteId((int)eId.IS_HIKKOSHI_NOW);
			m_oSD.WriteDataBool(IS_HIKKOSHI_NOW);
		}
		if (IS_HIKKOSHI_DONE) {
			m_oSD.WriteId((int)eId.IS_HIKKOSHI_DONE);
			m_oSD.WriteDataBool(IS_HIKKOSHI_DONE);
		}
		if (IS_HIKKOSHI_INVALID) {
			m_oSD.WriteId((int)eId.IS_HIKKOSHI_INVALID);
			m_oSD.WriteDataBool(IS_HIKKOSHI_INVALID);
		}
		if (!string.IsNullOrEmpty(LANG)) {
			m_oSD.WriteId((int)eId.LANG);
			m_oSD.WriteDataString(LANG);
		}
		if (!string.IsNullOrEmpty(REGION)) {
			m_oSD.WriteId((int)eId.REGION);
			m_oSD.WriteDataString(REGION);
		}
		if (!string.IsNullOrEmpty(COUNTRY_CODE)) {
			m_oSD.WriteId((int)eId.COUNTRY_CODE);
			m_oSD.WriteDataString(COUNTRY_CODE);
		}
		
		if (Dungeon.Count > 0) {
			m_oSD.WriteId((int)eId.Dungeon);
			m_oSD.WriteDataStringDictionaryWithCsvAdjust (Dungeon);
		}
		if (BeatMonsterHistory.Count > 0) {
			m_oSD.WriteId((int)eId.BeatMonsterHistory);
			m_oSD.WriteDataIntDictionary (BeatMonsterHistory);
		}
		if (GuideHistory.Count > 0) {
			m_oSD.WriteId((int)eId.GuideHistory);
			m_oSD.WriteDataStringList (GuideHistory);
		}
		// With the flag set, the backup from BackUpPlayerItemInfo or from the last read or save is
		// written in place of the live items, and PlayerParams.Write gets the same flag.
		if (isUseUserItemsBackUp) {
			if (m_nDictItemHistory0.Count > 0) {
				m_oSD.WriteId((int)eId.ItemHistory);
				m_oSD.WriteDataIntDictionary (m_nDictItemHistory0);
			}
		} else {
			if (ItemHistory.Count > 0) {
				m_oSD.WriteId((int)eId.ItemHistory);
				m_oSD.WriteDataIntDictionary (ItemHistory);
			}
			// A normal save refreshes the backup to the items just written. Example: items {A:3}
			// are saved, so the backup is {A:3}; items then become {A:5}, and GetDataString(true)
			// still writes A:3.
			m_nDictItemHistory0 = new Dictionary<string, int> ();
			foreach (string key in ItemHistory.Keys) {
				m_nDictItemHistory0.Add (key, ItemHistory [key]);
			}
		}
		m_oSD.WriteId((int)eId.PlayerParams);
		PlayerParams.Write (m_oSD, isUseUserItemsBackUp);
		m_oSD.WriteId((int)eId.CommonData);
		CommonData.Write (m_oSD);
		m_oSD.WriteId((int)eId.UnConsumableData);
		UnConsumableData.Write (m_oSD);
		if (HaraheriAdventurer.Count > 0) {
			m_oSD.WriteId((int)eId.HaraheriAdventurer);
			m_oSD.WriteDataStringDictionaryWithCsvAdjust (HaraheriAdventurer);
		}
		m_oSD.WriteId((int)eId.PersistentData);
		PersistentData.Write (m_oSD);
		if (LockDungeonHistory.Count > 0) {
			m_oSD.WriteId((int)eId.LockDungeonHistory);
			m_oSD.WriteDataStringDictionaryWithCsvAdjust (LockDungeonHistory);
		}
		m_oSD.WriteId((int)eId.Flag);
		Flag.Write (m_oSD);
		m_oSD.WriteId((int)eId.ItemLog);
		ItemLog.Write (m_oSD);
		m_oSD.WriteId((int)eId.EventControl);
		EventControl.Write (m_oSD);
		m_oSD.WriteId((int)eId.ComebackCampaign);
		ComebackCampaign.Write (m_oSD);
		m_oSD.WriteId((int)eId.EventShopBonusItem);
		EventShopBonusItem.Write (m_oSD);
		m_oSD.WriteKeyWord(SaveData.StringData.eKeyWord.OBJECT_END);
		
		string strData = m_oSD.GetWriteResult ();
		m_oSD.Reset();

		// 2019/06/12 追加
		string sMd5 = Utility.CalcMd5(strData);
		// The hash is taken over the finished body before the prefix is added, the same span
		// ReadDataString cuts out and hashes again.
		strData = VERIFY_CODE_START + sMd5 + VERIFY_CODE_END + strData;

		return strData;
	}

	/// <summary>
	/// プレイヤー所持アイテム・プレイヤーパラメータの退避を行う
	/// </summary>
	public void BackUpPlayerItemInfo()
	{
		// Copies the live item counts key by key while PlayerParams takes its own item backup, so
		// both match the same moment for GetDataString(true).
		m_nDictItemHistory0 = new Dictionary<string, int> ();
		foreach (string key in ItemHistory.Keys) {
			m_nDictItemHistory0.Add (key, ItemHistory [key]);
		}
		PlayerParams.BackUpItemInfo ();
	}

	/// <summary>
	/// 引っ越し用に保存データを文字化して返す
	/// </summary>
	/// <returns>The data string for hikkoshi.</returns>
	public string GetDataStringForHikkoshi ()
	{
		// Same output as a normal save, including the backup refresh that GetDataString(false)
		// performs.
		return GetDataString (false);
	}

	/// <summary>
	/// 引っ越し用の文字化された保存データを復元する
	/// </summary>
	/// <param name="strData">String data.</param>
	/// <returns>The data string from hikkoshi.</returns>
	public string SetDataStringFromHikkoshi (string strData, out bool isSuccess)
	{
		// errorCode stays empty unless the callback runs; ReadDataString calls it at most once,
		// either on a hash mismatch or from its catch.
		string errorCode = string.Empty;
		ReadDataString (strData, (error) => {
			if (!string.IsNullOrEmpty(error) && VERIFY_ERROR_MESS.Equals(error)) {
				errorCode = VERIFY_SAVE_DATA_ERROR;
			} else {
				errorCode = PARSE_SAVE_DATA_ERROR;
			}
		});

		// Null or empty input never calls the callback, so it counts as success and returns a
		// freshly reset save under this device's UUID.
		if (!string.IsNullOrEmpty(errorCode)) {
			isSuccess = false;
			return errorCode;
		}

		// On success the download date is cleared and the UUID becomes this device's, and the
		// state is written again, so the returned string carries a new hash over the new UUID.
		PersistentData.ResetDataDownloadDate();
		UUID = InAppPurchasePlugin.GetUUId();
		isSuccess = true;
		return GetDataString (false);
	}

	/// <summary>
	/// 引っ越し中に設定
	/// </summary>
	public void SetHikkoshiNow (string strID, string strCode)
	{
		IS_HIKKOSHI_NOW = true;
		HIKKOSHI_ID = strID;
		HIKKOSHI_CODE = strCode;
	}

	/// <summary>
	/// 引っ越し中のIDとCodeを破棄する（復元前のやりなおしができなくなる）
	/// </summary>
	public void FinishHikkoshiNow ()
	{
		// Same effect as ResetHikkoshiNow; IS_HIKKOSHI_DONE and IS_HIKKOSHI_INVALID are left
		// unchanged.
		ResetHikkoshiNow ();
	}

	/// <summary>
	/// 引っ越し中のIDとCodeを破棄する
	/// </summary>
	public void ResetHikkoshiNow ()
	{
		IS_HIKKOSHI_NOW = false;
		HIKKOSHI_ID = string.Empty;
		HIKKOSHI_CODE = string.Empty;
	}

	/// <summary>
	/// 引っ越し作業完了
	/// </summary>
	public void SetHikkoshiDone ()
	{
		// Sets the flag in memory only; GetDataString then writes it because it is true.
		IS_HIKKOSHI_DONE = true;
	}
	
	/// <summary>
	/// 引っ越し無効
	/// </summary>
	public void SetHikkoshiInvalid ()
	{
		IS_HIKKOSHI_INVALID = true;
	}

	/// <summary>
	/// 地域情報を送信
	/// </summary>
	public void SendRegionInfoForMetaps ()
	{
		// Sends at most once: the done flag lives in PersistentData, which survives Reset and is
		// always written by GetDataString.
		if (PersistentData.isMetapsEventDone_REGION) {
			return;
		}

		// COUNTRY_CODE only gates the call; the event label comes from RegionInfo.Region.
		if (string.IsNullOrEmpty(COUNTRY_CODE)) {	// 国情報が無い
			return;
		}

		if (!Flag.IsGameStarted()) {	// ゲームを開始してない
			return;
		}

		string eventLabel = RegionInfo.Region + "_ALL";
		Debug.Log ("@@@ [METAPS]: TrackEvent( push_target, " + eventLabel + " )");
		MetapsAnalyticsScript.TrackEvent("push_target", eventLabel);
		PersistentData.isMetapsEventDone_REGION = true;
	}

	/// <summary>
	/// データ用enum
	/// </summary>
	protected enum eId
	{
		/// <summary>
		/// These numbers go into save strings as field tags, so changing one makes existing strings
		/// map that field to another case or to none. Plain fields count down from 9999 and blocks
		/// run 0 to 14, keeping the two ranges apart.
		/// </summary>
		UUID = 9999,
		IS_JAIL_BREAK_LOG = 9998,
		IS_JAIL_BREAK = 9997,
		IS_GOD = 9996,
		VIP_COUNT = 9995,
		IS_TAMPER = 9994,
		HIKKOSHI_ID = 9899,
		HIKKOSHI_CODE = 9898,
		IS_HIKKOSHI_NOW = 9897,
		IS_HIKKOSHI_DONE = 9896,
		IS_HIKKOSHI_INVALID = 9895,
		LANG = 9799,
		REGION = 9798,
        COUNTRY_CODE = 9797,
		invalid = -1,
		Dungeon = 0,
		BeatMonsterHistory = 1,
		GuideHistory = 2,
		ItemHistory = 3,
		PlayerParams = 4,
		CommonData = 5,
		UnConsumableData = 6,
		HaraheriAdventurer = 7,
		PersistentData = 8,
		LockDungeonHistory = 9,
		Flag = 10,
		ItemLog = 11,
		EventControl = 12,
		ComebackCampaign = 13,
		EventShopBonusItem = 14,
		max = 15
	};
}
