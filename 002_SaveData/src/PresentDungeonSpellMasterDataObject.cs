/*
 * Holds the table of dungeon spell codes, keyed by id, and turns a typed code into a dungeon
 * reward. The reward is checked against the player's save and the server clock, recorded once, and
 * handed to Lua. The manager singleton keeps one active data object. LoadMasterData loads it from
 * Resources, or UpdateMasterData swaps it in, and every lookup reads it, so one of those two must
 * run before GetMasterData or any method built on it. A typical flow is GetPresentDungeonSpellId
 * on the typed code, CheckPresentDungeonSpell on the id, then CastPresentDungeonSpell, which saves
 * the done mark and pushes the parameters into the Lua context.
 */
using System;
using UnityEngine;

[Serializable]
public class PresentDungeonSpellMasterData
{
	public string spell;
	public string no;
	public string lv;
	public string craft;
	public string Weapon;
	public string Shield;
	public string Armor;
	public string Helmet;
	public string room_event_id;
	public string title_event_id;
	public string event_param;
	/// <summary>
	/// date_from and date_to are free-form text parsed by DateTime.TryParse in
	/// CheckPresentDungeonSpell: empty means no bound, and the literal INVALID in either column
	/// marks the entry expired.
	/// </summary>
	public string date_from;
	public string date_to;

	/// <summary>
	/// Every field starts as an empty string rather than null, so the date checks treat a fresh
	/// entry as unbounded and ConvEventParams always gets a string it can split.
	/// </summary>
	public PresentDungeonSpellMasterData()
	{
		this.spell = string.Empty;
		this.no = string.Empty;
		this.lv = string.Empty;
		this.craft = string.Empty;
		this.Weapon = string.Empty;
		this.Shield = string.Empty;
		this.Armor = string.Empty;
		this.Helmet = string.Empty;
		this.room_event_id = string.Empty;
		this.title_event_id = string.Empty;
		this.event_param = string.Empty;
		this.date_from = string.Empty;
		this.date_to = string.Empty;

	}

	/// <summary>
	/// Copies field by field; strings are immutable, so the copy shares no mutable state with md.
	/// </summary>
	public PresentDungeonSpellMasterData( PresentDungeonSpellMasterData md )
	{
		this.spell = md.spell;
		this.no = md.no;
		this.lv = md.lv;
		this.craft = md.craft;
		this.Weapon = md.Weapon;
		this.Shield = md.Shield;
		this.Armor = md.Armor;
		this.Helmet = md.Helmet;
		this.room_event_id = md.room_event_id;
		this.title_event_id = md.title_event_id;
		this.event_param = md.event_param;
		this.date_from = md.date_from;
		this.date_to = md.date_to;

	}
}

public class PresentDungeonSpellMasterDataObject : ScriptableObject
{
	/// <summary>
	/// masterDataKey and masterDataArray are parallel arrays: the id at index i names the entry at
	/// index i.
	/// </summary>
	public string[] masterDataKey;
	public PresentDungeonSpellMasterData[] masterDataArray;

	public PresentDungeonSpellMasterData GetMasterData( string id )
	{
		// Lookups are refused unless both arrays exist, are non-empty and have equal length, since
		// a length mismatch would pair ids with the wrong entries.
		if( this.masterDataKey != null && this.masterDataArray != null &&
			this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 &&
			this.masterDataKey.Length == this.masterDataArray.Length )
		{
			// Array.IndexOf uses exact, case-sensitive equality and returns the first match, so a
			// repeated id only ever yields its first entry.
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
			// Scans in array order with InvariantCultureIgnoreCase, so "abc" and "ABC" find the
			// same entry and the first matching entry wins; the key at the same index is returned.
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
		// Only lengths are checked; UpdateMasterData uses this to reject an empty object before it
		// would replace the active data.
		return this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0;
	}

}

/// <summary>
/// Carries what a cast needs: the reward built from the entry, the event id chosen for the current
/// screen and the raw event_param text.
/// </summary>
public class PresentDungeonSpellResult
{
	public BonusDungeonResult bonus;
	public string eventId;
	public string eventParams;
}

public class PresentDungeonSpellMasterManager
{
    /// <summary>
    /// The object every lookup reads; it points at either the Resources asset or the object last
    /// accepted by UpdateMasterData.
    /// </summary>
    private PresentDungeonSpellMasterDataObject m_oMasterData = null;

    private PresentDungeonSpellMasterDataObject m_oMasterData0 = null;
	private PresentDungeonSpellMasterDataObject m_oMasterDataAdd = null;
	
