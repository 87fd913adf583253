/*
 * Drives the player status header: level, experience bar, AP bar and labels, AP recovery
 * countdown, rice-ball count and GP, each read fresh from SaveDataManager or PlayerParamsManager
 * whenever an update method is called. Bars are UISprite fill amounts capped at 1, and animated
 * changes run as iTween ValueTo tweens whose string-named callbacks on this object rewrite the bar
 * or label each frame. Start instantiates two copies of one SpriteStudio effect prefab under
 * duckEffectParent; the effect methods show them and hide them after a delay, and ResetDuckEffect
 * blocks those methods for five seconds. OnDestroy releases the prefab with the same two keys
 * Start loaded it with.
 */
using UnityEngine;
using System;
using System.Linq;
using Library_SpriteStudio;

public class StatusView : MonoBehaviour {

    public GameObject expBar;
    public GameObject apBar;
    public GameObject onigiriIcon;
    /// <summary>
    /// Container moved on the y axis to show or hide the whole view; IsShow compares its local y
    /// against the shown position.
    /// </summary>
    public GameObject posOffset;
    public UILabel levelLb;
    public UILabel apLb;
    public UILabel apMaxLb;
    public UILabel recoverApTimeLb;
    public UILabel riceBallLb;
    public UILabel gpLb;
    public GameObject animeObj;

    /// <summary>
    /// Parent of the rainbow bar tweens, shown only while startApEffectForRainbow runs.
    /// </summary>
    public GameObject barMaxParent;

    // いんちき用の演出えふぇくと
    public GameObject duckEffectParent;

    /// <summary>
    /// Cached bar sprites, looked up again before each write or tween so the tween callbacks always
    /// have a sprite to fill.
    /// </summary>
    private UISprite _expBar;
    private UISprite _apBar;

    /// <summary>
    /// Two instances of the same effect prefab: the plain one follows the AP level, the L one stays
    /// at the parent origin.
    /// </summary>
    private GameObject _effectForDuck;
    private GameObject _effectForDuckL;

    private Script_SpriteStudio_PartsRoot _ssPartsRootForDuckEffect;
    private Script_SpriteStudio_PartsRoot _ssPartsRootForDuckEffectL;

    // いんちきエフェクト生成キャンセルフラグ
    bool _duckEffectCanceled = false;
    /// <summary>
    /// Holds the caller's callback for the running full-recover tween; a second call before
    /// completion replaces it.
    /// </summary>
    private System.Action _onCompleteApViewFullRecoverCallback;

    private void Start()
    {
        // The recovery time label stays empty until updateApByTimeView gets a positive time.
        recoverApTimeLb.text = string.Empty;

        var drawManagerView = duckEffectParent.AddComponent<Script_SpriteStudio_DrawManagerView>();

        drawManagerView.RenderQueueSet( Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, 3000 );

        drawManagerView.OffsetDrawQueue = 50;

        // Mesh components are added only when the parent has no MeshRenderer, so a second set is
        // never added.
        if( duckEffectParent.GetComponent<MeshRenderer>() == null )
        {
            duckEffectParent.AddComponent<MeshFilter>();
            duckEffectParent.AddComponent<MeshRenderer>();
        }

        // The two keys here must match the ones passed to SubtractionSpriteStudioReferenceCounter
        // in OnDestroy, or the reference count is not released.
        var prefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject("SpriteStudioFiles/Prefab/ss_DuckEffect", "StatusView_SpriteStudioFiles/Prefab/ss_DuckEffect");

        // AddChild instantiates the prefab under the parent; both instances start hidden until an
        // effect method activates them.
        _effectForDuck = duckEffectParent.AddChild(prefab);

        _effectForDuck.transform.localPosition = new Vector3( 0, 0, 0 );

        _effectForDuck.SetActive(false);

        _ssPartsRootForDuckEffect = _effectForDuck.GetComponent<Script_SpriteStudio_PartsRoot>();

        var v = _ssPartsRootForDuckEffect.transform.localPosition;

        // The root is pulled to z -50 in local space, closer to the camera than the bar it
        // overlays.
        v.z = -50;

        _ssPartsRootForDuckEffect.transform.localPosition = v;

        _effectForDuckL = duckEffectParent.AddChild(prefab);

        _effectForDuckL.transform.localPosition = new Vector3( 0, 0, 0 );

        _effectForDuckL.SetActive( false );

        _ssPartsRootForDuckEffectL = _effectForDuckL.GetComponent<Script_SpriteStudio_PartsRoot>();
        v = _ssPartsRootForDuckEffectL.transform.localPosition;

        v.z = -50;

        _ssPartsRootForDuckEffectL.transform.localPosition = v;
    }


