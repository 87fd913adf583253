/*
 * Holds the table of item spell codes and turns a code into an item grant, drawing on two sources.
 * One is the active data object, loaded from Resources or set by UpdateMasterData; the other is
 * rebuilt from a CSV inside a downloaded zip. Every lookup asks the active object first and falls
 * back to the zip object, so an id present in both resolves to the active entry.
 * UpdateMasterDataFromZip downloads the zip only when the date from DRMasterManager differs from
 * the date stored for the player or the cached file is missing; LoadMasterDataFromZip then unpacks
 * and parses it and reports through the callbacks. CheckPresentItemSpell gates a code by the save
 * and the server clock, and CastPresentItemSpell grants the item once, saves, and passes the
 * parameters to Lua.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class PresentItemSpellMasterData
{
	public string spell;
	public string item_id;
	public string item_num;
	public string item_rate;
	public string room_event_id;
	public string title_event_id;
	public string event_param;
	/// <summary>
	/// The date columns follow the rules in CheckPresentItemSpell: empty means no bound, the text
	/// INVALID disables the entry, and anything else must parse with DateTime.TryParse.
	/// </summary>
	public string date_from;
	public string date_to;

	/// <summary>
	/// The empty-string defaults also matter to the zip loader, which leaves a field untouched when
	/// its CSV cell is empty.
	/// </summary>
	public PresentItemSpellMasterData()
	{
		this.spell = string.Empty;
		this.item_id = string.Empty;
		this.item_num = string.Empty;
		this.item_rate = string.Empty;
		this.room_event_id = string.Empty;
		this.title_event_id = string.Empty;
		this.event_param = string.Empty;
		this.date_from = string.Empty;
		this.date_to = string.Empty;

	}

	public PresentItemSpellMasterData( PresentItemSpellMasterData md )
	{
		this.spell = md.spell;
		this.item_id = md.item_id;
		this.item_num = md.item_num;
		this.item_rate = md.item_rate;
		this.room_event_id = md.room_event_id;
		this.title_event_id = md.title_event_id;
		this.event_param = md.event_param;
		this.date_from = md.date_from;
		this.date_to = md.date_to;

	}
}

public class PresentItemSpellMasterDataObject : ScriptableObject
{
	/// <summary>
	/// These are parallel arrays with the id at index i naming the entry at index i; the zip loader
	/// fills them from one dictionary so the pairing holds.
	/// </summary>
	public string[] masterDataKey;
	public PresentItemSpellMasterData[] masterDataArray;

	public PresentItemSpellMasterData GetMasterData( string id )
	{
		if( this.masterDataKey != null && this.masterDataArray != null &&
			this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 &&
			this.masterDataKey.Length == this.masterDataArray.Length )
		{
			// Exact, case-sensitive match; a repeated id yields only its first entry.
			int index = Array.IndexOf( this.masterDataKey, id );
			if( index >= 0 )
			{
				return this.masterDataArray[ index ];
			}
		}
		return null;
	}

	public string GetMasterIdFromSpell( string spell )
	{
		if( this.masterDataKey != null && this.masterDataArray != null &&
		    this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 &&
		    this.masterDataKey.Length == this.masterDataArray.Length )
		{
			// Compares with InvariantCultureIgnoreCase in array order, so letter case in the typed
			// code does not matter and the first match wins.
			for( int i = 0; i < this.masterDataArray.Length; i++ )
			{
				var md = this.masterDataArray[i];
				if( md.spell.Equals( spell, StringComparison.InvariantCultureIgnoreCase ) )
				{
					return this.masterDataKey[i];
				}
			}
		}
		return null;
	}

	public bool IsValid()
	{
		// Only lengths are checked; UpdateMasterData relies on this to refuse an empty object.
		return this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0;
	}
}

public class PresentItemSpellResult
{
	public BonusItemResult bonus;
	public string eventId;
	public string eventParams;
}

public class PresentItemSpellMasterManager
{
    private PresentItemSpellMasterDataObject m_oMasterData = null;

    private PresentItemSpellMasterDataObject m_oMasterData0 = null;
	private PresentItemSpellMasterDataObject m_oMasterDataAdd = null;
	/// <summary>
	/// Set only by LoadMasterDataFromZip, which resets it to null at its start; it serves as the
	/// fallback source for GetMasterData and GetPresentItemSpellId.
	/// </summary>
	private PresentItemSpellMasterDataObject m_oMasterDataFromZip = null;
	
	private static PresentItemSpellMasterManager s_oInstance = null;

    public static PresentItemSpellMasterManager GetInstance()
    {
        if( s_oInstance == null )
		{
			s_oInstance = new PresentItemSpellMasterManager();
		}
		return s_oInstance;
	}

	/// <summary>
	/// Loads the master data.
	/// </summary>
	public void LoadMasterData()
	{
		try
		{
		    m_oMasterData0 = Resources.Load<PresentItemSpellMasterDataObject>( "ScriptableObject/PresentSpell/PresentItemSpellMasterDataObject" );
		    m_oMasterData = m_oMasterData0;
		}
		catch( Exception )
		{
		    m_oMasterData0 = null;
		    m_oMasterData = null;
		}
	}
	
	public void UpdateMasterData( PresentItemSpellMasterDataObject obj )
	{
		if( obj != null && obj.IsValid() )
		{
			m_oMasterDataAdd = obj;
			// Replaces only the active object; the zip object stays in place as the fallback.
			m_oMasterData = m_oMasterDataAdd;
			m_oMasterData0 = null;
		}
	}

	/// <summary>
	/// マスターデータ取得 優先順にチェックする
	/// </summary>
	public PresentItemSpellMasterData GetMasterData( string id )
	{
		// The active object must already be set by LoadMasterData or UpdateMasterData. Only a miss
		// there makes the zip object get consulted.
		PresentItemSpellMasterData result = m_oMasterData.GetMasterData( id );
		if( result == null && m_oMasterDataFromZip != null )
		{
			result = m_oMasterDataFromZip.GetMasterData( id );
		}
		return result;
	}

    /// <summary>
    /// SpellCodeの検索 優先順にチェックする
    /// </summary>
	public string GetPresentItemSpellId( string spell )
    {
        if( Utility.IsSpellCodeValid( spell ) == false )
        {
            return null;
        }

		string id = null;

		// Uses the same priority as GetMasterData: a code that matches in both sources returns the
		// id from the active object.
		id = GetPresentItemSpellIdFromMasterData( spell, m_oMasterData );
		if( id != null )	return id;

		id = GetPresentItemSpellIdFromMasterData( spell, m_oMasterDataFromZip );
		if( id != null )	return id;

		return null;
	}

	private string GetPresentItemSpellIdFromMasterData( string spell, PresentItemSpellMasterDataObject obj )
	{
		string id = null;
		if( obj != null )
		{
			id = obj.GetMasterIdFromSpell( spell );
		}
		return id;
	}

    public enum eCheckResult
    {
        INVALID,
        VALID,
        DONE,
		EXPIRED,
    }

	public eCheckResult CheckPresentItemSpell( string id )
    {
        // The check order matters: an unknown id is INVALID, and an id already used is DONE
        // regardless of its dates. The text INVALID in a date column gives EXPIRED, and only then
        // are the dates parsed.
        PresentItemSpellMasterData md = this.GetMasterData( id );

        if( md == null )
        {
            return eCheckResult.INVALID;
        }

        if( SaveDataManager.GetInstance().PlayerParams.checkDonePresentItemSpellId( id ) )
        {
            return eCheckResult.DONE;
        }

        if( md.date_from == "INVALID" || md.date_to == "INVALID" )
        {
            return eCheckResult.EXPIRED;
        }

        // 適用開始日
        {
            string dateString = md.date_from;
            if( string.IsNullOrEmpty( dateString ) == false )
            {
                DateTime dateTime;
                if( DateTime.TryParse( dateString, out dateTime ) )
                {
                    long unixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec( dateTime );
                    // A start later than the server time gives INVALID, the same result as an
                    // unknown id; equal times pass, and an unparsable start is logged as INVALID.
                    if (PlayerParamsManager.GetInstance().GetServerTime() < unixTime)
                    {
                        return eCheckResult.INVALID;
                    }
                }
                else
                {
                    Debug.LogError( "@@@ INVALID START DATE[" + dateString + "]" );
                    return eCheckResult.INVALID;
                }
            }
        }

        // 適用終了日
        {
            string dateString = md.date_to;
            if( string.IsNullOrEmpty( dateString ) == false )
            {
                DateTime dateTime;
                if( DateTime.TryParse( dateString, out dateTime ) )
                {
                    long unixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec( dateTime );
                    // An end earlier than the server time, or an end date that will not parse,
                    // gives EXPIRED; an empty end date leaves the entry open.
                    if (PlayerParamsManager.GetInstance ().GetServerTime() > unixTime)
                    {
                        return eCheckResult.EXPIRED;
                    }
                }
                else
                {
                    Debug.LogError( "@@@ INVALID END DATE[" + dateString + "]" );
                    return eCheckResult.EXPIRED;
                }
            }
        }

        return eCheckResult.VALID;
    }
	
	public PresentItemSpellResult GetPresentItemSpellResult( string id )
	{
		PresentItemSpellMasterData md = this.GetMasterData( id );
		if( md == null )
		{
			Debug.LogError( "@@@ GetPresentItemSpellResult(" + id + ")" );
			return null;
		}
		
		var result = new PresentItemSpellResult();
		result.bonus = new BonusItemResult( id, md.item_id, md.item_num, md.item_rate );
		
		// The TitleState sub-state receives title_event_id, and every other screen receives
		// room_event_id.
		var state = App.GetInstance ().GetCurrentSubState();
		if (state.name == "TitleState")
		{
			result.eventId = md.title_event_id;
		}
		else
		{
			result.eventId = md.room_event_id;
		}
		
		result.eventParams = md.event_param;
		
		return result;
	}

    public string GetPresentItemSpell( string id )
	{
		PresentItemSpellMasterData md = this.GetMasterData( id );
		if( md != null )
		{
			return md.spell;
		}
		return string.Empty;
	}

	public bool IsPresentItemSpellable( string id )
	{
		PresentItemSpellMasterData md = this.GetMasterData( id );
		if( md == null )
		{
			return false;
		}
		
		if( SaveDataManager.GetInstance().PlayerParams.checkDonePresentItemSpellId ( id ) )
		{
			return false;
		}

		return true;
	}

    /// <summary>
    /// プレゼントを呼び出した時の処理を行う
    /// </summary>
	public void CastPresentItemSpell( string id )
	{		
		// result is read without a null check, so the id must resolve through GetMasterData before
		// this is called.
		var result = PresentItemSpellMasterManager.GetInstance ().GetPresentItemSpellResult ( id );
		if (SaveDataManager.GetInstance().PlayerParams.checkDonePresentItemSpellId ( id ) == false )
		{
			// The grant, the done mark and the immediate save happen only on the first cast of an
			// id; later casts go straight to the Lua parameters. The grant is logged with
			// eLogFrom.Spl as its source.
			App.GetInstance().PresentItem(
                                           result.bonus.itemId,
                                           result.bonus.itemNum, 
                                           SaveData.UserItem.eLogFrom.Spl.ToString(),
                                           false);
			SaveDataManager.GetInstance().PlayerParams.updateDonePresentItemSpellIds( id );
			
			//	すぐに保存しちゃいます
			SaveUtility.Write ( "serializeSaveData", "SaveDataTable", "Advertise" );
		}
		
		SetParameterForLua( result );
	}

	public void SetParameterForLua( PresentItemSpellResult result )
	{		
		//	luaに渡すときの文字コード指定をUTF8に固定
		string strreq = "SpellParam = {}\n";
		
		// Uses the same SpellParam chunk layout as the dungeon manager, with the two flags swapped
		// and itemId and itemNum quoted as strings.
		strreq += "SpellParam.isItemPresentSpell = true\n";
		strreq += "SpellParam.isDungeonPresentSpell = false\n";
		
		strreq += "SpellParam.itemId = \"" + result.bonus.itemId + "\"\n";
		strreq += "SpellParam.itemNum = \"" + result.bonus.itemNum + "\"\n";
		
		strreq += ConvEventParams( result.eventParams );
		
		MelteRen.GetInstance().luaContext.doString(QUABERENLuaManager.CSharpToLuaStringConverter( strreq ) );
	}
	
	private string ConvEventParams( string eventParams )
	{
		char[] separator1 = { '|' };
		char[] separator2 = { '=' };
		string str = string.Empty;
		
		// For example, a=1|b=x becomes the lines SpellParam.a = "1" and SpellParam.b = "x"; a
		// piece without exactly one '=' is dropped.
		string[] tmpParamArray = eventParams.Split( separator1, StringSplitOptions.None );
		foreach( string paramStr in tmpParamArray )
		{
			string[] keyValueStr = paramStr.Split( separator2, StringSplitOptions.None );
			if( keyValueStr.Length == 2 )
			{
				str += "SpellParam." + keyValueStr[ 0 ] + " = \"" + keyValueStr[ 1 ] + "\"\n";	
			}
		}
		return str;
	}

	/// <summary>
	/// ファイルサーバからダウンロードして更新
	/// </summary>
	public void UpdateMasterDataFromZip( Action completeCallback, Action<string> errorCallback )
	{
		DRMasterData drData = DRMasterManager.GetInstance().GetMasterData();
		// A missing DR record gives a null date, which never equals a non-empty stored date, so a
		// download follows.
		string drZipUpdateDate = drData == null ? null : drData.presentItemSpellZipUpdateDate;

		// 更新日付とローカルのファイルをチェックして必要なときだけダウンロードする
		string presentItemSpellZipUpdateDate = PlayerParamsManager.GetInstance().GetUpdatePresentItemSpellZipDate();
		string cachedFilePath = FileUtility.cachesFolder + "PresentItemSpell.zip";
		// Downloads when no date is stored yet, when the server's date differs from the stored
		// one, or when the cached zip is gone. For example, stored A with server A and the file
		// present skips straight to loading the cached zip, while stored A with server B
		// downloads.
		if (string.IsNullOrEmpty(presentItemSpellZipUpdateDate) ||
		    drZipUpdateDate != presentItemSpellZipUpdateDate ||
		    File.Exists(cachedFilePath) == false)
		{
			string dateKey = WWW.EscapeURL(drZipUpdateDate);
			// The escaped date goes into the p query value, so each new update date produces a
			// distinct URL.
			string url = ServerInfo.FileServerURL + "PresentItemSpell.zip?p=" + dateKey;
			FileLoader.GetInstance().LoadFromURL(url, (www) => {
				try
				{
					// FileMode.Create overwrites any older cached zip with the downloaded bytes.
					FileStream fs = new FileStream(cachedFilePath, FileMode.Create);
					fs.Write(www.bytes, 0, www.bytes.Length);
					fs.Close();
				}
				catch(Exception e)
				{
					// A write failure is reported and stops here only when errorCallback is set;
					// without one, loading goes on with whatever file is on disk.
					if (errorCallback != null)
					{
						errorCallback(e.Message);
						return;
					}
				}

				LoadMasterDataFromZip(completeCallback, errorCallback);
			}, errorCallback );
		}
		else
		{
			LoadMasterDataFromZip(completeCallback, errorCallback);
		}
	}

	/// <summary>
	/// zipから取得したマスターデータを読み込む
	/// </summary>
	private void LoadMasterDataFromZip( Action completeCallback, Action<string> errorCallback )
	{
		// Cleared first, so lookups have no zip fallback until parsing succeeds, and a failed load
		// leaves none.
		m_oMasterDataFromZip = null;

		string zipFileName = "PresentItemSpell.zip";
		string zipPassword = AppInfo.zipPass;
		
		// zip展開
		string zipFolderName = "TableData/";// zip内フォルダ名
		// UnpackResources extracts the zip's TableData/ folder with the app's zip password;
		// parsing runs in its completion callback.
		StreamAssetDownloader.GetInstance().UnpackResources(zipFileName, zipFolderName, zipPassword, true, () => {

			string tableData = null;
			string zipFolder = FileUtility.contentsFolder + "TableData/PresentItemSpell/";
			try
			{
				string fileName = "PresentItemSpellForZip.csv";
				System.IO.StreamReader sr = new System.IO.StreamReader(zipFolder + fileName, System.Text.Encoding.GetEncoding("utf-8"));
				tableData = sr.ReadToEnd();
				sr.Close();
			}
			catch(Exception e)
			{
				// A read failure calls errorCallback if it is set, then returns without calling
				// completeCallback.
				if (errorCallback != null)
				{
					errorCallback(e.Message);
				}
				return;
			}
			
			// Splitting on \r and \n separately turns each CRLF into one real line plus an empty
			// one, which the loop skips.
			string[] separator1 = {"\r", "\n"};
			string[] separator2 = {","};
			
			string[] lines;
			Dictionary<string, int> infoMap = new Dictionary<string, int>();
			
			string masterID = null;
			PresentItemSpellMasterData master = null;
			
			var masterDataDict = new Dictionary<string, PresentItemSpellMasterData>();

			
			// コピー処理
			System.Action CopyMaster = () => {
				
				// Adds the row just parsed under its id; for a repeated id the first row is kept
				// and the later one is logged through Debug.LogErrorForSmartBeat.
				if (master != null &&
				    string.IsNullOrEmpty(masterID) == false)
				{
					if (masterDataDict.ContainsKey(masterID))
					{
						Debug.LogErrorForSmartBeat("PresentItemSpellMasterManager.LoadMasterDataFromZip masterID are already exist. masterID:" + masterID);
					}
					else
					{
						masterDataDict.Add(masterID, master);
					}
				}
			};
			
			// ロード処理
			lines = tableData.Split(separator1, StringSplitOptions.None);
			foreach(string line in lines)
			{
				if(string.IsNullOrEmpty(line))	continue;
				
				string[] column = line.Split(separator2, StringSplitOptions.None);
				// Rows with fewer than two cells are skipped, and so is any row whose first cell
				// contains //.
				if(column != null && column.Length > 1)
				{
					string token = column[0];
					
					
					// コメント行は無視する
					if(token.Contains("//"))	continue;
					
					// A row starting with PresentItemSpellID is a header. It rebuilds the map from
					// column name to index, skipping blank header cells, and applies to every data
					// row after it until the next header.
					if(token == "PresentItemSpellID")
					{
						infoMap.Clear();
						for(int i = 0; i < column.Length; i++)
						{
							if(string.IsNullOrEmpty(column[i]) == false)
							{
								infoMap.Add(column[i], i);
							}
						}
					}
					else if(string.IsNullOrEmpty(token) == false)
					{
						// Any other non-empty first cell is an entry id; rows whose first cell is
						// empty are ignored.
						masterID = token;
						master = new PresentItemSpellMasterData();
						
						foreach(string word in infoMap.Keys)
						{
							int infoIdx = infoMap[word];
							string token2 = column[infoIdx];
							
							// An empty cell leaves its field at the empty-string default; column
							// names not listed here are ignored.
							if(string.IsNullOrEmpty(token2)) {}
							else if(word == "spell") {
								master.spell = token2;
							}
							else if(word == "item_id") {
								master.item_id = token2;
							}
							else if(word == "item_num") {
								master.item_num = token2;
							}
							else if(word == "item_rate") {
								master.item_rate = token2;
							}
							else if(word == "room_event_id") {
								master.room_event_id = token2;
							}
							else if(word == "title_event_id") {
								master.title_event_id = token2;
							}
							else if(word == "event_param") {
								master.event_param = token2;
							}
							else if(word == "date_from") {
								master.date_from = token2;
							} else if(word == "date_to") {
								master.date_to = token2;
							}
						}
						CopyMaster();
					}
				}
			}
			
			if(masterDataDict.Count > 0)
			{
				// Dictionary.Keys and Values enumerate in the same order, so the two copied arrays
				// stay parallel, as GetMasterData requires.
				var keys = new string[masterDataDict.Count];
				masterDataDict.Keys.CopyTo(keys, 0);
				
				var values = new PresentItemSpellMasterData[masterDataDict.Count];
				masterDataDict.Values.CopyTo(values, 0);
				
				m_oMasterDataFromZip = ScriptableObject.CreateInstance<PresentItemSpellMasterDataObject>();
				m_oMasterDataFromZip.masterDataKey = keys;
				m_oMasterDataFromZip.masterDataArray = values;
			}

			// The unpacked folder is removed whether or not any entry was parsed.
			if(System.IO.Directory.Exists(zipFolder))
			{
				System.IO.Directory.Delete(zipFolder, true);
			}

			if (masterDataDict.Count > 0)
			{
				// プレゼントアイテムの更新に成功
				DRMasterData drData = DRMasterManager.GetInstance().GetMasterData();
				string drZipUpdateDate = drData == null ? null : drData.presentItemSpellZipUpdateDate;
				// The server's date is stored only after a non-empty parse, which lets the next
				// UpdateMasterDataFromZip skip the download; an empty table does not advance the
				// stored date.
				if (string.IsNullOrEmpty(drZipUpdateDate) == false)
				{
					PlayerParamsManager.GetInstance().SetUpdatePresentItemSpellZipDate(drZipUpdateDate);
				}
			}
			else
			{
				// プレゼントテーブルの中身がおかしいので終了
				if (errorCallback != null)
				{
					// An empty table is reported with the localized WarningWindow_DataError_000
					// text, and completeCallback is not called.
					string message = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_DataError_000", true);
					errorCallback(message);
				}
				return;
			}
			
			if (completeCallback != null)
			{
				completeCallback();
			}
		});
	}
}
