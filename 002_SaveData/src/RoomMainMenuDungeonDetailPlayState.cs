/*
 * Starts the chosen dungeon by running the detail view's enter animation. Its first callback shows
 * the loading text; its second marks the game unplayable, clears touch events through Lua, resets
 * room flags and the message window, and switches RoomState to the game state.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailPlayState : StateMachine
{
	public RoomMainMenuDungeonDetailPlayState()
	{
	}
	
    protected override void EvStateEnter()
    {
        PlayEnterAnimationRequest();
    }

    protected override void EvStateExit()
    {
    }
    
    private void PlayEnterAnimationRequest()
    {
        RoomViewController.GetInstance().GetDungeonDetailView().PlayEnterAnimation(() =>
        {
            SystemUIController.GetInstance().ShowLoadingText();

        }, () =>
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = false;
            DebugUtility.updatePlayableHistory(true);
            MelteRen.GetInstance().luaContext.doString("DeleteAllTouchEvents()");
            RoomState.GetInstance().isUpdateApByLevelUp = false;
            EventSequenceFunctions.GetInstance().ExcuteResetMessageWindowPosition();
            RoomState.GetInstance().ChangeGameState();
        });
    }
}
