/*
 * One falling dot for the floor-start title. Start places it at a random x across a width set by
 * dotFallWidth, at height 150. Play moves it down to targetPosY and destroys it when the move
 * ends.
 */
using UnityEngine;

public class FloorStartEffect : MonoBehaviour
{

    public float pixel_X_Pos;

    public float delay;

    public float targetPosY;

    public float randomRange;

    public float margin;

    public float dotFallWidth;

    public float time;


    // Use this for initialization
    void Start()
    {
        margin = 1.2f;
        time = 0.5f;
        // With a dotFallWidth of 100, randomRange is 30 and x ends up between -60 and 60.
        randomRange = dotFallWidth / 4.0f * margin;
        pixel_X_Pos = 2.0f * Random.Range(randomRange * -1, randomRange);
        transform.localScale = new Vector3(0.666f, 0.666f, 1.0f);


        transform.localPosition = new Vector3(pixel_X_Pos, 150.0f, 0.0f);
    }

    public void Play()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", targetPosY, "islocal", true, "time", time, "delay", delay,
            "easetype", iTween.EaseType.easeOutQuad));

        // The object is destroyed when the move is due to end, delay + time seconds after Play.
        Destroy(gameObject, delay + time);
    }

}
