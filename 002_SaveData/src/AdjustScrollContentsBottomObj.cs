using UnityEngine;

public class AdjustScrollContentsBottomObj : MonoBehaviour {

	public float initialTabPosY;
	public float initialColliderPosY;
	public GameObject tab;
	public GameObject bottomCollider;
	
	// Use this for initialization
	void Start () {
		float yaddi = Utility.GetScrollAditionalY();
		// Only the RATIO_16_9 aspect ratio shifts these objects. The tab moves down by the full extra
		// scroll height and the collider by half of it.
		if((ScreenUtility.AspectRatio)ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_16_9){//スマートフォンのみ
			//下のタブの位置調整
			if(tab != null)tab.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, initialTabPosY-yaddi, gameObject.transform.localPosition.y);
			//スクロールできる一番したの位置可変用コライダー
			bottomCollider.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, initialColliderPosY-yaddi*0.5f, gameObject.transform.localPosition.y);	
		}
	}

	void Update () {
	
	}
}
