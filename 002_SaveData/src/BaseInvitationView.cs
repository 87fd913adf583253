/*
 * Provides the shared behaviour for invitation screens. It shows modal alert dialogs, formats a
 * spell string in groups of four, grants bonus items one after another from a coroutine, opens a
 * Twitter post view, and reports analytics events. GrantPresent and ShowAlert work together
 * through the isCloseAlertWindow flag. The alert's close callback sets the flag, and the coroutine
 * waits on it before moving to the next item. OnClose forwards to the assignable close callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 招待画面 - ベース  
/// </summary>
public class BaseInvitationView : MonoBehaviour {

	/// <summary>
	/// 閉じるボタン押下時のコールバック
	/// </summary>
	protected System.Action _onPressCloseButtonCallback;

	/// <summary>
	/// Set to false while a present alert is open and back to true by that alert's close callback.
	/// GrantPresent polls it.
	/// </summary>
	private bool isCloseAlertWindow = true;
	/// <summary>
	/// 閉じるボタン押下時のコールバック 
	/// </summary>
	public System.Action onPressCloseButtonCallback{
		get { return _onPressCloseButtonCallback; }
		set { _onPressCloseButtonCallback = value; }
	}

	/// <summary>
	/// アラートウインドウを表示 
	/// </summary>
	/// <param name="message"></param>
	/// <param name="callback"></param>
	protected void ShowAlert(string message, System.Action callback = null) {
		// A modal is added before the window opens and removed in the close callback, before the
		// caller's optional callback runs.
		DialogController.GetInstance().dialogUI.AddModal(false, true);
		GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;

		DialogController.GetInstance().ShowCommonWindow(
			layer, 
			message, 
			"center", 
			0, 
			() =>{
				DialogController.GetInstance().dialogUI.RemoveModal();
				DialogController.GetInstance().HideCommonWindow();

				if(callback != null){
					callback();
				}
			} );
	}


	/// <summary>
	/// 呪文文字列変換 
	/// </summary>
	/// <param name="spell"></param>
	/// <returns></returns>
	protected string ConvertSpellForView(string spell) {
		//表示用 - 4文字ごとに空白を入れる
		StringBuilder newSpell = new StringBuilder();
		// Adds a space after every fourth character except the last. For example, "ABCDEFGHIJ"
		// becomes "ABCD EFGH IJ", "ABCDEFGH" becomes "ABCD EFGH", and an empty string stays empty.
		for(int i = 0; i < spell.Length; i++) {
			string char1 = spell.Substring(i, 1);

			newSpell.Append(char1);
			if((i + 1) < spell.Length && ((i + 1) % 4) == 0) {
				newSpell.Append(" ");
			}
		}
		return newSpell.ToString();
	}


	/// <summary>
	/// プレゼントを付与  
	/// </summary>
	protected IEnumerator GrantPresent(List<string> bonusItemIdList, string messageID, System.Action callback) {
		// Coroutine that grants the bonus items in list order. For each item it shows an icon and
		// an alert and waits until that alert is closed. It calls callback once after the last
		// item.
		EventSequenceFunctions esFunc = EventSequenceFunctions.GetInstance();

		foreach(string bonusItemId in bonusItemIdList) {
			// The item is reserved before its master data is checked, so an ID without master data
			// is still reserved, then logged and skipped.
			BonusItemMasterManager.GetInstance().ReserveBonusItem(bonusItemId);
			BonusItemMasterData bonusItem = BonusItemMasterManager.GetInstance().GetMasterData(bonusItemId);

			if (bonusItem == null) {
				Debug.LogError("BaseInvitationView.GrantPresent : BonusItem [" + bonusItemId + "] is not found. ");
				continue;
			}

			string iconName = esFunc.ExcuteGetItemIconName(bonusItem.item_id);
			string prefabPath = "Prefabs/Room/AlrelinRoom/" + esFunc.ExcuteGetItemPrefabName(bonusItem.item_id);

			GameObject prefab = FileUtility.LoadResource(prefabPath) as GameObject;
			GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
			// The prefab is instantiated only to take its sprite. The sprite is moved under the
			// alert layer, and the temporary object is then destroyed.
			GameObject obj = NGUITools.AddChild(layer, prefab);
			UISprite spr = obj.GetComponentInChildren<UISprite>();
			if(spr) {
				//レイヤー調整の為のdepth位置変更 
				spr.depth += 1000;

				spr.spriteName = iconName;
				spr.width = 40;
				spr.height = 40;
				spr.transform.parent = layer.transform;
				spr.transform.localPosition = Vector3.up * 60f;
			}
			// The sprite was reparented to the layer above, so it survives this Destroy and is
			// removed after the alert closes.
			Destroy(obj);

			// プレゼント付与のアラートウインドウを表示（プレゼント付与を独立させるため、このフローでは制御は行わない）
			isCloseAlertWindow = false;
			string itemName = esFunc.ExcuteGetItemName(bonusItem.item_id);
			string message = string.Format(LocalizedStringManager.GetInstance().getLocalizedString(messageID, true), itemName, bonusItem.item_num);
			ShowAlert(message, () =>{
				isCloseAlertWindow = true;
			});

			yield return new WaitForSeconds(0.1f);
			DRAudioManager.GetInstance().PlaySE("jingle_implementation");

			// Polls once per frame-length wait until the alert is dismissed, so the items are
			// presented one at a time.
			while(!isCloseAlertWindow) {
				yield return new WaitForSeconds(Time.deltaTime);
			}

			Destroy(spr.gameObject);
		}

		callback();
	}


	/// <summary>
	/// Twitter投稿  
	/// </summary>
	public void PostTweet(string spell) {
		var shareText = spell;
		// The post view is opened after a 0.2 second delay, using the spell captured here as the
		// share text.
		QUABERENActionDelay.Action(0.2f).Play(() =>{
			PostTwitterView postView = RoomViewController.GetInstance().AddPostToTwitterView(true);
			postView.OnCloseAction = CallbackForPostTwitterClosed;
			postView.Setup(shareText, null, null);
		});
	}
	/// <summary>
	/// Twitterが閉じられた時に実行する 
	/// </summary>
	/// <param name="isPosted"></param>
	public void CallbackForPostTwitterClosed(bool isPosted) {
	}


	/// <summary>
	/// イベント計測処理
	/// </summary>
	public void TrackEvent(string param) {
		Debug.Log("@@@ [METAPS]: TrackEvent( invite_spell, " + param + " )");
		// Logs the event and then sends it to the analytics library under the fixed event name
		// "invite_spell".
		MetapsAnalyticsScript.TrackEvent("invite_spell", param);
	}


	/// <summary>
	/// Runs the assigned close callback, if there is one. Subclasses can override this to add their
	/// own closing steps.
	/// </summary>
	public virtual void OnClose() {
		// 閉じるボタン押下時のコールバック
		if(_onPressCloseButtonCallback != null) {
			_onPressCloseButtonCallback();
		}
	}

}
