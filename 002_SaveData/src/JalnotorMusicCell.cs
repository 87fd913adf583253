/*
 * A list cell for one music entry. It shows a name, an optional subject, a 1-based index and a
 * "new" icon, and reports taps, long presses, delete presses and reorder presses through callbacks
 * set by its owner. UpdateCell fills the cell and calls ChangeMode. Edit mode shows the delete and
 * reorder buttons and shifts the labels right, and Normal mode restores the positions captured in
 * Awake. OnPress records where a touch began, Update builds up hold time while the first touch
 * stays near that point, and the release fires a tap if it did not move far. Selection is stored
 * as the background sprite name, and the depth helpers offset every widget from its Awake depth as
 * one unit.
 */
using UnityEngine;
using System;

public class JalnotorMusicCell : MonoBehaviour
{
	public enum eMode
	{
		Normal,
		Edit,
		AddBGM,
	}

	[SerializeField]
	private UIDragScrollView _dragScrollView;

	/// <summary>
	/// Passed to both press callbacks; AddBGM is stored by ChangeMode but changes no buttons or
	/// positions.
	/// </summary>
	[SerializeField]
	private eMode _currentMode = eMode.Normal;

	[SerializeField]
	private UISprite _bgSprite;

	[SerializeField]
	private UISprite _newIconSprite;

	[SerializeField]
	private UILabel _nameLabel;
	
	[SerializeField]
	private UILabel _subjectLabel;
	
	[SerializeField]
	private UILabel _indexLabel;
	
	/// <summary>
	/// IsSelected compares against this name, so the default and selected sprite names must differ.
	/// </summary>
	[SerializeField]
	private string _defaultBGSpriteName = "Window01_Bg2";
	
	[SerializeField]
	private string _selectedBGSpriteName = "Window01_Bg_Equip";

	[SerializeField]
	private UIButtonMessage _deleteButton;
	[SerializeField]
	private UISprite _deleteButtonSprite;
	
	[SerializeField]
	private UIButtonMessage _changeOrderButton;
	[SerializeField]
	private UISprite _changeOrderButtonSprite;
	
	[SerializeField]
	private string _bgmID;
	
	[SerializeField]
	private int _index = 0;

	/// <summary>
	/// Maximum screen movement, in pixels, for a press to count as a tap or hold; it is compared
	/// squared, so a move of (3,4) with threshold 5 gives 25 &lt;= 25 and still counts.
	/// </summary>
	[SerializeField]
	private float _tapHoldThreshold = 5f;

	[SerializeField]
	private float _longPressTime = 0.5f;

	/// <summary>
	/// An x of float.MinValue, set by ResetTouchInfo, marks that no press is in progress.
	/// </summary>
	private Vector2 _startTouchPosition;
	
	private Vector2 _currentTouchPosition;

	/// <summary>
	/// Animation timer handed to NewIcon each frame and reset by UpdateCell.
	/// </summary>
	private float _newAnimTimer = 0f;

	private float _pressTime = 0f;

	[SerializeField]
	private float _editNameLabelPositionX = 36;
	
	private Vector3 _defaultNameLabelPosition;
	
	private Vector3 _defaultSubjectLabelPosition;
	
	private Vector3 _defaultIndexLabelPosition;
	
	private bool _isSecret;

	/// <summary>
	/// Depths captured in Awake; AddUIDepth offsets from these, so repeated calls don't accumulate.
	/// </summary>
	private int _defaultBGSpriteDepth = 0;
	private int _defaultNameLabelDepth = 0;
	private int _defaultSubjectLabelDepth = 0;
	private int _defaultIndexLabelDepth = 0;
	private int _defaultDeleteButtonSpriteDepth = 0;
	private int _defaultChangeOrderButtonSpriteDepth = 0;

	private Vector3 _defaultScale;

	private Action<string, int, eMode> _onPressCellCallback;
	
	private Action<string, eMode> _onLongPressCellCallback;
	
	private Action<string, int> _onPressDeleteButtonCallback;

	private Action<JalnotorMusicCell> _onPressChangeOrderButtonCallback;

	public UIDragScrollView dragScrollView
	{
		get{
			return _dragScrollView;
		}
	}

	public string bgmID
	{
		get{
			return _bgmID;
		}
		set{
			_bgmID = value;
		}
	}

	public int index
	{
		get{
			return _index;
		}
		set{
			_index = value;
			if(_indexLabel != null)
			{
				// Shown 1-based: index 0 displays "1:".
				_indexLabel.text = (_index + 1).ToString() + ":";
			}
		}
	}

	public Action<string, int, eMode> onPressCellCallback
	{
		get{
			return _onPressCellCallback;
		}
		set{
			_onPressCellCallback = value;
		}
	}

	public Action<string, eMode> onLongPressCellCallback
	{
		get{
			return _onLongPressCellCallback;
		}
		set{
			_onLongPressCellCallback = value;
		}
	}