    public void Show()
    {
        posOffset.transform.localPosition = new Vector3 (0, -22f, 0);
    }

    public void Hide()
    {
        posOffset.transform.localPosition = new Vector3 (0, 1500f, 0);
    }

    public bool IsShow()
    {
        // Exact float comparison: true only after Show or a finished ShowWithAnimation, since both
        // end at exactly -22; Hide (1500) and HideWithAnimation (50) both make it false.
        return (posOffset.transform.localPosition.y == -22f);
    }

    public void ShowWithAnimation(float time)
    {
        // Jumps to y 50, the same position HideWithAnimation ends at, then slides down to the
        // shown position.
        posOffset.transform.localPosition = new Vector3 (0, 50f, 0);

        float to_y = -22f;

        iTween.MoveTo (posOffset, iTween.Hash ("y", to_y, 
            "time", time, "islocal", true,
            "easetype", iTween.EaseType.linear));
        
    }

    public void HideWithAnimation(float time)
    {
        float to_y = 50f;

        iTween.MoveTo (posOffset, iTween.Hash ("y", to_y, 
            "time", time, "islocal", true,
            "easetype", iTween.EaseType.linear));
    }


    public void updateAll(bool exceptLvExp = false) {

        // When true, AP is skipped as well as level and experience, so only the rice-ball and GP
        // labels refresh.
        if (exceptLvExp == false) {
            updateLevelView ();
            updateExpView ();
            updateApView ();
        }
        updateRiceBallView ();
        updateGpView ();
    }

    /// <summary>
    /// レベル表示を更新する
    /// </summary>
    public void updateLevelView() {

        // A Lua-side flag equal to 1 freezes the level label; int.Parse throws if the stored value
        // is not an integer.
        int isSkip = int.Parse(MelteRen.GetInstance().luaContext["EventSequenceParams.isSkipBigRewardExp"].ToString());
        if (isSkip == 1) return;

        string lv = SaveDataManager.GetInstance ().PlayerParams.level.ToString();

        // Both branches write the label, so any level value ends up shown.
        if (SaveDataManager.GetInstance ().PlayerParams.level >= 2) {
            if (SaveDataManager.GetInstance ().PlayerParams.level != 1) {
                levelLb.text = lv;
            }
        } else {
            levelLb.text = lv;
        }
    }

    /// <summary>
    /// lvを強制的に更新する
    /// </summary>
    public void forceLevel(string lv) {

        int isSkip = int.Parse(MelteRen.GetInstance().luaContext["EventSequenceParams.isSkipBigRewardExp"].ToString());
        if (isSkip == 1) return;

        // Same rule as updateLevelView but for a caller-supplied string, which must parse as an
        // integer.
        if (int.Parse(lv) >= 2) {
            if (int.Parse(lv) != 1) {
                levelLb.text = lv;
            }
        } else {
            levelLb.text = lv;
        }
    }

    /// <summary>
    /// Writes current and max AP, sizes the max label to its printed text, then places the
    /// current-AP label by that width so the two read as one value.
    /// </summary>
    void SetAp( float ap, float maxAp = 0 )
    {
        apLb.text = ap.ToString() ;
        apMaxLb.text = "/" + maxAp.ToString() ;
        apMaxLb.width = (int)apMaxLb.printedSize.x;

        var pos = apLb.transform.localPosition;
        // Example: max label at x 100, printed width 40, scale 1 gives the AP label x 60.
        pos.x = apMaxLb.transform.localPosition.x - apMaxLb.width * apMaxLb.transform.localScale.x;
        apLb.transform.localPosition = pos;
    }

