/*
 * Describes one status effect: its category, strength values, duration, animation, sounds and
 * texts. It is serializable so that master data can fill it. The default constructor seeds neutral
 * values, and the copy constructor duplicates a record field by field. A static helper tells
 * whether a status currently holds one of the effects treated as stopping movement.
 */
using UnityEngine;

/// <summary>
/// フェイズ変化のマスターデータクラス
/// </summary>
[System.Serializable]
public class PhaseChangeMasterData
{
	//分類用Enum
	public	enum	ePhaseChange	{ None = 0, Poison, DeadlyPoison, Burn, Corruption, Confusion, Surprise, Sleep, DeepSleep, Paralysis, Iron, Ice,
		Short, Laughter, Darkness, Buff, Falcon, BruteForce, BruteForce2, PhysicsAbatement, MagicHalf, MagicInvincible, MagicReflection, RecoveryGradually,
		Metamorphosis, Lamp, Invisible, Oil, Fire, Prison, Coma, ComaForPlayer, Ghost, Small, Invincible, InvincibleReflection, Reversal, Empty, Drunk}
	public	enum	eType	{ None = 0, SlipDamage, StopAction, HitDecrease, Buff, PhysicsDefense, MagicDefense, RecoveryGradually, Metamorphosis, Floor,
		Unique, Ghost, Small, Invincible, Empty }

	public	string				name;						//名称
	public	string				description;				//説明
	public	eType				type;						//分類
	public	ePhaseChange		phaseChange;				//フェイズ変化
	public	int					priority;					//優先順位
	public	int					turn;						//ターン数
	public	int					value;						//値
	public	int					valueBlur;					//値perムラ
	public	int					valuePar;					//値par（パーセント）
	public	int					recovery;					//回復量
	public	string				effect;						//エフェクト
	public	bool				isLoopAnim;					//ループアニメーションにするかどうか
	public	string				anim;						//アニメーション
	public	int					animFrameEnd;				//アニメーション終了フレーム
	public	string				disableText;				//無効時のテキスト
	public	string				disableStarText;			//無効時のテキスト（星）
	public	BaseStatusInfo		buffStatus;					//バフステータス値
	public	BaseStatusInfo		buffStatusPar;				//バフステータス値par（パーセント）
	public	int					probability;				//確率
	public	ePhaseChange		multiplePhaseChange;		//マルチフェイズ変化
	public	bool				isPermanence;				//永続化かどうか
	public	string				removeText;					//消滅時テキスト
	public	string				firstDescription;			//初見詳細説明
	public	string				slipDamageSEName;				//スリップダメージSE
	public	string				loopSEName;				//効果音ループSE
	public	string				updateSEName;				//更新効果音SE
	public	bool				isDamageUpdate;				//ダメージ更新かどうか
	public	string				updateText;					//更新テキスト
	public	string				effectPrefName;				//フェイズエフェクトプレハブ名
	public	string				effectAnimName;				//フェイズエフェクトアニメーション名

	//コンストラクタ
	public PhaseChangeMasterData()
	{
		name								= string.Empty;
		description							= string.Empty;
		type								= eType.None;
		phaseChange							= ePhaseChange.None;
		priority							= 0;
		turn								= 0;
		value								= 0;
		valueBlur							= 0;
		valuePar							= 0;
		recovery							= 0;
		effect								= string.Empty;
		isLoopAnim							= true;
		anim								= string.Empty;
		// A -1 here marks that no end frame is set.
		animFrameEnd						= -1;
		disableText							= string.Empty;
		disableStarText						= string.Empty;
		// The buff fields are references to BaseStatusInfo objects and start null. Code reading
		// them must handle a missing buff.
		buffStatus							= null;
		buffStatusPar						= null;
		// Defaults to 100, the full chance.
		probability							= 100;
		multiplePhaseChange					= ePhaseChange.None;
		isPermanence						= false;
		removeText							= null;
		firstDescription					= null;
		slipDamageSEName					= null;
		loopSEName							= null;
		updateSEName						= null;
		isDamageUpdate						= false;
		updateText							= null;
		effectPrefName						= null;
		effectAnimName						= null;
	}

	//コピーコンストラクタ
	public	PhaseChangeMasterData(PhaseChangeMasterData data)
	{
		name								= data.name;
		description							= data.description;
		type								= data.type;
		phaseChange							= data.phaseChange;
		priority							= data.priority;
		turn								= data.turn;
		value								= data.value;
		valueBlur							= data.valueBlur;
		valuePar							= data.valuePar;
		recovery							= data.recovery;
		effect								= data.effect;
		isLoopAnim							= data.isLoopAnim;
		anim								= data.anim;
		animFrameEnd						= data.animFrameEnd;
		disableText							= data.disableText;
		disableStarText						= data.disableStarText;
		// BaseStatusInfo is a class, so the copy shares these two buff objects with the source. A
		// change made through either record shows in both.
		buffStatus							= data.buffStatus;
		buffStatusPar						= data.buffStatusPar;
		probability							= data.probability;
		multiplePhaseChange					= data.multiplePhaseChange;
		isPermanence						= data.isPermanence;
		removeText							= data.removeText;
		firstDescription					= data.firstDescription;
		slipDamageSEName					= data.slipDamageSEName;
		loopSEName							= data.loopSEName;
		updateSEName						= data.updateSEName;
		isDamageUpdate						= data.isDamageUpdate;
		updateText							= data.updateText;
		effectPrefName						= data.effectPrefName;
		effectAnimName						= data.effectAnimName;
	}

	//移動を止めるアクションフェイズを持っているかどうか
	public	static	bool	HasEnableMoveStopActionPhase(GameBaseStatus status)
	{
		// True if the status holds Confusion, Iron, Reversal or Drunk. Any one of them is enough,
		// and the order of the checks does not change the result.
		if (status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion))
		{
		    return true;
		}

		if (status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
		{
			return true;
		}

		if (status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal))
		{
			return true;
		}

		if (status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk))
		{
			return true;
		}

		return false;
	}
}
