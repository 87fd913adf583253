/*
 * Drives the collection screen: it shows how many matching sets have been collected, and when
 * match-set rewards are enabled and some are due, it plays the reward presentation before showing
 * the reward button. Initialize fills the count label, restarts the fade tweens, and then either
 * shows the button or starts the GrantRewardPresent coroutine one frame later. That coroutine
 * loops over each receivable reward. For each one it plays SpriteStudio animations under
 * m_SsParent, opens an alert, grants the item, and saves the new received count. The button only
 * appears again when the last alert has closed.
 */
using SaveData;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// コレクション画面.
/// </summary>
public class SetEquipCollectionView : MonoBehaviour {

	public GameObject grid;
	public UILabel setEquipCountLb;
	public SetEquipCollectionContentsView contentsView;   // Grid 中身
	public GameObject clipPannel;
	public GameObject offset;

	#region MatchEquipment Reward

	/// <summary>
	/// Hidden at the start of Initialize and shown only through the enableCollectionButton action,
	/// either at once or when the reward coroutine finishes.
	/// </summary>
	[SerializeField] private GameObject m_RewardButton;		// マッチセット取得報酬ボタン
	/// <summary>
	/// Parent of every SpriteStudio object made by CreateSpriteStudioObject; it is active only
	/// while rewards are being presented.
	/// </summary>
	[SerializeField] private GameObject m_SsParent;			// ss管理用のヌルオブジェクト
	[SerializeField] private GameObject m_RewardCongratulations;
	[SerializeField] private GameObject m_RewardBgEffect;
	/// <summary>
	/// Vertical local offset of the reward item icon inside the alert parent.
	/// </summary>
	[SerializeField] private float m_RewardItemIconPosY = 120f;
	private System.Action<string> _onIconClickedCallback = null;
	private System.Action _onPressCloseButtonCallback = null;
	/// <summary>
	/// Seconds to wait after each reward's background animation starts before that reward's own
	/// sequence goes on.
	/// </summary>
	[SerializeField] private float m_RewardDanceStartTime = 1f;

	#endregion MatchEquipment Reward


	public System.Action<string> onIconClickedCallback {
		get { return _onIconClickedCallback; }
		set {
			_onIconClickedCallback = value;
		}
	}


	/// <summary>
	/// Called by OnClose after the reward view has been destroyed.
	/// </summary>
	public System.Action onPressCloseButtonCallback {
		get { return _onPressCloseButtonCallback; }
		set {
			_onPressCloseButtonCallback = value;
		}
	}


	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{

		// AspectRatio16:9の場合は、余白分のサイズを拡張する.
		if (ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_16_9) {
			// With a 16:9 screen taller than 960, the clip region grows to the full screen height
			// and both the clip and the content offset move by half the extra height. For example,
			// Screen.height 1136 gives an extra 176, so clipRegion.y shifts by -88 and the
			// offset's y becomes 80 + 88 = 168.
			UIPanel clip = this.clipPannel.GetComponent<UIPanel>();
			Vector4 clipRegion = clip.baseClipRegion;
			clipRegion.w = Screen.height;
			clipRegion.y = clipRegion.y + -(Screen.height - 960.0f) / 2.0f;
			clip.baseClipRegion = clipRegion;
			this.offset.transform.localPosition = new UnityEngine.Vector3(0.0f,80.0f + (Screen.height - 960.0f) / 2.0f, 0.0f);
		}
	}


	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		// The contents view must be initialized before its counts are read below.
		contentsView.Initialize ();

		int totalEquipmentNum = contentsView.maxMatchEquipmentCount;

		// 全部回収したら、達成はこれ以上増えないように表示する.
		int matchEquipmentCount = Mathf.Min(contentsView.currentMatchEquipmentCount, totalEquipmentNum);
		// Clamped so the label never goes past the total. For example, 25 collected out of 20
		// shows "20 / 20".
		this.setEquipCountLb.text = matchEquipmentCount.ToString() + " / " + totalEquipmentNum.ToString();

		TweenAlpha[] tweens = this.clipPannel.GetComponents<TweenAlpha> ();
		for (int i = 0; i < tweens.Length; i++) {
			tweens [i].enabled = true;
			tweens [i].ResetToBeginning ();
			tweens [i].PlayForward ();
		}