    /// <summary>
    /// AP表示を更新する
    /// </summary>
    public void updateApView() {
        float ap;
        float maxAp;
        float aprate;

        int localAp = PlayerParamsManager.GetInstance().localAP;
        ap = float.Parse (localAp.ToString());
        maxAp = float.Parse (SaveDataManager.GetInstance ().PlayerParams.maxAp.ToString());

        // While AP is flagged as lost, the saved lastAp is shown instead of the live local AP.
        if (SaveDataManager.GetInstance().PlayerParams.isApLost) {
            ap = (SaveDataManager.GetInstance().PlayerParams.lastAp);
        }

        aprate = ap / maxAp;

        // Only the bar is capped: AP 120 with max 100 fills the bar to 1 but the label still reads
        // 120/100.
        if (aprate >= 1f) {
            aprate = 1f;
        }
        _apBar = apBar.GetComponent<UISprite> ();
        _apBar.fillAmount = aprate;

        SetAp( ap, maxAp );
    }

    /// <summary>
    /// 臨時AP用
    /// </summary>
    public void updateApViewFullRecover (Action callback = null)
    {
        // Animates the AP bar from the saved lastAp up to the current AP over 0.2 seconds, then
        // invokes the stored callback once.
        _onCompleteApViewFullRecoverCallback = callback;

        int localAp = PlayerParamsManager.GetInstance().localAP;
        int apBefore = SaveDataManager.GetInstance().PlayerParams.lastAp;
        int apFull = SaveDataManager.GetInstance().PlayerParams.maxAp;

        if (SaveDataManager.GetInstance().PlayerParams.isApLost) {
            localAp = SaveDataManager.GetInstance().PlayerParams.lastAp;
        }

        float afterRate = (float)localAp / (float)apFull;

        if (afterRate >= 1f) {
            afterRate = 1f;
        }

        float beforeRate = (float)apBefore / (float)apFull;

        if (beforeRate >= 1f) {
            beforeRate = 1f;
        }

        // Label and bar first show the before value so the tween visibly starts from it.
        SetAp( apBefore, apFull );

        _apBar = apBar.GetComponent<UISprite> ();
        _apBar.fillAmount = beforeRate;


        iTween.ValueTo (this.gameObject, iTween.Hash (
            "from", beforeRate, 
            "to", afterRate, 
            "time", 0.2f,
            "onupdatetarget", this.gameObject,
            "onupdate", "tweenOnUpdateApFullRecoverCallBack",
            "oncomplete", "tweenOnCompleteApFullRecoverCallBack",
            "easetype", iTween.EaseType.easeOutCubic
        ));
    }

    void tweenOnUpdateApFullRecoverCallBack(float newValue) {

        _apBar.fillAmount = newValue;

        var maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
        // The label during the tween is derived from the bar rate, truncated: max 50 at rate 0.5
        // shows 25, and the label never exceeds max even if real AP does.
        var iNewValue = (int)(maxAp * newValue);

        SetAp( iNewValue, maxAp );
    }

    void tweenOnCompleteApFullRecoverCallBack() {

        if (_onCompleteApViewFullRecoverCallback != null) {
            _onCompleteApViewFullRecoverCallback.Invoke ();
            // Cleared after invoking so one tween completion fires the callback only once.
            _onCompleteApViewFullRecoverCallback = null;
        }
    }


    /// <summary>
    /// AP表示を更新する
    /// </summary>
    public void updatePreApByLevelUp() {
        // Same as updateApView but from the pre-level-up snapshot prevAp and prevMaxAp; a lost-AP
        // state still overrides with lastAp.
        float ap;
        float maxAp;
        float aprate;
        int localAp = SaveDataManager.GetInstance ().PlayerParams.prevAp;

        ap = float.Parse (localAp.ToString());
        maxAp = float.Parse (SaveDataManager.GetInstance ().PlayerParams.prevMaxAp.ToString());

        if (SaveDataManager.GetInstance().PlayerParams.isApLost) {
            ap = (SaveDataManager.GetInstance().PlayerParams.lastAp);
        }

        SetAp( ap, maxAp );

        aprate = ap / maxAp;

        if (aprate >= 1f) {
            aprate = 1f;
        }

        _apBar = apBar.GetComponent<UISprite> ();
        _apBar.fillAmount = aprate;
    }

    public void updateApByLevelUp() {
    }

