/*
 * Plays a game-over sprite in and out. On Start it turns red and appears above its world position,
 * drops into place while fading in, then drops below while fading out. Both start times grow with
 * its height.
 */
using UnityEngine;

public class GameOverEffect : MonoBehaviour
{
    public float positionFrom_X;
    public float positionFrom_Y;

    public float positionTo_X;
    public float positionTo_Y;

    public float positionTo_Y2;

    float movingTime = 0.4f;

    float delayTime = 0.5f;

    float finishTime = 2.5f;

    float alphaFrom;

    float alphaTo = 1.0f;


    UISprite currentAlpha;

    // Use this for initialization
	void Start ()
    {

        UIWidget uiWidget = this.GetComponent<UIWidget>();
        uiWidget.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);

        // World position, not local, is the resting point.
        positionTo_X = this.transform.position.x;
        positionTo_Y = this.transform.position.y;

        // The sprite starts 0.5 to 0.75 units above the resting point and ends the same range
        // below it, each with its own random factor.
        positionFrom_Y = positionTo_Y + (0.5f * UnityEngine.Random.Range(1.0f, 1.5f));
        positionTo_Y2 = positionTo_Y - (0.5f * UnityEngine.Random.Range(1.0f, 1.5f));

        this.transform.position = new Vector3(positionTo_X, positionFrom_Y, 0);

        // At y = 2 the factor is 1·[1, 1.5], so the delay becomes 1.5–2.0 s and the exit time
        // 3.5–4.0 s; a negative y makes both shorter.
        delayTime += (positionTo_Y / 2) * UnityEngine.Random.Range(1.0f, 1.5f);
        finishTime += (positionTo_Y / 2) * UnityEngine.Random.Range(1.0f, 1.5f);
        iTween.MoveTo(gameObject, iTween.Hash("y", positionTo_Y, "time", movingTime, "delay", delayTime, "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(gameObject, iTween.Hash("y", positionTo_Y2, "time", movingTime, "delay", finishTime, "easetype", iTween.EaseType.easeInQuad));

        currentAlpha = this.GetComponent<UISprite>();
        // alphaFrom is never assigned, so it is 0 and the sprite starts invisible.
        currentAlpha.alpha = alphaFrom;

        // The fade in runs with the drop, 0 to 1 over 0.5 s; the fade out mirrors it at
        // finishTime.
        iTween.ValueTo(gameObject, iTween.Hash("from", alphaFrom, "to", alphaTo, "time", 0.5f, "delay", delayTime, "onupdate", "UpdateHandler", "easetype", iTween.EaseType.easeOutQuad));

        iTween.ValueTo(gameObject, iTween.Hash("from", alphaTo, "to", alphaFrom, "time", 0.5f, "delay", finishTime, "onupdate", "UpdateHandler", "easetype", iTween.EaseType.easeInQuad));
	}

    /// <summary>
    /// iTween calls this by name to apply each faded alpha to the cached sprite.
    /// </summary>
    void UpdateHandler(float value)
    {
        currentAlpha.alpha = value;
    }
    
    
    // Update is called once per frame
    void Update ()
    {
	
	}
}
