/*
 * Shows a multi-select dialog of localized region names taken from RegionInfo.eRegion, plus a back
 * entry unless TitleState.isCheckRegion is set. A chosen region is stored on the parent
 * TitleSelectRegionState before moving to TitleSelectRegionSelectedState. The back entry hands
 * control back to the parent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TitleSelectRegionIdleState : StateMachine {

    // コンストラクタ
    public TitleSelectRegionIdleState()
    {
    }

    protected override void EvStateEnter()
    {
        this.ShowSelectRegionDialog();
    }

    protected override void EvStateExit()
    {
    }

    // 地域選択のダイアログを表示
    // ( 地域選択のダイアログは、TitleState、TitleSelectLanguageState、TitleSelectRegionStateのそれぞれで1回ずつ表示されることがある。)
    private void ShowSelectRegionDialog()
    {   
        // 地域名の表示
        Array regionArray = Enum.GetValues(typeof(RegionInfo.eRegion));
        List<string> regionNames = new List<string>();
        // The last enum value is left out of the list, so an enum with five values gives four
        // names.
        for(int i=0; i < (regionArray.Length -1); i++){

            // Each key is Title_SelectRegionName_ followed by the enum value's name.
            string name = LocalizedStringManager.GetInstance().getLocalizedString(string.Format("Title_SelectRegionName_{0}", ((RegionInfo.eRegion)regionArray.GetValue(i)).ToString()), true);
            regionNames.Add(name);
        }

        // 親Stateを参照する。
        TitleSelectRegionState parentState = ( this.GetParentStateMachine() as TitleSelectRegionState );

        // 戻りボタンは初回地域登録時には表示しない。
        if( !TitleState.GetInstance().isCheckRegion ){
            string backbutton = LocalizedStringManager.GetInstance().getLocalizedString("Title_SelectRegion_BackButton", true);
            regionNames.Add(backbutton);
        }

        // ダイアログを表示
        GameObject selectedPrefab = RoomViewController.GetInstance ().roomAlertPannelPref; // Default roomAlertPannel

        string title = LocalizedStringManager.GetInstance().getLocalizedString("Title_SelectRegionTitle", true);
        DialogController.GetInstance().ShowCommonMultiSelectWindow(
            selectedPrefab,
            title ,regionNames ,true, false, 0f, 0f,
            (index) => {

                // ダイアログを閉じる
                DialogController.GetInstance().HideCommonWindow();

                // An index below the enum length maps to the value one position earlier. With five
                // values and the back entry listed fifth, index 5 goes back while index 2 picks
                // the value at position 1.
                if(index < regionArray.Length){

                    parentState.selectedRegion = (RegionInfo.eRegion)regionArray.GetValue(index - 1);

                    this.ChangeState("TitleSelectRegionSelectedState");
                }else{

                    // 戻るボタンを押した。
                    parentState.ReturnPreviousState();
                }
            }
        , false, true);
    }
}
