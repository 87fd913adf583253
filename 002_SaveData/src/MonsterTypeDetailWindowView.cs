/*
 * Popup that shows a monster type description. Init sets the text and stores the cancel callback.
 * It then sizes the background to the label height plus 40 and moves the top bar to the
 * background's upper edge. Releasing cancel invokes the stored callback if one is set.
 */
using UnityEngine;

public class MonsterTypeDetailWindowView : MonoBehaviour
{
	#region 定数
	// 添付ウィンドウの背景サイズ調整用数値
	private const int ADDITIONAL_WINDOW_BG_SIZE = 40;
	#endregion

	#region SerializeField
	[SerializeField] private UISprite 		_windowBGSprite;		//ポップアップ表示ウィンドウ背景
	[SerializeField] private GameObject 	_topPartsObject;		//バーの表示オブジェクト
	[SerializeField] private UILabel 		_descriptionLabel;		//ウィンドウの表示テキスト
	#endregion
	#region インプット＆アウトプット

	private System.Action _onReleaseCancelButtonCallback; //キャンセルボタンを押した時のコールバック

	public void Init(string description ,System.Action callback ) {
		_descriptionLabel.text = description;
		_onReleaseCancelButtonCallback = callback;
		_windowBGSprite.height = _descriptionLabel.height + ADDITIONAL_WINDOW_BG_SIZE;
		Vector3 tmpPos = _topPartsObject.transform.localPosition;
		// Half the height, using integer division, places the bar at the top edge of a centered
		// background; for example, label height 100 gives background 140 and bar y 70.
		tmpPos.y = _windowBGSprite.height / 2;
		_topPartsObject.transform.localPosition = tmpPos;
	}
	#endregion
	#region DIALOG EVENT
	private void OnReleaseCancelButton() {
		if( _onReleaseCancelButtonCallback != null ) {
			_onReleaseCancelButtonCallback();
		}
	}
	#endregion
}