	public Action<string, int> onPressDeleteButtonCallback
	{
		get{
			return _onPressDeleteButtonCallback;
		}
		set{
			_onPressDeleteButtonCallback = value;
		}
	}

	public Action<JalnotorMusicCell> onPressChangeOrderButtonCallback
	{
		get{
			return _onPressChangeOrderButtonCallback;
		}
		set{
			_onPressChangeOrderButtonCallback = value;
		}
	}

	private void Awake()
	{
		_defaultScale = this.transform.localScale;
		_defaultNameLabelPosition = _nameLabel.transform.localPosition;
		_defaultBGSpriteDepth = _bgSprite.depth;
		_defaultNameLabelDepth = _nameLabel.depth;
		if(_subjectLabel != null)
		{
			_defaultSubjectLabelPosition = _subjectLabel.transform.localPosition;
			_defaultSubjectLabelDepth = _subjectLabel.depth;
		}
		if(_indexLabel != null)
		{
			_defaultIndexLabelPosition = _indexLabel.transform.localPosition;
			_defaultIndexLabelDepth = _indexLabel.depth;
		}
		if(_deleteButtonSprite != null)
		{
			_defaultDeleteButtonSpriteDepth = _deleteButtonSprite.depth;
		}
		if(_changeOrderButtonSprite != null)
		{
			_defaultChangeOrderButtonSpriteDepth = _changeOrderButtonSprite.depth;
		}
	}
	
	private void Update()
	{
		if(_newIconSprite != null && _newIconSprite.gameObject.activeSelf)
		{
			// NewIcon returns the updated timer, which must be stored back for the next frame.
			_newAnimTimer = NewIcon.UpdateNewIconSprite(_newIconSprite.gameObject, _newAnimTimer, 0.25f);
		}

		// Only the first touch is read; on frames with no touches the hold resets.
		bool isTouching = false;
		if(Input.touchCount > 0)
		{
			_currentTouchPosition = Input.GetTouch(0).position;
			isTouching = true;
		}

		// Every cell sees the same global touch, but hold time grows only in a cell whose OnPress
		// set a start position, and only while the finger stays within the threshold; any other
		// frame resets it.
		if(isTouching && _startTouchPosition.x != float.MinValue
		   && (_currentTouchPosition - _startTouchPosition).sqrMagnitude <= _tapHoldThreshold * _tapHoldThreshold)
		{
			_pressTime = _pressTime + Time.deltaTime;
		}
		else
		{
			ResetTouchInfo();
		}
		// With _longPressTime 0.5 at 60 fps, this fires after about 30 steady frames. The reset
		// afterwards makes it fire once per hold.
		if(_pressTime >= _longPressTime)
		{
			if(_onLongPressCellCallback != null)
			{
				_onLongPressCellCallback.Invoke(_bgmID, _currentMode);
				if(_newIconSprite != null)
				{
					_newIconSprite.gameObject.SetActive(false);
				}
			}
			// The reset also blocks the tap on release, because the sentinel start position makes
			// the squared distance in OnPress overflow to infinity.
			ResetTouchInfo();
		}

	}

	private void ResetTouchInfo()
	{
		_startTouchPosition = new Vector2(float.MinValue, float.MinValue);
		_pressTime = 0f;
	}
	
	/// <summary>
	/// Puts the background back to its default sprite and restarts the icon timer, so a reused cell
	/// carries over no selection or animation state.
	/// </summary>
	public void UpdateCell(eMode mode, string id, int idx, string name, string subject, bool secret = false, bool isNew = false)
	{
		_bgmID = id;
		_index = idx;
		_nameLabel.text = name;
		if(_subjectLabel != null)
		{
			_subjectLabel.text = subject;
		}
		if(_indexLabel != null)
		{
			_indexLabel.text = (_index + 1).ToString() + ":";
		}
		_bgSprite.spriteName = _defaultBGSpriteName;
		_isSecret = secret;
		_newAnimTimer = 0f;
		if(_newIconSprite != null)
		{
			_newIconSprite.gameObject.SetActive(isNew);
		}
		ChangeMode(mode);
	}
	
