/*
 * Holds one inventory item's values. Each private field is exposed through a property that reads
 * and writes it with no checks; the remaining values are public fields. Flags such as equiped,
 * isBase, isMaterial and isNew are strings that start as "0", while isFavorite and the remaining
 * flags are bools. The only derived value is isInfiniteAvailable, computed from brokenMaterialID
 * on each read. Two callbacks taking two strings can be attached for selection and deselection.
 */
using System;

public class InventryItemData
{
	private string _id                             = string.Empty;

	private string _actualID                       = string.Empty;

	private string _brokenMaterialID               = string.Empty;

	private string _category                       = string.Empty;

	/// <summary>
	/// The setters for these string flags store any value unchanged; nothing here limits them to
	/// "0" or another code.
	/// </summary>
	private string _equiped                        = "0";

	private string _isBase                         = "0";

	private string _isMaterial                     = "0";

	private string _isNew                          = "0";

	/// <summary>
	/// strTime and time are stored separately, and setting one does not update the other.
	/// </summary>
	private string _strTime                        = string.Empty;

	private long _time                             = 0;

	private int _rare                              = 0;

	private int _performance                       = 0;

	private int _enhanceLevel                      = 0;

	private int _skillNum                          = 0;

	private long _sortIndex                        = 0;

	private bool _isFavorite                       = false;

	private int _enhanceMaxLevel                   = 0;

	/// <summary>
	/// Public fields start as null, zero or false, and this class never sets them itself, so
	/// readers must handle the null arrays and strings.
	/// </summary>
	public string icon                             = null;

	public bool hasSkill                           = false;

	public bool hasLegendEquip                     = false;

	public bool isOverlayActive                    = false;

	public bool isEvo                              = false;

	public bool isLegend                           = false;

	public bool isEvoBase                          = false;

	public string material                         = null;

	public string evolutionItemID                  = null;

	public string[] matchEquipItemIDs              = null;

	public float enhanceExp                        = 0f;

	public int sell                                = 0;

	public int dispSkillNum                        = 0;

	public int enhanceSortVal                      = 0;

	public int expVal                              = 0;

	public int setEquipsort                        = 0;

	public int maxEvoMaterialNum                   = 0;

	public int defaultTurn                         = 0;

	public int useItemCount                        = 0;

	/// <summary>
	/// Both callbacks start null and nothing in this class invokes them, so code raising a select
	/// or deselect must check for null first.
	/// </summary>
	public Action<string, string> didItemSelectDelegate = null;

	public Action<string, string> didItemDeSelectDelegate = null;

	public string id
	{
		get
		{
			return this._id;
		}
		set
		{
			this._id = value;
		}
	}
	public string actualID
	{
		get
		{
			return this._actualID;
		}
		set
		{
			this._actualID = value;
		}
	}
	public string brokenMaterialID
	{
		get
		{
			return this._brokenMaterialID;
		}
		set
		{
			this._brokenMaterialID = value;
		}
	}
	public string category
	{
		get
		{
			return this._category;
		}
		set
		{
			this._category = value;
		}
	}
	public string equiped
	{
		get
		{
			return this._equiped;
		}
		set
		{
			this._equiped = value;
		}
	}
	public string isBase
	{
		get
		{
			return this._isBase;
		}
		set
		{
			this._isBase = value;
		}
	}
	public string isMaterial
	{
		get
		{
			return this._isMaterial;
		}
		set
		{
			this._isMaterial = value;
		}
	}
	public string isNew
	{
		get
		{
			return this._isNew;
		}
		set
		{
			this._isNew = value;
		}
	}
	public long time
	{
		get
		{
			return this._time;
		}
		set
		{
			this._time = value;
		}
	}
	public string strTime
	{
		get
		{
			return this._strTime;
		}
		set
		{
			this._strTime = value;
		}
	}
	public int rare
	{
		get
		{
			return this._rare;
		}
		set
		{
			this._rare = value;
		}
	}
	public int performance
	{
		get
		{
			return this._performance;
		}
		set
		{
			this._performance = value;
		}
	}
	public int enhanceLevel
	{
		get
		{
			return this._enhanceLevel;
		}
		set
		{
			this._enhanceLevel = value;
		}
	}
	public int skillNum
	{
		get
		{
			return this._skillNum;
		}
		set
		{
			this._skillNum = value;
		}
	}
	public long sortIndex
	{
		get
		{
			return this._sortIndex;
		}
		set
		{
			this._sortIndex = value;
		}
	}
	public bool isFavorite
	{
		get
		{
			return this._isFavorite;
		}
		set
		{
			this._isFavorite = value;
		}
	}
	public int enhanceMaxLevel
	{
		get
		{
			return this._enhanceMaxLevel;
		}
		set
		{
			this._enhanceMaxLevel = value;
		}
	}
	/// <summary>
	/// True while brokenMaterialID is null or empty; assigning any non-empty ID makes it false. It
	/// has no backing field of its own.
	/// </summary>
	public bool isInfiniteAvailable
	{
		get
		{
			return string.IsNullOrEmpty(this._brokenMaterialID);
		}
	}
}
