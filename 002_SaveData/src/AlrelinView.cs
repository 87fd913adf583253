/*
 * Hosts a SpriteStudio character loaded through the asset-bundle manager as a child, and moves or
 * scales this object locally with iTween, reporting completion through callbacks. Awake loads the
 * prefab and starts "walk3". OnDestroy releases the reference taken in Awake under the same key.
 * TouchUpdateAnimation plays a one-off animation and, when it ends, goes back to the animation
 * that was playing before.
 */
using UnityEngine;
using System;

public class AlrelinView : MonoBehaviour
{
    /// <summary>
    /// There is one stored callback per tween kind, so a new MoveTo or ScaleTo replaces the
    /// callback still pending for that kind.
    /// </summary>
    private Action<string> didFinishMoveToDelegate;
    private Action<string> didFinishScaleToDelegate;

    public string yamdaPrefName = "SpriteStudioFiles/Prefab/work1";
    private GameObject _alrelinAnimation = null;
    private Script_SpriteStudio_PartsRoot _ssPartsRoot = null;

    private int _currentAnimationNo = 0;
    private bool _isTouchAnimating = false;

    void Awake()
    {
        //サイズを変更して中途でwhiteした画面をキレイに表示するためのコンポーネント
        gameObject.AddComponent<Script_SpriteStudio_DrawManagerView>();

        // The mesh components are added only when no MeshRenderer is already on the object.
        if (gameObject.GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshFilter>();
            gameObject.AddComponent<MeshRenderer>();
        }

        // The reference key "AlrelinView_" + name must match the one released in OnDestroy.
        GameObject prefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(yamdaPrefName, "AlrelinView_" + yamdaPrefName);
        _alrelinAnimation = NGUITools.AddChild(gameObject, prefab);
        _ssPartsRoot = _alrelinAnimation.GetComponent<Script_SpriteStudio_PartsRoot>();

        PlaySSAnimation("walk3", 0);
    }

    void Update()
    {
    }
    /**
     * キャラクターを指定位置まで移動
     */
    public void MoveTo(Vector2 p, float speed, Action<string> callback)
    {
        didFinishMoveToDelegate = callback;
        // When the tween ends, iTween calls OnMoveToComplete on this object by name, passing
        // "MoveTo".
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", p.x, "y", p.y,
            "time", speed,
            "islocal", true,
            "oncomplete", "OnMoveToComplete",
            "oncompleteparams", "MoveTo",
            "easetype", iTween.EaseType.linear));
    }

    /**
     * MoveTo終了ハンドラー
     */
    private void OnMoveToComplete(string msg)
    {
        if (didFinishMoveToDelegate != null)
        {
            didFinishMoveToDelegate(msg);
        }
    }

    /**
     * キャラクターを指定倍率まで拡大
     */
    public void ScaleTo(Vector2 p, float speed, Action<string> callback)
    {
        didFinishScaleToDelegate = callback;
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", p.x, "y", p.y,
            "time", speed,
            "islocal", true,
            "oncomplete", "OnScaleToComplete",
            "oncompleteparams", "ScaleTo",
            "easetype", iTween.EaseType.linear));
    }

    /**
     * ScaleTo終了ハンドラー
     */
    private void OnScaleToComplete(string msg)
    {
        if (didFinishScaleToDelegate != null)
        {
            didFinishScaleToDelegate(msg);
        }
    }

    //ここからSS関連////////----------
    private void PlaySSAnimation(string name, int playTimes)
    {
        int animationNo = _ssPartsRoot.AnimationGetIndexNo(name);
        _ssPartsRoot.AnimationPlay(animationNo, playTimes, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
    }
    /**
     * SpriteStudio差分アニメーションを実行
     */
    public void changeAnimation(string mode, int rpeat = 0)
    {
        Debug.Log("changeAnimation:" + mode);

        PlaySSAnimation(mode, rpeat);
    }

    public void TouchUpdateAnimation(string mode, int rpeat = 0)
    {
        // Further requests are ignored until CallbackPlayEnd clears the flag.
        if (_isTouchAnimating == false)
        {
            _isTouchAnimating = true;

            // Saves the animation that is playing now so CallbackPlayEnd can return to it.
            _currentAnimationNo = _ssPartsRoot.AnimationNo;

            PlaySSAnimation(mode, rpeat);
            _ssPartsRoot.FunctionPlayEnd = new Library_SpriteStudio.FunctionCallBackPlayEnd(this.CallbackPlayEnd);
        }
    }

    private bool CallbackPlayEnd(GameObject ObjectControl)
    {
        // Resumes the saved animation with a play count of 1, not the count it was started with.
        _ssPartsRoot.AnimationPlay(_currentAnimationNo, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
        _isTouchAnimating = false;

        return true;
    }


    private void OnDestroy()
    {
        _alrelinAnimation = null;
        _ssPartsRoot = null;
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(yamdaPrefName, "AlrelinView_" + yamdaPrefName);
    }
}