	public void ChangeMode(eMode mode)
	{
		_currentMode = mode;
		// Normal hides both buttons and restores the captured label positions; Edit shows them and
		// shifts the labels.
		if(mode == eMode.Normal)
		{
			if(_deleteButton != null)
			{
				_deleteButton.gameObject.SetActive(false);
			}
			if(_changeOrderButton != null)
			{
				_changeOrderButton.gameObject.SetActive(false);
			}
			_nameLabel.transform.localPosition = _defaultNameLabelPosition;
			if(_subjectLabel != null)
			{
				_subjectLabel.transform.localPosition = _defaultSubjectLabelPosition;
			}
			if(_indexLabel != null)
			{
				_indexLabel.transform.localPosition = _defaultIndexLabelPosition;
			}
		}
		else if(mode == eMode.Edit)
		{
			if(_deleteButton != null)
			{
				_deleteButton.gameObject.SetActive(true);
			}
			if(_changeOrderButton != null)
			{
				_changeOrderButton.gameObject.SetActive(true);
			}
			// Each label is offset from its default position, not its current one, so entering
			// Edit repeatedly does not push the labels further right.
			var nameLabelPos = _defaultNameLabelPosition;
			nameLabelPos.x += _editNameLabelPositionX;
			_nameLabel.transform.localPosition = nameLabelPos;
			if(_subjectLabel != null)
			{
				nameLabelPos = _defaultSubjectLabelPosition;
				nameLabelPos.x += _editNameLabelPositionX;
				_subjectLabel.transform.localPosition = nameLabelPos;
			}
			if(_indexLabel != null)
			{
				nameLabelPos = _defaultIndexLabelPosition;
				nameLabelPos.x += _editNameLabelPositionX;
				_indexLabel.transform.localPosition = nameLabelPos;
			}
		}
	}
	
	/// <summary>
	/// A cell counts as selected whenever its background is not the default sprite.
	/// </summary>
	public bool IsSelected()
	{
		return _bgSprite.spriteName != _defaultBGSpriteName;
	}
	
	public void SetSelected(bool selected)
	{
		_bgSprite.spriteName = (selected) ? _selectedBGSpriteName : _defaultBGSpriteName;
	}
	
	/// <summary>
	/// A background captured at depth 10 with depth 5 becomes 15, and stays 15 if called again with
	/// 5.
	/// </summary>
	public void AddUIDepth(int depth)
	{
		_bgSprite.depth = _defaultBGSpriteDepth + depth;
		_nameLabel.depth = _defaultNameLabelDepth + depth;
		if(_subjectLabel != null)
		{
			_subjectLabel.depth = _defaultSubjectLabelDepth + depth;
		}
		if(_indexLabel != null)
		{
			_indexLabel.depth = _defaultIndexLabelDepth + depth;
		}
		if(_deleteButtonSprite != null)
		{
			_deleteButtonSprite.depth = _defaultDeleteButtonSpriteDepth + depth;
		}
		if(_changeOrderButtonSprite != null)
		{
			_changeOrderButtonSprite.depth = _defaultChangeOrderButtonSpriteDepth + depth;
		}
	}

	public void ResetUIDepth()
	{
		_bgSprite.depth = _defaultBGSpriteDepth;
		_nameLabel.depth = _defaultNameLabelDepth;
		if(_subjectLabel != null)
		{
			_subjectLabel.depth = _defaultSubjectLabelDepth;
		}
		if(_indexLabel != null)
		{
			_indexLabel.depth = _defaultIndexLabelDepth;
		}
		if(_deleteButtonSprite != null)
		{
			_deleteButtonSprite.depth = _defaultDeleteButtonSpriteDepth;
		}
		if(_changeOrderButtonSprite != null)
		{
			_changeOrderButtonSprite.depth = _defaultChangeOrderButtonSpriteDepth;
		}
	}

	/// <summary>
	/// Also destroys any iTween components on the cell, so a running scale tween cannot overwrite
	/// the restored scale.
	/// </summary>
	public void ResetScale()
	{
		this.transform.localScale = _defaultScale;
		var tweenAnims = this.gameObject.GetComponents<iTween>();
		if(tweenAnims.Length > 0)
		{
			for(int i = 0; i < tweenAnims.Length; i++)
			{
				GameObject.Destroy(tweenAnims[i]);
			}
		}
	}
	
	private void OnPress(bool isDown)
	{
		if(isDown)
		{
			// The start position is recorded only when there is a touch; without one, Update keeps
			// the sentinel and no hold builds up.
			if(Input.touchCount > 0)
			{
				_startTouchPosition = Input.GetTouch(0).position;
			}
		}
		else
		{
			// Secret cells ignore taps only; the long press in Update does not check this flag.
			if(_isSecret)
			{
				return;
			}
			// The release point is the last touch position stored by Update, compared against the
			// start recorded on press-down.
			if((_currentTouchPosition - _startTouchPosition).sqrMagnitude <= _tapHoldThreshold * _tapHoldThreshold
			   && _onPressCellCallback != null)
			{
				_onPressCellCallback.Invoke(_bgmID, _index, _currentMode);
				if(_newIconSprite != null)
				{
					_newIconSprite.gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void OnDelete()
	{
		// Reports the cell's id and index; nothing happens if no callback is set.
		if(_onPressDeleteButtonCallback != null)
		{
			_onPressDeleteButtonCallback.Invoke(_bgmID, _index);
		}
	}
	
	private void OnChangeOrder()
	{
		if(_onPressChangeOrderButtonCallback != null)
		{
			// Passes the cell itself rather than its id, unlike the other callbacks.
			_onPressChangeOrderButtonCallback.Invoke(this);
		}
	}
}
