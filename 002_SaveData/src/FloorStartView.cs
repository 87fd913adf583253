/*
 * Shows the floor-start title with the tower name and floor number. Text is set first so the
 * printed widths can size two showers of dots. The dots fall in staggered order, and the panel's
 * clip region rises to reveal the labels. The child tween events play, and the caller's callback
 * runs when tweenCallback reports completion.
 */
using UnityEngine;

public class FloorStartView : MonoBehaviour
{
    /// <summary>
    /// アニメーション終了時に呼ばれる
    /// </summary>
    [SerializeField]
    private iTweenEventCallback tweenCallback;

    /// <summary>
    /// 塔の名前ラベル
    /// </summary>
    [SerializeField]
    private UILabel towerNameLabel;

    [SerializeField]
    private UILabel towerNameLabel2;

    /// <summary>
    /// 階数ラベル
    /// </summary>
    [SerializeField]
    private UILabel floorNumberLabel;

    [SerializeField]
    private UILabel floorNumberLabel2;

    public GameObject pixel;


    public GameObject pixel2;

    public GameObject panel;

    public float clippingAreaY;

    public UIPanel uiPanel;

    public Vector2 towerNameSize;

    public Vector2 floorNumberSize;

    public float towerNameWidth;

    public float floorNumberWidth;

    public bool dotFallSwitch;

    public float delayForDungeonName;

    System.Action floorStartCallback;

    public void PlayFloorStart(System.Action callback, string towerName, int floorNumber, bool isUnknown = false )
    {
        floorStartCallback = callback;

        transform.localPosition = Vector3.zero;


        // Japanese text gets spacing of -1 for the tower name; other languages get 0.
        if ( LangInfo.Lang == "JP" )
        {
            towerNameLabel.spacingX = -1;
        }
        else
        {
            towerNameLabel.spacingX = 0;
        }

        towerNameLabel.text = towerName;
        towerNameLabel2.text = towerName;

        string floorNumberText = null;
        // An unknown floor shows "?? F" instead of the number.
        if (!isUnknown)
        {
            floorNumberText = string.Format("{0} F", floorNumber.ToString());
        }
        else
        {
            floorNumberText = "?? F";
        }

        floorNumberLabel.text = floorNumberText;
        floorNumberLabel2.text = floorNumberText;

        // printedSize is read after the text is set, so the widths match the new strings.
        towerNameSize = towerNameLabel.printedSize;
        towerNameWidth = towerNameSize.x;

        floorNumberSize = floorNumberLabel.printedSize;
        floorNumberWidth = floorNumberSize.x;

        /**
         * 上から降ってくるドットを生成してアニメーションする
         */

        for (int i = 1; i < 80; i++)
        {
            // With i from 1 to 79 and integer division, targetPosY runs from -14 for i 1–11 up to
            // -8 at 79. The delay reaches 0.79 s, and that last value is kept in
            // delayForDungeonName.
            var duplicatedGameObject = Instantiate(pixel, Vector3.zero, Quaternion.identity) as GameObject;
            duplicatedGameObject.transform.parent = transform;

            FloorStartEffect floorStartEffect = duplicatedGameObject.GetComponent<FloorStartEffect>();

            floorStartEffect.targetPosY = i / 12 - 14;
            floorStartEffect.delay = i * 0.01f;
            delayForDungeonName = floorStartEffect.delay;
            floorStartEffect.dotFallWidth = floorNumberWidth;
        }


        for (int i = 1; i < 160; i++)
        {
            var duplicatedGameObject = Instantiate(pixel, Vector3.zero, Quaternion.identity) as GameObject;
            duplicatedGameObject.transform.parent = transform;

            FloorStartEffect floorStartEffect = duplicatedGameObject.GetComponent<FloorStartEffect>();

            // The 159 tower-name dots land at y 2 to 15, each delayed by 0.005·i + 0.79 + 0.15.
            // The first one starts at 0.945 s, after the last floor-number dot.
            floorStartEffect.targetPosY = i / 12 + 2;
            floorStartEffect.delay = (i * 0.005f) + delayForDungeonName + 0.15f ;
            floorStartEffect.dotFallWidth = towerNameWidth;
        }

        /**
		 * スクリーンワールドをレンダリングする
		 */
        clippingAreaY = -240.0f;
        // The window is 640 by 300 and centred at y -240.
        uiPanel.baseClipRegion = new Vector4(0, clippingAreaY, 640, 300);



		// After a 0.05 s delay, every dot spawned above is found among the children and made to
		// fall.
		QUABERENActionDelay.Action(0.05f).Play(() => {
            /** アニメーションを再生する. */
            var dotAnimations = gameObject.GetComponentsInChildren<FloorStartEffect>();
            if (dotAnimations != null && dotAnimations.Length > 0)
            {
                for (int i = 0; i < dotAnimations.Length; i++)
                {
                    dotAnimations[i].Play();
                }
            }



            // The clip centre rises linearly from -240 to -20 over 2.8 s, starting after 0.2 s;
            // iTween finds UpdateHandler by name.
            iTween.ValueTo(gameObject, iTween.Hash("from", clippingAreaY, "to", -20, "time", 2.8f, "delay", 0.2f,
                "onupdate", "UpdateHandler", "easetype", iTween.EaseType.linear));
            var tweenEvents = gameObject.GetComponentsInChildren<iTweenEvent>();
            if (tweenEvents != null)
            {
                foreach (var val in tweenEvents)
                {
                    val.enabled = true;
                    val.Play();
                }
            }
        });


        // OnFinishedFloorStart runs when tweenCallback fires and calls the stored callback.
        tweenCallback.SetOnCompleteTarget(OnFinishedFloorStart);
    }

    void UpdateHandler(float value)
    {
        uiPanel.baseClipRegion = new Vector4(0, value, 640, 300);
    }

    void OnFinishedFloorStart()
    {
        // A null callback is allowed; the animation then ends with no call.
        if (floorStartCallback != null)
        {
            floorStartCallback();
        }
    }
}
