/*
 * Plays a one-shot UI effect. PlayEffect places the object and starts its tween, then a coroutine
 * waits effectInterval seconds, runs the callback and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class GameUIEffectDisplayView : MonoBehaviour
{
    [SerializeField]
    private float effectInterval = 1.0f;

    [SerializeField]
    private iTweenEvent tweenEvent;

    private System.Action playEndCallback;

    public void PlayEffect(Vector2 pos, System.Action callback)
    {
        this.playEndCallback = callback;

        this.transform.localPosition = new Vector3(pos.x, pos.y, this.transform.localPosition.z);

        tweenEvent.enabled = true;
        tweenEvent.Play();
        StartCoroutine("OnFinished");
    }

    private IEnumerator OnFinished()
    {
        yield return new WaitForSeconds(this.effectInterval);

        if (this.playEndCallback != null)
        {
            this.playEndCallback();
        }

        GameObject.Destroy(this.gameObject);
    }
}
