/*
 * Runs the support-moving view as a state. On entry it adds the view, disables Lua touch events,
 * and routes the view's close button to OnClose. Closing turns Lua touch back on and switches to
 * returnStateName after a short delay. No other cleanup happens here or in EvStateExit.
 */
using UnityEngine;

/// <summary>
/// <see cref="BaseSupportMovingState"/>占によ･占を占える占熏占托占涯占屯占秘占氾瑛占神占盤占熏占托。
/// </summary>
public class BaseSupportMovingState : StateMachine
{
    /// <summary>
    /// targetObject is not read anywhere in this class. returnStateName must be set before closing.
    /// </summary>
    protected string returnStateName;
    protected GameObject targetObject;

    /// <summary>
    /// <see cref="BaseSupportMovingState"/>を占跡占渡占幸瑛占飲占模占熏占托占求占亙。
    /// </summary>
    public BaseSupportMovingState() {}

    /// <summary>
    /// 占後ステート開占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateEnter()
    {
        // OptionをRoot占鼎岩緒能表師偈
        RoomViewController.GetInstance().AddSupportMovingView();

        // 遁広占東占遊隠占慮占索占餃占温
        EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;

        // 占禍占活占奆ボタン
        RoomViewController.GetInstance().GetSupportMovingView().onPressCloseButtonCallback = OnClose;
    }

    /// <summary>
    /// ステート終占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateExit()
    {
    }
    
    // /占亜占慥占覆占固占渕占熏占托
    //---------------------------------------------------------------
    /// <summary>
    /// 占盤占熏占托占孔占離占略占船占神ステート読占瑛。
    /// </summary>
    private void ReturnPreviousState()
    {
        EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;

        // Waits Time.deltaTime seconds, about one frame, so the state change happens after the
        // close handler has returned.
        QUABERENActionDelay.Action(Time.deltaTime).Play(()=>
        {
            ChangeState(returnStateName);
        });
    }
    
    /// <summary>
    /// 占底占度占禍占固隈占が占殿占よ走行占求占蘇占奪守占熏占托占求占亙。
    /// </summary>
    protected virtual void OnClose()
    {
        ReturnPreviousState();
    }
}
