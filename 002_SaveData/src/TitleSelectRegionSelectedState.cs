/*
 * Saves the region chosen in the parent state, updates the region and language, and writes the
 * save data. It then either continues first-time loading or reloads the scene. It must be created
 * under TitleSelectRegionState, or the cast gives null.
 */
using UnityEngine;

// TitleState
// └ TitleSelectRegionState
// 　└ TitleSelectRegionSelectedState (選ばれた地域を保存する)
public class TitleSelectRegionSelectedState : StateMachine
{
	protected override void EvStateEnter()
	{
		TitleSelectRegionState parentState = GetParentStateMachine() as TitleSelectRegionState;
		SaveDataManager.GetInstance().REGION = parentState.selectedRegion.ToString();
		App.GetInstance().UpdateRegionThenLang();
		// The save is written before the state change or the reload, so the chosen region survives
		// a scene reload.
		SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");

		if (TitleState.GetInstance().isCheckRegion)
		{
			// 初回の地域登録: マスターの読み込みに進む
			parentState.ChangeState("TitleLoadMasterState");
		}
		else
		{
			// タイトルの待機中からの変更: 新しい地域のデータで起動し直す
			App.GetInstance().ReloadScene();
		}
	}
}
