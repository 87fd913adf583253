/*
 * Moves a target object along an arc between two local-space points, driven by a progress rate
 * from 0 to 1. X and Y are interpolated in a straight line, and Y also gets a sine bump on top.
 * The completion handler snaps the object exactly onto the end point.
 */
using UnityEngine;

public class ActorCallbackForJump : MonoBehaviour
{
    public GameObject targetGameObject;
    public float jumpStartX;
    public float jumpEndX;
    public float jumpStartY;
    public float jumpEndY;
    public float jumpHeight;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void tweenOnUpdateForJumpMove(float rate)
    {
        float diffX         = jumpEndX - jumpStartX;
        float diffY         = jumpEndY - jumpStartY;

        float nextPositionX = jumpStartX + diffX * rate;
        float nextPositionY = jumpStartY + diffY * rate;

        // Sin(rate·π) is 0 at rate 0 and 1 and peaks at 1 when rate is 0.5. For example, with
        // jumpHeight 2 the object rises 2 units above the straight line at the midpoint, and has
        // no extra height at either end.
        nextPositionY = nextPositionY + jumpHeight * Mathf.Sin(rate * (float)System.Math.PI);

        Vector3 pos = targetGameObject.transform.localPosition;
        pos.x = nextPositionX;
        pos.y = nextPositionY;
        targetGameObject.transform.localPosition = pos;
    }

    private void tweenOnCompleteForJumpMove()
    {
        // Writes the exact end coordinates so that any rounding in the last update does not leave
        // the object short of the target. Z is kept as it is.
        Vector3 pos = targetGameObject.transform.localPosition;
        pos.x = jumpEndX;
        pos.y = jumpEndY;
        targetGameObject.transform.localPosition = pos;
    }
}
