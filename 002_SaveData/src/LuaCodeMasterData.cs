/*
 * Defines serializable data that holds Lua source split into named blocks. A LuaCodeBlock is one
 * chunk with its source location, read type, skip and read flags, and the IDs of blocks it
 * requires. LuaCodeMasterData groups blocks under a file ID, and LuaCodeMasterDataObject is the
 * asset holding an array of those groups. Each block runs its code once through Ready, until
 * ResetWork, passed down from the asset through every group, clears its loaded flag.
 */
using UnityEngine;
using System.Collections.Generic;

// ================================================================ //
[System.Serializable]
public class LuaCodeBlock
{
	/// <summary>
	/// Protected and not marked SerializeField, so Unity does not serialize it; it is runtime state
	/// only and starts false.
	/// </summary>
	protected bool	m_bIsLoaded					;
	public string	m_strId						;
	public string	m_strFile					;
	public int		m_nLine						;
	public string	m_strCode					;
	public int		m_nCodeSize					;
	public eREAD_TYPE	m_eReadType					;

	public string	m_strFlagForSkip				;
	public string	m_strFlagForRead				;
	public List<string>	m_strListRequireIds			;

	// ---------------------------------------- //
	public enum eREAD_TYPE 
	{
		NONE = 0,
		BOOT,
		ROOM,
		CALL,
		DEBUG,
	};


	// ---------------------------------------- //
	public LuaCodeBlock()
	{
		m_bIsLoaded			= false	;
		m_strId				= string.Empty				;
		m_strFile			= string.Empty				;
		m_nLine				= 0						;
		m_strCode			= string.Empty				;
		m_nCodeSize			= 0						;
		m_eReadType			= LuaCodeBlock.eREAD_TYPE.NONE;
		m_strFlagForSkip	= string.Empty				;
		m_strFlagForRead	= string.Empty				;
		m_strListRequireIds	= new List<string>()			;
	}

	/// <summary>
	/// Copies every field and gives the require ID list its own new list, so later changes to
	/// either list do not affect the other.
	/// </summary>
	public LuaCodeBlock( LuaCodeBlock md )
	{
		m_bIsLoaded			= md.m_bIsLoaded			;
		m_strId				= md.m_strId				;
		m_strFile			= md.m_strFile				;
		m_nLine				= md.m_nLine				;
		m_strCode			= md.m_strCode				;
		m_nCodeSize			= md.m_nCodeSize			;
		m_eReadType			= md.m_eReadType			;
		m_strFlagForSkip	= md.m_strFlagForSkip		;
		m_strFlagForRead	= md.m_strFlagForRead		;
		m_strListRequireIds	= new List<string>()			;
		if( md.m_strListRequireIds != null && 0 < md.m_strListRequireIds.Count )
		{
			foreach( var explainText in md.m_strListRequireIds )
			{
				m_strListRequireIds.Add( explainText );
			}
		}
	}

	public bool isLoaded
	{
		get
		{
			return( m_bIsLoaded );
		}
	}

	public void ResetWork()
	{
		m_bIsLoaded = false;
	}

	/// <summary>
	/// Runs the code at most once. When already loaded it returns false without running; otherwise
	/// it executes m_strCode in the shared Lua context, marks the block loaded and returns true.
	/// </summary>
	public bool Ready( string fileName = "" ) 
	{
		if ( m_bIsLoaded )
			return( false );

		MelteRen mngLua = MelteRen.GetInstance();
		mngLua.luaContext.doString ( this.m_strCode );
		m_bIsLoaded = true ;
		return( true );
	}

}

// ================================================================ //

[System.Serializable]
public class LuaCodeMasterData
{
    public string	m_strId;
	public List<LuaCodeBlock> m_oListBlocks;

    public LuaCodeMasterData()
	{
		m_strId			= string.Empty				;
		m_oListBlocks	= new List<LuaCodeBlock>()	;
    }

    public LuaCodeMasterData(LuaCodeMasterData md)
    {
		m_strId			= md.m_strId				;
		m_oListBlocks	= new List<LuaCodeBlock>()	;
		if( md.m_oListBlocks != null && 0 < md.m_oListBlocks.Count )
		{
			foreach( var explainText in md.m_oListBlocks )
			{
				m_oListBlocks.Add( new LuaCodeBlock( explainText ) );
			}
		}
    }

	/// <summary>
	/// Linear search with case-sensitive equality, returning the first match or null.
	/// </summary>
	public LuaCodeBlock GetCodeBlock( string id )
	{
		if( m_oListBlocks != null )
		{
			foreach( var data in m_oListBlocks ) 
			{
				if ( data.m_strId == id )
				{
					return( data );
				}
			}
		}
		return( null );
	}

	public void ResetWork()
	{
		foreach( var data in m_oListBlocks ) 
		{
			data.ResetWork();
		}
	}

}


// ================================================================ //
/// <summary>
/// LuaCodeMasterDataObject.
/// </summary>
public class LuaCodeMasterDataObject : ScriptableObject
{
	public LuaCodeMasterData[] m_oArrMasterData;

	/// <summary>
	/// True only when the array exists and holds at least one group.
	/// </summary>
	public bool IsValid()
	{
		return( m_oArrMasterData != null && 0 < m_oArrMasterData.Length );
	}

	public void ResetWork()
	{
		if ( m_oArrMasterData != null ) 
		{
			for( int ii=0; ii<m_oArrMasterData.Length; ii++ ) 
			{
				m_oArrMasterData[ii].ResetWork();
			}
		}
	}
}
