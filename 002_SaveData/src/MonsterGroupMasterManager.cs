using System;

/// <summary>
/// Master管理クラス.
/// </summary>
public class MonsterGroupMasterManager
{
	/// <summary>
	/// マネージャーインスタンス.
	/// </summary>
	static private MonsterGroupMasterManager instance = null;

	/// <summary>
	/// Master
	/// ScriptableObject.
	/// </summary>
	private MonsterGroupMasterDataObject masterDataObject = null;

	/// <summary>
	/// Master
	/// ScriptableObject.
	/// </summary>
	private MonsterGroupMasterDataObject masterDataObjectAdd = null;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	static public MonsterGroupMasterManager GetInstance()
	{
		// Lazily created on first use; there is no locking, so it is meant to be reached from the
		// main thread only.
		if( instance == null )
		{
			instance = new MonsterGroupMasterManager();
		}
		return instance;
	}
	
	/// <summary>
	/// Master読み込み.
	/// </summary>
	public void LoadMasterData()
	{
		try
		{
			// Resources.Load returns null when the asset is absent rather than throwing, so a null
			// result here is normal.
			masterDataObject = UnityEngine.Resources.Load<MonsterGroupMasterDataObject>("ScriptableObject/Monster/MonsterGroupMasterDataObject");
		}
		catch(Exception)
		{
			// アセットバンドルまたは、外部で読み込みますので、ここでの読み込みは行いません.

			masterDataObject = null;
		}
	}

	/// <summary>
	/// Sets the master data object add.
	/// </summary>
	/// <param name="obj">Master data.</param>
	public void SetMasterDataObjectAdd( MonsterGroupMasterDataObject obj )
	{
		masterDataObjectAdd = obj;
	}

	/// <summary>
	/// Master取得.
	/// </summary>
	/// <returns>The master data.</returns>
	public MonsterGroupMasterData GetMasterData( string id )
	{
		// The added master data takes priority; the base data is only consulted when the added set
		// is missing or lacks the id.
		MonsterGroupMasterData data = (masterDataObjectAdd == null) ? null : masterDataObjectAdd.GetMasterData( id );
		if( data == null )
		{
			if( masterDataObject != null )
			{
				data = masterDataObject.GetMasterData( id );
			}

			// Logs and returns null when neither source has the id, so callers must handle null.
			if( data == null )
			{
				UnityEngine.Debug.LogError( "MonsterGroupMasterManager GetMasterData master is null. id:" + id );
			}
		}
		return data;
	}
}