	private static PresentDungeonSpellMasterManager	s_oInstance	= null;

    static public PresentDungeonSpellMasterManager GetInstance()
    {
		if( s_oInstance == null )
		{
			s_oInstance	= new PresentDungeonSpellMasterManager();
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
		    // Resources.Load returns null when no asset exists at this path, which leaves the
		    // manager without data.
		    m_oMasterData0 = Resources.Load<PresentDungeonSpellMasterDataObject>( "ScriptableObject/PresentSpell/PresentDungeonSpellMasterDataObject" );
		    m_oMasterData = m_oMasterData0;
	    }
	    catch( Exception )
	    {
		    m_oMasterData0 = null;
		    m_oMasterData = null;
	    }
    }

	public void UpdateMasterData( PresentDungeonSpellMasterDataObject obj )
	{
		if( obj != null && obj.IsValid() )
		{
			// An accepted update replaces the bundled asset as the active data; an object failing
			// IsValid is ignored and the previous data stays active.
			m_oMasterDataAdd = obj;
			m_oMasterData = m_oMasterDataAdd;
			m_oMasterData0 = null;
		}
	}

    public PresentDungeonSpellMasterData GetMasterData( string id )
	{
		return m_oMasterData.GetMasterData( id );
    }

	/// <summary>
	/// Codes rejected by Utility.IsSpellCodeValid never reach the table; a valid code with no
	/// matching entry also yields null.
	/// </summary>
	public string GetPresentDungeonSpellId( string spell )
    {
        if( Utility.IsSpellCodeValid( spell ) == false )
        {
            return null;
        }

		if( m_oMasterData != null )
		{
			return m_oMasterData.GetMasterIdFromSpell( spell );
		}

		return null;
	}

    public enum eCheckResult
    {
        INVALID,
        VALID,
        DONE,
        EXPIRED,
    }

