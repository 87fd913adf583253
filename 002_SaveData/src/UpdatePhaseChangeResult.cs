/// <summary>
/// 1ターン分のフェイズ変化の結果（継続ダメージ・回復・更新/解除されたフェイズ変化）
/// </summary>
public class UpdatePhaseChangeResult
{
	/// <summary>継続ダメージ</summary>
	public int damage = 0;
	/// <summary>継続ダメージを与えたフェイズ変化</summary>
	public PhaseChangeMasterData.ePhaseChange damagePhase = PhaseChangeMasterData.ePhaseChange.None;
	/// <summary>継続ダメージのSE名</summary>
	public string slipDamageSEName = null;
	/// <summary>継続回復</summary>
	public int heal = 0;
	/// <summary>継続回復を与えたフェイズ変化</summary>
	public PhaseChangeMasterData.ePhaseChange healPhase = PhaseChangeMasterData.ePhaseChange.None;
	/// <summary>継続回復の専用エフェクトのプレハブ名</summary>
	public string healOriginalEffectPrefName = null;
	/// <summary>継続回復の専用エフェクトのアニメ名</summary>
	public string healOriginalEffectAnimName = null;
	/// <summary>酔っているか</summary>
	public bool isDrunk = false;
	/// <summary>ターンが更新されたフェイズ変化</summary>
	public PhaseChangeMasterData[] updatePhaseChangeArray = null;
	/// <summary>更新後の残りターン（updatePhaseChangeArrayと同じ並び）</summary>
	public int[] updatePhaseChangeTurnArray = null;
	/// <summary>解除されたフェイズ変化</summary>
	public PhaseChangeMasterData[] releasePhaseChangeArray = null;
}
