/*
 * Shares one lazily created manager holding two item collection assets: a base one loaded from
 * Resources and an optional additional one set from outside. GetMasterData checks the additional
 * asset first and falls back to the base. LoadMasterData has to run before a fallback lookup,
 * since masterDataObject stays null until then.
 */
using UnityEngine;

public class ItemCollectionMasterManager
{
	private static ItemCollectionMasterManager			instance;

	private ItemCollectionMasterDataObject				masterDataObject;
	
	private ItemCollectionMasterDataObject				masterDataObjectAdd;
	
	
	public ItemCollectionMasterManager()
	{
		
	}
	

	public static ItemCollectionMasterManager GetInstance()
	{
		if(instance == null)
		{
			instance = new ItemCollectionMasterManager();
		}
		return instance;
	}

	public void LoadMasterData()
	{
		//アイテム獲得情報マスターDataObject
		//Resources/ScriptableObject/ItemCollection/ItemCollectionMasterDataObject
		masterDataObject = Resources.Load<ItemCollectionMasterDataObject>("ScriptableObject/ItemCollection/ItemCollectionMasterDataObject");
	}
	
	public void SetMasterDataObjectAdd(ItemCollectionMasterDataObject obj)
	{
		masterDataObjectAdd = obj;
	}
	
	public ItemCollectionMasterData GetMasterData(string itemId) 
	{
		// An entry in the additional asset takes precedence over one with the same item id in the
		// base asset.
		var data = masterDataObjectAdd == null ? null : masterDataObjectAdd.GetMasterData(itemId);
		
		if(data == null) 
		{
			data = masterDataObject.GetMasterData(itemId);
			
			if(data == null) 
			{
				return null;
			}
		}
		
		return data;
	}
}