    /// <summary>
    /// APバーダック演出をする
    /// </summary>
    /// <param name="sec">Sec.</param>
    public void startApEffectForRecover(float sec) {

        // Returns before Start has created the effect, after OnDestroy, and during the five-second
        // block set by ResetDuckEffect.
        if (_effectForDuck == null || _duckEffectCanceled)
        {
            return;
        }
        int localAp = PlayerParamsManager.GetInstance().localAP;
        float ap = float.Parse (localAp.ToString());
        float maxAp = float.Parse (SaveDataManager.GetInstance ().PlayerParams.maxAp.ToString());

        if (SaveDataManager.GetInstance().PlayerParams.isApLost) {
            ap = (SaveDataManager.GetInstance().PlayerParams.lastAp);
        }

        float barWidth = 117f;

        // Maps AP onto a 117-unit bar centered at 0, shifted 4 right: AP 0 gives -54.5, half AP
        // gives 4, full gives 62.5.
        float posX = barWidth * ap/maxAp - barWidth/2f+4;

        _effectForDuck.transform.localPosition = new Vector3( posX, 0, 0 );

        _effectForDuck.SetActive(true);

        // スモールアニメーションを再生
        int smallIndex = _ssPartsRootForDuckEffect.AnimationGetIndexNo( "Small" );

        _ssPartsRootForDuckEffect.AnimationPlay(
            smallIndex,
            1,
            -1,
            0,
            Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
            string.Empty
        );

        // 数秒後に消す
        QUABERENActionDelay.Action(sec).Play(() => 
            {
                _effectForDuck.SetActive(false);
            });
    }


    /// <summary>
    /// APバーダック演出をすりおする
    /// </summary>
    /// <param name="sec">Sec.</param>
    public void startApEffectForRecoverL(float sec) {

        // Same guard as startApEffectForRecover; this instance is never moved, so it plays at the
        // parent origin.
        if (_effectForDuckL == null || _duckEffectCanceled)
        {
            return;
        }

        // The sound plays before the effect is activated, on every call that passes the guard.
        DRAudioManager.GetInstance().PlaySE("event_genki_full", null);

        _effectForDuckL.SetActive(true);

        int smallIndex = _ssPartsRootForDuckEffectL.AnimationGetIndexNo( "BackUp_Long_Rainbow" );

        _ssPartsRootForDuckEffectL.AnimationPlay(
            smallIndex,
            1,
            -1,
            0,
            Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
            string.Empty
        );

        // 数秒後に消す
        QUABERENActionDelay.Action( sec ).Play(() => 
        {
            _effectForDuckL.SetActive(false);
        });
    }

    /// <summary>
    /// バー虹色演出を出す
    /// </summary>
    /// <param name="sec">Sec.</param>
    public void startApEffectForRainbow(float sec) {

        if (barMaxParent == null || _duckEffectCanceled)
        {
            return;
        }

        barMaxParent.SetActive (true);


        // Each alpha tween is reset before playing so repeated calls replay the fade from the
        // start.
        TweenAlpha[] ta = barMaxParent.GetComponentsInChildren<TweenAlpha> ();
        if (ta != null) {
            foreach (var t in ta) {
                t.enabled = true;
                t.ResetToBeginning ();
                t.PlayForward ();
            }    
        }

        // 数秒後に消す
        QUABERENActionDelay.Action(sec).Play(() =>
        {
            barMaxParent.SetActive (false);
        });
    }

    /// <summary>
    /// いんちきえふぇくとを確実に消す
    /// 遅延コールを実行できなくする。
    /// </summary>
    public void ResetDuckEffect()
    {
        // Hides all three effects immediately; delayed hide actions already scheduled still run
        // but only deactivate objects again.
        barMaxParent.SetActive (false);
        _effectForDuck.SetActive(false);
        _effectForDuckL.SetActive(false);
        // Start methods check this flag only when called, so it blocks new effects but not effects
        // already showing.
        _duckEffectCanceled = true;

        // Each reset schedules its own clear, so with two resets the flag reopens five seconds
        // after the first one.
        QUABERENActionDelay.Action(5f).Play(() =>
        {
            _duckEffectCanceled = false;
        });
    }

