/*
 * Sends a dungeon-button press on the special dungeon list either to the level selector or to the
 * base handling.
 */
using UnityEngine;
using UnityEngine.UI;
using SaveData;


/// <summary>
/// ホーム画面->メニュー->ダンジョン->ダンジョン選択画面.
/// </summary>
public class RoomMainMenuSpecialDungeonListState : RoomMainMenuDungeonListState
{
	/// <summary>
	/// ダンジョンボタンを押した時の処理.
	/// </summary>
	/// <param name="context"></param>
	public override void EvOnPressDungeonListButton(EventContext context )
	{
		SelectedDungeonInfo info = RoomState.GetInstance().onSelectedDungeonInfo;

		// With a key array of length 2, the selection is recorded and the level list opens. A null
		// array or one of length 1 falls through to the base handler.
		if(info.collectLockDungeonKeyArray != null
		&& info.collectLockDungeonKeyArray.Length > 1
		)
		{
			PlayerParamsManager.GetInstance().updateDungeonSelected(info.id, null, info.craftKey);
			RoomViewController.GetInstance().GetDungeonListView().SetOnPressButtonCallback(null);
			this.ChangeState("RoomMainMenuSpecialDungeonLevelListState");
			return;
		}

		base.EvOnPressDungeonListButton(context);

	}

}
