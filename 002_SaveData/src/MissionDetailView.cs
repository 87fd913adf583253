/*
 * Shows a mission's sprite and description, sets the depths of its panels, and while fast-forward
 * is allowed speeds the game up for as long as the screen is touched. Update checks for a touch
 * each frame, switching App's fast-forward on with factors of 3.0 and off again with 1.0 once the
 * finger lifts or the mode is disabled; OnDestroy runs the same reset so leaving the view also
 * restores normal speed.
 */
using UnityEngine;
using System;

public class MissionDetailView : MonoBehaviour
{
    [SerializeField] UISprite sprite;
    [SerializeField] UILabel  descriptionLabel;
    [SerializeField] UIPanel  overlay;
    [SerializeField] UIPanel  otherParts;
    [SerializeField] UIPanel  dangerParts;

    bool isEnableFastForwardMode;

    public void SetSprite(string spriteName)
    {
        sprite.spriteName = spriteName;
        // MakePixelPerfect resizes the sprite to the new image's native size.
        sprite.MakePixelPerfect();
    }

    public void SetDescription(string description)
    {
        descriptionLabel.text = description;
    }


    public void SetOverlayDepth(int depth)
    {
        overlay.depth = depth;
    }

    public void SetOthetrPartsDepth(int depth)
    {
        otherParts.depth = depth;
    }

    public void SetDangerPartsDepth(int depth)
    {
        dangerParts.depth = depth;
    }

    public void SetCallback(System.Action<string> callback)
    {   
        // The callback is attached only if a UIPlayTweenCallback sits on this same object;
        // otherwise the call does nothing.
        UIPlayTweenCallback tweenCallback = gameObject.GetComponent<UIPlayTweenCallback>();
        if (tweenCallback != null)
        {
            tweenCallback.SetCallback(callback);
        }
    }

    public void SetEnableFastForwadMode(bool isEnable) {
        this.isEnableFastForwardMode = isEnable;
    }

    void Update()
    {
        if (IsEnableFastForwardMode()) {
            // Fast-forward is started only when not already on, so holding a touch does not
            // restart it every frame.
            if (!App.GetInstance().IsFastForwardMode()) {
                App.GetInstance().SetFastForwardMode(true, () => {
                        RoomViewController.GetInstance().SetActiveRoomFastForwardObject(true);

                    }, 3.0f, 3.0f, 3.0f);
            }
        } else {
            ResetTimeScale();
        }
    }

    void OnDestroy()
    {
        ResetTimeScale();
    }

    void ResetTimeScale()
    {
        if (App.GetInstance().IsFastForwardMode()) {
            App.GetInstance().SetFastForwardMode(false, () => {
                    RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);

                }, 1.0f, 1.0f, 1.0f);
        }
    }

    bool IsEnableFastForwardMode() {
        if (!this.isEnableFastForwardMode) return false;
        // True only while the flag is set and at least one touch is on the screen.
        return Input.touchCount > 0;
    }
}