    /// <summary>
    /// AP回復時間表示を更新する
    /// </summary>
    public void updateApByTimeView(float secF) {
        // Zero or negative time and the always-full AP state both blank the label and reset the
        // debug text.
        if (secF <= 0f) {
            recoverApTimeLb.text = "";
            DebugUtility.apTime = "00:00";
            return;
        }
        if (PlayerParamsManager.GetInstance ().IsApFullAlways) {
            recoverApTimeLb.text = "";
            DebugUtility.apTime = "00:00";
            return;
        }

        int sec = (int)secF;
        string strMin;
        string strSec;

        int secPerAp = (int)PlayerParamsManager.GetInstance().SecPerAp;
        // Guards the integer division and modulo below, which would throw on a zero divisor.
        if (secPerAp <= 0) {
            secPerAp = 1;
        }
        // Splits the seconds by the per-AP interval: sec 65 with secPerAp 60 gives min 1 and ss 6,
        // shown as 01 and 06.
        int min = sec / secPerAp;
        // The +1 makes the remainder count from 1, so 0 seconds into an interval shows 01.
        int ss = (sec % secPerAp) + 1;

        strMin = min.ToString();
        strSec = ss.ToString();
        if (min < 10) {
            strMin = "0" + min.ToString();
        }
        if (ss < 10) {
            strSec = "0" + ss.ToString();
        }

        // Only the seconds part goes into the localized format; the combined min:sec string is
        // kept just for DebugUtility.
        recoverApTimeLb.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString ("UI_alrelinStatus_001_Ver129", true),strSec);

