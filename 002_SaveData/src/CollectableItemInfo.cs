/*
 * Plain data holder for one collectable item's ID, sprite name and count.
 */
using UnityEngine;


public class CollectableItemInfo
{
	public string itemID;	// アイテムのマスターID
	public string spriteName;
	public int count;
}
