/*
 * Serializable trap definition with a copy constructor and a random damage roll; TrapMasterManager
 * copies these records before localizing text, leaving the stored master record unchanged.
 */
using UnityEngine;

[System.Serializable]
public class TrapMasterData
{
	public const string STAY_TRAP_SKILL_STR = "StayTrapSkillID";

	/// <summary>
	/// How the trap is triggered; None (0) is the default set by the parameterless constructor.
	/// </summary>
	public enum eType{
		None = 0,			//なし
		Stepped,			//踏んだとき
		Front,				//正面発動
		Broke,				//近く破壊
		Passing,			//通過
	}

	public string trapID;
	public string name;
	public string description;
	public TrapMasterData.eType type;
	public string skillID;
	public bool isHidden; //挙動が見えないか(敵から見えないなど)
	public int hp; //破壊されるために必要なHP 0なら破壊できない
	public int minValue;//最低値(電気床ならダメージ値など)
	public int maxValue;//最大値(電気床ならダメージ値など)
	public int turn;
	public string anim;
	public string appearText;
	public string touchDescription;//情報開示のメッセージ
	public string updateSE;
	public string damageAnim;
	public string damageSE;
	public float damageDelayTime;
	public bool isDamageShake;

	/// <summary>
	/// Every string defaults to empty rather than null and every number to zero, so a fresh record
	/// is safe to read field by field.
	/// </summary>
	public TrapMasterData ()
	{
		this.trapID = string.Empty;
		this.name = string.Empty;
		this.description = string.Empty;
		this.type = TrapMasterData.eType.None;
		this.skillID = string.Empty;
		this.isHidden = false;
		this.hp = 0;
		this.minValue = 0;
		this.maxValue = 0;
		this.turn = 0;
		this.anim = string.Empty;
		this.appearText = string.Empty;
		this.touchDescription = string.Empty;
		this.updateSE = string.Empty;
		this.damageAnim = string.Empty;
		this.damageSE = string.Empty;
		this.damageDelayTime = 0.0f;
		this.isDamageShake = false;
	}

	/// <summary>
	/// Field-by-field copy; strings are shared with the source, but reassigning them on the copy
	/// leaves the source untouched.
	/// </summary>
	public TrapMasterData (TrapMasterData data)
	{
		this.trapID = data.trapID;
		this.name = data.name;
		this.description = data.description;
		this.type = data.type;
		this.skillID = data.skillID;
		this.isHidden = data.isHidden;
		this.hp = data.hp;
		this.minValue = data.minValue;
		this.maxValue = data.maxValue;
		this.turn = data.turn;
		this.anim = data.anim;
		this.appearText = data.appearText;
		this.touchDescription = data.touchDescription;
		this.updateSE = data.updateSE;
		this.damageAnim = data.damageAnim;
		this.damageSE = data.damageSE;
		this.damageDelayTime = data.damageDelayTime;
		this.isDamageShake = data.isDamageShake;
	}

	/// <summary>
	/// 最大値と最低値の間からランダムで返します
	/// </summary>
	public int GetDamageValue ()
	{
		// UnityEngine.Random.Range with ints excludes the upper bound, so +1 makes maxValue
		// reachable: minValue 3 and maxValue 5 yield 3, 4 or 5.
		return UnityEngine.Random.Range(this.minValue, this.maxValue+1);
	}



}
