/*
 * Top level of the monster collection screen. Initialize shows the found and total counts, has the
 * contents view build the grid, and restarts every TweenAlpha on the clip panel so it fades in on
 * each opening. Start adjusts the clip region for 16:9 screens. The close button forwards to the
 * owner's callback, and Dispose forwards to the contents view.
 */
using UnityEngine;

public class MonsterCollectionView : MonoBehaviour {
	public GameObject grid;
	public UILabel monsterCountLb;
	public MonsterCollectionContentsView contentsView;
	public GameObject clipPannel;
	public GameObject offset;

	private System.Action _onPressCloseButtonCallback;

	public System.Action onPressCloseButtonCallback
	{
		get { return _onPressCloseButtonCallback; }
		set { _onPressCloseButtonCallback = value; }
	}

	void Start(){
		// On RATIO_16_9 screens the clip height becomes the screen height, and the region and
		// offset shift by half the difference from 960. e.g. height 1136 shifts the region by -88
		// and sets offset y to 80 + 88 = 168.
		if ( ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_16_9 ) {
			var cp = clipPannel.GetComponent<UIPanel>();
			var cr = cp.baseClipRegion;
			cr.w = Screen.height;
			cr.y = cr.y + -(Screen.height - 960f)/2f;
			cp.baseClipRegion = cr;
			Debug.Log("MonsterCollectionView: "+Screen.height);

			Debug.Log("MonsterCollectionView: "+(80f+(Screen.height - 960f)/2f));
			offset.transform.localPosition = new Vector3(0f,80f+(Screen.height - 960f)/2f,0f);
		}
	}

	public void Initialize() {
		int maxNum = MonsterMasterManager.GetInstance().GetCollectionMonsterNum();
		int clearNum = MonsterMasterManager.GetInstance().GetCollectedMonsterNum();
		monsterCountLb.text = clearNum.ToString() + " / " + maxNum.ToString();
		
		contentsView.Initialize();
	
		// ResetToBeginning before PlayForward restarts each fade from its start value, even if an
		// earlier opening left it finished.
		var anims = clipPannel.GetComponents<TweenAlpha>();
		for (int i = 0; i < anims.Length; i++) {
			anims[i].enabled = true;
			anims[i].ResetToBeginning();
			anims[i].PlayForward();
		}
	}

	public void UpdateInitializeScroll(){
		// The scroll manager lives on the grid object and is initialized separately from
		// Initialize.
		grid.GetComponent<MonsterScrollManager>().Initialize();
	}

	public void OnClose() {
		// Closing does nothing until the owner assigns a callback.
		if(_onPressCloseButtonCallback != null)
		{
			_onPressCloseButtonCallback();
		}
	}

	
	public void Dispose() {
		contentsView.Dispose();
	}
}
