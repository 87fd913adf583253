/*
 * Runs an option screen as a state. On entry it adds the option view built from targetObject,
 * turns off Lua touch events, and routes the view's close button to OnClose. Pressing close or
 * escape both lead to ReturnPreviousState. That method clears the callback, destroys the view,
 * turns Lua touch back on, plays the negative sound, and then switches to returnStateName after a
 * short delay. Escape is ignored while a common window, the connection loop text or a web view is
 * showing.
 */
using UnityEngine;

/// <summary>
/// <see cref="BaseOptionState"/>占よオプション占術貸瑛占によ･占を占える占熏占托占涯占屯占秘占氾瑛占神占盤占熏占托。
/// </summary>
public class BaseOptionState : StateMachine
{
    /// <summary>
    /// Neither field is assigned in this class. They must be set before the state is entered, or
    /// AddOption receives null and ChangeState receives a null name.
    /// </summary>
    protected string returnStateName;
    protected GameObject targetObject;

    /// <summary>
    /// <see cref="BaseOptionState"/>占を占跡占渡占幸瑛占飲占模占熏占托占求占亙。
    /// </summary>
    public BaseOptionState() {}

    /// <summary>
    /// 占後ステート開占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateEnter()
    {
        // Optionを占緒能表師偈
        RoomViewController.GetInstance().AddOption(targetObject);

        // 占遁広占東占遊隠占慮占索占餃占温
        EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;

        // 占禍占活占奆ボタン
        RoomViewController.GetInstance().GetOptionView().onPressCloseButtonCallback = OnClose;
    }

    /// <summary>
    /// ステート終占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateExit() {}
    
    // /占亜占慥占覆占固占渕占熏占托
    //---------------------------------------------------------------
    /// <summary>
    /// 占盤占熏占托占孔占離占略占船占神ステート読占瑛。
    /// </summary>
    private void ReturnPreviousState()
    {
        // 占禍占固占ベントを消占室占座占青占遊占啓占孛占熏占托
        RoomViewController.GetInstance().GetOptionView().onPressCloseButtonCallback = null;

        // The close callback is cleared before the view is destroyed, so the destroyed view keeps
        // no delegate that points back to this state.
        RoomViewController.GetInstance().DestroyOption();

            // 盪渇塩占受潰占離占垣禍占固占禍
        EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;

        // 占誰占昨占遇音
        DRAudioManager.GetInstance().PlaySE("system_button_negative", null);

        // The state change waits Time.deltaTime seconds, about one frame, so it runs after the
        // current close or escape handler has returned.
        QUABERENActionDelay.Action(Time.deltaTime).Play(() =>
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
    
    /// <summary>
    /// 占盈占導占抜占度占が占殿占青占区占熏占托。
    /// </summary>
    public void EvPressEscapeKey() {
        // While any of these overlays is showing, escape does nothing: the option view stays up
        // and Lua touch stays disabled.
        if (DialogController.GetInstance().IsCommonWindowOpen() ||
            SystemUIController.GetInstance().IsShowConnectionLoopText() ||
            RoomViewController.GetInstance().IsShowWebView()) {
            Debug.LogWarning("BaseOptionState EvPressEscapeKey IsCommonWindowOpen");
            return;
        }

        ReturnPreviousState();
    }
}
