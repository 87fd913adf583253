using UnityEngine;

/// <summary>
/// Holds prefab references for items, weapons and protect objects.
/// </summary>
public class InventoryItemPool : MonoBehaviour
{
	public GameObject item;
	public GameObject weapon;
	public GameObject protect;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
