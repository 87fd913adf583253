/*
 * Mutable holder for equipment: four single-slot strings and a list of further items. Slots start
 * as empty strings and the list starts empty.
 */
using System.Collections.Generic;

public class PlayerEquipmentsData
{
	private string _weapon = string.Empty;

	private string _shield = string.Empty;

	private string _armor = string.Empty;

	private string _helmet = string.Empty;

	private List<string> _items = new List<string>();

	public List<string> items
	{
		get
		{
			return _items;
		}
		set
		{
			// Stores the caller's list reference itself, so later changes through either reference
			// affect both.
			_items = value;
		}
	}

	public string weapon
	{
		get
		{
			return _weapon;
		}
		set
		{
			_weapon = value;
		}
	}

	public string shield
	{
		get
		{
			return _shield;
		}
		set
		{
			_shield = value;
		}
	}

	public string armor
	{
		get
		{
			return _armor;
		}
		set
		{
			_armor = value;
		}
	}

	public string helmet
	{
		get
		{
			return _helmet;
		}
		set
		{
			_helmet = value;
		}
	}
}
