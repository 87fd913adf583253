/*
 * After 7 s, sweeps the panel's clip window up in a loop and turns two objects to opposite random
 * angles every 4 s.
 */
using UnityEngine;
using System.Collections;

public class FrameLight2 : MonoBehaviour
{

    public float delay;
    public float clippingAreaY;

    public UIPanel uiPanel;

    public GameObject rotateObj1;
    public GameObject rotateObj2;

    public float rotateObj1_RotZ;
    public float rotateObj2_RotZ;
    public float randomRot;



    void Start()
    {
        StartCoroutine("doAnimation");
    }

    IEnumerator doAnimation()
    {
        // This overwrites any delay set in the inspector.
        delay = 3;

        yield return new WaitForSeconds(7.0f);

        clippingAreaY = uiPanel.baseClipRegion.y;
        // Each cycle moves clip y from its starting value to 550 over 1 s, after 3 s.
        iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaY, "to", (int)550, "time", 1f, "delay", delay, "onupdate", "UpdateHandler", "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.loop));

        while (true)
        {
            // Integer overload, so the angle is from -90 to 89.
            randomRot = UnityEngine.Random.Range(-90, 90); 

            // The wait is delay + 1 = 4 s, so the first turn happens about 11 s after Start.
            yield return new WaitForSeconds(delay + 1.0f);
            rotateObj1.transform.localEulerAngles = new Vector3(0, 0, randomRot);
            rotateObj2.transform.localEulerAngles = new Vector3(0, 0, randomRot * -1);

        }

    }

    void UpdateHandler(float value)
    {
        // Only y changes; the window stays 400 by 400 at x 400.
        uiPanel.baseClipRegion = new Vector4(400, value, 400,400);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
