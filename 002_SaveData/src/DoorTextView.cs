/*
 * Drives the text labels shown with a door: a main label, an optional exit label and an optional
 * countdown label. Awake records the main label's starting position and scale, then hides the exit
 * and countdown labels. The setters show or hide a label by whether it holds text.
 * SetEnabledExitText picks which of the two text labels is drawn. The scale, show and hide
 * animations act on whichever label that choice selects, together with the label's own activity
 * and text. Scale animations run as chained iTween value tweens that call back into this component
 * by method name.
 */
using UnityEngine;

public class DoorTextView : MonoBehaviour
{
    [SerializeField] private UILabel    doorTextLabel;
    [SerializeField] private UILabel    doorTimeLabel;
    [SerializeField] private UILabel    doorExitTextLabel;
    [SerializeField] private iTweenEvent tweenEvent;
    /// <summary>
    /// Recorded once in Awake from the main label and reused by ShowText for whichever label is
    /// selected, so the exit label is reset to the main label's placement and scale as well.
    /// </summary>
    private Vector3 defaultDoorTextPosition; // ドアのテキストデフォルト座標
    private Vector3 defaultDoorTextScale;    // ドアのテキストデフォルトスケール
    /// <summary>
    /// Stays zero when no tweenEvent is assigned; it is only read when one is.
    /// </summary>
    private Vector3 defaultTweenPosition = Vector3.zero;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // 初期は必ず表示する
        doorTextLabel.enabled = true;

        // 出口文字は初期非表示
        if (doorExitTextLabel != null) {
            doorExitTextLabel.enabled = false;
        }

        // ドアのテキストデフォルト座標を取得
        defaultDoorTextPosition = doorTextLabel.transform.localPosition;
        // ドアのテキストデフォルトスケールを取得
        defaultDoorTextScale = doorTextLabel.transform.localScale;

        // ドアの残り時間ラベルが設定されていたら非表示にしておく
        if (doorTimeLabel != null) {
            doorTimeLabel.gameObject.SetActive(false);
        }