        DebugUtility.apTime = strMin + ":" + strSec;
    }

    /// <summary>
    /// 経験値表示を更新する
    /// </summary>
    public void updateExpView() {

        float exp;
        float maxExp;
        float exprate;

        int localExp = SaveDataManager.GetInstance().PlayerParams.exp;
        exp = float.Parse (localExp.ToString());
        maxExp = float.Parse (SaveDataManager.GetInstance ().PlayerParams.maxExp.ToString());


        // Fill is exp over the level's max exp, capped at 1.
        exprate = exp / maxExp;

        if (exprate >= 1f) {
            exprate = 1f;
        }
        _expBar = expBar.GetComponent<UISprite> ();
        _expBar.fillAmount = exprate;
    }

    /// <summary>
    /// 経験値表示を更新する
    /// </summary>
    public void updatePrevExpView() {

        float exp;
        float maxExp;
        float exprate;

        // Uses the pre-level-up snapshot prevExp and prevMaxExp instead of the current values.
        int localExp = SaveDataManager.GetInstance ().PlayerParams.prevExp;
        exp = float.Parse (localExp.ToString());
        maxExp = float.Parse (SaveDataManager.GetInstance ().PlayerParams.prevMaxExp.ToString());


        exprate = exp / maxExp;

        if (exprate >= 1f) {
            exprate = 1f;
        }
        _expBar = expBar.GetComponent<UISprite> ();
        _expBar.fillAmount = exprate;
    }

    public void updateExpViewByEventInit() {
        _expBar = expBar.GetComponent<UISprite> ();

        // Animates the experience bar from its current fill to full over one second.
        iTween.ValueTo (this.gameObject, iTween.Hash (
            "from", _expBar.fillAmount, 
            "to", 1f, 
            "time", 1f,
            "onupdatetarget", this.gameObject,
            "onupdate", "tweenOnUpdateExpCallBack",
            "easetype", iTween.EaseType.easeOutCubic
        ));
    }

    /// <summary>
    /// 経験値表示を更新する　イベント用
    /// </summary>
    public void updateExpViewByEvent(int iexp, int imaxExp, bool isNoLevelUp = false) {
        float exp = iexp;
        float maxExp = imaxExp;
        float exprate = exp / maxExp;

        if (exprate >= 1f) {
            exprate = 1f;
        }

        // Starts from an empty bar, as after a level-up, unless isNoLevelUp asks to continue from
        // the previous fill.
        float befRate = 0f;

        if (isNoLevelUp) {
            float exp2;
            float maxExp2;

            int localExp = SaveDataManager.GetInstance ().PlayerParams.prevExp;
            exp2 = float.Parse (localExp.ToString());
            maxExp2 = float.Parse (SaveDataManager.GetInstance ().PlayerParams.prevMaxExp.ToString());

            // Example: prevExp 30 of 100 starts at 0.3; with iexp 80 of imaxExp 100 the tween runs
            // 0.3 to 0.8.
            befRate = Mathf.Clamp01( exp2 / maxExp2 );
        }

        _expBar = expBar.GetComponent<UISprite> ();

        _expBar.fillAmount = befRate;
        iTween.ValueTo (this.gameObject, iTween.Hash (
            "from", befRate, 
            "to", exprate, 
            "time", 1f,
            "onupdatetarget", this.gameObject,
            "onupdate", "tweenOnUpdateExpCallBack",
            "easetype", iTween.EaseType.easeOutCubic
        ));

    }

    /// <summary>
    /// 経験値バーを0にする
    /// </summary>
    public void resetExpBar() {

        _expBar = expBar.GetComponent<UISprite> ();
        _expBar.fillAmount = 0f;
    }

    /// <summary>
    /// Shared update target of both experience tweens; relies on _expBar being looked up before the
    /// tween starts.
    /// </summary>
    void tweenOnUpdateExpCallBack(float newValue) {

        _expBar.fillAmount = newValue;
    }


    /// <summary>
    /// おにぎり所持数表示を更新する
    /// </summary>
    public void updateRiceBallView() {
        string numOnigiriOne = "";
  

        // The count comes from the purchase plugin under the onigiri1 key, not from the save data.
        var purchase = InAppPurchasePlugin.GetCount("onigiri1");
        numOnigiriOne = purchase.ToString();

        riceBallLb.text = numOnigiriOne;
    }

    /// <summary>
    /// お肉購入後におにぎりのアニメをさせる
    /// </summary>
    public void DoOnigiriAnimAfterPurchase(int prev, int now, float delay = 0f){

        // Counts the label up from prev to now over one second after the given delay; the label
        // ends at now without re-reading the plugin.
        iTween.ValueTo (this.gameObject, iTween.Hash (
                "from", prev, 
                "to", now,
                "time", 1f,
                "delay", delay,
                "onupdatetarget", this.gameObject,
                "onupdate", "tweenOnUpdateCallBack",
                "easetype", iTween.EaseType.easeOutCubic
            ));

            // The shake starts at once, even when the counter tween is delayed.
            iTween.ShakeRotation( onigiriIcon, iTween.Hash(
                "z", 20,
                "time", 1f,
                "delay", 0f,
                "easetype", iTween.EaseType.linear
            ));
    }

    /// <summary>
    /// 元気を食べた後の、カウンタに数字を加算させる演出
    /// </summary>
    public void DoOnigiriAnimForHaraheriAdventurer()
    {

        // Enlarges the icon to 3x over 0.2 seconds.
        iTween.ScaleTo(onigiriIcon, iTween.Hash(
            "x", 3f,
            "y", 3f,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
            )
        );

        // The delay matches the enlarge time, so the count refreshes at peak size before shrinking
        // back to 1x over 0.6 seconds.
        QUABERENActionDelay.Action(0.2f).Play(() =>
        {
            this.updateRiceBallView();

            iTween.ScaleTo(onigiriIcon, iTween.Hash(
                "x", 1f,
                "y", 1f,
                "time", 0.6f,
                "islocal", true,
                "easetype", iTween.EaseType.linear
            )
            );
        });
    }

    /// <summary>
    /// 数値を表示する
    /// </summary>
    void tweenOnUpdateCallBack(int newValue) {

        // Receives an int because the counter tween was given int endpoints.
        riceBallLb.text = newValue.ToString();
    }

    /// <summary>
    /// gp表示を更新する
    /// </summary>
    public void updateGpView() {
        string gpValue = SaveDataManager.GetInstance ().PlayerParams.gp.ToString();
        gpLb.text = gpValue;
    }

    /// <summary>
    /// Set the gp.
    /// </summary>
    public void SetGp(int gp, bool animation, float time = 0.25f ){
        // Without animation only the label changes; the saved GP is not written in either branch.
        if (animation == false)
	    {
	        gpLb.text = gp.ToString();
	    }
	    else 
	    {
	        // The animated count starts from the saved GP, not from what the label currently
	        // shows.
	        float before = (float)SaveDataManager.GetInstance ().PlayerParams.gp;

	        // No onupdatetarget is given, so iTween sends OnUpdateGp to this object, the one being
	        // tweened.
	        iTween.ValueTo (this.gameObject, iTween.Hash (
	                "from", before,
	                "to", (float)gp,
	                "time", time,
	                "onupdate", "OnUpdateGp",
	                "easetype", iTween.EaseType.linear
	            ));
	    }
    }

    void OnUpdateGp(float val){

        // Truncates the tweened float, so values below the target read one lower until the final
        // frame.
        int value = (int)val;
        gpLb.text = value.ToString();
    }

    void OnDestroy()
    {
        _effectForDuck = null;
        _effectForDuckL = null;
        // Releases the reference taken in Start with the same two keys.
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(
            "SpriteStudioFiles/Prefab/ss_DuckEffect", "StatusView_SpriteStudioFiles/Prefab/ss_DuckEffect");
    }
}
