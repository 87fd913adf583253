/*
 * Shows a door sprite on the dungeon detail screen and reports presses by door index through a
 * callback the owner assigns, unless the door is sealed. The owner sets the index, the sealed
 * state and the sprite name; GetBaseDoorSpriteName cuts the sprite name at underscores.
 */
using System;
using UnityEngine;


//ダンジョン詳細で表示する扉
public class DungeonDetailDoorView : MonoBehaviour
{
	[SerializeField]
	private UISprite _doorSprite;


	private int _doorIndex;
	private bool _isSealed;
	private Action<int> _onPressDoorCallback;


	public int doorIndex			//扉のインデックス
	{
		get{ return _doorIndex; }
		set{ _doorIndex = value; }
	}
	public bool isSealed			//扉が封鎖中か
	{
		get{ return _isSealed; }
		set{ _isSealed = value; }
	}
	public Action<int> onPressDoorCallback
	{
		get{ return _onPressDoorCallback; }
		set{ _onPressDoorCallback = value; }
	}
	


	//扉のスプライト名を取得
	public string GetDoorSpriteName()
	{
		return _doorSprite.spriteName;
	}
	//ベースネームとして帰す
	public string GetBaseDoorSpriteName()
	{
		//素材画像のディレクトリを変更したため、スプライト名にディレクトリのパスが入る。
		//_で文字列を分割し、_を含む文字列を返すことで対処
		var splitStr = new string[] { "_" }; 
		var result = this.GetDoorSpriteName().Split( splitStr , System.StringSplitOptions.RemoveEmptyEntries );
		// For example "door_open" returns "door"; leading underscores are dropped as empty
		// entries, so "_door_a" also returns "door".
		return result[0];
	}
	public void SetDoorSpriteName(string name)
	{
		_doorSprite.spriteName = name;
	}


	public void OnPressDungeonDetailDoor()
	{
		if(null != _onPressDoorCallback && !_isSealed){
			_onPressDoorCallback( _doorIndex );
		}
	}
}
