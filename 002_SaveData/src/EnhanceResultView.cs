/*
 * Shows the result of enhancing or evolving one piece of equipment: it builds the item icon,
 * animates an experience bar level by level, types out level-up, stat and skill messages, and
 * finally hands control back through a completion callback. A caller starts it with either
 * UpdateItemView (enhancement) or UpdateItemViewByEvo (evolution), and each tap on the message
 * window then calls OnNextMessage to advance one step. The steps are chained through callbacks:
 * UpdateExp starts an iTween bar animation whose completion runs ShowLevelUpEffect or
 * UnlockSkillsIfNeeded, and the typing effect's completion reopens the touch gate. The shared
 * fields _baseLevel, _resultLevel, _isTouchEnabled and _isExpBarAnimating decide which step the
 * next tap runs. OnClose tears the view down and either plays an evolution-hint demo or refreshes
 * the enhance screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhanceResultView : MonoBehaviour {
    /// <summary> レア度エフェクト </summary>
    private const string _rareEffectPrefName =
        "Prefabs/Common/InventoryContent_EnhanceEffect";
    /// <summary> 強化エフェクトprefab名 </summary>
    private const string _enhanceEffectPrefName = 
        "Prefabs/Room/EnhanceResultEffect00";
    /// <summary> スキル取得エフェクトprefab名 </summary>
    private const string _enhanceSkillEffectPrefName =
        "Prefabs/Room/EnhanceResultEffect01";
    /// <summary> 進化エフェクトprefab名 </summary>
    private const string _enhanceEvoEffectPrefName =
        "Prefabs/Room/EnhanceResultEffect02";
    /// <summary> レジェンドエフェクトprefab名 </summary>
    private const string _enhanceLegendEffectPrefName =
        "Prefabs/Room/EnhanceResultEffect03";

    /// <summary> アイテムアイコン </summary>
    public GameObject itemView;
    /// <summary> アイテムアイコン下のアニメーション </summary>
    public UISpriteAnimation itemEffect;
    /// <summary> タイトルラベル </summary>
    public UILabel titleLb;
    /// <summary> タイトルラベルの影 </summary>
    public UILabel titleLb_shadow;
    /// <summary> アイテム名 </summary>
    public UILabel nameLb;
    /// <summary> レベルアップメッセージ </summary>
    public UILabel messageLb;
    /// <summary> メッセージウィンドウ</summary>
    public UISprite windowBg;
    /// <summary> メッセージエフェクト</summary>
    public MessageWindowTypoEffect typoEffect;

    private string _itemid = string.Empty; // かぶり防止用に武器防具も含め、全て一意になるように
    private string _id = string.Empty;     // 強化防具などの場合は、idがあるので一意

    /// <summary>
    /// Used as the last segment of the Lua table key in UpdateExp, so it must match a column under
    /// each EnhanceLevels.level_N entry.
    /// </summary>
    private string _levelType = string.Empty;
    private int _baseBeforeLevel = 0;      // この強化での継承先の強化前レベル
    /// <summary>
    /// Moves up one step at a time as the taps advance; once it equals _resultLevel, OnNextMessage
    /// switches from level-up steps to the skill step.
    /// </summary>
    private int _baseLevel = 0;            // 強化後の現在のレベル
    private int _resultLevel = 0;          // 強化後のレベル
    private int _enhanceMaxLevel = 0;      // 装備品の最大レベル
    /// <summary>
    /// Numerator of the bar fraction in UpdateExp, compared against the cumulative thresholds from
    /// the Lua level table.
    /// </summary>
    private int _totalExp = 0;             // 到達したい経験値
    /// <summary>
    /// Only the first intermediate level-up in OnNextMessage waits this long; it is set to zero
    /// right after, so later steps animate at once.
    /// </summary>
    private float _initialExpBarDelay = 0.5f; // 経験値バーアニメーションのディレイ秒数

    /// <summary>
    /// Parallel to _skillUnlockLevels: the skill at index i unlocks at the level at the same index.
    /// </summary>
    private string[] _skillIDs;            // 習得スキルID
    private int[] _skillUnlockLevels;      // スキル習得レベル
    /// <summary>
    /// Built once in UnlockSkillsIfNeeded and then used up from the front, one skill message per
    /// tap.
    /// </summary>
    private List<string> _unlockSKills;    // 習得スキル一覧

    /// <summary>
    /// While false, taps after the typing has finished are ignored; typing completion sets it back
    /// to true through OnCompleteMess.
    /// </summary>
    private bool _isTouchEnabled = true;
    /// <summary>
    /// While true, a tap during typing does not skip the text; it is cleared on the first tap and
    /// set again when the first level-up is shown.
    /// </summary>
    private bool _isInitMessage = true;

    private InventoryItemViewBtns _iBtns;
    private GameObject _itemPref;

    private string _itemName = string.Empty;
    private GameObject _rareEffectPref;                 // レア度エフェクトのprefab
    private GameObject _enhanceEffectPref;              // 強化エフェクトのprefab
    private GameObject _enhanceSkillEffectPref;         // スキル習得時エフェクトのprefab
    private GameObject _enhanceEvoEffectPref;           // 進化エフェクトのprefab

    private GameObject _eItem;                          // 生成したアイテムアイコン
    private GameObject _enhanceEffect;                  // 生成した強化エフェクト

    public eResultType resultType { get { return _resultType; } }
    /// <summary>
    /// Stays None until one of the two Update methods runs.
    /// </summary>
    private eResultType _resultType = eResultType.None;

    private System.Action _onEndResult; 	            // 強化or進化終了時
    private bool _isExpBarAnimating = false; 			// アニメーション中ならtrue
    private bool _isPlaySkillGetEvent = false;          // スキル習得イベント再生中
    /// <summary>
    /// Starts at 1 so that the first level-up plays the sound with suffix 1.
    /// </summary>
    private int _levelSndCount = 1;                     // レベルが上がった時のSE再生回数のカウント

    /// <summary>
    /// Queue of extra stat lines shown one after another by showStatusMessages; it is recreated
    /// empty on every level-up.
    /// </summary>
    private List<string> statusMessages;

    /// <summary>
    /// Loads the prefabs that every result needs; the skill and evolution prefabs are loaded later,
    /// only when they are used.
    /// </summary>
    private void Awake() {
        _rareEffectPref = FileUtility.LoadResource(_rareEffectPrefName) as GameObject;
        _enhanceEffectPref = FileUtility.LoadResource(_enhanceEffectPrefName) as GameObject;
        _itemPref = RoomViewController.GetInstance().GetItemPref();
        // Default typing-complete handler: reopens the touch gate. ShowLevelUpEffect and
        // showStatusMessages replace it later.
        typoEffect.completeTextMessCallback = OnCompleteMess;

        if (messageLb != null)
            messageLb.text = string.Empty;

        if (titleLb != null)
            titleLb.text = string.Empty;

        _isPlaySkillGetEvent = false;
    }

	/// <summary>
	/// Entry point for an enhancement result. It stores the level range and master data, builds the
	/// icon, then starts the first bar animation. When the level changes, the bar's completion
	/// shows the first level-up; later taps continue the chain in OnNextMessage.
	/// </summary>
	public void UpdateItemView(string itemID, string id, int baseLv, int resultLv, int baseExp, int totalExp, System.Action OnEndResult) {
        _resultType = eResultType.Enhance;
        _onEndResult = OnEndResult;

        _itemid = itemID;
        _id = id;
        _baseBeforeLevel = baseLv;
        _baseLevel = baseLv;
        _resultLevel = resultLv;
        _totalExp = totalExp;

        // The master supplies the max level, the level-table column, and the skill arrays that
        // UnlockSkillsIfNeeded reads.
        EquipmentsMasterData master = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
        _enhanceMaxLevel = master.enhanceMaxLevel;
        _levelType = master.enhanceLevelType;

        _skillUnlockLevels = master.skillUnlockLevels;
        _skillIDs = master.skillIDs;

        // The icon is created as a child of itemView from the room's shared item prefab, and then
        // stripped to a display-only state: clicks are disabled and background, equip mark and
        // overlay are hidden.
        GameObject itemObj = NGUITools.AddChild(itemView, _itemPref);
        _eItem = itemObj;
        _iBtns = itemObj.GetComponent<InventoryItemViewBtns>();
        itemObj.GetComponent<ButtonActions>().enabled = false;
        itemObj.GetComponent<BoxCollider>().enabled = false;
        _iBtns.pic.MakePixelPerfect();
        _iBtns.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
        _iBtns.btntype = InventoryItemViewBtns.eBtnType.Disabled;
        _itemName = master.GetLocalizedName();
        _iBtns.UpdateEquipAtlas();
        _iBtns.pic.spriteName = master.icon;
        _iBtns.ShowEnhanceExpBar(); // 経験値バー表示
        _iBtns.rarity.enabled = false;
        _iBtns.equip.SetActive(false);
        _iBtns.bg.SetActive(false);
        _iBtns.SetChildActive("?", false);
        _iBtns.overlay.SetActive(false);
        _iBtns.valueObj.transform.localPosition = new Vector3(0f, -21f, -50f);
        _iBtns.valueObj.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        // The rarity effect is attached under the icon, so destroying _eItem in OnClose removes it
        // as well.
        NGUITools.AddChild(itemObj, _rareEffectPref);
        
        // アイテムのアイコンを出現させる
        UpdateIconAnimation(itemObj);
        itemEffect.enabled = true;
        titleLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_EnhanceResult_000");

        // この強化で、経験値の変動が無かったか
        if (_baseLevel == _resultLevel) {
            // No level change: the message is cleared first, then typed in after half a second,
            // and touch stays closed until the typing finishes.
            messageLb.text = string.Empty;
            typoEffect.UpdateText(messageLb, string.Empty);
            _isTouchEnabled = false;
            QUABERENActionDelay.Action(0.5f).Play(delegate() {
                typoEffect.UpdateText(
                    messageLb,
                    LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_001"),
                    true
                    );
                typoEffect.SetPivotCenter();
            });
            // A one-line window height is used for this single message.
            windowBg.height = bgHeightBy1Line;
            // The label shows MAX when the item is already at the cap; otherwise it shows the
            // level, or nothing for level 0.
            if (_baseLevel == _enhanceMaxLevel) {
                _iBtns.valueLb.text = "iEnhance MAX";
            } else if (_resultLevel >= 1) {
                _iBtns.valueLb.text = "iEnhance" + _resultLevel.ToString();
            } else {
                _iBtns.valueLb.text = string.Empty;
            }
            // そのレベルの中で経験値バーを更新する
            UpdateExp(_resultLevel + 1, 0.5f, baseExp);
        }
        else {
            // 経験値バーを更新
            // 引数のレベルに至った時の経験値を参照して表示
            UpdateExp(_baseLevel + 1, 0.5f, baseExp, delegate() {
                // Makes the first tap after this level-up leave the typing alone instead of
                // skipping it.
                _isInitMessage = true;
                // Pre-increments _baseLevel, so for baseLv 2 the first level-up shown is 3 and
                // _baseLevel becomes 3 before OnNextMessage runs.
                ShowLevelUpEffect(_baseLevel = _baseLevel + 1);
            });
        }
    }

    /// <summary>
    /// 進化演出
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="oldItemID"></param>
    /// <param name="OnEndResult"></param>
    public void UpdateItemViewByEvo(string itemID, string oldItemID, System.Action OnEndResult) {
        // Evolution path: no bar animation and no level fields are set, so the levels stay 0 and
        // the first tap after the typing falls through to _onEndResult in OnNextMessage.
        _resultType = eResultType.Evolution;
        _onEndResult = OnEndResult;

        EquipmentsMasterData master = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
        EquipmentsMasterData beforeMaster = EquipmentsMasterManager.GetInstance().GetMasterData(oldItemID);

        // The icon is built in the same way as in UpdateItemView, but the whole icon object is
        // scaled instead of only its picture.
        GameObject itemObj = NGUITools.AddChild(itemView, _itemPref);
        _eItem = itemObj;
        _iBtns = itemObj.GetComponent<InventoryItemViewBtns>();
        itemObj.GetComponent<ButtonActions>().enabled = false;
        itemObj.GetComponent<BoxCollider>().enabled = false;
        _iBtns.pic.MakePixelPerfect();
        _iBtns.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
        _iBtns.btntype = InventoryItemViewBtns.eBtnType.Disabled;
        _iBtns.UpdateEquipAtlas();
        _iBtns.pic.spriteName = master.icon;
        _iBtns.rarity.enabled = false;
        _iBtns.valueLb.text = string.Empty;
        _iBtns.equip.SetActive(false);
        _iBtns.bg.SetActive(false);
        _iBtns.SetChildActive("?", false);
        _iBtns.overlay.SetActive(false);
        _iBtns.gameObject.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
        NGUITools.AddChild(itemObj, _rareEffectPref);

        // 進化エフェクトを生成
        string msg = LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_002");
        // Legend items get a different effect prefab and a different message format; both formats
        // take the old and the new localized names.
        if (!master.isLegend) {
            _enhanceEvoEffectPref = FileUtility.LoadResource(_enhanceEvoEffectPrefName) as GameObject;
        }
        else {
            _enhanceEvoEffectPref = FileUtility.LoadResource(_enhanceLegendEffectPrefName) as GameObject;
            msg = LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_006");
        }
        // Kept in _enhanceEffect so that OnClose can destroy it.
        _enhanceEffect = NGUITools.AddChild(itemObj, _enhanceEvoEffectPref);

        titleLb.text = string.Empty;
        string message = string.Format(
            msg,
            beforeMaster.GetLocalizedName(),
            master.GetLocalizedName()
            );
        // Touch stays closed until the typing effect finishes and the Awake handler reopens it.
        _isTouchEnabled = false;
        typoEffect.UpdateText(messageLb, message, true);
        typoEffect.SetPivotCenter();
        windowBg.height = bgHeightBy3Line;

        itemEffect.enabled = true;
    }
    /// <summary>
    /// Public, so values set in the Unity inspector replace these initializers.
    /// </summary>
    public int bgHeightBy1Line = 160;
    public int bgHeightBy2Line = 124;
    public int bgHeightBy3Line = 140;

    /// <summary>
    /// アクション: メッセージウィンドウをクリック
    /// </summary>
    public void OnNextMessage() {
        // Skipping the typing does not advance the flow; only a tap after the text is complete
        // reaches the steps below.
        if (!_isInitMessage && typoEffect.IsAnimate()) {
            typoEffect.ShowImmediateText();
            return;
        }
        // Cleared before the touch check, so the first tap after the initial level-up is used up
        // even when the gate is closed.
        _isInitMessage = false;

        if (!_isTouchEnabled) {
            return;
        }

        // タッチされたときに経験値バーアニメーション中なら経験値アニメーションを終了させる
        if (_isExpBarAnimating == true) {
            iTween.StopByName("AnimateExpBar");
            // Sends the same message name the tween uses for completion, so the completion
            // delegate sets the bar to its final value and runs the next step at once.
            gameObject.SendMessage("OnComplete", SendMessageOptions.DontRequireReceiver);
            return;
        }

        // 強化後のレベルに一気に達した場合
        if (_baseLevel == _resultLevel && _baseBeforeLevel < _resultLevel) {
            // At max level no further bar segment is drawn. After the skill event has started,
            // each tap only moves on to the next skill message.
            if (_baseLevel == _enhanceMaxLevel || _isPlaySkillGetEvent) {
                UnlockSkillsIfNeeded();
            }
            else {
                // 経験値バーを強化後のレベルで、開始してアニメーションさせる
                UpdateExp(_resultLevel + 1, 0f, 0, delegate() {
                    UnlockSkillsIfNeeded();
                });
            }
        } 
        // 1レベルずつ上がっていく場合
        else if(_baseLevel < _resultLevel) {
            // Example: levels 2 to 4. UpdateItemView showed level 3; this tap raises _baseLevel to
            // 4, which equals the result, so the bar animates for level 4 and the last level-up
            // follows. The next tap takes the branch above and goes to the skills.
            _baseLevel++;
			if (_baseLevel == _resultLevel) {
				Debug.Log("経験値の反映");
				// Both branches pass the same level, because _baseLevel equals _resultLevel here.
				if (_baseLevel != _enhanceMaxLevel) {
					UpdateExp(_baseLevel, 0f, 0, delegate() {
						// 最後のレベルアップ演出を表示
						ShowLevelUpEffect(_resultLevel);
					});
				}
				else {
					UpdateExp(_resultLevel, 0f, 0, delegate() {
						// 最後のレベルアップ演出を表示
						ShowLevelUpEffect(_resultLevel);
					});
				}
			}
            else {
                // 積まれている経験値を表示し、レベルアップ
                UpdateExp(_baseLevel, _initialExpBarDelay, 0, delegate() {
                    // The captured _baseLevel is read when the bar finishes; no other step changes
                    // it in the meantime, because the gate is closed while the bar runs.
                    ShowLevelUpEffect(_baseLevel);
                });

                _initialExpBarDelay = 0f;
            }
        } else {
            // Reached when no level changed and after an evolution, since neither case moves the
            // levels.
            if(_onEndResult != null) _onEndResult();
        }
    }

    /// <summary>
    /// レベルアップ演出の表示
    /// </summary>
    private void ShowLevelUpEffect(int nextLevel) {

        // 強化後のレベルに達していないか
        if (nextLevel - 1 < _resultLevel) {

            // The guard above limits this to nextLevel <= _resultLevel. The old effect is
            // destroyed before a new one is added, so only one effect is attached to the icon.
            _iBtns.SetChildActive("EnhanceEffect", true);    // 強化エフェクト(背景)を表示する

            if (_enhanceEffect != null) {
                GameObject.Destroy(_enhanceEffect);
                _enhanceEffect = null;
            }
            
            // エフェクト追加
            _enhanceEffect = NGUITools.AddChild(_eItem, _enhanceEffectPref);

            // SE再生
            UpdateLevelUpSnd();

            // Stats are compared between the level before and the level reached, both looked up by
            // item ID and level number.
            int nBeforeLevel = nextLevel - 1;
            string message = string.Format(
                LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_003"),
                    _itemName,
                    nextLevel.ToString());

            Debug.Log("強化された:pre " + nBeforeLevel + " next" + nextLevel);

            // Two-line window height for the level-up text.
            windowBg.height = bgHeightBy2Line;
            // 強化後の値を代入
            if (nextLevel == _enhanceMaxLevel) {

                _iBtns.valueLb.text = "iEnhance MAX";

                message = string.Format(
                    LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_004"),
                        _itemName
                        );
            }
            else if (nextLevel >= 1) {
                _iBtns.valueLb.text = "iEnhance" + nextLevel.ToString();
            }
            else {
                _iBtns.valueLb.text = string.Empty;
            }

			// ステータスマトリクスマスタデータを取得する
			EnhanceMatrixMasterData preMaster;
			EquipmentsMasterData weaponMaster;
            // Level 0 has no matrix row, so the base stats from the equipment master are used as
            // the previous values.
            if(nBeforeLevel <= 0) {
				weaponMaster = EquipmentsMasterManager.GetInstance().GetMasterData(_itemid);
                preMaster = new EnhanceMatrixMasterData(
                    weaponMaster.hp,
                    weaponMaster.atk,
                    weaponMaster.def,
                    weaponMaster.speed,
                    weaponMaster.accuracy,
                    weaponMaster.luck,
                    weaponMaster.guard
                );
            } else {
                preMaster = EnhanceMatrixMasterManager.GetInstance().GetMasterData(_itemid, nBeforeLevel.ToString());
            }
			EnhanceMatrixMasterData currentMaster = EnhanceMatrixMasterManager.GetInstance().GetMasterData(_itemid, nextLevel.ToString());

			// ステータスが上がった時の演出
			statusMessages = new List<string>();
			// Weapons report attack. Everything else reports defense, and the guard message
			// replaces the defense message when guard also went up.
			if (IsWeapon(_itemid)) {
				int atk = preMaster.atk;
				int nextAtk = currentMaster.atk;
				if ((nextAtk - atk) > 0) {
					message = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_007_Ver203"),
											_itemName,
											atk,
											nextAtk);
				}
			}
			else {
				int def = preMaster.def;
				int nextDef = currentMaster.def;
				if ((nextDef - def) > 0) {
					message = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_008_Ver203"),
											_itemName,
											def,
											nextDef);
				}

				// ひきつれるガードメッセージがあれば
				int guard = preMaster.guard;
				int nextGuard = currentMaster.guard;
				if ((nextGuard - guard) > 0) {
					message = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_009_Ver203"),
											_itemName);
				}
			}

			// When this text finishes, showStatusMessages runs. With an empty queue it just
			// reopens the touch gate.
			typoEffect.completeTextMessCallback = showStatusMessages;		// 強化のメッセージが流れた後に、ステータスが上がったメッセージを流す
            messageLb.text = string.Empty;
            typoEffect.UpdateText(messageLb, string.Empty);
            // Touch is closed until the typing completes, so a tap can only skip the text and
            // cannot advance the step.
            _isTouchEnabled = false;
            typoEffect.UpdateText(
                messageLb,
                message,
                true
                );
            typoEffect.SetPivotCenter();
        }
    }

	/// <summary>
	/// ステータスが上がった時の演出
	/// </summary>
	private void showStatusMessages() {
		// すべてのステータスが出終わった場合、終了処理
		if (statusMessages.Count <= 0) {
			// An empty queue ends the chain by reopening the touch gate.
			OnCompleteMess();
			return;
		}

		// 残ったステータスがある場合は、続けて表示
		string statusMessage = statusMessages[0];
		// Taking from the front shows the lines in the order they were added. The callback is set
		// again so that the next completion pops the next line.
		statusMessages.RemoveAt(0);
		typoEffect.completeTextMessCallback = showStatusMessages;

		// 最初のメッセージクリックを抑止する
		_isTouchEnabled = false;
		// The text is cleared first so that the new line types in from empty after the half-second
		// pause.
		QUABERENActionDelay.Action(0.5f).Play(delegate() {
			messageLb.text = string.Empty;
			typoEffect.UpdateText(messageLb, string.Empty);
			typoEffect.UpdateText(messageLb, statusMessage, true);	// ステータスの上昇値のメッセージ生成
			typoEffect.SetPivotCenter();
		});
	}

	/// <summary>
	/// 武器カテゴリーか
	/// </summary>
	private bool IsWeapon(string id) {
		// A plain substring check on the item ID, so any ID containing that text counts as a
		// weapon.
		return id.Contains("Weapon_");
	}

    /// <summary>
    /// レベルアップ時のSE
    /// </summary>
    private void UpdateLevelUpSnd() {
        // Suffixes 1 to 4 follow the counter; from 5 on, the fifth sound repeats. For example, the
        // sixth level-up still plays suffix 5.
        if (_levelSndCount >= 5) {
            DRAudioManager.GetInstance().PlaySE("event_equip_levelup5");
        }
        else {
            DRAudioManager.GetInstance().PlaySE("event_equip_levelup" + _levelSndCount.ToString());
        }
        _levelSndCount++;
    }

    /// <summary>
    /// スキル習得レベルに達しているならスキル習得演出再生
    /// </summary>
    private void UnlockSkillsIfNeeded() {
        // With no unlock table, the result ends right away.
        if(_skillUnlockLevels == null) {
            if(_onEndResult != null) _onEndResult();
            return;
        }

        // The list is built only on the first call. Later calls reuse what is left of it, which
        // lets repeated taps go through the skills one by one.
        if (_unlockSKills == null) {
            // 強化前のレベルを取得
            int baseBeforeLevel = _baseBeforeLevel;
            // A level counts when it is nonzero, not equal to the level before enhancement, above
            // the adjusted level, and at most the result. Example: before 2, result 5, unlock
            // levels {0,3,5,7} give the skills at indexes 1 and 2.
            if (_baseBeforeLevel == 1 && _resultLevel >= 1) { // 強化前剛性レベルがレベル1 + 強化後のレベルが1以上
                baseBeforeLevel = 0;                          // 強化前レベルを0にする
            }

            // スキルの習得レベルかどうかの判定を行う
            _unlockSKills = new List<string>();
            for (int i = 0; i < _skillUnlockLevels.Length; i++) {
                // レジェンド装備
                if (_skillUnlockLevels[i] != 0 &&
                    _skillUnlockLevels[i] != _baseBeforeLevel &&
                    _skillUnlockLevels[i] > baseBeforeLevel && 
                    _skillUnlockLevels[i] <= _resultLevel) {
                    // _skillIDs is read at the same index, so it must be at least as long as
                    // _skillUnlockLevels.
                    string id = _skillIDs[i];
                    string skillName = SkillMasterManager.GetInstance().GetMasterData(id).name;
                    _unlockSKills.Add(skillName);
                }
            }
        }

        // Shows the first pending skill, or ends the result when none qualified.
        OnNextSkillMessage();
    }

    /// <summary>
    /// スキル習得演出を再生
    /// </summary>
    private void OnNextSkillMessage() {
        // スキル取得無しの場合は終了
        if (_unlockSKills.Count == 0) {
            // Last exit of an enhancement: it is reached once every skill message has been shown.
            if(_onEndResult != null) _onEndResult();
            return;
        }

        // Later taps now go straight to UnlockSkillsIfNeeded and do not animate the bar again.
        _isPlaySkillGetEvent = true;
        if (_enhanceEffect != null) {
            GameObject.Destroy(_enhanceEffect);
            _enhanceEffect = null;
        }

        // スキル習得演出
        _enhanceSkillEffectPref = FileUtility.LoadResource(_enhanceSkillEffectPrefName) as GameObject;
        _enhanceEffect = NGUITools.AddChild(_eItem, _enhanceSkillEffectPref);
        DRAudioManager.GetInstance().PlaySE("event_equip_skill_get");

        // LuaAPI.EnterTimeLine呼び出しと同様の処理
        // すべてのイベントとアクターを削除しイベントメッセージ表示を隠す
        MultiEventManager.GetInstance().DestroyAllExecutedEvent();
        // Clears running events, actors and the event message before a skill demo is raised, so
        // that they do not overlap.
        ActorManager.GetInstance().DestroyAutoReleaseObj();
        EventSequenceFunctions.GetInstance().ExcuteHideMessage();

        string skillGetDemoID = EquipmentsMasterManager.GetInstance().GetMasterData(_itemid).skillGetDemoID;
        // The room message panel and the demo events are raised only when the master has a demo
        // ID.
        if (skillGetDemoID != string.Empty) {
            RoomViewController.GetInstance().roomMessagePannelPref.SetActive(true);
            MelteRen.GetInstance().RaiseEvent("OnEnterToEnhanceDemo", "Idle");
            MelteRen.GetInstance().RaiseEvent("OnEnterToEnhanceDemo", skillGetDemoID);
        }

        // The result level is shown together with each skill, because all of them unlocked within
        // this enhancement.
        string message = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinEnhanceResult_005"),
                                        _itemName,
                                        _resultLevel.ToString(),
                                        _unlockSKills[0]);
        _isTouchEnabled = false;
        typoEffect.UpdateText(messageLb, message, true);
        typoEffect.SetPivotCenter();

        // 表示したスキル習得メッセージを一覧から削除する
        _unlockSKills.RemoveAt(0);
    }

    /// <summary>
    /// 経験値バー更新
    /// </summary>
    /// <param name="lv">表示したい強化値</param>
    /// <param name="baseExp">レベルが上がるのに必要な経験値</param>
    private void UpdateExp(int lv, float delay = 0f, int baseExp = 0, System.Action didFinishDelegate = null) {
        // Reads the cumulative experience threshold for level lv from the Lua context. If the key
        // is missing, it logs an error and returns without animating or calling didFinishDelegate.
        object tmpObj = MelteRen.GetInstance().luaContext["EnhanceLevels." + "level_" + lv.ToString() + "." + _levelType];
        if (tmpObj == null) {
            Debug.LogError("EnhanceResultView UpdateExp table is null lv:" + lv + " _levelType:" + _levelType);
            return;
        }

        // 強化経験値(レベルアップに必要な経験値)
        int exp = int.Parse(tmpObj.ToString());

        // 強化前の最初のレベルからmaxレベルまでの経験値に対する、現在の経験値の割合を求める
        // 今までに溜まった全体経験値 / 強化MAXレベルまでの経験値
        float perEnhanceExp = ((float)_totalExp / (float)exp) * 1f;
        // These first fractions are used only for lv 0; every other level replaces them below.
        float perBaseExp = (float)baseExp / (float)(exp);
        // Fractions are measured within the span between the previous threshold and this one.
        // Example: level_2 = 100, level_3 = 250, total 200, base 130, lv 3 gives a target of
        // 100/150 = 0.67 and a start of 30/150 = 0.2.
        if (lv != 0) {
            // 表示するレベルが1の場合は計算用のレベルを1レベル減らすと
            // 経験値計算ですでに(起動時に表に表示済みの様な状態)経験値バーが加算された
            // 表示になるので、計算用のレベルは減らないようにする
            if (lv - 1 >= 1) {
                // The previous level's threshold is read without a null check, so the table must
                // contain level lv-1 for every lv above 1.
                int befLvExp = int.Parse(MelteRen.GetInstance().luaContext["EnhanceLevels.level_" + (lv - 1).ToString() + "." + _levelType].ToString ());
                perEnhanceExp = ((float)(_totalExp - befLvExp) / (float)(exp - befLvExp)) * 1f;
                perBaseExp = (float)(baseExp - befLvExp) / (float)(exp - befLvExp);
            }
            else {
                // At lv 1 the span starts at zero, so the level_1 threshold is the whole
                // denominator.
                int levelUpExp = int.Parse(MelteRen.GetInstance().luaContext["EnhanceLevels.level_1." + _levelType].ToString());
                perEnhanceExp = ((float)_totalExp / (float)levelUpExp) * 1f;
                perBaseExp = (float)baseExp / (float)(levelUpExp);

            }
        }

        // バーをInventoryItemViewBtnsのアタッチ時に、バーを固定値で表示しているので
        // それを固定値で表示する
        perEnhanceExp = perEnhanceExp > 1f ? 1f : perEnhanceExp;
        // 上記処理で上がるレベルの%が0未満になるとイージングがenhance valueの数値がスライダーバーを飛び出して表示されていしました。
        // -になるとスライダーバーがアニメーションを飛び出すので
        perEnhanceExp = perEnhanceExp < 0f ? 0f : perEnhanceExp;

        // 現在の最大の強化値に、積まれている経験値がどのぐらいか算出して、%をアニメーションで表示する
        AnimateExpBar(perBaseExp, perEnhanceExp, 0.5f, delay, didFinishDelegate);
    }

    /// <summary>
    /// 経験値のエフェクト実装
    /// </summary>
    /// <param name="from">変化前</param>
    /// <param name="to">変化後</param>
    /// <param name="time">変化の時間</param>
    private void AnimateExpBar(float from, float to, float time, float delay, System.Action didFinishDelegate = null) {
        // The bar jumps to the starting value first, so the tween always starts from a known
        // position.
        _iBtns.UpdateEnhanceExp(from); // 現在の値を基準にアニメーションさせる

        // OnNextMessage checks this flag to decide whether a tap should finish the bar early.
        _isExpBarAnimating = true;
        // One callback component is reused across animations. Each call replaces its completion
        // target, so only the most recent delegate runs.
        iTweenEventCallback iteCallback = GetComponent<iTweenEventCallback>() ?? gameObject.AddComponent<iTweenEventCallback>();
        // Completion sets the final value explicitly, so stopping the tween early still leaves the
        // bar at its target.
        iteCallback.SetOnCompleteTarget(delegate() {
            _isExpBarAnimating = false; // 経験値アニメーション終了
            if (_iBtns != null) {
                _iBtns.UpdateEnhanceExp(to);
            }
            if (didFinishDelegate != null) {
                didFinishDelegate();
            }
        });
        // The tween's name lets OnNextMessage stop it with iTween.StopByName. The update and
        // completion handlers are found by method name on this GameObject, so renaming them breaks
        // the animation.
        iTween.ValueTo(gameObject,
                       iTween.Hash(
                            "name", "AnimateExpBar",
                            "from", from,
                            "to", to,
                            "time", time,
                            "delay", delay,
                            "onupdatetarget", gameObject,
                            "onupdate", "tweenOnUpdateExpBarCallBack",
                            "oncompletetarget", gameObject,
                            "oncomplete", "OnComplete",
                            "easetype", iTween.EaseType.easeInOutCubic));
        
        // The meter sound starts after the same delay as the bar tween.
        QUABERENActionDelay.Action(delay).Play(delegate() {
            DRAudioManager.GetInstance().PlaySE("event_equip_meter_up");
        });
    }

    /// <summary>
    /// Called by iTween through the onupdate name with each eased value between from and to.
    /// </summary>
    private void tweenOnUpdateExpBarCallBack(float newValue) {
        _iBtns.UpdateEnhanceExp(newValue);
    }

    /// <summary>
    /// ガチャ演出 アイテムアイコンを縮小して出現させる
    /// </summary>
    private void UpdateIconAnimation(GameObject target) {
        // 初期は見えないように
        target.transform.localScale = new Vector3(0f, 0f, 1f);
        // The icon starts at zero scale, and each child iTweenEvent named Spawn is enabled and
        // played to scale it in.
        iTweenEvent[] itweenEvents = target.GetComponentsInChildren<iTweenEvent>();
        if (itweenEvents != null) {
            foreach (iTweenEvent itweenEvt in itweenEvents) {
                if (itweenEvt.tweenName == "Spawn") {
                    itweenEvt.enabled = true;
                    itweenEvt.Play();
                }
            }
        }
    }

    /// <summary>
    /// メッセージ表示完了時コールバック
    /// </summary>
    private void OnCompleteMess() {
        // Typing-complete handler: reopens the touch gate so that the next tap can advance.
        _isTouchEnabled = true;
    }

    /// <summary>
    /// Set by the two Update methods and exposed read-only through resultType.
    /// </summary>
    public enum eResultType {
        None,
        Enhance,
        Evolution
    }

    /// <summary>
    /// クローズアクション
    /// </summary>
    public void OnClose() {
        // The user item record is looked up by master ID and instance ID; its evoSignDemo flag is
        // changed below.
        SaveData.UserItem item = InventryItemManager.GetInstance().GetUserItemsTable(_itemid, _id);
        // Resets the counter and the skill flag for any reuse of this component.
        _levelSndCount = 0;
        _isPlaySkillGetEvent = false;
        // Destroying the icon also removes the rarity effect and any other children added under
        // it.
        if (_enhanceEffect != null) {
            GameObject.Destroy(_enhanceEffect);
            _enhanceEffect = null;
        }
        if (_eItem != null) {
            GameObject.Destroy(_eItem);
            _eItem = null;
        }

        // Example: max 10 means 5 to 9 qualify, and with max 7 integer division allows 3 to 6.
        // After an evolution both values are 0, so the refresh branch runs.
        string evoSignDemoID = EquipmentsMasterManager.GetInstance().GetMasterData(_itemid).evoSignDemoID;
        if (_baseLevel >= _enhanceMaxLevel / 2 && _baseLevel != _enhanceMaxLevel) {
            // 進化演出が出てなければ
            if (item.evoSignDemo == 0 && evoSignDemoID != string.Empty) { 
                MultiEventManager.GetInstance().DestroyAllExecutedEvent();
                ActorManager.GetInstance().DestroyAutoReleaseObj();
                EventSequenceFunctions.GetInstance().ExcuteHideMessage();
                RoomViewController.GetInstance().roomMessagePannelPref.SetActive(true);
                MelteRen.GetInstance().RaiseEvent("OnEnterToEnhanceDemo", "Idle");
                MelteRen.GetInstance().RaiseEvent("OnEnterToEnhanceDemo", evoSignDemoID);

                // Marks the record so that this hint demo plays at most once for the item.
                item.evoSignDemo = 1;
            }
            else {
                // Without a demo, the enhance screen is shown again and refocused on the base
                // item.
                EnhanceView view = RoomViewController.GetInstance().GetEnhanceView();
                view.ShowScrollContents();
                view.ResetEnhance(false, true);
                view.UpdateViewsAndFocusToBaseItem();
            }
        } else {
            EnhanceView view = RoomViewController.GetInstance().GetEnhanceView();
            view.ShowScrollContents();
            view.ResetEnhance(false, true);
            view.UpdateViewsAndFocusToBaseItem();
        }
        // Runs on both paths: this view is removed and a guide request is queued on the enhance
        // view.
        RoomViewController.GetInstance().RemoveEnhanceResultView();
        RoomViewController.GetInstance().GetEnhanceView().AddGuideRequest();
    }

    /// <summary>
    /// Only the prefab references are cleared here; the instances created from them are destroyed
    /// in OnClose.
    /// </summary>
    void OnDestroy() {
        _rareEffectPref = null;
        _enhanceEffectPref = null;
        _enhanceSkillEffectPref = null;
        _enhanceEvoEffectPref = null;
    }
}