    /// <summary>
    /// The order of checks decides which status wins: an unknown id is INVALID, and an id already
    /// used is DONE even if its window has passed. Only after those are the dates examined.
    /// </summary>
    public eCheckResult CheckPresentDungeonSpell( string id )
    {
        PresentDungeonSpellMasterData md = this.GetMasterData( id );

        if( md == null )
        {
            return eCheckResult.INVALID;
        }

        if( SaveDataManager.GetInstance().PlayerParams.checkDonePresentDungeonSpellId( id ) )
        {
            return eCheckResult.DONE;
        }

        // The literal text INVALID in either date column disables the entry outright, before any
        // parsing.
        if( md.date_from == "INVALID" || md.date_to == "INVALID" )
        {
            return eCheckResult.EXPIRED;
        }

        // 適用開始日
        {
            string dateString = md.date_from;
            // An empty start date means no lower bound. A start later than the server time gives
            // INVALID, so a code that is not yet open looks the same as an unknown one; a server
            // time equal to the start passes.
            if( string.IsNullOrEmpty( dateString ) == false )
            {
                DateTime dateTime;
                if( DateTime.TryParse( dateString, out dateTime ) )
                {
                    long unixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec( dateTime );
                    if (PlayerParamsManager.GetInstance().GetServerTime() < unixTime)
                    {
                        return eCheckResult.INVALID;
                    }
                }
                else
                {
                    // An unparsable start date is logged and treated as INVALID rather than
                    // ignored.
                    Debug.LogError( "@@@ INVALID START DATE[" + dateString + "]" );
                    return eCheckResult.INVALID;
                }
            }
        }

        // 適用終了日
        {
            string dateString = md.date_to;
            // Example: if date_to converts to Unix time 1000, a server time of 1000 is still VALID
            // and 1001 is EXPIRED; an unparsable end date also counts as EXPIRED.
            if( string.IsNullOrEmpty( dateString ) == false )
            {
                DateTime dateTime;
                if( DateTime.TryParse( dateString, out dateTime ) )
                {
                    long unixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec( dateTime );
                    if (PlayerParamsManager.GetInstance().GetServerTime() > unixTime)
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

	public PresentDungeonSpellResult GetPresentDungeonSpellResult( string id )
	{
		PresentDungeonSpellMasterData md = this.GetMasterData( id );
		if( md == null )
		{
			Debug.LogError( "@@@ GetPresentDungeonSpellResult(" + id + ")" );
			return null;
		}
		
		var result = new PresentDungeonSpellResult();
		result.bonus = new BonusDungeonResult( id, md.no, md.lv, md.craft );
		
		// The event id depends on the screen: the sub-state named TitleState gets title_event_id,
		// and any other state gets room_event_id.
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
	
	public string GetPresentDungeonSpell( string id )
	{
		PresentDungeonSpellMasterData md = this.GetMasterData( id );
		if( md != null )
		{
			return md.spell;
		}
		return string.Empty;
	}

	public bool IsPresentDungeonSpellable( string id )
	{
		PresentDungeonSpellMasterData md = this.GetMasterData( id );
		if( md == null )
		{
			return false;
		}
		
		if( SaveDataManager.GetInstance().PlayerParams.checkDonePresentDungeonSpellId ( id ) )
		{
			return false;
		}

		return true;
	}

	public void CastPresentDungeonSpell( string id )
	{
		PresentDungeonSpellResult pdsr = this.GetPresentDungeonSpellResult ( id );
		// The reward's dungeon must exist in the dungeon master data before anything is recorded;
		// if it does not, only an error is logged and nothing is saved.
		DungeonsMasterData dmd = DungeonsMasterManager.GetInstance().GetMasterData( pdsr.bonus.dungeonId, true, 0 );
		if( dmd != null )
		{
			// Re-checking the done flag keeps a second cast of the same id from adding another
			// history entry or writing the save again.
			if( SaveDataManager.GetInstance().PlayerParams.checkDonePresentDungeonSpellId ( id ) == false )
			{
				// The done mark, the history entry and the immediate write happen together, so the
				// save file holds the use as soon as the cast ends.
				SaveDataManager.GetInstance().PlayerParams.updateDonePresentDungeonSpellIds( id );
				
				//	履歴に追加
				LockDungeonHistoryMasterManager.GetInstance().AddHistory ( 0.0f, pdsr.bonus.craft, pdsr.bonus.id, pdsr.bonus.level );
				
				//	すぐに保存しちゃいます
				SaveUtility.Write ( "serializeSaveData", "SaveDataTable", "Advertise" );
			}			
		}
		else
		{
			Debug.LogError( "@@@ PresentDungeonSpellMasterManager.CastPresentDungeonSpell: INVALID DUNGEON: "+ pdsr.bonus.dungeonId +"("+id+")" );
		}
		
		// The Lua parameters are set whether or not the reward was recorded, so Lua receives them
		// on repeat casts too.
		this.SetParameterForLua( pdsr );
	}
	
	public void SetParameterForLua( PresentDungeonSpellResult result )
	{		
		DungeonsMasterData dmd = DungeonsMasterManager.GetInstance().GetMasterData( result.bonus.dungeonId, true, 0 );
		string name = string.Empty;
		if( dmd != null )
		{
			name = dmd.GetLocalizedName( false );
		}
		else
		{
			Debug.LogError( "@@@ PresentDungeonSpellMasterManager.SetParameterForLua: INVALID DUNGEON: " + result.bonus.dungeonId );
		}
		
		//	luaに渡すときの文字コード指定をUTF8に固定
		string strreq = "SpellParam = {}\n";
		
		strreq += "SpellParam.isItemPresentSpell = false\n";
		strreq += "SpellParam.isDungeonPresentSpell = true\n";
		
		// Builds a Lua chunk that creates the SpellParam table and assigns one field per line;
		// every value is quoted, so Lua receives numbers as strings.
		strreq += "SpellParam.dungeonId = \"" + result.bonus.dungeonId + "\"\n";
		strreq += "SpellParam.dungeonNo = \"" + result.bonus.id + "\"\n";
		strreq += "SpellParam.dungeonLv = \"" + result.bonus.level + "\"\n";
		// The % binds before the string +, so dungeonRare is the remainder of bonus.id by 100; for
		// example, 1203 gives "3".
		strreq += "SpellParam.dungeonRare = \"" + result.bonus.id % 100 + "\"\n";
		strreq += "SpellParam.dungeonName = \"" + name + "\"\n";
		strreq += "SpellParam.craft = \"" + result.bonus.craft + "\"\n";
		strreq += this.ConvEventParams( result.eventParams );
		
		// The chunk is passed through QUABERENLuaManager.CSharpToLuaStringConverter before the Lua
		// context of MelteRen runs it.
		MelteRen.GetInstance().luaContext.doString( QUABERENLuaManager.CSharpToLuaStringConverter( strreq ) );
	}
	
	private string ConvEventParams( string eventParams )
	{
		char[] separator1 = { '|' };
		char[] separator2 = { '=' };
		string str = string.Empty;
		
		// Turns event_param such as a=1|b=x into the lines SpellParam.a = "1" and SpellParam.b =
		// "x". A piece without exactly one '=', such as c or d=1=2, is dropped, and an empty
		// string adds nothing.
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
}
