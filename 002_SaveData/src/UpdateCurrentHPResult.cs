/// <summary>
/// HP更新の結果（最終的な値・反応・フェイズ変化）
/// </summary>
public class UpdateCurrentHPResult
{
	/// <summary>
	/// 反応。並びが優先度で、後ろほど優先される（None &lt; 弱点 &lt; 半減 &lt; 無効 &lt; 吸収 &lt; 反射）
	/// </summary>
	public enum eReaction
	{
		/// <summary>
		/// The order of these values is the priority that UpdateReaction compares, so a new value
		/// has to be placed by priority, not simply added at the end.
		/// </summary>
		None,
		Weakness,
		Half,
		Invalid,
		Absorption,
		Reflection,
	}

	/// <summary>反応</summary>
	public eReaction reaction = eReaction.None;
	/// <summary>HPの変化量（負の値がダメージ）</summary>
	public int value = 0;
	/// <summary>付与されたフェイズ変化</summary>
	public PhaseChangeMasterData.ePhaseChange phaseChange = PhaseChangeMasterData.ePhaseChange.None;
	/// <summary>解除されたフェイズ変化の種類</summary>
	public PhaseChangeMasterData.eType[] removePhaseTypeArray = null;

	/// <summary>モンスターの種類に対する耐性で反応を更新する</summary>
	public void UpdateReactionWithMonsterType( BaseToleranceMasterData tolerance, MonsterMasterData.eType type, bool ignoreReflection = false )
	{
		// Checks go from strongest to weakest and stop at the first list that holds the type. A
		// type listed as both weakness and reflection therefore counts as reflection. With
		// ignoreReflection set, a type found only in the reflection list gets no reaction from
		// this tolerance. A null tolerance leaves the reaction unchanged.
		if( tolerance == null ) return;
		if( !ignoreReflection && Contains( tolerance.reflectionMonsterTypeArray, type ) ) UpdateReaction( eReaction.Reflection );
		else if( Contains( tolerance.absorptionMonsterTypeArray, type ) ) UpdateReaction( eReaction.Absorption );
		else if( Contains( tolerance.invalidMonsterTypeArray, type ) ) UpdateReaction( eReaction.Invalid );
		else if( Contains( tolerance.halfMonsterTypeArray, type ) ) UpdateReaction( eReaction.Half );
		else if( Contains( tolerance.weaknessMonsterTypeArray, type ) ) UpdateReaction( eReaction.Weakness );
	}

	/// <summary>かかっているフェイズ変化に対する耐性で反応を更新する</summary>
	public void UpdateReactionWithPhaseChange( BaseToleranceMasterData tolerance, PhaseChangeMasterData.ePhaseChange phase, bool ignoreReflection )
	{
		// Uses the same order as the monster-type check, applied to the given phase change;
		// ignoreReflection has no default here.
		if( tolerance == null ) return;
		if( !ignoreReflection && Contains( tolerance.reflectionPhaseChangeArray, phase ) ) UpdateReaction( eReaction.Reflection );
		else if( Contains( tolerance.absorptionPhaseChangeArray, phase ) ) UpdateReaction( eReaction.Absorption );
		else if( Contains( tolerance.invalidPhaseChangeArray, phase ) ) UpdateReaction( eReaction.Invalid );
		else if( Contains( tolerance.halfPhaseChangeArray, phase ) ) UpdateReaction( eReaction.Half );
		else if( Contains( tolerance.weaknessPhaseChangeArray, phase ) ) UpdateReaction( eReaction.Weakness );
	}

	/// <summary>優先度が同じか高い反応だけ上書きする</summary>
	private void UpdateReaction( eReaction newReaction )
	{
		// Using <= means repeated updates across several tolerances keep the strongest result. For
		// example, Half then Weakness stays Half, while Half then Absorption becomes Absorption.
		if( reaction <= newReaction ) reaction = newReaction;
	}

	private static bool Contains<T>( T[] array, T value )
	{
		// A null array counts as not containing the value; IndexOf uses default equality, which
		// for enums compares their values.
		return array != null && System.Array.IndexOf( array, value ) >= 0;
	}
}
