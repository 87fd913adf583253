/*
 * Loads Lua code blocks from a master data asset into the shared Lua context at boot, on room
 * entry, or on demand by name, and resolves each block's required blocks recursively. The manager
 * is a lazily created singleton. LoadMasterData, or UpdateMasterData, which swaps in a replacement
 * asset, must run before the load methods, because they read m_oMasterData directly. Both reset
 * every block's loaded flag and the history list, so blocks that already ran will run again on the
 * next pass. When App reports direct Lua loading, every method here returns immediately.
 */
using UnityEngine;
using System.Collections.Generic;

// ================================================================ //
[System.Serializable]
public class LuaCodeHistory
{
	/// <summary>
	/// One record per loaded block when compile-history dumping is on; LoadBlock fills it with the
	/// target, source, size, load phase and elapsed time.
	/// </summary>
	public string m_strTarget;
	public string m_strSource;
	public int m_nSize;
	public string m_strReadAt;
	public string m_strTime;
}


// ================================================================ //
[System.Serializable]
public class LuaCodeMasterManager
{

	/// <summary>
	/// The asset used for all lookups; it points to either the resource asset or the replacement
	/// asset.
	/// </summary>
	private LuaCodeMasterDataObject m_oMasterData	;
	private LuaCodeMasterDataObject m_oMasterData0	;
	
	private LuaCodeMasterDataObject m_oMasterDataAdd;
	

	[SerializeField]
	private List<LuaCodeHistory> m_oListHistory;

	// ---------------------------------------- //
	// Singleton.
    private static LuaCodeMasterManager s_oInstance = null;
    public static LuaCodeMasterManager GetInstance()
    {
		if (s_oInstance == null)
            s_oInstance = new LuaCodeMasterManager();

        return s_oInstance;
    }

	public static void ResetAll()
	{
		if (s_oInstance != null && s_oInstance.m_oListHistory != null) 
		{
		}

		// Dropping the instance means the next GetInstance builds a fresh manager with no master
		// data loaded.
		s_oInstance = null;
	}

	public LuaCodeMasterManager() 
	{
	}

	public void LoadMasterData() 
	{
		if( App.GetInstance().isLuaLoadDirect )
			return ;

		m_oMasterData0 = Resources.Load<LuaCodeMasterDataObject>("ScriptableObject/LuaCode/LuaCodeMasterDataObject");
		if( m_oMasterData0 == null )
		{
			Debug.LogWarning( "@@@ LuaCodeMasterDataObject NOT FOUND!!" );
			// When the resource asset is missing, an empty group array keeps later loops and
			// lookups from hitting a null array.
			m_oMasterData0 = new LuaCodeMasterDataObject();
			m_oMasterData0.m_oArrMasterData = new LuaCodeMasterData[0];
		}
		this.m_oMasterData = this.m_oMasterData0;

		this.ResetWork();
	}

	public void UpdateMasterData(LuaCodeMasterDataObject obj)
	{
		if( App.GetInstance().isLuaLoadDirect )
			return ;

		if (obj != null)
		{
			// An invalid or empty replacement is ignored and the current data stays in use.
			if ( obj.IsValid() )
			{
				this.m_oMasterDataAdd = obj;
				this.m_oMasterData = this.m_oMasterDataAdd;
				this.m_oMasterData0 = null;

				this.ResetWork();
			}
		}
	}


	protected void ResetWork()
	{
		if( App.GetInstance().isLuaLoadDirect )
			return ;

		this.m_oMasterData.ResetWork ();
		this.m_oListHistory = new List<LuaCodeHistory>();
	}

	public int GetMasterDataLength()
	{
		if (this.m_oMasterData != null && this.m_oMasterData.m_oArrMasterData != null)
			return this.m_oMasterData.m_oArrMasterData.Length;
		return 0;
	}

	// ---------------------------------------- //
	// ブート時に読み込み．
	public void LoadForBoot()
	{
		if( App.GetInstance().isLuaLoadDirect )
			return ;

		for( int ii=0; ii<this.GetMasterDataLength(); ii++  )
		{
			// Normal blocks of every file load before any DEBUG block, because the debug pass runs
			// as a separate loop afterwards.
			LoadForBootAtIndex( ii, false );
		}

		// -- Code Debugger を利用するケースでは、リソース先に置かれた DebugCode を
		//		Execute 可能にするためにロードしておく -- //
		if( App.GetInstance().isLuaLoadDebugCode )
		{
			for( int ii=0; ii<this.GetMasterDataLength(); ii++  )
			{
				LoadForBootAtIndex( ii, true );
			}
		}
	}

	public void LoadForBootAtIndex(int index, bool isLoadDebug=false)
	{
		if( App.GetInstance().isLuaLoadDirect )
			return ;

		LuaCodeMasterData[] datas = this.m_oMasterData.m_oArrMasterData;
		LuaCodeMasterData file = datas[index];

		if ( !isLoadDebug )
		{
			foreach( var block in file.m_oListBlocks ) 
			{
				bool isLoadable = false ; 
				// With load-all-at-boot on, every non-DEBUG block is loaded at boot, ROOM and CALL
				// blocks included; otherwise only BOOT blocks are.
				if ( App.GetInstance().isLuaLoadAllAtBoot )
				{
					// debug 指定されてるもの以外全て
					isLoadable = ( block.m_eReadType != LuaCodeBlock.eREAD_TYPE.DEBUG );
				}
				else
				if( block.m_eReadType == LuaCodeBlock.eREAD_TYPE.BOOT )
				{
					isLoadable = true ;
				}

				if( isLoadable )
				{
					LoadBlock( file, block, "boot", true );
				}
			}
		}
		else 
		if( App.GetInstance().isLuaLoadDebugCode )
		{
			// Reached only when debug code loading is enabled, and runs just the DEBUG blocks.
			foreach( var block in file.m_oListBlocks ) 
			{
				if( block.m_eReadType == LuaCodeBlock.eREAD_TYPE.DEBUG )
				{
					LoadBlock( file, block, "boot", true );
				}
			}
		}
	}

