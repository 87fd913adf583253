/*
 * Skill-script helpers on the partial GameSkillFunctions component that read and change a
 * character's phase changes, element and tag lists, voice and sound effects, floor walls, the
 * escape door and object positions. Each helper resolves its target the same way: the exact string
 * "Player" means the player's status from the GameState singleton, and any other string is looked
 * up as a floor monster ID, with a missing monster usually ending the call quietly. Timed effects
 * run as coroutines on this MonoBehaviour, and the private steps marked DoNotToLua are left out of
 * the SLua export. Monster movement goes one tile per call: MoveToTarget works out the start, end
 * and direction, then MoveToDirection and NextMoveToDirection call each other through
 * ReplaceMapObject callbacks until the next tile is the end tile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour {

	/* -------------------------------------------------------
	 * 全てのバッドフェーズチェンジ除去
	 * ------------------------------------------------------*/
	public void RemoveAllBadPhaseChange(string target, string range = null) {
		// Each enum value is turned into its name with +"" because RemovePhaseChange takes the
		// name as a string; range is passed to every call unchanged. A phase that is not listed
		// here is not removed by this method.
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Poison+"", range);	// どく
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.DeadlyPoison+"", range);	// どくどく
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Burn+"", range);	// 火だるま
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Ice+"", range);	// こおり
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Prison+"", range);
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Corruption+"", range);	// 腐敗
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Confusion+"", range);	// 混乱
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Surprise+"", range);	// びっくり
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Sleep+"", range);	// 眠り
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.DeepSleep+"", range);	// 深い眠り
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Coma+"", range);	// 昏睡
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.ComaForPlayer+"", range);	// プレイヤー用の昏睡
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Paralysis+"", range);	// まひ
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Laughter+"", range);	// 笑い
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Darkness+"", range);	// やみ
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Reversal+"", range);	// さかさま
		this.RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Drunk+"", range);	// 泥酔
	}

	/* -------------------------------------------------
	 * ターゲットがフェーズチェンジ状態か？
	 * ☆ 引数：
	 * target = プレーヤー "Player", モンスター 存在するモンスター ID
	 * name = フェーズチェンジの名前 (ePhaseChangeの名前)
	 * isContainPermanence = 永続のフェーズチェンジも含めるか
	 * skillID = 特定スキルのフェーズチェンジに限る場合に指定
	 * ☆ 帰還値 = ターゲットがフェーズチェンジ状態なら true
	 * Skill用スクリプト.
	 */
	public bool HasPhaseChange(string target, string name, bool isContainPermanence = true, string skillID = null) {
		// Enum.Parse is case-sensitive and throws on a name that is not an ePhaseChange member. It
		// runs before the target lookup, so a bad name throws even when the monster does not
		// exist.
		PhaseChangeMasterData.ePhaseChange phaseChange = (PhaseChangeMasterData.ePhaseChange)System.Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), name);
		// Only the exact string "Player" selects the player; every other value is treated as a
		// floor monster ID.
		if (target == "Player") {
			return GameState.GetInstance().GetPlayer().status.HasPhaseChange(phaseChange, isContainPermanence, skillID);
		} else {
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
			// An unknown monster ID gives false instead of throwing.
			return (status != null && status.HasPhaseChange(phaseChange, isContainPermanence, skillID));
		}
	}

	/* -------------------------------------------------
	 * バッドフェーズチェンジがあるか？
	 * ☆ 引数：
	 * target = プレーヤー "Player" モンスター 存在するモンスター ID
	 * ☆ 帰還値 = ターゲットはバッドフェーズチェンジが無い場合、false
	 * SlipDamage（減算ダメージ）
	 * StopAction（行動不能）
	 * HitDecrease（命中力下降）
	 * Skill用スクリプト.
	 */
	public bool HasBadPhaseChange(string target) {
		if (target == "Player") {
			// The check goes by phase type, not by phase name, so any active phase whose type is
			// SlipDamage, StopAction or HitDecrease makes this true.
			if (GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.SlipDamage)
			    || GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.StopAction)
			    || GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.HitDecrease)
			){
				return true;
			}
		} else {
			// A missing monster skips the checks and falls through to the final false.
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
			if (status != null) {
				if ( status.HasPhaseType(PhaseChangeMasterData.eType.SlipDamage)
				  || status.HasPhaseType(PhaseChangeMasterData.eType.StopAction)
				  || status.HasPhaseType(PhaseChangeMasterData.eType.HitDecrease)
				){
					return true;
				}
			}
		}
		return false;
	}

	/* -------------------------------------------------
	 * 現在フロアのモンスターにフェーズチェンジ状態のものがいるか？
	 * ☆ 引数：
	 * name = フェーズチェンジの名前 (ePhaseChangeの名前)
	 * ☆ 帰還値 = フェーズチェンジ状態のモンスターがいる場合は true
	 * Skill用スクリプト.
	 */
	public bool HasPhaseChangeFloorMonsters(string name) {
		// As in HasPhaseChange, an unknown name throws here before any monster is checked.
		PhaseChangeMasterData.ePhaseChange phaseChange = (PhaseChangeMasterData.ePhaseChange)System.Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), name);
		GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		// The array comes from GameState and may hold null slots, which are skipped.
		foreach(GameEnemyStatus monsterStatus in monsterStatusArray) {
			if (monsterStatus != null) {
				// Only the phase is passed, so the permanence and skill filters use whatever
				// defaults GameEnemyStatus.HasPhaseChange declares.
				if (monsterStatus.HasPhaseChange(phaseChange )) {
					// Returns at the first match, so later monsters are not checked.
					return true;
				}
			}
		}
		return false;
	}

	/* -------------------------------------------------
	 * 油を与えられるモンスターへ移動アニメーションを再生し、
	 * time秒後にそのモンスターへ油を付けて自分を消す。
	 * Skill用スクリプト.
	 */
	public void AddOilWithAnimation(string caller, string type, float time) {
		//■ 移動先のモンスターを見つける。
		string target = CalculateEnabledGiveOilMonsterID(caller);
		// A null or empty ID means no monster can take the oil; then no animation plays and the
		// caller stays on the floor.
		if (!string.IsNullOrEmpty(target)) {
			PlayMoveToAnimation(caller, target, type, time);
			// The coroutine waits for the same time as the move animation, so the oil is attached
			// once the caller has visibly arrived.
			base.StartCoroutine( DelayAddPhaseChange(caller, target, "Oil", time) );
		}
	}
	/// <summary>
	/// DoNotToLua keeps this coroutine out of the SLua binding, so Lua reaches it only through
	/// AddOilWithAnimation.
	/// </summary>
	[DoNotToLua]
	private IEnumerator DelayAddPhaseChange(string caller, string target, string phaseName, float time) {
		yield return new WaitForSeconds(time);
		// The phase is added while the caller still exists and is passed as its source. The caller
		// is removed only after that, with the false flag.
		AddPhaseChange(caller, target, phaseName, null);
		RemoveMonsterWithFloorMonsterID(caller, false);
	}

	// 無効化するフェーズチェンジを追加
	// ☆ 引数：
	// target（タ－ゲット）＝ "Player" プレーヤー、 モンスター 存在するモンスター ID
	// phaseChange ＝ 無効化するフェーズチェンジ名 (ePhaseChangeの名前)
	// Skill用スクリプト.
	public void AddAttachInvalidPhaseChanges(string target, string phaseChange) {
		GameBaseStatus status = null;
		if (target == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		// For a missing target the enum is never parsed, so a bad phase name does not throw in
		// that case.
		if (status != null) {
			status.AddAttachInvalidPhaseChanges((PhaseChangeMasterData.ePhaseChange)System.Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), phaseChange));
		}
	}

	// ターゲットがフェーズチェンジを無効化しているか
	// ☆ 引数：
	// target（タ－ゲット）＝ "Player" プレーヤー、 モンスター 存在するモンスター ID
	// phaseChange ＝ 調べるフェーズチェンジ名 (ePhaseChangeの名前)
	// ☆ 帰還値＝ 無効化しているか
	// Skill用スクリプト.
	public bool HasAttachInvalidPhaseChanges(string target, string phaseChange) {
		GameBaseStatus status = null;
		if (target == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		// The && short-circuits, so Enum.Parse runs only when a status was found; a missing target
		// returns false.
		return (status != null && status.IsContainAttachInvalidPhaseChanges((PhaseChangeMasterData.ePhaseChange)System.Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), phaseChange)));
	}

	// ターゲットに弱点属性を追加
	// ☆ 引数：
	// target（タ－ゲット）＝ "Player" プレーヤー、 モンスター 存在するモンスター ID
	// elements（弱点属性）＝ カンマ区切りの属性名
	// Skill用スクリプト.
	public void AddWeakElements(string target, string elements) {
		GameBaseStatus status = null;
		if (target == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if (status != null) {
			// 引数をカンマで分けて配列にする
			string[] charSeparators = new string[] {","};
			// RemoveEmptyEntries drops empty pieces, so "Fire,,Ice," gives ["Fire","Ice"]. Spaces
			// are not trimmed, so " Ice" stays a separate name. A null elements string throws when
			// the target exists.
			string[] arrayElements = elements.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
			List<string> weakElements = null;
			// ステータスがすでに持っている属性があればそれを使う
			if (status.weakElements != null && status.weakElements.Length > 0) {
				// The existing array is copied into a new list, so the new names are merged with
				// the old ones instead of replacing them.
				weakElements = new List<string>(status.weakElements);
			} else {
				weakElements = new List<string>();
			}
			// 重ならないものだけ追加する
			foreach(string element in arrayElements) {
				// Contains compares strings exactly. With existing {"Fire"} and input
				// "Fire,Ice,Ice" the result is {"Fire","Ice"}.
				if (!weakElements.Contains(element)) {
					weakElements.Add(element);
				}
			}
			// ステータスに設定する
			if (weakElements.Count > 0) {
				status.SetWeakElements(weakElements.ToArray());
			}
		}
	}

	// ターゲットに半減属性を追加
	// ☆ 引数：
	// target（タ－ゲット）＝ "Player" プレーヤー、 モンスター 存在するモンスター ID
	// elements（半減属性）＝ カンマ区切りの属性名
	// Skill用スクリプト.
	public void AddHalfElements(string target, string elements) {
		GameBaseStatus status = null;
		if (target == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if (status != null) {
			// 引数をカンマで分けて配列にする
			string[] charSeparators = new string[] {","};
			// Same merge as AddWeakElements, applied to halfElements: empty pieces are dropped and
			// names are not trimmed.
			string[] arrayElements = elements.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
			List<string> halfElements = null;
			// ステータスがすでに持っている属性があればそれを使う
			if (status.halfElements != null && status.halfElements.Length > 0) {
				halfElements = new List<string>(status.halfElements);
			} else {
				halfElements = new List<string>();
			}
			// 重ならないものだけ追加する
			foreach(string element in arrayElements) {
				// Duplicates against both the existing half elements and earlier input names are
				// skipped.
				if (!halfElements.Contains(element)) {
					halfElements.Add(element);
				}
			}
			// ステータスに設定する
			if (halfElements.Count > 0) {
				status.SetHalfElements(halfElements.ToArray());
			}
		}
	}

	// ターゲットに無効属性を追加
	// ☆ 引数：
	// target（タ－ゲット）＝ "Player" プレーヤー、 モンスター 存在するモンスター ID
	// elements（無効属性）＝ カンマ区切りの属性名
	// Skill用スクリプト.
	public void AddInvalidElements(string target, string elements) {
		GameBaseStatus status = null;
		if (target == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if (status != null) {
			// 引数をカンマで分けて配列にする
			string[] charSeparators = new string[] {","};
			// Same split and merge as the other element helpers, here for invalidElements.
			string[] arrayElements = elements.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
			List<string> invalidElements = null;
			// ステータスがすでに持っている属性があればそれを使う
			if (status.invalidElements != null && status.invalidElements.Length > 0) {
				invalidElements = new List<string>(status.invalidElements);
			} else {
				invalidElements = new List<string>();
			}
			// 重ならないものだけ追加する
			foreach(string element in arrayElements) {
				if (!invalidElements.Contains(element)) {
					invalidElements.Add(element);
				}
			}
			// ステータスに設定する
			if (invalidElements.Count > 0) {
				// The merged array replaces the old one; earlier entries survive because they were
				// copied in first.
				status.SetInvalidElements(invalidElements.ToArray());
			}
		}
	}

	// ターゲットに通常攻撃タグを追加
	// ☆ 引数：
	// target（タ－ゲット）＝ "Player" プレーヤー、 モンスター 存在するモンスター ID
	// tags（通常攻撃タグ）＝ カンマ区切りのタグ名
	// Skill用スクリプト.
	public void AddNormalAttackTag(string target, string tags) {
		GameBaseStatus status = null;
		if (target == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if (status != null) {
			// 引数をカンマで分けて配列にする
			string[] charSeparators = new string[] {","};
			// The comma rule for tags is the same as for elements; the status array read and
			// written here is normalAttackTag.
			string[] arrayElements = tags.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
			List<string> normalAttackTags = null;
			// ステータスがすでに持っているタグがあればそれを使う
			if (status.normalAttackTag != null && status.normalAttackTag.Length > 0) {
				normalAttackTags = new List<string>(status.normalAttackTag);
			} else {
				normalAttackTags = new List<string>();
			}
			// 重ならないものだけ追加する
			foreach(string tag in arrayElements) {
				// Tags are compared exactly, so "Slash" and "slash" are kept as two tags.
				if (!normalAttackTags.Contains(tag)) {
					normalAttackTags.Add(tag);
				}
			}
			// ステータスに設定する
			if (normalAttackTags.Count > 0) {
				status.SetNormalAttackTag(normalAttackTags.ToArray());
			}
		}
	}

	// ターゲットに通常攻撃の属性を追加
	// ☆ 引数：
	// target（タ－ゲット）＝ "Player" プレーヤー、 モンスター 存在するモンスター ID
	// elements（通常攻撃属性）＝ カンマ区切りの属性名
	// Skill用スクリプト.
	public void AddNormalAttackElements(string target, string elements) {
		GameBaseStatus status = null;
		if (target == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if (status != null) {
			// 引数をカンマで分けて配列にする
			string[] charSeparators = new string[] {","};
			// Same merge again, this time into normalAttackElements through
			// SetNormalAttackElements.
			string[] arrayElements = elements.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
			List<string> normalAttackElements = null;
			// ステータスがすでに持っている属性があればそれを使う
			if (status.normalAttackElements != null && status.normalAttackElements.Length > 0) {
				normalAttackElements = new List<string>(status.normalAttackElements);
			} else {
				normalAttackElements = new List<string>();
			}
			// 重ならないものだけ追加する
			foreach(string element in arrayElements) {
				if (!normalAttackElements.Contains(element)) {
					normalAttackElements.Add(element);
				}
			}
			// ステータスに設定する
			if (normalAttackElements.Count > 0) {
				status.SetNormalAttackElements(normalAttackElements.ToArray());
			}
		}
	}

	// 効果音を一回再生する。
	// ☆ 引数：
	// name = 効果音の名前
	// Skill用スクリプト.
	public void PlaySingleSE(string name) {
		DRAudioManager.GetInstance().PlaySE(name, null);
	}

	/* --------------------------------------
	 * ループ再生中の効果音を一時停止する。
	 * Skill用スクリプト.
	 */
	public void PauseLoopSE() {
		DRAudioManager.GetInstance().PauseLoopSE();
	}


	/* --------------------------------------
	 * PauseLoopSEで一時停止した効果音を再開する。
	 * Skill用スクリプト.
	 */
	public void ResumeLoopSE() {
		DRAudioManager.GetInstance().ResumeLoopSE();
	}

	/* --------------------------------------
	 * プレイヤーかモンスターの声を再生する。
	 * PlaySEとほぼ同じだが、キャラクターのステータスのAddVoicePitch()で得たピッチを適用する。
	 * ☆　引数：
	 * caller（起源）＝ "Player"（プレイヤー）、モンスター＝存在するモンスターのID
	 * name（音）＝　効果音の名前
	 * Skill用スクリプト.
	 */
	public void PlayVoice(string caller, string name) {
		// The pitch stays 0f when the caller is neither the player nor an existing monster, so the
		// voice still plays.
		float pitch = 0f;
		GameBaseStatus status = null;
		if (caller == "Player") {
			status = GameState.GetInstance().GetPlayer().status;
		} else {
			status = GameState.GetInstance().GetFloorMonsterStatus(caller);
		}
		if (status != null) {
			// The pitch is whatever AddVoicePitch returns for this character, and it is passed as
			// the last argument to PlaySE.
			pitch = status.AddVoicePitch();
		}
		DRAudioManager.GetInstance().PlaySE(name, 0f , null, pitch);
	}

	/* -----------------------------------------
	 * 現在のフロアのBGMを再生する。
	 * Skill用スクリプト.
	 */
	public void PlayCurrentFloorBGM() {
		GameState.GetInstance().PlayCurrentFloorBGM();
	}



	// 壁を消す
	// ※ フロアの外周の壁は消さない
	// ☆ 引数：
	// row（行）＝　行数（0 ～ フロアのサイズ – 1 ）
	// col（列）＝　列数（0 ～ フロアのサイズ – 1 ）
	// direction（消す壁）＝　Top, Bottom, Left , Right
	// skipEffectAnim = エフェクトのアニメをスキップするか
	// Skill用スクリプト.
	public void RemoveWall(int row, int col, string direction, bool skipEffectAnim = false) {
		// result records whether anything on the tile changed, so the wall animation plays only
		// for a real removal.
		bool result = false;
		//■ 情報拾う。
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		// Dimension 0 of mapData is rows and dimension 1 is columns, matching the [row, col]
		// indexing below.
		int maxRow = mapData.GetLength(0);
		int maxCol = mapData.GetLength(1);
		//■ 指定された壁を消す。
		if (direction == "Top") {
			// A Top side on row 0 is the outer edge and is never cleared. Only this tile's side is
			// edited; the bottom of the tile above is left as it is.
			if (row != 0) {
				// A side counts as a wall if either its passability is not Pass or its design is
				// not None, and both are reset together.
				if (mapData[row, col].top != TileInfo.eWall.Pass || mapData[row, col].topDesign != TileInfo.eWallDesign.None) {
					mapData[row, col].top = TileInfo.eWall.Pass;
					mapData[row, col].topDesign = TileInfo.eWallDesign.None;
					result = true;
				}
			}

		} else if (direction == "Bottom") {
			// The bottom edge of the last row (maxRow-1) is the outer wall and is kept.
			if (row != maxRow-1 ) {
				if (mapData[row, col].bottom != TileInfo.eWall.Pass || mapData[row, col].bottomDesign != TileInfo.eWallDesign.None) {
					mapData[row, col].bottom = TileInfo.eWall.Pass;
					mapData[row, col].bottomDesign = TileInfo.eWallDesign.None;
					result = true;
				}
			}
	
		} else if (direction == "Left") {
			// The left side of column 0 is the outer wall and is kept.
			if (col != 0) {
				if (mapData[row, col].left != TileInfo.eWall.Pass || mapData[row, col].leftDesign != TileInfo.eWallDesign.None) {
					mapData[row, col].left = TileInfo.eWall.Pass;
					mapData[row, col].leftDesign = TileInfo.eWallDesign.None;
					result = true;
				}
			}
	
		} else if (direction == "Right") {
			// The right side of the last column is the outer wall and is kept. A direction string
			// other than the four names changes nothing.
			if (col != maxCol-1 ) {
				if (mapData[row, col].right != TileInfo.eWall.Pass || mapData[row, col].rightDesign != TileInfo.eWallDesign.None) {
					mapData[row, col].right = TileInfo.eWall.Pass;
					mapData[row, col].rightDesign = TileInfo.eWallDesign.None;
					result = true;
				}
			}
		}

		// The animation is asked for only when a side was really cleared, so repeated calls on an
		// open side play nothing.
		if (result) {
			//■ 表示更新。
			GameViewController.GetInstance().GetMapView().PlayWallAnimation(row, col, direction, skipEffectAnim);
		}
	}
	
	/* ----------------------------
	 * フロア全体の壁を消す
	 * 暗闇フロアならガイド壁のアニメーションを再生する
	 * ☆　引数：
	 * skipEffectAnim = エフェクトのアニメをスキップするか
	 * Skill用スクリプト.
	 */
	public void RemoveWallAll(bool skipEffectAnim = false) {
		// 情報拾う。
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		// Every side of every tile is passed through RemoveWall, which skips the outer edges and
		// sides that are already open. Each side that was cleared plays its own animation.
		int maxRow = mapData.GetLength(0);
		int maxCol = mapData.GetLength(1);
		
		// それぞれの壁を消す。
		for (int row= 0; row<maxRow; row++) {
			for (int col= 0; col<maxCol; col++) {
				// Calling all four directions on every tile also clears the matching side of each
				// neighbour, because the loop visits that neighbour as well.
				RemoveWall(row, col, "Top", skipEffectAnim);
				RemoveWall(row, col, "Bottom", skipEffectAnim);
				RemoveWall(row, col, "Left", skipEffectAnim);
				RemoveWall(row, col, "Right", skipEffectAnim);
			}
		}

		GamePlayer player = GameState.GetInstance().GetPlayer();
		DungeonsMasterData floorMaster = PlayerParamsManager.GetInstance().getDungeonMaster();
		// The guide-wall animation is played when the floor is a darkness floor in the dungeon
		// master data, or when GameState reports that its darkness count is zero.
		if (floorMaster.IsDarkness(player.GetCurrentFloor(), player.floorType, player.specialFloorID) ||
		    GameState.GetInstance().IsDarknessCountZero()) {
			DarknessFloorView view = GameViewController.GetInstance().GetDarknessFloorView();
			// A floor without a darkness view skips the guide-wall step.
			if (view != null) {
				view.PlayShowGuideWallAnimation(false);
			}
		}
	}

	/* ------------------------------------------
	 * 脱出扉を設置する
	 * ☆ 引数
	 * (range) 設置できるマスの範囲。その中からランダムで一つ選ぶ
	 * (prefName) 再生するエフェクトのプレハブ
	 * (animName) 再生するアニメーション名
	 * (createInterval) エフェクト再生から扉の設置までの時間
	 * (openInterval) 扉の設置から開放までの時間
	 * ※ prefName か animName が空ならエフェクトは再生しない
	 */
	public void CreateEscapeDoor(string range, string prefName, string animName, float createInterval = 0f, float openInterval = 0f) {
		// The index vectors keep the column in x and the row in y, as the casts in
		// ExecuteCreateEscapeDoor show.
		Vector2[] createIndexArray = CalculateSetEscapeDoorIndexArray(range);
		if (createIndexArray != null && createIndexArray.Length > 0) {
			// The integer Random.Range excludes its upper bound, so each candidate index from 0 to
			// Length-1 can be picked. A null or empty result places no door.
			int index = Random.Range(0, createIndexArray.Length);
			Vector2 createIndex = createIndexArray[index];
			base.StartCoroutine(ExecuteCreateEscapeDoor(createIndex, prefName, animName, createInterval, openInterval));
		}
	}
	[DoNotToLua]
	private IEnumerator ExecuteCreateEscapeDoor(Vector2 doorIndex, string prefName = null, string animName = null, float createInterval = 0f, float openInterval = 0f) {
		// The effect plays only when both the prefab name and the animation name are given.
		bool isShowAnimation = !string.IsNullOrEmpty(prefName) && !string.IsNullOrEmpty(animName);
		if (isShowAnimation) {
			// GetTileRootPosition takes the row first, so the vector's y is passed before its x.
			Vector2 pos = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)doorIndex.y, (int)doorIndex.x);
			PlayEffect(prefName, animName, (int)pos.x, (int)pos.y);
			// 扉の設置までの待ち時間
			if (createInterval > 0f) {
				yield return new WaitForSeconds(createInterval);
			}
		}
		// 脱出扉を出します。
		DoorTextView doorText = GameViewController.GetInstance().GetGameUIView().AddEscapeDoorText();
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		GameViewController.GetInstance().GetMapView().AddEscapeDoorView((int)doorIndex.y, (int)doorIndex.x, doorText, mapData[(int)doorIndex.y, (int)doorIndex.x].designID);
		GameViewController.GetInstance().GetMapView().GetEscapeDoorView().GetTextView().SetEnabledExitText(true);
		GameViewController.GetInstance().GetMapView().GetEscapeDoorView().SetDoorType(DoorView.eDoorType.Goal);
		// 裏にあるアイテムは消す。
		if (mapData[(int)doorIndex.y, (int)doorIndex.x].type == TileInfo.eType.Item) {
			GameViewController.GetInstance().GetMapView().SetActiveItem((int)doorIndex.y, (int)doorIndex.x, false, TileInfo.eType.None);
		}
		// Marking the tile Escape is what turns it into the exit in the map data; the view calls
		// above only draw it.
		mapData[(int)doorIndex.y, (int)doorIndex.x].type = TileInfo.eType.Escape;
		GameViewController.GetInstance().GetMapView().GetEscapeDoorView().GetTextView().ShowText();
		// 下部のイベントBGを設定する。
		Vector2 doorPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)doorIndex.y, (int)doorIndex.x);
		// The bottom background is set from the door tile's root position, with the "Escape" key.
		GameViewController.GetInstance().SetRenderBottomBGParameter("Escape", doorPosition, true);
		// openInterval is waited on in both branches, whether or not the effect played.
		if (openInterval > 0f) {
			yield return new WaitForSeconds(openInterval);
		}
		if (isShowAnimation) {
			// In the animated case, Open plays as the completion callback of Opening, so the door
			// ends in the open state.
			GameViewController.GetInstance().GetMapView().GetEscapeDoorView().PlayAnimation(DoorView.eAnim.Opening, ()=>{
				GameViewController.GetInstance().GetMapView().GetEscapeDoorView().PlayAnimation(DoorView.eAnim.Open, null);
			});
		} else {
			DoorView doorView = GameViewController.GetInstance().GetMapView().GetEscapeDoorView();
			if (doorView != null) {
				// Without the effect the door plays Close, and isIgnoreDoorShowMessage is set on
				// it.
				doorView.PlayAnimation(DoorView.eAnim.Close, null);
				doorView.isIgnoreDoorShowMessage = true;
			}
		}
	}
	// フロアのオブジェクトを引き寄せる
	// 先にモンスター以外のオブジェクトを、次にモンスターを動かす。
	// ☆ 引数：
	// moveTime = 移動時間
	// Skill用スクリプト.
	public void PullFloorObjects(float moveTime) {
		// モンスター以外のオブジェクト
		List<Vector2>[] arrayItems = this.CalculateEnabledPullIndexListArray(true);
		// The first pass, with true, handles objects other than monsters. Each array entry is one
		// depth, walked in order, and each list holds x=column, y=row indices.
		if (arrayItems != null && arrayItems.Length > 0) {
			TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
			Vector2 currentPlayerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
			for (int depth=0; depth<arrayItems.Length; depth++) {
				for (int col=0; col<arrayItems[depth].Count; col++) {
					List<Vector2> pullList = arrayItems[depth];
					// The position is passed as row then column, and true marks the item pass.
					PulledObjectInfo pulledInfo = this.CalculatePulledObjectInfo((int)pullList[col].y,(int)pullList[col].x, true);
					// 移動位置が開始位置と違えば実際に移動して設定
					if (pulledInfo.startIndex != pulledInfo.pulledIndex) {
						// プレイヤーの位置まで引き寄せられたオブジェクト
						if (pulledInfo.pulledIndex == currentPlayerIndex) {
							// In this pass only objects whose pulled index is the player's tile
							// are moved; a pull that ends anywhere else changes nothing here.
							Vector3 newRootPos = (Vector3)GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)pulledInfo.pulledIndex.y, (int)pulledInfo.pulledIndex.x);
							TileInfo tileInfo1 = mapData[(int)pulledInfo.startIndex.y, (int)pulledInfo.startIndex.x];
							TileInfo tileInfo2 = mapData[(int)pulledInfo.pulledIndex.y, (int)pulledInfo.pulledIndex.x];
							// 移動
							MapObjectInfo mapObjectInfo = GameViewController.GetInstance().GetMapView().GetMapObjectInfo((int)pulledInfo.startIndex.y, (int)pulledInfo.startIndex.x);
							MapItemView mapItemView = mapObjectInfo.mapObject.GetComponent<MapItemView>();
							// The item view moves to the player's tile root position over moveTime
							// with an easeInCubic tween.
							mapItemView.MoveTo(new Vector2(newRootPos.x, newRootPos.y), null, iTween.EaseType.easeInCubic, moveTime, true);
							// アイテム情報を積む
							GameState.GetInstance().AddStackItemInfo(tileInfo1.type, tileInfo1.objectInfo, mapItemView);
							// 設置物を見えないように例外処理
							if (!GameState.GetInstance().IsNecessaryHideObject(tileInfo2)) {
								// Whether the item stays visible depends on IsNecessaryHideObject
								// for the destination tile.
								mapItemView.SetActive(true);
							} else {
								mapItemView.SetActive(false);
							}
							// The object info takes the destination row and column, so later
							// lookups find it at the player's tile.
							if (mapObjectInfo != null) {
								mapObjectInfo.row = (int)pulledInfo.pulledIndex.y;
								mapObjectInfo.col = (int)pulledInfo.pulledIndex.x;
							}
							// Once the item is stacked with AddStackItemInfo, its data is removed
							// from the start tile, with true as the flag.
							GameState.GetInstance().RemoveObjectInfo((int)pulledInfo.startIndex.y, (int)pulledInfo.startIndex.x, true);
						}
					}
				}
			}
		}
		// モンスター設定
		List<Vector2>[] arrayMonsters = this.CalculateEnabledPullIndexListArray(false);
		// The second pass, with false, handles monsters, after every item has been processed.
		if (arrayMonsters != null && arrayMonsters.Length > 0) {
			TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
			for (int depth=0; depth<arrayMonsters.Length; depth++) {
				for (int col=0; col<arrayMonsters[depth].Count; col++) {
					List<Vector2> pullList = arrayMonsters[depth];
					PulledObjectInfo pulledInfo = this.CalculatePulledObjectInfo((int)pullList[col].y,(int)pullList[col].x, false);
					// 移動位置が開始位置と違えば実際に移動して設定
					if (pulledInfo.startIndex != pulledInfo.pulledIndex) {
						// The destination root position is converted to Vector3 only so that its x
						// and y can be passed to the tweens below.
						Vector3 newRootPos = (Vector3)GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)pulledInfo.pulledIndex.y, (int)pulledInfo.pulledIndex.x);
						TileInfo tileInfo1 = mapData[(int)pulledInfo.startIndex.y, (int)pulledInfo.startIndex.x];
						TileInfo tileInfo2 = mapData[(int)pulledInfo.pulledIndex.y, (int)pulledInfo.pulledIndex.x];
						// 移動
						MapObjectInfo mapObjectInfo = null;
						// A tile in the monster pass can still hold a non-monster object; that
						// case is handled by the else branch with a plain iTween move.
						if (tileInfo1.type == TileInfo.eType.Monster) {
							mapObjectInfo = GameViewController.GetInstance().GetMapView().GetMapMonsterInfo((int)pulledInfo.startIndex.y, (int)pulledInfo.startIndex.x);
							MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView((int)pulledInfo.startIndex.y, (int)pulledInfo.startIndex.x);
							if (monsterView != null) {
								monsterView.MoveTo(new Vector2(newRootPos.x, newRootPos.y), null, iTween.EaseType.easeInCubic, moveTime, false);
								// モンスターを見えないように例外処理
								if (!GameState.GetInstance().IsNecessaryHideObject(tileInfo2)) {
									monsterView.SetActiveSprite(true);
								} else {
									monsterView.SetActiveSprite(false);
								}
							}
							// 存在中モンスターの中でターゲットの位置を探す
							GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
							foreach(GameEnemyStatus monsterStatus in monsterStatusArray) {
								// The moved monster is found by matching its current index to the
								// start index, and its stored index is then updated to the pulled
								// index.
								if (monsterStatus.GetCurrentIndex() == pulledInfo.startIndex) {
									monsterStatus.SetCurrentIndex((int)pulledInfo.pulledIndex.y, (int)pulledInfo.pulledIndex.x);
									// The fire check is given a delay 0.01 s shorter than
									// moveTime.
									GameState.GetInstance().CheckRemovePhaseChangeFire(monsterStatus, moveTime-0.01f);
								}
							}
						} else {
							mapObjectInfo = GameViewController.GetInstance().GetMapView().GetMapObjectInfo((int)pulledInfo.startIndex.y, (int)pulledInfo.startIndex.x);
							MapItemView mapItemView = mapObjectInfo.mapObject.GetComponent<MapItemView>();
							if (mapItemView != null) {
								// 設置物を見えないように例外処理
								if (!GameState.GetInstance().IsNecessaryHideObject(tileInfo2)) {
									mapItemView.SetActive(true);
								} else {
									mapItemView.SetActive(false);
								}
							}
							// The tween uses local coordinates and sends "UpdatePosition" to the
							// object when it completes.
							iTween.MoveTo(mapObjectInfo.mapObject, iTween.Hash("x", newRootPos.x, "y", newRootPos.y, "time", moveTime, "islocal", true, "OnComplete", "UpdatePosition", "easetype", iTween.EaseType.easeInCubic));
						}
						if (mapObjectInfo != null) {
							mapObjectInfo.row = (int)pulledInfo.pulledIndex.y;
							mapObjectInfo.col = (int)pulledInfo.pulledIndex.x;
						}
						// The tile data moves with the object: the destination takes the type and
						// object info, and the start becomes Normal with no object.
						tileInfo2.type = tileInfo1.type;
						tileInfo2.objectInfo = tileInfo1.objectInfo;
						tileInfo1.type = TileInfo.eType.Normal;
						tileInfo1.objectInfo = null;
					}
					//■ トラップの効果発動
					if (pulledInfo.hitObjectIndex.x >= 0f && pulledInfo.hitObjectIndex.y >= 0f) {
						TileInfo tileInfo = mapData[(int)pulledInfo.hitObjectIndex.y, (int)pulledInfo.hitObjectIndex.x];
						// Only a Trap at the hit index is revealed through ShowTrap, with false.
						if (tileInfo.type == TileInfo.eType.Trap) {
							MapObjectInfo mapObjectInfo = GameViewController.GetInstance().GetMapView().GetMapObjectInfo((int)pulledInfo.hitObjectIndex.y, (int)pulledInfo.hitObjectIndex.x);
							ShowTrap(mapObjectInfo.id, false);
						}
					}
				}
			}
		}
	}

	/* --------------------------------------
	 * モンスターを逃がして削除する
	 * モンスターはフロアの中央から遠い側の外へジャンプして逃げ、消える。
	 * ドロップは無くなる。
	 * ☆　引数：
	 * (target) 存在するモンスターのID ("Player"なら何もしない)
	 * (time) 移動時間
	 * (jumpHeight) ジャンプする高さ
	 */
	public void EscapeMonster(string target, float time, float jumpHeight) {
		// Passing "Player" does nothing; only monsters can escape.
		if (target != "Player") {
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
			if (status != null) {
				MonsterView monster = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
				if (monster != null) {
					TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
					int maxRow = mapData.GetLength(0);
					int maxCol = mapData.GetLength(1);
					
					Vector3 monsterPos = monster.GetPosition();
					// This is the middle tile. With maxCol 6, RoundToInt(3f)-1 gives column 2, and
					// the monster's x is compared with that tile's x.
					Vector3 currentPos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(Mathf.RoundToInt(maxRow/2f)-1, Mathf.RoundToInt(maxCol/2f)-1);
					
					Vector2 worldPos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(0, 1);
					// One tile width is taken as the x gap between columns 1 and 0.
					float worldOffsetX = worldPos.x - GameViewController.GetInstance().GetMapView().GetTileRootPosition(0, 0).x;
					float endPosX = 0f;
					// A monster at or right of the centre jumps to the left, two tile widths past
					// column 0. Otherwise it jumps two tile widths past the last column.
					if (monsterPos.x >= currentPos.x) {
						endPosX = GameViewController.GetInstance().GetMapView().GetTileRootPosition(0, 0).x - worldOffsetX*2f;
					} else {
						endPosX = GameViewController.GetInstance().GetMapView().GetTileRootPosition(0, maxCol-1).x + worldOffsetX*2f;
					}
					// The drop info is reset before the animation starts, so the monster drops
					// nothing when it is removed.
					status.ResetDropInfo();
					monster.PlayEscapeAnimation(time, endPosX, jumpHeight, ()=>{
						// The monster is removed only in the animation's completion callback, so
						// it stays on the map data while it jumps.
						RemoveMonsterWithFloorMonsterID(status.floorMonsterID, false);
					});
				}
			}
		}
	}

	/* ---------------------------------------
	 * モンスターをターゲットへ向けて移動させる
	 * ☆　引数：
	 * caller = 移動するモンスターのID ("Player"なら何もしない)
	 * target = "Player" プレーヤー　or モンスターのID　or "index=y|x"　or "index=y|x|time"
	 *   ※ yは一番上が0、xは一番左が0。timeは1マスの移動時間（省略時は0.2秒）
	 * */
	public void MoveToTarget(string caller, string target) {
		// Only monsters move; "Player" as caller does nothing.
		if (caller != "Player") {
			float time = 0.2f;
			// (-1,-1) stays as the value when the caller or target monster cannot be found.
			Vector2 from = new Vector2(-1f, -1f);
			Vector2 to = new Vector2(-1f, -1f);
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
			if (status != null) {
				from = status.GetCurrentIndex();
			}
			if (target == "Player") {
				to = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
			} else if (!string.IsNullOrEmpty(target) && target.StartsWith("index=")) {
				string replacedTarget = target.Replace("index=", string.Empty);
				string[] charSeparators = new string[] { "|" };
		        string[] splitedStrings = replacedTarget.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries);
				// "index=3|5" splits to ["3","5"], so to = (5,3): column 5, row 3. "index=3|5|0.3"
				// also sets the per-tile time to 0.3.
				to = new Vector2(float.Parse(splitedStrings[1]), float.Parse(splitedStrings[0]));
				if (splitedStrings.Length >= 3) {
					time = float.Parse(splitedStrings[2]);
				}
			} else {
				GameEnemyStatus targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
				if (targetStatus != null) {
					to = targetStatus.GetCurrentIndex();
				}
			}
			Vector2 moveDirection = Vector2.zero;
			// For "Player" and monster targets the direction comes from GetAttackDirection, and to
			// stays on the target's tile. The walk therefore stops on the tile before the target.
			if (!target.StartsWith("index=")) {
				// 移動ベクトルを探す。ターゲットへの攻撃方向に移動する
				BaseSSCharacterView.eDirection direction = GameState.GetInstance().GetAttackDirection(caller, target);
				if (direction == BaseSSCharacterView.eDirection.Up) {
					moveDirection.y = -1f;
				} else if (direction == BaseSSCharacterView.eDirection.Down) {
					moveDirection.y = 1f;
				} else if (direction == BaseSSCharacterView.eDirection.Left) {
					moveDirection.x = -1f;
				} else if (direction == BaseSSCharacterView.eDirection.Right) {
					moveDirection.x = 1f;
				}
			} else {
				// 移動ベクトルを探す。指定された位置の方向に移動する
				if (from.y > to.y) {
					moveDirection.y = -1f;
				} else if (from.y < to.y) {
					moveDirection.y = 1f;
				} else if (from.x > to.x) {
					moveDirection.x = -1f;
				} else if (from.x < to.x) {
					moveDirection.x = 1f;
				}
				// to is pushed one tile past the given index so the walk ends on it. From (1,1) to
				// "index=1|4", the direction is x+1 and to becomes (5,1); the monster steps to
				// (2,1), (3,1) and (4,1), then stops because the next tile is (5,1).
				to = to + moveDirection;
			}
			// The complete function is reset before the walk. When the walk ends, the item range
			// is updated first and then OnCompleteFunction runs.
			ResetCompleteFunction();
			MoveToDirection(from, to, moveDirection, status, ()=>{
				GameState.GetInstance().UpdateItemRange();
				this.OnCompleteFunction();
			}, time);
		}
	}
	[DoNotToLua]
	private void MoveToDirection(Vector2 from, Vector2 to, Vector2 direction, GameEnemyStatus status, System.Action callback, float time) {
		//■ 古い情報を消す。
		GameViewController.GetInstance().GetMapView().RemoveMapObjectInfo((int)from.y, (int)from.x);
		Vector2 nextFrom = from + direction;
		// The walk stops when the next tile equals to, so the monster stays on from; this is why
		// MoveToTarget shifts to for index targets.
		if (nextFrom == to) {
			//■ 目的地ならば、移動終了
			GameState.GetInstance().CheckRemovePhaseChangeFire(status, 0f);
			if (callback != null) {
				callback();
			}
		} else {
			//■ 対象のマスを拾う。
			TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
			// A trap in the way is removed without being triggered before the monster steps onto
			// its tile.
			if (mapData[(int)nextFrom.y, (int)nextFrom.x].type == TileInfo.eType.Trap) {
				//■ トラップの上を通ったので、削除して 移動
				GameState.GetInstance().RemoveObjectInfo((int)nextFrom.y, (int)nextFrom.x, true);
			} else if (mapData[(int)nextFrom.y, (int)nextFrom.x].type == TileInfo.eType.Monster) {
				//■ モンスターの上を通った
				TileEnemyInfo enemyInfo = mapData[(int)nextFrom.y, (int)nextFrom.x].objectInfo as TileEnemyInfo;
				// Only monsters with isObstacle are destroyed; a monster without it is left as it
				// is, and the step still happens.
				if (enemyInfo != null && enemyInfo.status.isObstacle) {
					MonsterView monster = GameViewController.GetInstance().GetMapView().GetMonsterView(enemyInfo.status.floorMonsterID);
					if (monster != null) {
						string floorMonsterID = enemyInfo.status.floorMonsterID;
						// The column passed to the die-animation replacement is the player's drag
						// column while charging and 0 otherwise.
						int col = GameState.GetInstance().IsChargePlayerState() ? GameState.GetInstance().currentPlayerDragColum : 0;
						MonsterView.eAnim dieAnimation = enemyInfo.status != null ? enemyInfo.status.GetReplaceDieAnimation(MonsterView.eAnim.Die, col) :  MonsterView.eAnim.Die;
						// A floor whose die pattern is Bug always uses DieBug, overriding the
						// replaced animation.
						MonsterView.eAnim animation = GameState.GetInstance().currentFloorDiePattern == DungeonsMasterData.eDieAnim.Bug ? MonsterView.eAnim.DieBug : dieAnimation;
						// The monster's view, HP bar and time count text are removed only when the
						// death animation finishes.
						monster.PlayAnimation(animation, ()=>{
							GameViewController.GetInstance().GetMapView().RemoveMonster(floorMonsterID);
							GameViewController.GetInstance().GetGameUIView().RemoveMonsterHPBar(floorMonsterID);
							GameViewController.GetInstance().GetGameUIView().RemoveMonsterTimeCountText(floorMonsterID);
						}, false);
					}
					// The mission result, drop reset and map data removal all happen at once,
					// without waiting for the animation.
					GameState.GetInstance().UpdateChallengeMissionResultWhenBeatMonsters(enemyInfo.status.monsterID);
					enemyInfo.status.ResetDropInfo();
					GameState.GetInstance().RemoveObjectInfo((int)nextFrom.y, (int)nextFrom.x, true);
				}
			}
			// ReplaceMapObject moves the caller one tile over time with a linear ease, and its
			// callback starts the next step.
			GameState.GetInstance().ReplaceMapObject(from, nextFrom, true, ()=>{
				NextMoveToDirection(from, to, direction, status, callback, time);
            }, iTween.EaseType.linear, time);
		}
	}
	[DoNotToLua]
	private void NextMoveToDirection(Vector2 from, Vector2 to, Vector2 direction, GameEnemyStatus status, System.Action callback, float time) {
		// NextMoveToDirection advances from by one tile and re-enters MoveToDirection with the
		// same end, direction, status, callback and time.
		Vector2 nextFrom = from + direction;
		MoveToDirection(nextFrom, to, direction, status, callback, time);
	}
}
