/*
 * Sets up one flying coin on Start. It picks a random start and end point from the inspector's
 * Min/Max ranges and places coinObjectParent at the start. It then moves it in local space to the
 * end over 1 s, after a 0.1 s delay, slowing down as it arrives.
 */
using UnityEngine;

public class FlyingCoinChild : MonoBehaviour
{

    //飛んでいく板の画像


    public GameObject coinObject;

    public GameObject coinObjectParent;

    //飛んでいく板の初期量
    public float positionTo_Y;

    public float positionTo_Y_Min;
    public float positionTo_Y_Max;

    public float positionFrom_X2;

    public float positionFrom_X2_Min;
    public float positionFrom_X2_Max;



    public float positionFrom_Y2;

    public float positionFrom_Y2_Min;
    public float positionFrom_Y2_Max;




    public float positionTo_X2;

    public float positionTo_X2_Min;
    public float positionTo_X2_Max;



    public float positionTo_Y2;

    public float positionTo_Y2_Min;
    public float positionTo_Y2_Max;





    // Use this for initialization
    void Start()
    {



        // The float overload of Random.Range includes both ends of each range.
        positionTo_X2 = Random.Range(positionTo_X2_Min, positionTo_X2_Max);
        positionTo_Y2 = Random.Range(positionTo_Y2_Min, positionTo_Y2_Max);


        positionFrom_X2 = Random.Range(positionFrom_X2_Min, positionFrom_X2_Max);
        positionFrom_Y2 = Random.Range(positionFrom_Y2_Min, positionFrom_Y2_Max);


        coinObjectParent.transform.localPosition = new Vector3(positionFrom_X2, positionFrom_Y2, 0);


        iTween.MoveTo(coinObjectParent, iTween.Hash("x", positionTo_X2, "y", positionTo_Y2, "delay", 0.1f, "time", 1.0f, "isLocal", true, "easetype", iTween.EaseType.easeOutQuad));


    }


    // Update is called once per frame
    void Update()
    {
       

    }
}
