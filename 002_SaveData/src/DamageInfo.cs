/*
 * Holds the details of one hit: amount, attribute, element, phase, facing, range, opponent and
 * critical flag. It also turns the recorded opponent into a death-reason key through
 * GetDeadReason. That method reads the game state singleton for the player, the floor monsters and
 * the challenge result.
 */
using UnityEngine;

public class DamageInfo {
	// ダメージ情報が取得できない場合に固定で使われる定数
	/// <summary>
	/// クリアペナ.
	/// </summary>
	public const string CLEAR_PENALTY_DAMAGE = "ClearPenaltyDamage";
	/// <summary>
	/// 思考ペナ.
	/// </summary>
	public const string THINKING_PENALTY_DAMAGE = "ThinkingPenaltyDamage";
	/// <summary>
	/// 罠ダメージ.
	/// </summary>
	public const string TRAP_DAMAGE = "TrapDamage=";
	/// <summary>
	/// 滑り死亡.
	/// </summary>
	public const string SLIP_DAMAGE = "SlipDamage=";

	// ダメージ量
	public int value = 0;

	// 属性
	public SkillMasterData.eAttribute attribute = SkillMasterData.eAttribute.None;

	// 属性
	public ElementMasterData.eType element = ElementMasterData.eType.None;

	// フェイズ情報
	public PhaseChangeMasterData phaseData = null;

	// 自キャラが向いてる方向
	public BaseSSCharacterView.eDirection direction = BaseSSCharacterView.eDirection.None;

	// 攻撃の効果範囲
	public string range;

	// 攻撃相手
	public string opponent;

	// 必殺技かどうか
	public bool isCritical;

	public DamageInfo() {
		Reset();
	}

	/// <summary>
	/// Copies every field. phaseData is a reference type, so the copy and the source share the same
	/// phase object.
	/// </summary>
	public DamageInfo( DamageInfo info ) {
		value = info.value;
		attribute = info.attribute;
		element = info.element;
		phaseData = info.phaseData;
		direction = info.direction;
		range = info.range;
		opponent = info.opponent;
		isCritical = info.isCritical;
	}

	public void Reset() {
		value = 0;
		attribute = SkillMasterData.eAttribute.None;
		element = ElementMasterData.eType.None;
		phaseData = null;
		direction = BaseSSCharacterView.eDirection.None;
		// Unlike the other fields, range is reset to "Target" rather than to a null or empty
		// value.
		range = "Target";
		opponent = null;
		isCritical = false;
	}

	public string GetDeadReason() {
		// 相手の名前を取得
		string opponent_name = this.opponent;
		if ( string.IsNullOrEmpty( opponent_name ) ) {
			// When this hit names no opponent, the player's stored "opponentID" value is used
			// instead.
			opponent_name = GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryStringValue("opponentID");
		}

		string font_name = "UNKNOWN";
		if ( string.IsNullOrEmpty( opponent_name ) == false ) {
			// 相手がゲーム進行中の床の敵かどうかチェックして名前を取得する
			GameEnemyStatus enemy_status = GameState.GetInstance().GetFloorMonsterStatus( opponent_name );
			// A live floor monster's display name is preferred over any of the prefix rules below.
			if ( enemy_status != null && string.IsNullOrEmpty( enemy_status.name ) == false ) {
				// 名前が取れたので、その名前を使う
				font_name = enemy_status.name;
			}
			else {
				// 床のモンスターではない場合、罠や特殊な死因になる

				// 罠か？
				// 罠モデルの名前が含まれているので、切り取る
				if ( opponent_name.StartsWith( TRAP_DAMAGE ) ) {
					// Replace drops the prefix, so "TrapDamage=X" yields "X". A bare "TrapDamage="
					// leaves font_name as "UNKNOWN".
					string trap_name = opponent_name.Replace( TRAP_DAMAGE, string.Empty );
					if ( string.IsNullOrEmpty( trap_name ) == false ) {
						font_name = trap_name;
					}
				}
				// 滑り死亡か?
				// 死亡理由にそのままモンスターのIDが設定されるので、切り取る
				else if ( opponent_name.StartsWith(SLIP_DAMAGE) ) {
					string monsterID = opponent_name.Replace(SLIP_DAMAGE, string.Empty);
					if ( string.IsNullOrEmpty(monsterID) == false ) {
						font_name = monsterID;
					}
				}
				// クリアペナルティによる死亡は、死因として渡す名前が特別なものになっている
				else if ( opponent_name == CLEAR_PENALTY_DAMAGE ) {
					// Only an exact match counts here. Any other unmatched name falls through as
					// "UNKNOWN".
					font_name = opponent_name;
				}
			}
		}

		// 相手の名前が登録されていなかったら挑戦失敗か思考失敗のどちらかのはず
		if ( font_name == "UNKNOWN" ) {
			// The result stays "UNKNOWN" only when the player is in the charge-player state and
			// the challenge result is not Failure.
			if (GameState.GetInstance().IsChargePlayerState() == false) {
				// 思考失敗で地上に戻った
				font_name = THINKING_PENALTY_DAMAGE;
			}
			else if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure) {
				// 挑戦失敗で死亡した
				font_name = "ChallengeMissionFailure";
			}
		}

		return font_name;
	}
}
