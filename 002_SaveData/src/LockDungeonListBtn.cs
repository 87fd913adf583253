/*
 * Shows one locked-dungeon entry in a list: UpdateView copies a LockDungeonItemData into sprites
 * and labels, or shows an empty slot for null. Update records the pointer's world position each
 * frame, and OnPress compares it with the press position so the callback only fires for a
 * near-stationary tap. The selection properties switch the checkbox and background, but only while
 * data is attached.
 */
using UnityEngine;
using System;


public class LockDungeonListBtn : MonoBehaviour
{
	public bool isActive;
	public UISprite icon;
	public UISprite rare;
	public UISprite bg;
	public UILabel nameLb;
	public UILabel levelLb;
	public UILabel timeLimitLb;
	public GameObject timeLimitObj;
	private Vector3 _touchStartPos;
	private Vector3 _touchOldPos;

	
	public LockDungeonItemData lddata {
		get { return _lddata; } 
		set { _lddata = value; }
	}
	
	public System.Action<string, LockDungeonItemData> onPressLockDungeonListButtonCallback {
		get { return _onPressLockDungeonListButtonCallback; } 
		set { _onPressLockDungeonListButtonCallback = value; }
	}

	private void Start()
	{
		// Replaces the field's initial 0.01 before any press is handled.
		_tapHoldThreshold = 0.02f;
		return;
	}
	
	private void Update()
	{
		if(RoomViewController.GetInstance() != null)
		{
			// Holds the latest pointer position, which OnPress reads on release as the end point
			// of the gesture.
			_touchOldPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);
		}
	}

	public void UpdateView(LockDungeonItemData lddata)
	{
		_lddata = lddata;
		// A null entry is drawn as an empty slot: the content is hidden and the time-limit object
		// is turned off.
		if (lddata == null) {
			icon.enabled = false;
			nameLb.enabled = false;
			levelLb.enabled = false;	
			rare.enabled = false;
			bg.spriteName = "Window01_Bg_Add";
			timeLimitObj.SetActive(false);
		} else {
			icon.enabled = true;
			nameLb.enabled = true;
			levelLb.enabled = true;
			rare.enabled = true;
			if(IsSelectable && IsSelected )
			{
				bg.spriteName = "Window01_Bg_Equip";
			}
			else
			{
				bg.spriteName = "Window01_Bg2";
			}
			icon.spriteName = lddata.icon;
			nameLb.text = lddata.name;
			levelLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonStatus_000", true) + lddata.level.ToString();
			string res_path = string.Format("Icon_Rarity{0}", lddata.rare);
			// Rarity 2 gives "Icon_Rarity2", while rarity 3 or higher gets a suffix, for example
			// "Icon_Rarity3_00".
			if ( 3 <= lddata.rare )
			{
				res_path = string.Format("Icon_Rarity{0}", lddata.rare) + "_00";
			}
			rare.spriteName = res_path;
			UpdateTimeLimitLabel();
		}
	}
	
	public void UpdateTimeLimitLabel()
	{

		// Needs a non-null _lddata. An expiry string such as "12:30" splits into {"12","30"}, and
		// both parts are passed to the format, so at least two non-empty parts are required.
		if (_lddata.expirDate != string.Empty)
		{
			string[] separator = { ":" };
			string[] strlist = _lddata.expirDate.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
			timeLimitObj.SetActive(true);

			if (App.GetInstance().IsSpellTweetEnable()) {
				if (_lddata.isTweeted)
				{
					timeLimitLb.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_009_3", true), strlist[0], strlist[1]);
				} else {
					timeLimitLb.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_009", true), strlist[0], strlist[1]);
				}
			} else {
				timeLimitLb.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_009_2", true),  strlist[0], strlist[1]);
			}
		}
		else
		{
			timeLimitObj.SetActive(false);
		}
	}

	/// <summary>
	/// Keeps indices dense after a removal: with deleteIndex 3, index 5 becomes 4, while indices 3
	/// and lower stay unchanged.
	/// </summary>
	public void updateDataIndex(int deleteIndex)
	{
		if(_lddata != null) {
			if(_lddata.index > deleteIndex) {
				_lddata.index = _lddata.index - 1;
			}
		}
	}

	private void OnPress(bool isDown)
	{		

		if (isDown) {
			_touchStartPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);
		}
		else
		{
			// A release counts as a tap only if the pointer moved less than the threshold in world
			// units between the press and the last frame.
			if( Vector3.Distance(_touchStartPos,_touchOldPos) < _tapHoldThreshold )
			{
				if (_lddata != null && _onPressLockDungeonListButtonCallback != null) {
					// Passes the first three characters of dungeonID, so the ID must be at least
					// three characters long.
					_onPressLockDungeonListButtonCallback(_lddata.dungeonID.Substring(0, 3), _lddata);
				}
			}
			
		}

	}

	public LockDungeonItemData Data
	{
		get{ return _lddata; }
	}
	
	public bool		IsSelectable
	{
		get{ return _isSelectable; }
		set
		{
			_isSelectable = value;
			if( null != _lddata )
			{
				checkBox.gameObject.SetActive(_isSelectable);
			}
		}
	}
	
	public bool		IsSelected
	{
		get{ return _isSelected; }
		set
		{
			_isSelected = value;
			if( null != _lddata )
			{
				checkBox.spriteName = _isSelected? "DeleteCheckBox_On" : "DeleteCheckBox_Off";
				// This overrides the background that UpdateView chose, so the order of calls
				// decides which sprite is shown.
				bg.spriteName = _isSelected? "Window01_Bg_Equip" : "Window01_Bg2";
			}
		}
	}

	public bool HasDataIdenticalTo( LockDungeonItemData data )
	{
		// Compares references, so an equal copy with the same field values still returns false.
		return data == _lddata;
	}

	
	[SerializeField]
	private UISprite			checkBox;

	private bool				_isSelectable;
	private bool				_isSelected;
	
	private LockDungeonItemData	_lddata;
	
	private Action<string, LockDungeonItemData> _onPressLockDungeonListButtonCallback;

	public string		oldRefKey 		= string.Empty;

	private float		_tapHoldThreshold 	= 0.01f;
}

public class LockDungeonItemData
{
	public string	dungeonID;
	public string	dungeonMasterID;
	public string	icon;
	public string	name;
	public string	nameForTwitter;
	public string	weaponID;
	public string	shieldID;
	public string	armorID;
	public string	helmetID;
	public int		rare;
	public int		level;
	public int		index;
	public int 		masterIndex;
	public int		deleteIndex;
	public string	strdata;
	/// <summary>
	/// Empty means there is no time limit, and UpdateTimeLimitLabel then hides the label.
	/// </summary>
	public string	expirDate = string.Empty;
	public int		dungeonExpireDate;
	public bool		isSpellUnlock;
	public bool		isTweeted;

}
