using UnityEngine;
using UnityEngine.UI;
using SaveData;


/// <summary>
/// ホーム画面->メニュー->ダンジョン->ダンジョン選択画面.
/// </summary>
public class RoomMainMenuYamanoteDungeonListState : RoomMainMenuDungeonListState
{
	/// <summary>
	/// ダンジョンボタンを押した時の処理.
	/// </summary>
	/// <param name="context"></param>
	public override void EvOnPressDungeonListButton(EventContext context )
	{
		// No behaviour of its own; the base handler does everything.
		base.EvOnPressDungeonListButton(context);
	}

}
