/*
 * Gives the UITweener on this object a random delay and duration in Awake.
 */
using UnityEngine;

public class FrameLight : MonoBehaviour {

    public float delay;
    public float duration;

    private void Awake()
    {
        // Integer overloads exclude the max, so the delay is 7, 8 or 9 s and the duration is 5 to
        // 9 s.
        this.delay = UnityEngine.Random.Range(7, 10);
        this.duration = UnityEngine.Random.Range(5, 10);

        UITweener tween = this.GetComponent<UITweener>();

        tween.delay = this.delay;
        tween.duration = this.duration;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