        // Recording the tween object's start lets PlayTouchAction rewind it before each replay.
        if (tweenEvent != null) {
            defaultTweenPosition = tweenEvent.transform.localPosition;
        }
    }

    /// <summary>
    /// 座標設定
    /// </summary>
    public void SetPosition(float x, float y)
    {
        // Only x and y are replaced; the current local z is kept.
        var position = this.transform.localPosition;
        position.x = x;
        position.y = y;
        this.transform.localPosition = position;
    }

    /// <summary>
    /// ドアテキスト設定
    /// </summary>
    public void SetDoorText(string text)
    {
        // The text is stored even when empty, so an empty main label also fails
        // GetTargetDoorTextObject's text test and is skipped by the scale animation.
        doorTextLabel.text = text;

        // テキストがない場合は非表示
        if (string.IsNullOrEmpty(text) == true) {
            doorTextLabel.gameObject.SetActive(false);
        }
        else {
            doorTextLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 出現時のテキストアニメーション
    /// </summary>
    public void PlayDoorTextScaleAnimation()
    {
        // Scales from 1 to 2 over 0.25 s with ease-in; iTween finds the update and complete
        // handlers by their string names on this GameObject, so renaming those private methods
        // breaks the animation without a compile error.
        float scaleupTime = 0.25f;
        iTween.ValueTo(
            this.gameObject,
            iTween.Hash("from", 1.0f,
                        "to", 2.0f,
                        "time", scaleupTime,
                        "onupdate", "OnUpdateDoorTextScaleAnimation",
                        "oncomplete", "OnCompleteDoorTextScaleAnimation",
                        "easetype", iTween.EaseType.easeInCubic)
        );
    }

    /// <summary>
    /// スケールアニメーションの更新
    /// </summary>
    private void OnUpdateDoorTextScaleAnimation(float val)
    {
        // Receives the tweened value each frame and writes it to x and y only, leaving z; if no
        // label qualifies at that moment, the frame is skipped.
        var targetObject = GetTargetDoorTextObject();
        if (targetObject != null) {
            var scale = targetObject.transform.localScale;
            scale.x = val;
            scale.y = val;
            targetObject.transform.localScale = scale;
        }
    }

    /// <summary>
    /// スケールアニメーションの完了
    /// </summary>
    private void OnCompleteDoorTextScaleAnimation()
    {
        var targetObject = GetTargetDoorTextObject();
        if (targetObject != null) {
            // Only the peak of the scale-up, with x near 2, starts the 0.25 s ease-out back to 1.
            // That tween reports completion to this same method, and with x back at 1 the check
            // fails, so the chain ends after one pulse.
            if (targetObject.transform.localScale.x > 1.0f) {
                float scaleBackTime = 0.25f;
                iTween.ValueTo(
                    this.gameObject,
                    iTween.Hash("from", 2.0f,
                                "to", 1.0f,
                                "time", scaleBackTime,
                                "onupdate", "OnUpdateDoorTextScaleAnimation",
                                "oncomplete", "OnCompleteDoorTextScaleAnimation",
                                "easetype", iTween.EaseType.easeOutCubic)
                );
            }
        }
    }

    /// <summary>
    /// アニメーション対象のドアテキストオブジェクトを取得
    /// </summary>
    private GameObject GetTargetDoorTextObject()
    {
        GameObject targetObject = null;
        // The main label wins when it is active, enabled and has text; the exit label is a
        // fallback under the same three tests, and null means neither can be animated.
        // SetEnabledExitText disables one of the two, which normally decides the choice.
        if (doorTextLabel.gameObject.activeSelf == true &&
            doorTextLabel.enabled == true &&
            string.IsNullOrEmpty(doorTextLabel.text) == false) {
            targetObject = doorTextLabel.gameObject;
        }
        else if (doorExitTextLabel != null &&
                 doorExitTextLabel.gameObject.activeSelf == true &&
                 doorExitTextLabel.enabled == true &&
                 string.IsNullOrEmpty(doorExitTextLabel.text) == false) {
            targetObject = doorExitTextLabel.gameObject;
        }
        return targetObject;
    }

    /// <summary>
    /// 出口ドアテキスト設定
    /// </summary>
    public void SetExitDoorText(string text)
    {
        // With no exit label assigned, the call does nothing.
        if (doorExitTextLabel != null) {
            doorExitTextLabel.text = text;

            // テキストがない場合は非表示
            if (string.IsNullOrEmpty(text) == true) {    
                doorExitTextLabel.gameObject.SetActive(false);
            }
            else {
                doorExitTextLabel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// ドア押下時のアクションを呼び出す
    /// </summary>
    public void PlayTouchAction()
    {
        if (tweenEvent != null) {
            // Rewinding to the recorded start before Play makes each tap replay from the same
            // spot, even if a previous run left the object elsewhere.
            tweenEvent.transform.localPosition = defaultTweenPosition;
            tweenEvent.Play();
        }
    }

    /// <summary>
    /// ドアの残り時間を更新する
    /// </summary>
    public void UpdateTimeCount(float time)
    {
        if (doorTimeLabel != null) {
            bool isInitial = doorTimeLabel.gameObject.activeSelf;

            // 描画用に値を整形
            int sec = (int)time;
            // Whole seconds go before the colon and hundredths after, both zero-padded: 12.345
            // gives sec 12 and (int)1234.5 = 1234, 1234 % 100 = 34, so "12:34"; 3.5 gives "03:50".
            int tenthOfSec = (int)(time * 100.0f) % 100;
            doorTimeLabel.text = sec.ToString("D2") + ":" + tenthOfSec.ToString("D2");

            // An inactive label is set inactive again, so updating the text never changes whether
            // the countdown is visible; SetActiveTimeCount or PlayDoorTimeAnimation show it.
            if (isInitial == false) {
                SetActiveTimeCount(false);
            }
        }
    }

    /// <summary>
    /// ドアの残り時間テキストの色を取得する
    /// </summary>
    public Color GetTimeCountColor()
    {
        // Unlike UpdateTimeCount, this method, SetTimeCountColor, SetActiveTimeCount and
        // PlayDoorTimeAnimation require doorTimeLabel to be assigned.
        return doorTimeLabel.color;
    }

    /// <summary>
    /// ドアの残り時間テキストの色を更新する
    /// </summary>
    public void SetTimeCountColor(Color color)
    {
        doorTimeLabel.color = color;
    }

    /// <summary>
    /// ドアの残り時間テキストの描画をアクティブにする
    /// </summary>
    public void SetActiveTimeCount(bool isActive)
    {
        doorTimeLabel.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// ドアの残り時間テキストのアニメーション演出を再生する
    /// </summary>
    public void PlayDoorTimeAnimation()
    {
        if (doorTimeLabel.gameObject.activeSelf == false) {
            doorTimeLabel.gameObject.SetActive(true);
        }

        // Shrinking the label to almost zero before playing its own iTweenEvent makes that event
        // start from a nearly invisible label; with no event attached, the label keeps this scale.
        doorTimeLabel.gameObject.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        iTweenEvent goaliTween = doorTimeLabel.GetComponent<iTweenEvent>();
        if (goaliTween != null) {
            goaliTween.Play();
        }
    }

    /// <summary>
    /// 出口表示可能状態か設定
    /// </summary>
    public void SetEnabledExitText(bool isEnabled)
    {
        if (doorExitTextLabel != null) {
            // 本当はTweenで持てればよかったが、座標が取れなかったのでラベルで
            doorTextLabel.enabled = !isEnabled;
            doorExitTextLabel.enabled = isEnabled;
        }
    }

    /// <summary>
    /// テキストアニメーションを元に戻して表示する
    /// </summary>
    public void ShowText()
    {
        // 座標を出口用か通常用かで判定して出す
        if (doorExitTextLabel == null || doorExitTextLabel.enabled == false) {
            // Resets the selected label after scale or hide tweens; the exit label is chosen by
            // its enabled flag alone, without checking its text or activity.
            doorTextLabel.transform.localPosition = defaultDoorTextPosition;
            doorTextLabel.transform.localScale = defaultDoorTextScale;
        }
        else {
            doorExitTextLabel.transform.localPosition = defaultDoorTextPosition;
            doorExitTextLabel.transform.localScale = defaultDoorTextScale;
        }
    }

    /// <summary>
    /// テキストが消えるアニメーション
    /// </summary>
    public void HideTextAnimation()
    {
        // An inactive exit label stops the hide only while the exit label is the selected one.
        if (doorExitTextLabel != null &&
            doorExitTextLabel.enabled == true &&
            doorExitTextLabel.gameObject.activeSelf == false) {
            return;
        }

        iTweenEvent goaliTween = null;
        var _parentObject = doorTextLabel.transform.parent;
        // The hide tween plays only when the main label's parent is active and the selected label
        // is active, and the main label must also be enabled. The iTweenEvent is taken from that
        // label's own GameObject, not from tweenEvent.
        if (_parentObject != null && _parentObject.gameObject.activeSelf == true) {
            if (doorExitTextLabel == null || doorExitTextLabel.enabled == false) {
                if (doorTextLabel.enabled == true && doorTextLabel.gameObject.activeSelf == true) {
                    goaliTween = doorTextLabel.gameObject.GetComponent<iTweenEvent>();
                }
            }
            else {
                if (doorExitTextLabel.gameObject.activeSelf == true) {
                    goaliTween = doorExitTextLabel.gameObject.GetComponent<iTweenEvent>();
                }
            }
        }
        if (goaliTween != null) {
            goaliTween.Play();
        }
    }
}
