/*
 * Opens options from the menu. The return state and target panel must be set before
 * base.EvStateEnter, which runs the shared option screen with them.
 */
using UnityEngine;

// Room
// └ RoomAlrelinMenuOptionState
// 　└やだもんメニューからオプションの表示
public class RoomAlrelinMenuOptionState : BaseOptionState {

    protected override void EvStateEnter()
    {
        // 閉じたらやだもんメニューへ戻る
        this.returnStateName = "RoomAlrelinMenuState";

        // 対象となるオブジェクト
        this.targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;

        base.EvStateEnter();
    }
}
