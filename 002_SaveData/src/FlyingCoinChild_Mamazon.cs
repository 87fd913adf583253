/*
 * Sends a coin out and back on Start. A random home point is picked and coinObjectParent is placed
 * there. Two local moves are queued at once: to a second random point, then back home. Each takes
 * half of time.
 */
using UnityEngine;

public class FlyingCoinChild_Mamazon : MonoBehaviour
{

    //飛んでいく板の画像


    public GameObject coinObject;

    public GameObject coinObjectParent;

    //飛んでいく板の初期量

    public float time;




    public float positionTo_X;

    public float positionTo_X_Min;
    public float positionTo_X_Max;



    public float positionTo_Y;

    public float positionTo_Y_Min;
    public float positionTo_Y_Max;



    public float positionTo_X2;

    public float positionTo_X2_Min;
    public float positionTo_X2_Max;



    public float positionTo_Y2;

    public float positionTo_Y2_Min;
    public float positionTo_Y2_Max;





    // Use this for initialization
    void Start()
    {

        positionTo_X = Random.Range(positionTo_X_Min, positionTo_X_Max);
        positionTo_Y = Random.Range(positionTo_Y_Min, positionTo_Y_Max);




        coinObjectParent.transform.localPosition = new Vector3(positionTo_X, positionTo_Y, 0);




        positionTo_X2 = Random.Range(positionTo_X2_Min, positionTo_X2_Max);
        positionTo_Y2 = Random.Range(positionTo_Y2_Min, positionTo_Y2_Max);



        // With a time of 2, the move out runs from 0.1 s to 1.1 s.
        iTween.MoveTo(coinObjectParent, iTween.Hash("x", positionTo_X2, "y", positionTo_Y2, "delay", 0.1f, "time", time / 2, "isLocal", true, "easetype", iTween.EaseType.easeOutQuart));
        // The return starts at 0.5 + time/2, which for a time of 2 is 1.5 s, leaving a 0.4 s pause
        // at the far point.
        iTween.MoveTo(coinObjectParent, iTween.Hash("x", positionTo_X, "y", positionTo_Y, "delay", 0.5f + (time / 2), "time", time / 2, "isLocal", true, "easetype", iTween.EaseType.easeOutQuart));


    }


    // Update is called once per frame
    void Update()
    {


    }
}
