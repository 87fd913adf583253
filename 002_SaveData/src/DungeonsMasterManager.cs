/*
 * A lazily created singleton that loads dungeon master assets from Resources and resolves dungeon
 * IDs to master records. Plain IDs are looked up in an optional override ("Add") asset first, with
 * the base asset as fallback. "Dungeon_Lock_" IDs are decoded into type, bonus and rarity keys,
 * and a new record is built from the type record, with gaps filled from the bonus and rarity
 * records. LoadMasterData must run before LoadDungeonsListData and GetMasterData, since those use
 * the base assets without null checks. LoadDungeonsListData fills the name cache read by
 * GetDungeonsListData and the index helpers, and GetRewardItem picks treasure from the resolved
 * records.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cached list entry per dungeon key: the localized name, whether dungeonType equals "event",
/// and the boss silhouette name.
/// </summary>
public struct DungeonsListData
{
	public string name;
	public bool isEvent;
	public string bossSilhouetteName;

	public DungeonsListData(string n, bool ev, string silhouette)
	{
		this.name = n;
		this.isEvent = ev;
		this.bossSilhouetteName = silhouette;
	}
}

public class DungeonsMasterManager
{
	public const int CONSUMPTION_EVENT_KEY = 1;
	public const int CONSUMPTION_EVENT_KAKERA = 5;
	
	/// <summary>
	/// A public field, so outside code can replace or clear it; GetInstance creates it on first
	/// use.
	/// </summary>
	public static DungeonsMasterManager instance;
	private DungeonsCommonMasterDataObject commonMasterDataObject;
	private DungeonsMasterDataObject masterDataObject;
	/// <summary>
	/// The lock assets are keyed "Bonus_N", "Rarity_N" and "Type_NN" plus an optional special floor
	/// suffix, matching the keys that GetMasterData builds.
	/// </summary>
	private DungeonsMasterDataObject masterDataObjectLockBonus;
	private DungeonsMasterDataObject masterDataObjectLockRarity;
	private DungeonsMasterDataObject masterDataObjectLockType;
	/// <summary>
	/// Optional override assets installed through the setters; when non-null they are searched
	/// before their base counterpart.
	/// </summary>
	private DungeonsMasterDataObject masterDataObjectAdd;
	private DungeonsMasterDataObject masterDataObjectLockBonusAdd;
	private DungeonsMasterDataObject masterDataObjectLockRarityAdd;
	private DungeonsMasterDataObject masterDataObjectLockTypeAdd;
	
	/// <summary>
	/// Keyed by the raw master key, so lock entries stay under "Type_NN" rather than the prefixed
	/// id; filled by LoadDungeonsListData.
	/// </summary>
	public Dictionary<string, DungeonsListData> dungeonsListDataDict = new Dictionary<string, DungeonsListData>();
	
	public static DungeonsMasterManager GetInstance()
	{
		if(instance == null)	instance = new DungeonsMasterManager();
		
		return instance;
	}
	
	/// <summary>
	/// Reassigns every non-override asset field from Resources and leaves the override fields as
	/// they are; isIgnoreDebugDungeon is not read. localizedName is cleared only on the base and
	/// LockType records, while the bonus and rarity records keep theirs.
	/// </summary>
	public void LoadMasterData(bool isIgnoreDebugDungeon = false)
	{
		this.commonMasterDataObject = Resources.Load<DungeonsCommonMasterDataObject>("ScriptableObject/Dungeon/DungeonsCommonMasterDataObject");
		this.masterDataObject = Resources.Load<DungeonsMasterDataObject>("ScriptableObject/Dungeon/DungeonsMasterDataObject");
		this.masterDataObjectLockBonus = Resources.Load<DungeonsMasterDataObject>("ScriptableObject/Dungeon/DungeonsMasterDataObject_LockDungeonBonus");
		this.masterDataObjectLockRarity = Resources.Load<DungeonsMasterDataObject>("ScriptableObject/Dungeon/DungeonsMasterDataObject_LockDungeonRarity");
		this.masterDataObjectLockType = Resources.Load<DungeonsMasterDataObject>("ScriptableObject/Dungeon/DungeonsMasterDataObject_LockDungeonType");
		
		if ( this.masterDataObject != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObject.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}

		if ( this.masterDataObjectLockType != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObjectLockType.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}
	}
	
	public void SetMasterDataObjectAdd( DungeonsMasterDataObject obj )
	{
		this.masterDataObjectAdd = obj;

		if ( this.masterDataObjectAdd != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObjectAdd.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}
	}
	/// <summary>
	/// Replaces the common asset outright; there is no separate override field for it.
	/// </summary>
	public void SetMasterDataObjectCommonAdd( DungeonsCommonMasterDataObject obj )
	{
		this.commonMasterDataObject = obj;
	}

	/// <summary>
	/// The bonus and rarity override setters do not clear localizedName, just as
	/// ResetLocalizedDungeonName skips those assets.
	/// </summary>
	public void SetMasterDataObjectLockBonusAdd( DungeonsMasterDataObject obj )
	{
		this.masterDataObjectLockBonusAdd = obj;
	}
	
	public void SetMasterDataObjectLockRarityAdd( DungeonsMasterDataObject obj )
	{
		this.masterDataObjectLockRarityAdd = obj;
	}
	
	public void SetMasterDataObjectLockTypeAdd( DungeonsMasterDataObject obj )
	{
		this.masterDataObjectLockTypeAdd = obj;

		if ( this.masterDataObjectLockTypeAdd != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObjectLockTypeAdd.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}
	}
	
	/// <summary>
	/// Clears localizedName on the four asset slots whose records supply dungeon names: base,
	/// LockType, and their two overrides.
	/// </summary>
	public void ResetLocalizedDungeonName()
	{
		if ( this.masterDataObject != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObject.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}
		
		if ( this.masterDataObjectLockType != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObjectLockType.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}

		if ( this.masterDataObjectAdd != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObjectAdd.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}

		if ( this.masterDataObjectLockTypeAdd != null )
		{
			foreach ( DungeonsMasterData masterData in this.masterDataObjectLockTypeAdd.masterDataArray )
			{
				masterData.localizedName = null;
			}
		}
	}

	/// <summary>
	/// Requires LoadMasterData or SetMasterDataObjectCommonAdd to have run first, because the
	/// common asset is dereferenced without a check.
	/// </summary>
	public DungeonCommonMasterData GetCommonMasterData()
	{
		return this.commonMasterDataObject.master;
	}

	/// <summary>
	/// Rebuilds the cache from base, LockType and then the overrides. A later asset overwrites an
	/// earlier entry with the same key, so overrides win. Base and LockType are added without null
	/// checks, so LoadMasterData must have run; isIgnoreDebugDungeon is not read.
	/// </summary>
	public void LoadDungeonsListData(bool isIgnoreDebugDungeon = false)
	{
		this.dungeonsListDataDict.Clear();
		
		List<DungeonsMasterDataObject> masterDataObjList = new List<DungeonsMasterDataObject>();
		masterDataObjList.Add(this.masterDataObject);
		masterDataObjList.Add(this.masterDataObjectLockType);
		if(this.masterDataObjectAdd != null)	masterDataObjList.Add(this.masterDataObjectAdd);
		if(this.masterDataObjectLockTypeAdd != null)	masterDataObjList.Add(this.masterDataObjectLockTypeAdd);

		foreach(DungeonsMasterDataObject obj in masterDataObjList)
		{
			foreach ( string id in obj.masterDataKey )
			{
				DungeonsMasterData data = obj.GetMasterData(id);
				// Writes the id back into the asset record itself: "Type_12" becomes
				// "Dungeon_Lock_Type_12", while the dictionary key stays "Type_12".
				if ( !id.StartsWith( "Type_" ) )
					data.id = id;
				else
					data.id = string.Format( "Dungeon_Lock_{0}", id );
				
				string n = data.GetLocalizedName(false);
				bool isEvent = data.dungeonType == "event";
				
				if(!this.dungeonsListDataDict.ContainsKey(id))
				{
					this.dungeonsListDataDict.Add(id, new DungeonsListData(n, isEvent, data.bossSiluet));
				}
				else
				{
					this.dungeonsListDataDict[id] =  new DungeonsListData(n, isEvent, data.bossSiluet);
				}
			}
		}
	}
	
	public DungeonsListData GetDungeonsListData(string id)
	{
		// Lock dungeon IDs are mapped back to their type key: the four digits after the prefix, e.g.
		// "...1234" gives 1234 / 100 = 12, so "Type_12", followed by any special floor suffix.
		if ( id.Contains( "Dungeon_Lock_" ) )
		{
			// 13 is the length of "Dungeon_Lock_". The next four characters must be digits or
			// int.Parse throws; any characters after them carry over as the suffix.
			string pattern = id.Substring( id.IndexOf( "Dungeon_Lock_" ) + 13 );
			int dungeonNo = int.Parse( pattern.Substring( 0, 4 ) );
			int dungeonType = dungeonNo / 100;
			id = string.Format( "Type_{0}", dungeonType.ToString( "D2" ) ) + pattern.Substring( 4 );
		}

		if(!this.dungeonsListDataDict.ContainsKey(id))
		{
			Debug.LogError("DungeonsMasterManager GetDungeonsListData id is not exist. id:" + id);
			// A missing key does not throw; it logs an error and returns an entry with null names
			// and isEvent false.
			return new DungeonsListData(null, false, null);
		}
		
		return this.dungeonsListDataDict[id];
	}
	
	/// <summary>
	/// Returns null rather than an empty array when the cache is empty; the order follows the
	/// dictionary's key enumeration.
	/// </summary>
	public string[] GetDungeonsListKeyArray()
	{
		string[] ret = null;
		
		if((this.dungeonsListDataDict != null) && (this.dungeonsListDataDict.Count > 0))
		{
			ret = new string[this.dungeonsListDataDict.Count];
			this.dungeonsListDataDict.Keys.CopyTo(ret, 0);
		}
		
		return ret;
	}
	
	/// <summary>
	/// Gives the position of the ID in that key array. An unknown ID logs an error and returns 0,
	/// the same value as the first key.
	/// </summary>
	public int GetDungeonsMasterIndex(string dungeonID)
	{
		string[] keyArray = this.GetDungeonsListKeyArray();
		
		if((keyArray != null) && (keyArray.Length > 0))
		{
			int index = System.Array.IndexOf(keyArray, dungeonID);
			if(index >= 0)	return index;
		}
		
		Debug.LogError("DungeonsMasterManager GetDungeonsMasterIndex dungeonID are not exist. dungeonID:" + dungeonID);
		return 0;
	}

	/// <summary>
	/// useDownloadData is not read. For plain IDs the override asset is tried before the base, and
	/// the shared asset record is returned with its id set. For lock IDs a new record is built, and
	/// lockDungeonDifficulty drives the perfect reward rates and the "LvN" difficulty.
	/// </summary>
	public DungeonsMasterData GetMasterData(string id, bool useDownloadData = true, int lockDungeonDifficulty = 0)
	{
		DungeonsMasterData ret = null;
		if ( !id.Contains( "Dungeon_Lock_" ) )
		{
			if ( ret == null )
			{
				if ( this.masterDataObjectAdd != null )
					ret = this.masterDataObjectAdd.GetMasterData( id );
				if ( ret == null )
					ret = this.masterDataObject.GetMasterData( id );
			}

			if ( ret != null )
			{
				ret.id = id;
			}
		}
		else
		{
			// Substring(13) assumes the ID starts with "Dungeon_Lock_", unlike
			// GetDungeonsListData, which searches for the prefix anywhere.
			string pattern = id.Substring( 13 );
			int dungeonNo = int.Parse( pattern.Substring( 0, 4 ) );
			// The four digits decode as type, bonus and rarity: for example, 1234 gives rarity 4,
			// bonus 3 and type 12, so the keys become "Rarity_4", "Bonus_3" and "Type_12".
			int rarityIndex = dungeonNo % 10;
			dungeonNo /= 10;
			int bonusIndex = dungeonNo % 10;
			dungeonNo /= 10;
			int typeIndex = dungeonNo;
			string specialFloorId = string.Empty;
			if ( pattern.Length > 4 )
				specialFloorId = pattern.Substring( 4 );

			// Each part is looked up in its override asset first and then in its base asset.
			string key = string.Format( "Rarity_{0}", rarityIndex.ToString() );
			DungeonsMasterData rarityData = this.masterDataObjectLockRarityAdd == null ? null : this.masterDataObjectLockRarityAdd.GetMasterData( key );
			if ( rarityData == null )
				rarityData = this.masterDataObjectLockRarity.GetMasterData( key );
			key = string.Format( "Bonus_{0}", bonusIndex.ToString() );
			DungeonsMasterData bonusData = this.masterDataObjectLockBonusAdd == null ? null : this.masterDataObjectLockBonusAdd.GetMasterData( key );
			if ( bonusData == null )
				bonusData = this.masterDataObjectLockBonus.GetMasterData( key );
			key = string.Format( "Type_{0}", typeIndex.ToString( "D2" ) ) + specialFloorId;
			DungeonsMasterData typeData = this.masterDataObjectLockTypeAdd == null ? null : this.masterDataObjectLockTypeAdd.GetMasterData( key );
			if ( typeData == null )
				typeData = this.masterDataObjectLockType.GetMasterData( key );

			// An unknown type leaves ret null, which is logged below. The bonus and rarity records
			// are dereferenced only inside this branch, so they must exist whenever the type
			// exists.
			if ( typeData != null )
			{
				string name = typeData.GetLocalizedName( false );
				// The type record's localized name is taken first and set on the new record built
				// from it.
				ret = new DungeonsMasterData( typeData );
				ret.localizedName = name;
				ret.rare = rarityIndex;
				// Fields the type leaves at zero or empty are filled from bonus, and for most of
				// them a zero or empty bonus value falls back to rarity. For example, with type
				// consumptionAp 0, bonus 0 and rarity 10, the result is 10. floorMax comes only
				// from bonus, and dungeonExpireDate only from rarity.
				if ( ret.floorMax == 0 )
					ret.floorMax = bonusData.floorMax;
				if ( ret.consumptionAp == 0 )
					ret.consumptionAp = ( bonusData.consumptionAp == 0 ) ? rarityData.consumptionAp : bonusData.consumptionAp;
				if ( ret.smallRewardExp == 0 )
					ret.smallRewardExp = ( bonusData.smallRewardExp == 0 ) ? rarityData.smallRewardExp : bonusData.smallRewardExp;
				if ( ret.bigRewardExp == 0 )
					ret.bigRewardExp = ( bonusData.bigRewardExp == 0 ) ? rarityData.bigRewardExp : bonusData.bigRewardExp;

				if ( ret.dungeonExpireDate == 0 )
					ret.dungeonExpireDate = rarityData.dungeonExpireDate;
				if ( ret.dungeonsGoldInfoArray == null || ret.dungeonsGoldInfoArray.Length == 0 )
				{
					DungeonsGoldInfo[] dungeonGoldInfoArray = ( bonusData.dungeonsGoldInfoArray == null || bonusData.dungeonsGoldInfoArray.Length <= 0 ) ? rarityData.dungeonsGoldInfoArray : bonusData.dungeonsGoldInfoArray;
					if ( dungeonGoldInfoArray != null && dungeonGoldInfoArray.Length > 0 )
					{
						// The chosen arrays and lists are copied into new containers rather than
						// assigned, so later edits to the built record's containers leave the
						// asset records' containers alone.
						ret.dungeonsGoldInfoArray = new DungeonsGoldInfo[dungeonGoldInfoArray.Length];
						dungeonGoldInfoArray.CopyTo( ret.dungeonsGoldInfoArray, 0 );
					}
				}
				if ( ret.perfectRewardItemIDs == null || ret.perfectRewardItemIDs.Length == 0 )
				{
					string[] perfectRewardItemIDs = ( bonusData.perfectRewardItemIDs == null || bonusData.perfectRewardItemIDs.Length <= 0 ) ? rarityData.perfectRewardItemIDs : bonusData.perfectRewardItemIDs;
					if ( perfectRewardItemIDs != null && perfectRewardItemIDs.Length > 0 )
					{
						ret.perfectRewardItemIDs = new string[perfectRewardItemIDs.Length];
						perfectRewardItemIDs.CopyTo( ret.perfectRewardItemIDs, 0 );
					}
				}
				if ( ret.floorDropItemIDs == null || ret.floorDropItemIDs.Length == 0 )
				{
					string[] floorDropItemIDs = ( bonusData.floorDropItemIDs == null || bonusData.floorDropItemIDs.Length <= 0 ) ? rarityData.floorDropItemIDs : bonusData.floorDropItemIDs;
					if ( floorDropItemIDs != null && floorDropItemIDs.Length > 0 )
					{
						ret.floorDropItemIDs = new string[floorDropItemIDs.Length];
						floorDropItemIDs.CopyTo( ret.floorDropItemIDs, 0 );
					}
					// The rates are chosen independently of the item IDs above, so the IDs and
					// rates come from different records when bonus sets only one of them. Rates
					// are filled only when the type had no floor drop IDs.
					int[] floorDropItemRates = ( bonusData.floorDropItemRates == null || bonusData.floorDropItemRates.Length <= 0 ) ? rarityData.floorDropItemRates : bonusData.floorDropItemRates;
					if ( floorDropItemRates != null && floorDropItemRates.Length > 0 )
					{
						ret.floorDropItemRates = new int[floorDropItemRates.Length];
						floorDropItemRates.CopyTo( ret.floorDropItemRates, 0 );
					}
				}
				if ( ret.rewardItemInfoList == null || ret.rewardItemInfoList.Count == 0 )
				{
					List<RewardItemInfo> rewardItemInfoList = ( bonusData.rewardItemInfoList == null || bonusData.rewardItemInfoList.Count <= 0 ) ? rarityData.rewardItemInfoList : bonusData.rewardItemInfoList;
					if ( rewardItemInfoList != null && rewardItemInfoList.Count > 0 )
						ret.rewardItemInfoList = new List<RewardItemInfo>( rewardItemInfoList );
				}
				if ( ret.detailContentsInfoList == null || ret.detailContentsInfoList.Count == 0 )
				{
					List<DungeonsDetailContentsInfo> detailContentsInfoList = ( bonusData.detailContentsInfoList == null || bonusData.detailContentsInfoList.Count <= 0 ) ? rarityData.detailContentsInfoList : bonusData.detailContentsInfoList;
					if ( detailContentsInfoList != null && detailContentsInfoList.Count > 0 )
						ret.detailContentsInfoList = new List<DungeonsDetailContentsInfo>( detailContentsInfoList );
				}

				// パーフェクト報酬抽選確率計算
				if ( ret.perfectRewardItemIDs != null && ret.perfectRewardItemIDs.Length > 0 )
				{
					// Each perfect reward slot's rate is INIT_RATE[i] + difficulty × ADD_RATE[i],
					// rounded. At difficulty 10, slot 0 gives 100 + 10 = 110 and slot 4 gives −5 +
					// 30 = 25. The tables have eight entries, so at most eight reward IDs fit.
					ret.perfectRewardItemRates = new int[ret.perfectRewardItemIDs.Length];
					float[] INIT_RATE = new float[]{ 100f, 40f, 15f, 7f, -5f, -15f, -20f, -25f };
					float[] ADD_RATE = new float[]{ 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f };
					for ( int i = 0; i < ret.perfectRewardItemIDs.Length; i++ )
					{
						ret.perfectRewardItemRates[i] = Mathf.RoundToInt( INIT_RATE[i] + ( lockDungeonDifficulty * ADD_RATE[i] ) );
					}
				}

				// 仕様上ここで初期化
				ret.difficulty = string.Format( "Lv{0}", lockDungeonDifficulty.ToString() );
				
				if ( ret != null )
				{
					// The id becomes the type key with the prefix, for example
					// "Dungeon_Lock_Type_12", not the numeric ID that was passed in.
					ret.id = string.Format( "Dungeon_Lock_{0}", key );
				}
			}
		}

		// Sets each detail entry's localizedKey to id_from_to_specialFloorID. For example, floors
		// 1 to 5 with no special floor give "Dungeon_Lock_Type_12_1_5_", since string.Format
		// writes null as empty.
		if ( ret != null && ret.detailContentsInfoList != null && ret.detailContentsInfoList.Count > 0 )
		{
			foreach ( DungeonsDetailContentsInfo data in ret.detailContentsInfoList )
			{
				data.localizedKey = string.Format( "{0}_{1}_{2}_{3}", ret.id, data.floorRangeFrom.ToString(), data.floorRangeTo.ToString(), data.specialFloorID );
			}
		}

		if ( ret == null )
		{
			Debug.LogError( "DungeonsMasterManager GetMasterData master is null. id:" + id + " lockDungeonDifficulty:" + lockDungeonDifficulty );
		}

		return ret;
	}

	/// <summary>
	/// Picks a treasure item ID for a floor and chest rarity. Warp-special floors use the common
	/// asset's per-rarity lists. Other floors use the first rewardItemInfo whose specialFloorID
	/// matches on Special floors, or otherwise whose floor range contains the floor; a range bound
	/// of 0 matches any floor. With no master given, the player's current dungeon is resolved.
	/// </summary>
	public string GetRewardItem(int floor, TileTreasureInfo.eRare rare, MapLoader.eFloorType floorType, DungeonsMasterData master = null, string specialID = null, Dictionary<string, SaveData.RewardItemBoxTableInfo> rewardItemBoxTableInfoDictionary = null)
	{
		string	itemID = string.Empty;
		DungeonsMasterData data;
		string[] itemIDs = null;
		string dungeonID;
		int index = -1;

		if ( master == null )
		{
			dungeonID = PlayerParamsManager.GetInstance().dungeonID;
			data = this.GetMasterData( dungeonID, true, 0 );
		}
		else
		{
			data = master;
		}

		if (floorType == MapLoader.eFloorType.WarpSpecial) {
			switch(rare) {
			case TileTreasureInfo.eRare.Bronze:
				itemIDs = this.commonMasterDataObject.master.bigRewardWarpSpecialBronzeItemIDs;
				break;
			case TileTreasureInfo.eRare.Silver:
				itemIDs = this.commonMasterDataObject.master.bigRewardWarpSpecialSilverItemIDs;
				break;
			case TileTreasureInfo.eRare.Gold:
				itemIDs = this.commonMasterDataObject.master.bigRewardWarpSpecialGoldItemIDs;
				break;
			case TileTreasureInfo.eRare.Platinum:
				itemIDs = this.commonMasterDataObject.master.bigRewardWarpSpecialPlatinaItemIDs;
				break;
			}
		} else {
			if ( data.rewardItemInfoList != null && data.rewardItemInfoList.Count > 0 )
			{
				RewardItemInfo info = null;

				foreach ( RewardItemInfo tmpInfo in data.rewardItemInfoList )
				{
					if ( floorType == MapLoader.eFloorType.Special )
					{
						if ( tmpInfo.specialFloorID == specialID )
						{
							info = tmpInfo;
							break;
						}
					}
					else if ( tmpInfo.floorRangeFrom == 0 || tmpInfo.floorRangeTo == 0 ||
						floor >= tmpInfo.floorRangeFrom && floor <= tmpInfo.floorRangeTo )
					{
						info = tmpInfo;
						break;
					}
				}

				if ( info != null )
				{
					switch ( rare )
					{
						case TileTreasureInfo.eRare.Bronze:
							itemIDs = info.bigRewardBronzeItemIDs;
							break;
						case TileTreasureInfo.eRare.Silver:
							itemIDs = info.bigRewardSilverItemIDs;
							break;
						case TileTreasureInfo.eRare.Gold:
							itemIDs = info.bigRewardGoldItemIDs;
							break;
						case TileTreasureInfo.eRare.Platinum:
							itemIDs = info.bigRewardPlatinaItemIDs;
							break;
					}

					// With a box table, the key is id-(int)rare-from-to plus "-specialFloorID"
					// when one is set, for example "...-1-10" for floors 1 to 10. The index popped
					// from that entry chooses the item.
					if ( rewardItemBoxTableInfoDictionary != null && itemIDs != null )
					{
						string itemBoxID = string.Format( "{0}-{1}-{2}-{3}", data.id, ((int)rare).ToString (), info.floorRangeFrom.ToString (), info.floorRangeTo.ToString() );
						if ( !string.IsNullOrEmpty( info.specialFloorID ) )
						{
							itemBoxID = itemBoxID + "-" + info.specialFloorID;
						}

						if ( rewardItemBoxTableInfoDictionary.ContainsKey( itemBoxID ) )
						{
							index = rewardItemBoxTableInfoDictionary[itemBoxID].Pop();
						}
					}
				}
				else
				{
					Debug.LogError( "DungeonsMasterManager GetRewardItem info is null." );
				}
			}
		}
		
		if ( itemIDs != null && itemIDs.Length > 0 )
		{
			if ( index >= 0 && index < itemIDs.Length )
			{
				itemID = itemIDs[index];
			}
			else
			{
				// Used when no popped index is in range. The integer Random.Range excludes its
				// maximum, so every element can be chosen.
				itemID = itemIDs[UnityEngine.Random.Range(0, itemIDs.Length)];
			}
		}

		// The chosen ID, which is empty when nothing matched, goes through the treasure contents
		// manager; an empty result is logged but still returned.
		itemID = TreasureContentsMasterManager.GetInstance().GetContentsID(itemID, null);
		if (string.IsNullOrEmpty (itemID)) {
			Debug.LogError( "DungeonsMasterManager GetRewardItem itemID is null. floor:" + floor + " rare:" + rare + " dungeonID:" + PlayerParamsManager.GetInstance().dungeonID + " floorType:" + floorType + " specialID:" + specialID );
		}

		return itemID;
	}

	/// <summary>
	/// Acts only on lock dungeon IDs. It replaces the localized
	/// "Common_Lock_Dungeon_Name_ConvertKey" text in the name with the hometown name for
	/// folkCraftKey; other names pass through unchanged.
	/// </summary>
	public string ConvertDungeonName(string dungeonID, string name, long folkCraftKey)
	{
		if ( dungeonID.Contains( "Dungeon_Lock_" ) )
		{
			string key = LocalizedStringManager.GetInstance().getLocalizedString ("Common_Lock_Dungeon_Name_ConvertKey", true);
			if ( name.Contains( key ) )
			{
				string hometownName = PlayerParamsManager.GetInstance().GetHometownName( folkCraftKey );
				name = name.Replace( key, hometownName );
			}
		}
		
		return name;
	}
	
	/// <summary>
	/// The name is fetched while the language is forced to the region setting. ResetLangForce must
	/// follow so that later lookups use the normal language.
	/// </summary>
	public string ConvertDungeonNameWithRegion(string dungeonID, DungeonsMasterData ddata, long folkCraftKey)
	{
		LangInfo.SetLangForceForRegion();
		string name = GetInstance().ConvertDungeonName(dungeonID, ddata.GetLocalizedName(true), folkCraftKey);
		LangInfo.ResetLangForce();

		return name;
	}
	
	/// <summary>
	/// For plain IDs, the override asset is searched and then the base. For lock IDs, the rarity,
	/// bonus and type assets are searched in that order (each override before its base), skipping
	/// any group whose prefix appears in the ID; the first non-empty result wins.
	/// </summary>
	public List<DungeonsMasterData> GetReferenceDungeonMasterDataList( string referenceDungeonID )
	{
		List<DungeonsMasterData> list = new List<DungeonsMasterData>();

		if ( !referenceDungeonID.Contains( "Dungeon_Lock_" ) )
		{
			if ( this.masterDataObjectAdd != null )
			{
				list = this.masterDataObjectAdd.GetReferenceDungeonMasterDataList( referenceDungeonID );
				if ( list.Count > 0 )
					return list;
			}
			if ( this.masterDataObject != null )
			{
				list = this.masterDataObject.GetReferenceDungeonMasterDataList( referenceDungeonID );
				if ( list.Count > 0 )
					return list;
			}
		}
		else
		{
			if ( !referenceDungeonID.Contains( "Rarity_" ) )
			{
				if ( this.masterDataObjectLockRarityAdd != null )
				{
					list = this.masterDataObjectLockRarityAdd.GetReferenceDungeonMasterDataList( referenceDungeonID );
					if ( list.Count > 0 )
						return list;
				}
				if ( this.masterDataObjectLockRarity != null )
				{
					list = this.masterDataObjectLockRarity.GetReferenceDungeonMasterDataList( referenceDungeonID );
					if ( list.Count > 0 )
						return list;
				}
			}
			if ( !referenceDungeonID.Contains( "Bonus_" ) )
			{
				if ( this.masterDataObjectLockBonusAdd != null )
				{
					list = this.masterDataObjectLockBonusAdd.GetReferenceDungeonMasterDataList( referenceDungeonID );
					if ( list.Count > 0 )
						return list;
				}
				if ( this.masterDataObjectLockBonus != null )
				{
					list = this.masterDataObjectLockBonus.GetReferenceDungeonMasterDataList( referenceDungeonID );
					if ( list.Count > 0 )
						return list;
				}
			}
			if ( !referenceDungeonID.Contains( "Type_" ) )
			{
				if ( this.masterDataObjectLockTypeAdd != null )
				{
					list = this.masterDataObjectLockTypeAdd.GetReferenceDungeonMasterDataList( referenceDungeonID );
					if ( list.Count > 0 )
						return list;
				}
				if ( this.masterDataObjectLockType != null )
				{
					list = this.masterDataObjectLockType.GetReferenceDungeonMasterDataList( referenceDungeonID );
					if ( list.Count > 0 )
						return list;
				}
			}
		}

		return list;
	}
}
