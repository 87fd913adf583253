/*
 * Parent state of the shop. It hosts the connect, idle and purchase sub-states. On entry it
 * processes pending in-app transactions, adds the shop view from targetObject, disables Lua touch
 * events, and starts nextSubStateName. It holds the selected item and its start and end dates,
 * which the idle sub-state writes and the purchase sub-state reads. Exit re-enables Lua touch and
 * removes the shop view, and ReturnPreviousState switches to returnStateName.
 */
using UnityEngine;

/// <summary>
/// <see cref="BaseShopState"/>占よシャップ占術貸瑛占によ･占を占える占熏占托占涯占屯占秘占氾瑛占神占盤占熏占托。
/// </summary>
public class BaseShopState : StateMachine
{
    protected string returnStateName;
    protected GameObject targetObject;

    /// <summary>
    /// These fields live on the parent so they survive changes between sub-states. A date of "None"
    /// means no limit on that side.
    /// </summary>
    private ShopItemMasterData _selectedContentData;
    private string _selectedContentStartDate;
    private string _selectedContentEndDate;

    protected string nextSubStateName = "BaseShopConnectState";

    public ShopItemMasterData selectedContentData  { get { return _selectedContentData;} set { _selectedContentData = value; } }
    public string selectedContentStartDate { get { return _selectedContentStartDate;} set { _selectedContentStartDate = value; } }
    public string selectedContentEndDate { get { return _selectedContentEndDate;} set { _selectedContentEndDate = value; } }

    /// <summary>
    /// 占後ステート開占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateEnter()
    {
        // Pending transactions are processed before the shop view is added or any sub-state
        // starts.
        InAppPurchasePlugin.ProcessTransactions();

        RoomViewController.GetInstance().AddShopView(targetObject);

        EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;

        // The sub-state starts last, after the view it drives has been added.
        ChangeSubState(nextSubStateName);
    }

    /// <summary>
    /// ステート終占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateExit()
    {
        // 盪渇塩占熏占托占孔占離占略占奉占錨占活占熏占托
        EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;

        RoomViewController.GetInstance().RemoveShopView(true);
    }
    
    // /占亜占慥占覆占固占渕占熏占托
    //---------------------------------------------------------------
    /// <summary>
    /// 占盤占熏占托占孔占離占略占船占神ステート読占瑛。
    /// </summary>
    public virtual void ReturnPreviousState()
    {
        // returnStateName is not assigned in this class and must be set before the state is
        // entered.
        ChangeState(returnStateName);
    }
}