		#region MatchEquipment Reward

		// Both start hidden. The early returns below decide whether the button comes back and
		// whether the SpriteStudio parent is needed.
		this.m_RewardButton.SetActive(false);
		this.m_SsParent.SetActive(false);

		// When rewards are disabled, the method returns here and the reward button stays hidden.
		if(!DRMasterManager.GetInstance().IsEnabledMatchEquipmentReward()){
			return;
		}

		System.Action enableCollectionButton = () =>{
			this.m_RewardButton.SetActive(true);
			return;
		};

		// このゲーム内でのポイント
		int nowCollectionCount = DRMasterManager.GetInstance().GetMatchEquipmentCount();
		// 報酬を受け取った時のポイント
		int lastRecieveCollectionCount = SaveDataManager.GetInstance().PlayerParams.lastReceiveMatchEquipmentRewardCount;
		// 取得可能なアイテム報酬
		List<CollectionRewardMasterData> rewardList = CollectionRewardMasterManager.GetInstance().GetReceivableRewardList(CollectionRewardType.MatchEquipment,nowCollectionCount,lastRecieveCollectionCount);
		// 受け取れる報酬がない
		if(rewardList.Count <= 0){
			// Nothing is due, so the button is shown at once and no presentation runs.
			enableCollectionButton();
			return;
		}
		
		m_SsParent.SetActive (true);

		// The coroutine starts after one frame's delta time plus 0.01 seconds, not during
		// Initialize. enableCollectionButton is passed so the button appears only after every
		// reward has been handled.
		QUABERENActionDelay.Action(Time.deltaTime+0.01f).Play(() => {
			StartCoroutine(GrantRewardPresent(rewardList,enableCollectionButton));
		});

