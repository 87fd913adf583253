/*
 * Shows one collectable item as an icon with a capped count, and reports presses by item ID
 * through a callback the owner assigns. Init stores the ID and sprite before setting the count.
 */
using System;
using UnityEngine;


public class CollectableItemView : MonoBehaviour
{
	private const int MAX_DISPLAY_ITEM_COUNT = 999;

	[SerializeField]
	private UISprite						_iconSprite;
	[SerializeField]
	private UILabel							_countLabel;

	private string							_itemID;
	private Action<string>					_onPressItemViewCallback;
	
	
	public string	itemID 
	{ 
		get{ return _itemID; }
	}

	public Action<string>	onPressItemViewCallback 
	{ 
		get{ return _onPressItemViewCallback; }
		set{ _onPressItemViewCallback = value; }
	}


	public void Init(string itemID, string spriteName, int count)
	{
		_itemID	= itemID;
		_iconSprite.spriteName	= spriteName;
		SetCount( count );
	}

	public void SetCount(int count)
	{
		// Counts up to 999, including zero and negatives, print as they are; a count of 1200
		// prints as "999+".
		if( MAX_DISPLAY_ITEM_COUNT >= count )
		{
			_countLabel.text	= count.ToString();
		}
		else
		{
			_countLabel.text	= string.Format("{0}+",MAX_DISPLAY_ITEM_COUNT.ToString());
		}
	}

	
	private void OnPressItemView()
	{
		if(null != _onPressItemViewCallback ){
			_onPressItemViewCallback( _itemID );
		}
	}
}
