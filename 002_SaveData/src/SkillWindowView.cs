/*
 * Fills a shared popup with text in one of three modes and closes it on tap. UpdateView looks a
 * skill up by ID and shows its name and description. UpdateSpecialSkillVew replaces only the
 * description. UpdateAlertMode hides the title and clears the name. A click plays a sound, asks
 * the dialog controller to hide the window, and then runs the close callback once.
 */
using System;
using UnityEngine;

/// <summary>
/// スキル詳細ウィンドウ (Prefabs/Room/SkillDetailWindow). スキル説明、特殊スキル説明、
/// 小さいお知らせの3つの使い方がある. タップで閉じる.
/// </summary>
public class SkillWindowView : MonoBehaviour {
	public GameObject title;        // タイトル
	public UILabel nameLb;          // スキル名
	public UILabel descriptionLb;   // 説明

	private Action _onCloseWindowCallback;
	public Action onCloseWindowCallback
	{
		get { return _onCloseWindowCallback; }
		set { _onCloseWindowCallback = value; }
	}

	/// <summary>
	/// スキルの名前と説明を表示する.
	/// </summary>
	public void UpdateView(string skillID) {
		title.SetActive(true);
		SkillMasterData masterData = SkillMasterManager.GetInstance().GetMasterData(skillID);
		// An unknown skill ID blanks both labels, so the previous skill's text is not left on
		// screen.
		if (masterData == null)
		{
			nameLb.text = string.Empty;
			descriptionLb.text = string.Empty;
			return;
		}
		nameLb.text = masterData.name;
		descriptionLb.text = masterData.description;
	}

	/// <summary>
	/// 特殊スキルの説明を表示する. 名前はプレハブの表示のまま.
	/// </summary>
	public void UpdateSpecialSkillVew(string mess) {
		title.SetActive(true);
		descriptionLb.text = mess;
	}

	/// <summary>
	/// タイトル無しでお知らせを表示する.
	/// </summary>
	public void UpdateAlertMode(string mess) {
		title.SetActive(false);
		nameLb.text = string.Empty;
		descriptionLb.text = mess;
	}

	/// <summary>
	/// ウィンドウのタップで閉じる. コールバックはウィンドウを消した後に呼ぶ.
	/// </summary>
	void OnClick() {
		// The callback is copied and the field cleared before hiding. A second tap therefore
		// cannot run the old callback again, and a callback that reopens the window can set a new
		// callback without it being wiped.
		Action callback = _onCloseWindowCallback;
		_onCloseWindowCallback = null;
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		DialogController.GetInstance().HideCommonSKillWindow();
		if (callback != null)
		{
			callback();
		}
	}
}
