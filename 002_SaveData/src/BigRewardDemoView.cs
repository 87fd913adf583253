using UnityEngine;

/// <summary>
/// リザルトDEMO画面表示
/// </summary>
public class BigRewardDemoView : MonoBehaviour
{
    #region delegate
    /// <summary>
    /// フェードイン終了.
    /// </summary>
    private System.Action<string> didFinishFadeToDelegate;
    #endregion

    #region Mono
    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {

    }
    #endregion

    #region Action Methods

    /// <summary>
    /// fade処理.
    /// </summary>
	public void FadeTo(float alp, float speed , System.Action<string> callback)
    {
        // Only the callback is stored. Nothing here fades, and the callback runs only when
        // OnComplete is invoked.
        didFinishFadeToDelegate = callback;
    }


    /// <summary>
    /// 終了.
    /// </summary>
    private void OnComplete(string msg)
    {
        // The callback is optional; OnComplete does nothing if FadeTo has not been given one.
        if (didFinishFadeToDelegate != null)
        {
            didFinishFadeToDelegate(msg);
        }
    }
    #endregion
}
