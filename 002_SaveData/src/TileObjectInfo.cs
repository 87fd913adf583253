//*******************************************
// @file TileObjectInfo.cs
// @brief タイル上に配置されている情報を格納する
//*******************************************

/*******************************************/
/* 基本構造
/*******************************************/
public class TileObjectInfo
{
	/// <summary>
	/// Protected so that the derived tile models can read the ID.
	/// </summary>
	protected string _objectID;

	public TileObjectInfo( string objID)
	{
		_objectID = objID;
	}

	/// <summary>
	/// The setter changes only the ID. The item parameters or enemy status in derived classes stay
	/// built from the constructor's ID.
	/// </summary>
	public string objectID {
		get { return _objectID; }
		set { _objectID = value; }
	}
}

/*******************************************/
/* アイテム
/*******************************************/
public class TileItemInfo : TileObjectInfo
{
	private ItemParameters _itemParam;
	private int _useCount;

	public TileItemInfo( string objID) : base( objID)
	{
		// The item parameters are built once, from the ID given at construction.
		_itemParam = new ItemParameters(objID);
	}

	public ItemParameters itemParam {
		get { return _itemParam; }
	}

	/// <summary>
	/// Starts at 0 and is changed only through this setter.
	/// </summary>
	public int useCount {
		get { return _useCount; }
		set { _useCount = value; }
	}
}

/*******************************************/
/* 敵
/*******************************************/
public class TileEnemyInfo : TileObjectInfo
{
	GameEnemyStatus _status;
	
	public TileEnemyInfo( string objID, string fID) : base( objID)
	{
		// The enemy status is built once, from the object ID and fID given at construction.
		_status = new GameEnemyStatus(objID, fID);
	}
	
	public GameEnemyStatus status {
		get { return _status; }
	}
}
