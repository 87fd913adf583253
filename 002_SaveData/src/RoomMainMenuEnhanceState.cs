/*
 * Runs the enhance and evolution screen. On entry it hides the main menu, builds EnhanceView with
 * bonus rates and the wildcard material ID from master data, and wires close, enhance and
 * evolution. Enhance and evolution only block play and dispatch a Lua event; showing the result
 * and ending is left to the event side. On exit it shows the main menu again, unhooks and destroys
 * the view, then raises OnClearSubState and dispatches a room event, in that order.
 */
using UnityEngine;

/// <summary>
/// 強化・進化画面状態.
/// </summary>
public class RoomMainMenuEnhanceState : StateMachine
{
	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().SetActiveMainMenu(false);
		DRMasterData master = DRMasterManager.GetInstance().GetMasterData();
		RoomViewController.GetInstance().AddEnhance(master.enhanceBonusRate, master.sameItemBonusRate, master.wildcardEvolutionMaterialID);
		EnhanceView enhanceView = RoomViewController.GetInstance().GetEnhanceView();
		enhanceView.onPressCloseButtonCallback = OnClose;
		enhanceView.onEnhanceCallback = OnEnhance;
		enhanceView.onEvolutionCallback = OnEvolution;
	}

	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().SetActiveMainMenu(true);
		EnhanceView enhanceView = RoomViewController.GetInstance().GetEnhanceView();
		enhanceView.onPressCloseButtonCallback = null;
		enhanceView.onEnhanceCallback = null;
		enhanceView.onEvolutionCallback = null;
		RoomViewController.GetInstance().DestroyEnhance();
		MelteRen.GetInstance().RaiseEvent("OnClearSubState");
		MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEvent_901')");
	}

	// 強化演出. 結果の表示と終了は演出側(ExcuteEnhanceEvent, ShowEnhanceScrollView)が行う
	private void OnEnhance()
	{
		// Play is turned off before the event is dispatched, so input is blocked while the effect
		// runs.
		EventSequenceFunctions.GetInstance().isGamePlayable = false;
		MelteRen.GetInstance().luaContext.doString("DispatchEvent('Enhance')");
	}

	// 進化・レジェンド演出. 結果の表示と終了は演出側(ExcuteEvolutionEvent, ShowEvolutionResultView)が行う
	private void OnEvolution(string evoDemoID)
	{
		EventSequenceFunctions.GetInstance().isGamePlayable = false;
		// The Lua code is loaded under the same name that the next line dispatches. An evoDemoID
		// of "A1" gives "EquipmentEvent.A1" for both.
		LuaCodeMasterManager.GetInstance().LoadForCall("EquipmentEvent." + evoDemoID, null, "call", true);
		MelteRen.GetInstance().luaContext.doString("DispatchEvent('EquipmentEvent." + evoDemoID + "')");
	}

	private void ReturnPreviousState()
	{
		// 詳細画面やウィンドウ、演出を開いている間は、画面遷移しないようにする.
		if (RoomViewController.GetInstance().IsItemDetailOpen()
		||	RoomViewController.GetInstance().IsEquipmentDetailOpen()
		||	RoomViewController.GetInstance().GetEnhanceResultView() != null
		||	DialogController.GetInstance().IsCommonSkillWindowOpen()
		||	DialogController.GetInstance().IsCommonPlayerStatusWindowOpen()
		||	DialogController.GetInstance().IsCommonWindowOpen())
		{
			Debug.LogWarning("RoomMainMenuEnhanceState ReturnPreviousState IsItemDetailOpen");
			return;
		}

		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		ChangeState("RoomMainMenuIdleState");
	}

	private void OnClose()
	{
		ReturnPreviousState();
	}

	public void EvPressEscapeKey()
	{
		ReturnPreviousState();
	}
}
