/*
 * Shows the player's status window. Each stat label shows the base value from the passed table
 * entry plus bonuses summed over the four equipment slots. Equipped skills are collected without
 * duplicates and fill the skill buttons. Awake must run before updateStatusView, because it stores
 * the background height and exit button position that every refresh starts from. The adjust value
 * ties the layout together: hidden buttons and the no-skill notice change it, and it then shrinks
 * the background, sets the tween target and, with the skill count, places the exit button. Escape
 * and OnClose hide the window, while the exit button runs the callback given to SetButtonEvent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーのステータス.
/// </summary>
public class PlayerStatusWindowView : MonoBehaviour {
    public GameObject[] skillBtns; // スキルボタン
	public UILabel hpLb;    // HP
	public UILabel atkLb;    // 攻撃
	public UILabel defLb;    // 防御
    public UILabel spdLb;    // 速度
	public UISprite windowBg; //背景
	public UIGrid skillGrid; // スキルグリッド
	public GameObject skillPannel; // 説明パネル
	public GameObject skillTitle; // タイトル
	public GameObject skillNone; // 装備中スキルなし

	[SerializeField] private iTweenEvent exitButtonEvent; // 戻るボタンのiTween処理を行う参照.
	[SerializeField] private UIButtonMessage exitButtonMessage; // 戻るボタンのイベント制御を行う参照.

	// バフあるとき増えるぶん
	private int equippedHp;
	private int equippedAtk;
	private int equippedDef;
	private int equippedSpeed;

	/// <summary>
	/// Slot keys passed to GetEquipedData; their order sets the order in which skills are collected
	/// and so which button each skill lands on.
	/// </summary>
	public static string[] EQUIP_CATEGORY = { "weapon" , "shield" , "armor" , "helmet" };

	private System.Action onPressExitButtonCallback; // 戻るボタンを押された時のコールバック.

	private Vector3 defaultExitButtonPosition; // 戻るボタンのデフォルトの位置情報.

	private int defaultWindowBgHeight; // 背景のデフォルトの高さ.

	/// <summary>
	/// Captures layout defaults before any refresh; the exit button stays hidden until
	/// ShowExitButton activates it.
	/// </summary>
	private void Awake() {

		if(windowBg != null) {
			defaultWindowBgHeight = windowBg.height;
		}

		// 戻るボタンの表示位置情報を参照しておく。
		if(exitButtonEvent != null) {
			exitButtonEvent.gameObject.SetActive(false);
			defaultExitButtonPosition = exitButtonEvent.transform.localPosition;
		}
	}

    /// <summary>
    /// キー入力さチェックしてEscキーで本画面を閉じる.
    /// </summary>
    private void Update() {
        // Escape is ignored while a common window or the common skill window is open, so this
        // window does not close underneath them.
        if(Input.GetKeyDown(KeyCode.Escape)) {
			// 共通ウィンドウを表示中は無視.
			if(DialogController.GetInstance().IsCommonWindowOpen())
				return;
			if(DialogController.GetInstance().IsCommonSkillWindowOpen())
				return;
            OnClose();
        }
    }
    /// <summary>
    /// ステータスビュー更新.
    /// </summary>
    public void updateStatusView (InGameExpTableInfo info ) {

			// 装備してない場合を含めて０で初期化
			 equippedHp = 0;
			 equippedAtk = 0;
			 equippedDef = 0;
			 equippedSpeed = 0;

			// 装備から増える部分を足していく
		foreach(string data in EQUIP_CATEGORY){
			// Each slot's entry is dereferenced with no null check, so GetEquipedData must return
			// an object even for an empty slot.
			equippedHp += UserItemsManager.GetInstance().GetEquipedData(data).hp;
			equippedAtk += UserItemsManager.GetInstance().GetEquipedData(data).atk;
			equippedDef += UserItemsManager.GetInstance().GetEquipedData(data).def;
			equippedSpeed += UserItemsManager.GetInstance().GetEquipedData(data).speed;
		}


        // Example: base hp 100 with a weapon giving +5 and armor giving +10 shows 115.
        hpLb.text = (info.hp+ equippedHp).ToString();
        atkLb.text = (info.atk+ equippedAtk).ToString();
        defLb.text = (info.def+ equippedDef).ToString();
        spdLb.text = (info.speed+ equippedSpeed).ToString();


		// skillFlg turns true once any non-empty skill ID is collected; a positive adjust means
		// pixels to remove from the window.
		bool skillFlg = false;
		int adjust = 0;
		// スキルボタンをみて空ならあげる

		List<string> skillNameList = new List<string>();
		foreach(string data in EQUIP_CATEGORY){
			string[] equipSkillList = UserItemsManager.GetInstance().GetEquipedData(data).skillIDs;

					if(equipSkillList != null) {
						for(int j = 0 ; j < equipSkillList.Length ; j++) {
							if(!string.IsNullOrEmpty(equipSkillList[j])) {
								// A skill found on two items is added once and takes one button.
								if(!skillNameList.Contains(equipSkillList[j])) {
									skillNameList.Add(equipSkillList[j]);
									skillFlg = true;
								}
							}
						}

					}


		}

		// This skill overrides the shown speed with 0, whatever the base and bonuses are.
		if(skillNameList.Contains("Skill_ZeroGravity")){
			spdLb.text = "0";
		}
		// 装備していない場合
		if(!skillFlg)
		{
			skillNone.SetActive(true);
			// With no skills every button is also hidden, so adjust ends at 20 per button minus
			// 20; with 8 buttons that is 140.
			adjust -= 20;
		}else{
			skillNone.SetActive(false);
		}

		// Buttons are filled in skill order, and skills beyond skillBtns.Length get no button.
		for(int i = 0 ; i < skillBtns.Length ; i++) {
			if(i < skillNameList.Count)
			{
				skillBtns[i].SetActive(true);
				SkillBtns btn = skillBtns[i].GetComponent<SkillBtns>();
				btn.pannel = skillPannel;

				string skillName = SkillMasterManager.GetInstance().GetMasterData(skillNameList[i]).name;

				btn.skillName.text = skillName+" iNote";
				btn.skillID = skillNameList[i];
			}else{
				skillBtns[i].SetActive(false);
				// Example: 3 skills and 5 buttons hide two, so adjust is 40 and the background
				// ends 40 pixels shorter than its default.
				adjust += 20;
			}
		}//ここまで

		skillGrid.Reposition();
		// The height is reduced from the stored default, not from its current value.
		windowBg.height = defaultWindowBgHeight - adjust;

		// 下げた分移動(横の場合８個だが、もう１列足されて１０個までなら同じ。ひとつ足したら半分になって戻る)
		TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();
		// The target y is half of adjust, negated; an adjust of 40 gives a target of -20.
		tp.to = new Vector3(0,-adjust/2,0);


		// Reset first so that a refresh with fewer skills does not keep an earlier shift.
		exitButtonEvent.transform.localPosition = defaultExitButtonPosition;

		if(skillNameList.Count >= 5){
			Vector3 pos = defaultExitButtonPosition;
			// From the fifth skill on, the button drops 20 per skill beyond four, clamped at -193;
			// 6 skills lower it by 40, and 8 or more also move it 32 to the right.
			pos.y -= 20 * (skillNameList.Count -4);

			// 最下段まで
			float bottom = -193;
			if(pos.y < bottom){
				pos.y = bottom;
			}

			// 横配置
			if(skillNameList.Count >= 8){
				pos = new Vector3(pos.x + 32,pos.y,pos.z);
			}
			exitButtonEvent.transform.localPosition = pos;
		}

    }
    /// <summary>
    /// 閉じる.
    /// </summary>
    public void OnClose () {
        DialogController.GetInstance().HideCommonPlayerStatusWindow();
        // se再生
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
    }

	/// <summary>
	/// 戻るボタンを表示する。
	/// </summary>
	public void ShowExitButton() {
		if(exitButtonEvent != null) {
			exitButtonEvent.gameObject.SetActive(true);
			exitButtonEvent.Play();
		} else {
			Debug.LogError("PlayerStatusWindowView ShowExitButton exitButtonEvent is null.");
		}
	}

	/// <summary>
	/// 戻るボタンにイベントを設定する。
	/// </summary>
	public void SetButtonEvent(System.Action callback) {
		// The message calls OnPressExtButton by name, so renaming that method breaks the button.
		if(exitButtonMessage != null) {
			onPressExitButtonCallback = callback;
			exitButtonMessage.target = this.gameObject;
			exitButtonMessage.functionName = "OnPressExtButton";
		} else {
			Debug.LogError("PlayerStatusWindowView SetButtonEvent exitButtonMessage is null.");
		}
	}

	/// <summary>
	/// 戻るボタンを押された時の処理.
	/// </summary>
	private void OnPressExtButton() {
		// The sound plays even when no callback was set.
		if(onPressExitButtonCallback != null) {
			onPressExitButtonCallback();
		}

		// se再生
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
	}
}
