/*
 * Pairs a monster id with an item id and reads and writes it as text: a record is "monster|item",
 * and a list is records separated by '*'. Deserialize returns null for a record with fewer than
 * two non-empty fields, and DeserializeList skips those records.
 */
using System;
using System.Collections.Generic;


public class OnceDropItemInfo
{
	public OnceDropItemInfo(string _monsterId, string _itemId)
	{
		monsteId = _monsterId;
		itemId = _itemId;
	}

	public string monsteId {
		get;
		private set;
	}

	public string itemId {
		get;
		private set;
	}

	public string Serialize()
	{
		return string.Format("{0}|{1}", 
				monsteId, 
				itemId);
	}

	public static OnceDropItemInfo Deserialize(string data)
	{
		OnceDropItemInfo result = null;
		string[] splitData = data.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		
		int DATA_NUM = 2;
		if (splitData != null && splitData.Length >= DATA_NUM)
		{
			result = new OnceDropItemInfo(splitData[0], splitData[1]);
		}
		
		return result;
	}
	
	public static List<OnceDropItemInfo> DeserializeList(string str)
	{
		List<OnceDropItemInfo> result = new List<OnceDropItemInfo>();
		
		string[] dataList = str.Split( '*' );
		if( dataList != null )
		{
			foreach ( string data in dataList ){
				OnceDropItemInfo info = Deserialize(data);

				if (info != null) {
					result.Add(info);
				}
			}
		}
		
		return result;
	}
}
