using UnityEngine;

/// <summary>
/// スキルボタン. 押すとスキルの説明ウィンドウを pannel に表示する.
/// </summary>
public class SkillBtns : MonoBehaviour {
	public UILabel skillName;   // スキル名
	public GameObject pannel;   // 説明ウィンドウを出すパネル
	public string skillID;

	/// <summary>
	/// スキルが無い時、他のスキルウィンドウを表示中は何もしない.
	/// </summary>
	void OnClick() {
		if (string.IsNullOrEmpty(skillID))
			return;
		if (DialogController.GetInstance().IsCommonSkillWindowOpen())
			return;

		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		DialogController.GetInstance().ShowCommonSKillWindow(pannel, skillID);
	}
}