	public void LoadForRoom()
	{
		if( App.GetInstance().isLuaLoadDirect )
			return ;

		foreach( var file in this.m_oMasterData.m_oArrMasterData ) 
		{
			foreach( var block in file.m_oListBlocks ) 
			{
				if( block.m_eReadType == LuaCodeBlock.eREAD_TYPE.ROOM )
				{
					LoadBlock( file, block, "room", true );
				}
			}
		}
	}

	public void LoadForCall( 
		string fullPathOrId
		, LuaCodeMasterData file = null
		, string LoadAt = "call"
		, bool isNoError = true )
	{
		if( App.GetInstance().isLuaLoadDirect )
			return ;

		// The path format is "file.block": "Battle.Init" resolves file Battle and block Init. A
		// bare "Init" uses the file passed in, which is how required IDs fall back to the
		// requiring block's file.
		int ii = fullPathOrId.IndexOf( '.' );
		LuaCodeBlock block = null ;

		if ( ii < 0 ) // file_name を入れ忘れている場合
		{
			if ( file == null )
			{
				if ( !isNoError )
				{
					Debug.LogError( "@@@ INVALID FILE FOR: " + fullPathOrId );
				}
				return ;
			}
			block = this.GetBlock( file, fullPathOrId, isNoError );
		}
		else 
		{
			// Rejects a dot at the start or end and more than one dot, so ".Init", "Battle." and
			// "a.b.c" are all invalid.
			if ( ii <= 0 || fullPathOrId.Length-1 <= ii || fullPathOrId.IndexOf( '.', ii+1) >= 0 )
			{
				if ( !isNoError )
				{
					Debug.LogError( "@@@ INVALID PATH = " + fullPathOrId );
				}
				return ;
			}
			string file_name = fullPathOrId.Substring(0, ii);
			file = this.GetFile( file_name, isNoError );
			if ( file == null )
			{
				if ( !isNoError )
				{
					Debug.LogError( "@@@ INVALID FILE FOR: " + fullPathOrId );
				}
				return ;
			}
			string block_name = fullPathOrId.Substring(ii+1, fullPathOrId.Length-(ii+1));
			block = this.GetBlock( file, block_name, isNoError );
		}

		if ( block == null )
		{
			if ( !isNoError )
			{
				Debug.LogError( "@@@ INVALID BLOCK FOR: " + fullPathOrId );
			}
			return ;
		}

		this.LoadBlock( file, block, LoadAt, isNoError );
	}

	// ---------------------------------------- //
	protected LuaCodeMasterData GetFile(string fileName, bool isNoError  = true)
	{
		LuaCodeMasterData[] datas = this.m_oMasterData.m_oArrMasterData;
		for (int ii = 0; ii < datas.Length; ii++)
		{
			// File and block IDs match case-insensitively here, unlike
			// LuaCodeMasterData.GetCodeBlock.
			if (datas[ii].m_strId.Equals(fileName, System.StringComparison.OrdinalIgnoreCase))
				return datas[ii];
		}
		if ( !isNoError )
		{
			Debug.LogError("@@@ INVALID FILE NAME = " + fileName);
		}
		return null;
	}

	protected LuaCodeBlock GetBlock(LuaCodeMasterData file, string blockName, bool isNoError = true)
	{
		foreach (var block in file.m_oListBlocks)
		{
			if ( block.m_strId.Equals(blockName, System.StringComparison.OrdinalIgnoreCase))
				return block;
		}

		if ( !isNoError )
		{
			Debug.LogError("@@@ INVALID BLOCK NAME = " + blockName);
		}
		return null;
	}

	protected bool LoadBlock(LuaCodeMasterData file , LuaCodeBlock block, string LoadAt, bool isNoError = true )
	{
		// An already loaded block returns false at once. This also stops cycles among required
		// blocks, because Ready marks the block loaded before its requirements are processed.
		if( block.isLoaded )
			return false;

		// The elapsed time covers only Ready; it is measured in seconds and converted to
		// milliseconds, so 0.0042 s becomes "4.2ms".
		float time0 = Time.realtimeSinceStartup;
		LuaCodeHistory hist = null ;
	
		if ( App.GetInstance().isLuaDumpCompileHistory ) 
		{
		}

		block.Ready (string.Empty);

		if ( App.GetInstance().isLuaDumpCompileHistory ) 
		{
			hist = new LuaCodeHistory();
			hist.m_strTarget = file.m_strId +"."+ block.m_strId;
			hist.m_strSource = "(" + block.m_nLine + ")" + block.m_strFile;
			hist.m_nSize = block.m_nCodeSize ;
			hist.m_strReadAt = LoadAt+"("+block.m_eReadType.ToString()+")";
			float time1 = Time.realtimeSinceStartup - time0;
			time1 *= 1000 ;
			hist.m_strTime = time1.ToString()+"ms" ;
			m_oListHistory.Add( hist );
		}

		// -- 依存関係の解決 -- //
		List<string> required_ids = block.m_strListRequireIds;
		// Required blocks run after the requiring block's own code, each through LoadForCall with
		// errors suppressed, so a missing requirement is silently skipped.
		foreach( var required_id in required_ids )
		{
			this.LoadForCall( required_id, file, "required" );
		}

		return( true );
	}

}
