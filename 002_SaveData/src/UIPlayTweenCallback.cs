/*
 * Relays a tween's finish to a stored callback and passes it this GameObject's name.
 */
using System;
using UnityEngine;

public class UIPlayTweenCallback : MonoBehaviour
{
    private Action<String> callback;

    // コールバックセット
    public void SetCallback(Action<String> cb)
    {
        // このコールバックには、OnFinishedで親オブジェクトの名前が引数に入る
        callback = cb;
    }
		
    // UIPlayTweenのOnFinishedから実行される
    public void OnFinished() {
        // Logs an error and returns when no callback has been set.
        if (callback == null) { Debug.LogError("UIPlayTweenCallback OnFinished callback is null"); return; }
        this.callback(this.gameObject.name);
    }
}
