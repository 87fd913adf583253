/*
 * Asks the player in a confirm dialog whether to quit. Confirming writes data and quits, and
 * cancelling plays a negative sound. Both paths return to TitleIdleState.
 */
using UnityEngine;

// Title
// └ TitleQuitState
public class TitleQuitState : StateMachine  {

    public TitleQuitState(){
    }

    protected override void EvStateEnter(){

        this.ShowQuitDialog();
    }


    protected override void EvStateExit(){
        //nop
    }


    private void ShowQuitDialog()
    {
        DialogController.GetInstance().ShowCommonSelectWindow(null, LocalizedStringManager.GetInstance().getLocalizedString("Title_Quit_Application", true), "center", 0,
        () => { // OKの処理

            DialogController.GetInstance().HideCommonWindow();
            Debug.Log("TitleQuitState ShowQuitDialog Application.Quit");
            LocalNotificationManager.GetInstance().UpdateApplicationPause(true);

            // Data is written before Application.Quit so it is stored when the process ends.
            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
            Application.Quit();
            // Application.Quit is ignored in the Unity Editor, so moving back to TitleIdleState
            // keeps the state machine usable there.
            this.ChangeState("TitleIdleState");
        }
        ,() => { // Cancelの処理

            DialogController.GetInstance().HideCommonWindow();

            // キャンセル音
            DRAudioManager.GetInstance().PlaySE("system_button_negative", null);

            this.ChangeState("TitleIdleState");
        }
        ,false,true);

    }
}
