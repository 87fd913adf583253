/*
 * Refreshes the app contents from the server on entry. When the result is Complete, it fills the
 * shop for shopItemType, selects the matching tab, and moves to nextStateName. A ReturnToTitle
 * result reloads the scene. Any other result is only logged and the state does not change.
 */
using UnityEngine;

public class BaseShopConnectState : StateMachine
{
    protected string nextStateName          = "BaseShopIdleState";
    protected ShopView.eShopItemType shopItemType = ShopView.eShopItemType.ALL;

    /// <summary>
    /// <see cref="BaseShopConnectState"/>を占跡占渡占幸瑛占飲占模占熏占托占求占亙。
    /// </summary>
    public BaseShopConnectState() {}

    /// <summary>
    /// 占後ステート開占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateEnter()
    {
        UpdateShopViewRequest();
    }

    /// <summary>
    /// ステート終占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateExit() {}

    // /占潤占澗占度
    //---------------------------------------------------------------
    /// <summary>
    /// 広占取占ブショップ占徹己占弘占藩占雌占誰孑占泌占);
    /// </summary>
    private void UpdateShopViewRequest()
    {
        App.GetInstance().UpdateAppContentsRequest(
            (result) => 
            {
                if (result == App.eResult.Complete)
                {

                    // The enum value is shifted down by one to form the content index, so an enum
                    // value of 1 gives index 0.
                    RoomViewController.GetInstance().GetShopView().InitShopContents((int)shopItemType - 1);

                    // 座占は連続占貸瑛占熏占托占鈴占東占鈴
                    RoomViewController.GetInstance().GetShopView().SetActiveShopTab(shopItemType);

                    ChangeState(nextStateName);
                }
                else if(result == App.eResult.ReturnToTitle)
                {
                    App.GetInstance().ReloadScene();
                }
                else
                {
                    Debug.LogError("BaseShopConnectState UpdateShopViewRequest result != App.eResult.Complete result:" + result);
                }
            },
            false, new App.eRequest[1]
        );
    }
}