		#endregion MatchEquipment Reward
	}
	
	
	/// <summary>
	/// Updates the initialize scroll.
	/// </summary>
	public void UpdateInitializeScroll()
	{
		this.grid.GetComponent<SetEquipScrollManager>().Initialize();
	}
	
	
	/// <summary>
	/// Updates the scroll children list.
	/// </summary>
	public void UpdateScrollChildrenList()
	{
		this.grid.GetComponent<SetEquipScrollManager>().UpdateChildrenList();
	}
	
	
	#region MatchEquipment Reward
	
	/// <summary>
	/// Runs the whole reward presentation, one reward at a time, then restores the room BGM and
	/// invokes callback. Each reward waits for its alert to close before the next one starts. The
	/// received count is saved inside every alert's close handler, so progress is written reward by
	/// reward.
	/// </summary>
	protected IEnumerator GrantRewardPresent(List<CollectionRewardMasterData> matchEquipmentRewardList,System.Action callback){

		var audioManager = DRAudioManager.GetInstance ();
		
		var eventSequenceFunctions = EventSequenceFunctions.GetInstance();
		
		// BGM fades over 0.5 seconds and the wait of 0.7 seconds lets the fade finish before
		// looping SE are stopped.
		audioManager.FadeOutBGM(0.5f);
		yield return new WaitForSeconds(0.7f);
		audioManager.StopLoopSE();

		// This list is passed to SetAllowSeList for each reward. It holds every reward's jingle
		// plus the two cue names played in this loop, and it is reset to null once the
		// implementation jingle has played.
		var seList = matchEquipmentRewardList.Select(x=>x.jingleName).ToList();
		seList.Add("event_collection_reward_start");
		seList.Add("jingle_implementation");
		
		// いわゆるBGチンコーレSS
		string ssBgRefInfo = "GrantRewardPresentDanceBg";
		string ssBgPrefabPath = "SpriteStudioFiles/Prefab/ChinkoreRewardBg";
		// The background animation is created once, without playing, and reused for every reward.
		// It is destroyed after the loop.
		Script_SpriteStudio_PartsRoot ssBgPratsRoot = CreateSpriteStudioObject (ssBgRefInfo, ssBgPrefabPath, null, null);
		bool isFirstTime = true;

		foreach (var matchEquipmentReward in matchEquipmentRewardList) {
			audioManager.SetAllowSeList(seList);
			bool isFinishBgAnim = true;
			audioManager.PlaySE("event_collection_reward_start");
			// The first reward plays "anime_1" and later ones play "anime_2". The switch happens
			// because timerCallback clears isFirstTime.
			PlaySSAnimation (ssBgPratsRoot, isFirstTime==false?"anime_2":"anime_1", 
			                 () => {});

			// isFinishBgAnim is true while waiting. The delayed timer clears it, so the loop below
			// polls every 0.1 seconds until m_RewardDanceStartTime has passed.
			Action timerCallback = () => {
				isFinishBgAnim = false;
				isFirstTime = false;
			};
		
			QUABERENActionDelay.Action(m_RewardDanceStartTime).Play(
				timerCallback);

			while(isFinishBgAnim){
				yield return new WaitForSeconds(0.1f);
			}
			
			// Stays null when the reward has no start/main animations. In that case the alert
			// close handler has nothing to delete.
			Action deleteDanceObj = null;

			m_RewardBgEffect.SetActive(false);
			ResetTweenAnimation(m_RewardCongratulations);
			m_RewardCongratulations.SetActive(true);
			
			// ss開始演出と本編チンコーレ
			if (matchEquipmentReward.IsExsitStartPrefabAnim () && matchEquipmentReward.IsExsitMainPrefabAnim ()) {
				// ss開始演出
				string ssStartRefInfo = "GrantRewardPresentDanceStart";
				string ssStartPrefabPath = "SpriteStudioFiles/Prefab/" + matchEquipmentReward.startPrefabName;
				bool isOpening = true;
				Script_SpriteStudio_PartsRoot ssPratsRootStart = CreateSpriteStudioObject (ssStartRefInfo, ssStartPrefabPath, matchEquipmentReward.startAnimName, 
				                                                                           () => {
					isOpening = false;
				}
				);

				// ss本編チンコーレ.
				string ssRefInfo = "GrantRewardPresentDanceMain";
				string ssPrefabPath = "SpriteStudioFiles/Prefab/" + matchEquipmentReward.mainPrefabName;
				Script_SpriteStudio_PartsRoot ssPratsRoot = CreateSpriteStudioObject (ssRefInfo, ssPrefabPath, null,null);
				// The main animation is created stopped and inactive. It is revealed later from
				// onPlayBGMCallback, after the start animation is removed.
				ssPratsRoot.AnimationStop();
				ssPratsRoot.gameObject.SetActive(false);
				
				audioManager.PreLoadSE(matchEquipmentReward.jingleName);

				while(isOpening){
					yield return new WaitForSeconds(0.1f);
				}


				bool isDancing = true;

				// Set before the jingle is played and cleared after the dance ends. When the audio
				// manager invokes it, the start object is destroyed and its reference count
				// released after 0.6 seconds, and then the main object is shown and animated.
				audioManager.onPlayBGMCallback = (name) => {

					float timerTime = 0.3f;
					timerTime = 0.6f;

					QUABERENActionDelay.Action(timerTime).Play(()=>{

						// 短縮演出消す
						GameObject.Destroy(ssPratsRootStart.gameObject);
						DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(ssStartPrefabPath, ssStartRefInfo);

						// ダンスはじめる
						ssPratsRoot.gameObject.SetActive(true);

						// Plays startAnimName on the main object. isDancing is cleared from its
						// end handler.
						PlaySSAnimation(ssPratsRoot,matchEquipmentReward.startAnimName,
						                () => {
							isDancing = false;
						});


					});
				};



				audioManager.PlaySE(matchEquipmentReward.jingleName);

				while(isDancing){
					yield return new WaitForSeconds(0.1f);
				}

				audioManager.onPlayBGMCallback = null;
					
				
				// Deleting the main dance is put off until the alert closes, so it stays on screen
				// behind the alert.
				deleteDanceObj = () => {
					// 本編消す
					GameObject.Destroy(ssPratsRoot.gameObject);
					DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(ssPrefabPath, ssRefInfo);
				};
			}


			
			#region Alert
			// Temporary parent for the alert contents under the overlay panel, at three times
			// scale.
			GameObject parent = new GameObject("RewardAlert");
			parent.transform.SetParent (RoomViewController.GetInstance ().GetOverlayPannelPref ().transform);
			parent.transform.localPosition = Vector3.zero;
			parent.transform.localScale = Vector3.one * 3f;
			
			// アイテム情報
			string itemName = eventSequenceFunctions.ExcuteGetItemName(matchEquipmentReward.itemId);
			string iconName = eventSequenceFunctions.ExcuteGetItemIconName(matchEquipmentReward.itemId);
			string prefabPath = "Prefabs/Room/AlrelinRoom/" + eventSequenceFunctions.ExcuteGetItemPrefabName(matchEquipmentReward.itemId);
			GameObject prefab = FileUtility.LoadResource(prefabPath) as GameObject;
			// The item prefab is instantiated only to take its UISprite. The sprite is moved under
			// parent, and then the rest of the instance is destroyed.
			GameObject obj = NGUITools.AddChild (parent, prefab);
			UISprite spr = obj.GetComponentInChildren<UISprite>();
			if (spr != null) {
				// The sprite depth is raised by 1000 so the icon draws above the alert window.
				spr.depth = spr.depth + 1000;
				spr.spriteName = iconName;
				spr.width = 40;
				spr.height = 40;
				spr.transform.SetParent (parent.transform);
				spr.transform.localPosition = Vector3.up * m_RewardItemIconPosY;
				spr.transform.localScale = Vector3.one;
			}
			GameObject.Destroy (obj);
			
			// ステージから拾った時と意図的にメッセージを同じに
			string message = string.Empty;
			// Counts above 1 use the format that also shows itemNum. For 1 or fewer, the format
			// shows only collectionCount and the item name.
			if ( 1 < matchEquipmentReward.itemNum ){
				message 
					= string.Format( 
					               LocalizedStringManager.GetInstance().getLocalizedString("MatchEquipmentReward_ReceivePresent2", true),
					               matchEquipmentReward.collectionCount,itemName,matchEquipmentReward.itemNum);
			} else {
				message 
					= string.Format( 
					               LocalizedStringManager.GetInstance().getLocalizedString("MatchEquipmentReward_ReceivePresent", true),
					               matchEquipmentReward.collectionCount,itemName);
			}
			
			bool isCloseAlert = false;
			ShowAlert(
				message,parent,
				() => {
				
				if(deleteDanceObj!=null){
					deleteDanceObj();
				}

				// アイテムのプレゼント処理
				if (spr != null) {
					GameObject.Destroy(spr.gameObject);
				}
				
				// The item is granted only when the alert closes. Then
				// lastReceiveMatchEquipmentRewardCount moves up to this reward's collectionCount
				// and is written to storage.
				App.GetInstance().PresentItem(matchEquipmentReward.itemId, matchEquipmentReward.itemNum, SaveData.UserItem.eLogFrom.MER.ToString(), true); 

				// 情報の更新
				SaveDataManager.GetInstance().PlayerParams.lastReceiveMatchEquipmentRewardCount = matchEquipmentReward.collectionCount;
				SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");

				isCloseAlert = true;
			});
			
			#endregion Alert
			yield return new WaitForSeconds(0.1f);

			// Played 0.1 seconds after the alert opens. After that the allow list is cleared.
			audioManager.PlaySE("jingle_implementation");
			audioManager.SetAllowSeList(null);

			while(isCloseAlert==false){
				yield return new WaitForSeconds(0.1f);
			}

		}
		
		// Runs after all rewards: the shared background is released with the same path and
		// reference-info pair used to load it, and then callback re-enables the reward button.
		GameObject.Destroy (ssBgPratsRoot.gameObject);
		DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(ssBgPrefabPath, ssBgRefInfo);
		m_SsParent.SetActive (false);
		eventSequenceFunctions.PlayAlrelinRoomBGM ();
		callback ();
	}
	
	/// <summary>
	/// Loads a SpriteStudio prefab through the asset-bundle manager under ssRefInfo and adds it as
	/// a child of m_SsParent at local origin and unit scale. It plays animName only when animName
	/// is non-empty. Each object made here is later released by
	/// SubtractionSpriteStudioReferenceCounter with the same path and reference-info pair.
	/// </summary>
	private Script_SpriteStudio_PartsRoot CreateSpriteStudioObject(string ssRefInfo, string prefabPath, string animName,System.Action callback)
	{
		GameObject obj = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(prefabPath, ssRefInfo);
		GameObject result = NGUITools.AddChild(m_SsParent, obj);
		result.transform.localPosition = Vector3.zero;
		result.transform.localScale = Vector3.one;
		
		Script_SpriteStudio_PartsRoot ssPratsRoot = result.GetComponent<Script_SpriteStudio_PartsRoot>();
		
		if (string.IsNullOrEmpty(animName) == false) {
			PlaySSAnimation(ssPratsRoot, animName,callback);
		}
		
		return ssPratsRoot;
	}
	
	/// <summary>
	/// Looks up the animation index by name and starts it. Then it sets FunctionPlayEnd to call
	/// callback; this replaces any earlier end handler on that object. callback is called without a
	/// null check, which is why the background call passes an empty lambda.
	/// </summary>
	private void PlaySSAnimation(Script_SpriteStudio_PartsRoot ssPratsRoot, string animName,System.Action callback)
	{
		int animeIndex = ssPratsRoot.AnimationGetIndexNo(animName);
		ssPratsRoot.AnimationPlay(animeIndex, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, System.Int32.MinValue, string.Empty, System.Int32.MaxValue);
		
		ssPratsRoot.FunctionPlayEnd = (GameObject objectControl) => {
			callback();
			return true;
		};
	}
	
	/// <summary>
	/// Restarts only tweens in group 0, on every child and deeper object of obj, including inactive
	/// ones. obj's own tweens are not touched.
	/// </summary>
	private void ResetTweenAnimation(GameObject obj)
	{
		foreach (Transform childTransform in obj.transform) {
			
			// まずはscale
			TweenScale[] scales = childTransform.gameObject.GetComponentsInChildren<TweenScale>(true);
			foreach(var scale in scales){
				if(scale.tweenGroup==0){
					scale.enabled = true;
					scale.ResetToBeginning();
					scale.PlayForward();
				}
			}

			// 透明度もたまに
			TweenAlpha[] alphas = childTransform.gameObject.GetComponentsInChildren<TweenAlpha>(true);
			foreach(var alpha in alphas){
				if(alpha.tweenGroup==0){
					alpha.enabled = true;
					alpha.ResetToBeginning();
					alpha.PlayForward();
				}
			}
			

			// さらに孫に
			ResetTweenAnimation(childTransform.gameObject);
		}

	}
	
	/// <summary>
	/// Opens the common window with the tweet button and the background effect. On close, it hides
	/// the effect and the congratulations object for the next reward, closes the window and the
	/// tweet button, and then runs callback if one was given.
	/// </summary>
	protected void ShowAlert(string message, GameObject parent, System.Action callback = null)
	{
		EventSequenceFunctions.GetInstance().ExecuteOpenFreeTweetButton(0, 0);
		
		// エフェクトは演出の最初でオフになってるのでもう一回オンにする.
		m_RewardBgEffect.SetActive(true);
		
		DialogController.GetInstance().ShowCommonWindow(parent, message, "center", -180, () => {

			// 次回の受け取りに向けてベールを閉じる
			m_RewardBgEffect.SetActive(false);
			m_RewardCongratulations.SetActive(false);
			
			DialogController.GetInstance().HideCommonWindow();
			EventSequenceFunctions.GetInstance().ExecuteCloseFreeTweetButton();
			
			if (callback != null) callback();
			
		}, false, false, true);
	}
	
	#endregion MatchEquipment Reward

    /// <summary>
    /// Raises the reward event.
    /// </summary>
    public void OnReward(){

		// 決定音
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		// Plays the positive sound and asks the room controller to add the match-equipment reward
		// view.
		RoomViewController.GetInstance().AddMatchEquipmentRewardView();
	}

	/// <summary>
	/// Raises the close event.
	/// </summary>
	public void OnClose()
    {
        RoomViewController.GetInstance().DestroyMatchEquipmentRewardView();

        if (_onPressCloseButtonCallback != null) {
			_onPressCloseButtonCallback();
		}
    }

    public void Dispose()
    {
        // Passes disposal on to the contents view.
        contentsView.Dispose();
    }
}
