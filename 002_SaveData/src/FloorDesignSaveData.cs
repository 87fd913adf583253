/*
 * Holds one floor's design settings: background name and Y position, door clipping and visibility
 * flags, object and panel visibility, and an effect prefab with its animation and render queue
 * offset.
 */
using UnityEngine;

public class FloorDesignSaveData
{
	public string bgName;
	public bool isClippingStartDoor;
	public bool isClippingGoalDoor;
	public bool isActiveStartDoor;
	public bool isActiveGoalDoor;
	public bool isActiveMapObject;
	public bool isActiveMapSpecialObject;
	public bool isActiveFloorPanel;
	public bool isActiveStartDoorObject;
	public bool isResetClipping;
	public string effectPrefabName;
	public string effectAnimName;
	public int effectAddRenderQueue;
	public float bgPosY;

	/// <summary>
	/// The defaults show and clip everything, leave clipping unreset, and set names to null and
	/// numbers to zero.
	/// </summary>
	public FloorDesignSaveData()
	{
		bgName = null;
		isClippingStartDoor = true;
		isClippingGoalDoor = true;
		isActiveStartDoor = true;
		isActiveGoalDoor = true;
		isActiveMapObject = true;
		isActiveMapSpecialObject = true;
		isActiveFloorPanel = true;
		isActiveStartDoorObject = true;
		isResetClipping = false;
		effectPrefabName = null;
		effectAnimName = null;
		effectAddRenderQueue = 0;
		bgPosY = 0f;
	}
}
