/*
 * Holds one monster's master record as a serializable set of fields on top of BaseStatusInfo,
 * together with two small companion types. Drop strings in dropInfoArray or specialDropInfoArray
 * are picked at random and parsed by MonsterDropInfo into a drop type and a value. Boss drops are
 * rolled against BossBattleDropInfo probabilities, raised by boss level and by a crisis flag. The
 * text getters build keys from id, ask LocalizedStringManager for them, and fall back to the raw
 * fields when no entry exists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モンスターのマスターデータクラス
/// </summary>
[System.Serializable]
public class MonsterMasterData : BaseStatusInfo {

	//分類用Enum
	public	enum	eType	{ None=0, Slime, Beast, Undead, Insect, Green, Goblin, Flight, Magician, Knight, Ghost, Fire, Ice, Vampire, Dragon, Stone, Boss,
		Sengoku, Gold, Robot, Sacred, Dark, }
	//モンスターサイズ用Enum
	public	enum	eMonsterSize	{ Mini, Small, Medium, Large, XLarge, XXL, XXXL, ScreenAll, Namazu, DarkDBossParts, DarkDBossAlrelin }
	//HPバーサイズ用Enum
	public enum eHPBarSize { Normal, Long, }
	//特殊サブタイプ
	public enum eSubType {
		//依頼品の達成率100％表示に影響させない
		NotAffectPerfectReward,
	}

	//基本情報
	public	string				id;							//ID
	/// <summary>
	/// Kept for internal use only, as its own comment says; lookups by other code go through id.
	/// </summary>
	public	int					index;						//インデックス（外部参照しない）
	public	string				name;						//名前
	public	string				description;				//説明文
	public	eType				type;						//分類
	public  string              subType;                    //特殊分類
	public	int					beatExp;					//撃破経験値
	public	string				prefab;						//プレハブ名
	public	string				monsterAI;					//モンスターAI
	public	string				battleIdleAnim;				//バトル待機モーション
	public	string[]			weakPhaseChanges;			//弱点フェイズ変化
	public	string[]			invalidPhaseChanges;		//耐性フェイズ変化
	public	string[]			weakSkillTag;				//弱点スキル属性
	public	string[]			invalidSkillTag;			//耐性スキル属性
	public	string[]			weakElements;				//弱点属性
	public	string[]			invalidElements;			//耐性属性
	public	bool				isObstacle;					//移動中に動かないモンスター（ダイス目などのギミック）
	public	bool				isOnMoveEventTriger;        //プレイヤが踏んだら攻撃してくるギミック
	public	bool				isEnableDeath;              //死亡可能
	public	bool				isEndPoint;                 //終了地点か否か（isEnableDeathがfalseのときに使用）
	public	bool				isEnableEndPenalty;         //終了選択時に離脱してしまうペナルティを受けるか
	public	bool				isTakeoverStatus;			//モンスター倒した時にステータスを引き継ぐかどうか
	public	eMonsterSize		monsterSize;				//モンスターサイズ
	public	eHPBarSize			hpBarSize;					//HPバーのサイズ
	public	string				deadEffectPass;				//プレーヤーに倒された時に表示するエフェクトパス
	public	float				attackInterval;				//攻撃アニメから攻撃エフェクトまでの再生間隔
	public	bool				isRotate;					//向きを回転させるかどうか
	public	string				mimicryName;				//擬態名称
	public	string				mimicryDescription;			//擬態説明文
	public	string				metamorphosisTag;			//変身用タグ
	public	bool				isAppearDuringCombat;       //コンボ中に出現可能なモンスターか
	public	string				hitofudeSEName;				//筆エフェクト時に鳴らすサウンド
	public	string				attackSEName;				//攻撃SE
	public	int					attackSECount;				//攻撃SE再生回数
	public	string				attackAfterSEName;				//攻撃後SE名
	public	string				deadSEName;				//死亡SE
	public	List<BossBattleDropInfo>	bossDropItemInfoList;			//依頼専用ボスのドロップアイテム情報リスト
	/// <summary>
	/// Each value is a position in bossDropItemInfoList, read by GetDungeonDetailBossDropItemArray.
	/// </summary>
	public	List<int>			dungeonDetailItemIndexes;	//ダンジョン後入力受付項目で使用するインデックス
	public	string				beatEventID;				//撃破イベントID
	public	string				rescueEventID;				//救出イベントID
	public float collectionScale;							//魔物一覧用画像キャプチャのためのカメラと対象モンスター間のサイズ調整用
	public float scaleRate;                                 //モンスターのスケール倍率（擬態タオルが変形するのに使用）

	public string[]             dropInfoArray;              //ドロップ情報
	public string[]				specialDropInfoArray;		//特殊ドロップ情報
	public string[]				specialDropKeyArray;		//特殊ドロップKey
	public List<BossBattleDropInfo>	luckySpellBossDropItemInfoList;	//魔法発動ラッキー発生時のドロップアイテム情報リスト

	public string				attachEffectPath;			//追加で再生するエフェクトのパス
	public string				attachEffectParts;			//追加で再生するエフェクトの付ける部位

	public string[]				thiefSatoOriginDropInfo;		//Remote Configで使用するサトリ用ドロップ情報
	public string				thiefSatoOnceOrigintItemID;		//サトリ用ドロップ情報に一つだけあるアイテムID
	public string[]				thiefSatoReplaceDropInfo;		//サトリ用ドロップ情報内の処理が終わった後に上書きするドロップ情報

	public	string				onceDropItemID;							//一回ドロップ確認



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MonsterMasterData(int h, int at, int df, int spd, int ht, int l) : base(h, at, df, spd, ht, l)
	{
		// Only these fields get explicit defaults. Strings, arrays and lists stay null, so the
		// drop, boss and mimicry methods below check for null or empty before using them.
		index										= 0;
		type										= eType.None;
		beatExp										= 0;
		isObstacle									= false;
		isOnMoveEventTriger							= false;
		isEnableDeath								= true;
		isEndPoint									= false;
		isEnableEndPenalty							= true;
		isTakeoverStatus							= false;
		monsterSize									= eMonsterSize.Small;
		hpBarSize									= eHPBarSize.Normal;
		// The non-zero defaults are the ones a freshly built monster relies on: a 0.2 second
		// attack interval, one attack sound, and a neutral scale of 1.0.
		attackInterval								= 0.2f;
		isRotate									= false;
		isAppearDuringCombat						= false;
		attackSECount								= 1;
		collectionScale								= 0.0f;
		scaleRate									= 1.0f;
	}

	/// <summary>
	/// ドロップ情報算出
	/// </summary>
	public MonsterDropInfo CalculateDropInfo()
	{
		//ドロップあり
		if (dropInfoArray != null && dropInfoArray.Length > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so a 3-entry array yields
			// 0, 1 or 2 with equal chance. A string listed twice is twice as likely.
			int randomIndex	= UnityEngine.Random.Range(0, dropInfoArray.Length);

			MonsterDropInfo newMonsterDropInfo			= new MonsterDropInfo(dropInfoArray[randomIndex]);

			return newMonsterDropInfo;
		}
		//ドロップなし
		else
		{
			// The "None" string parses to dropType None, so callers always get a non-null object,
			// even when there is no drop.
			return new MonsterDropInfo("None");
		}
	}

	/// <summary>
	/// 特殊ドロップ情報算出
	/// </summary>
	public MonsterDropInfo CalculateSpecialDropInfo()
	{
		//ドロップあり
		if (specialDropInfoArray != null && specialDropInfoArray.Length > 0)
		{
			// Picks uniformly in the same way as CalculateDropInfo, but from the special array.
			int randomIndex	= UnityEngine.Random.Range(0, specialDropInfoArray.Length);
			return new MonsterDropInfo(specialDropInfoArray[randomIndex]);
		}
		//ドロップなし
		else
		{
			return new MonsterDropInfo("None");
		}
	}

	//ローカライズされた名称を取得
	public string GetLocalizedName() {
		// For id "M1" the key becomes "M1_Name".
		string localizedID = string.Format("{0}_Name", id);
		string localizedName = LocalizedStringManager.GetInstance().getLocalizedString(localizedID);
		// An answer equal to the key itself is treated as a missing entry. The code then logs a
		// warning and returns the unlocalized field.
		if(localizedID == localizedName) {
			Debug.LogWarning(string.Format("MonsterMasterData GetLocalizedName localizedID{0} are not exist", localizedID));
			localizedName = this.name;
		}
		return localizedName;
	}

	//ローカライズされた説明文を取得
	public string GetLocalizedDescription() {
		string localizedID = string.Format("{0}_Description", id);
		string localizedDesc = LocalizedStringManager.GetInstance().getLocalizedString(localizedID);
		if(localizedID == localizedDesc) {
			Debug.LogWarning(string.Format("MonsterMasterData GetLocalizedDescription localizedID{0} are not exist", localizedID));
			localizedDesc = this.description;
		}
		return localizedDesc;
	}

	//ローカライズされた擬態名称を取得
	public string GetLocalizedMimicryName()
	{
		// An empty mimicry name returns null without any lookup, so null tells the caller that the
		// monster has no mimicry text.
		if (string.IsNullOrEmpty(mimicryName))
		{
			return null;
		}

		string localizedID = string.Format("{0}_MimicryName", id);
		string localizedName = LocalizedStringManager.GetInstance().getLocalizedString(localizedID);
		if(localizedID == localizedName) {
			Debug.LogWarning(string.Format("MonsterMasterData GetLocalizedMimicryName localizedID{0} are not exist", localizedID));
			localizedName = this.mimicryName;
		}
		return localizedName;
	}

	//ローカライズされた擬態説明文を取得
	public string GetLocalizedMimicryDescription()
	{
		if (string.IsNullOrEmpty(mimicryDescription))
		{
			return null;
		}

		string localizedID = string.Format("{0}_MimicryDescription", id);
		string localizedDesc = LocalizedStringManager.GetInstance().getLocalizedString(localizedID);
		if(localizedID == localizedDesc) {
			Debug.LogWarning(string.Format("MonsterMasterData GetLocalizedMimicryDescription localizedID{0} are not exist", localizedID));
			localizedDesc = this.mimicryDescription;
		}
		return localizedDesc;
	}

	//ダンジョン後入力受付項目用アイテムID配列取得
	public string[] GetDungeonDetailBossDropItemArray()
	{
		// Returns null when no indexes are set. An empty array is still possible if every index is
		// out of range.
		if (dungeonDetailItemIndexes == null || dungeonDetailItemIndexes.Count == 0)
		{
			return null;
		}

		List<string> itemIDList	= new List<string>();
		foreach (int index in dungeonDetailItemIndexes)
		{
			// Out-of-range indexes are skipped. With 2 boss drops and indexes {0, 3}, only the
			// first drop's contentsID is returned.
			if (index < bossDropItemInfoList.Count)
			{
				itemIDList.Add(bossDropItemInfoList[index].contentsID);
			}
		}

		return itemIDList.ToArray();
	}

	//依頼専用ボスのドロップアイテムの抽選
	public string CalculateBossBattleDropContentsID(int bossLevel, bool isCrisisPlayer)
	{
		//抽選
		if (bossDropItemInfoList != null && bossDropItemInfoList.Count > 0)
		{
			// Sorts a copy, so the serialized list keeps its order.
			List<BossBattleDropInfo>	tmpList	= new List<BossBattleDropInfo>(bossDropItemInfoList);
			// Sorts by ascending probability, so the rarest entries are rolled first. List.Sort
			// does not keep the order of ties.
			tmpList.Sort(delegate(BossBattleDropInfo a, BossBattleDropInfo b){ return a.probability < b.probability ? -1 : (a.probability > b.probability ? 1 : 0); });

			foreach (BossBattleDropInfo dropInfo in tmpList)
			{
				// Each entry gets its own fresh roll. The float overload of Random.Range includes
				// both ends, 1 and 100.
				float	rate		= UnityEngine.Random.Range(1.0f, 100.0f);
				// Level 1 or below adds nothing. For example, a base of 10 at boss level 5 becomes
				// 10 + 4 × 0.5 = 12.
				float	bossLevelScore	= Mathf.Max(bossLevel - 1, 0) * 0.5f;	//依頼ボス（ネームド）の場合、ここに敵レベル補正値を足す
				float	probability	= dropInfo.probability + bossLevelScore;

                //危機的ピンチだったら3倍抽選率アップ
                if (isCrisisPlayer)
				{
					// Continuing the example, 12 becomes 36 in a crisis, so any roll of 36 or less
					// hits.
					probability *= 3;
				}

				Debug.Log("MonsterMasterData CalculateBossBattleDropContentsID rate:" + rate + " probability:" + probability + " contentsID:" + dropInfo.contentsID + " isCrisisPlayer:" + isCrisisPlayer);
				// The first entry that succeeds wins. When all entries fail, the method falls
				// through to null.
				if (rate <= probability)
				{
					return dropInfo.contentsID;
				}
			}
		}

		//ドロップなし
		return null;
	}

	//依頼専用ボスのドロップアイテム情報を持っているかどうかを返す
	public bool HasBossDropItem()
	{
		if (bossDropItemInfoList != null && bossDropItemInfoList.Count > 0)
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// Returns the type for the first tag in weakSkillTag that matches one of the strings below,
	/// following the mapping in each branch. Unmatched tags are skipped, and with no match the
	/// stored type is returned.
	/// </summary>
	public	eType	GetIconType()
	{
		if (weakSkillTag != null && weakSkillTag.Length > 0)
		{
			foreach (string tag in weakSkillTag)
			{
				if (tag == "Magician")
				{
					return eType.Magician;
				}
				else if (tag == "Beast")
				{
					return eType.Beast;
				}
				else if (tag == "Sengoku")
				{
					return eType.Sengoku;
				}
				else if (tag == "Sacred")
				{
					return eType.Ghost;
				}
				else if (tag == "Dragon")
				{
					return eType.Dragon;
				}
				else if (tag == "Robot")
				{
					return eType.Robot;
				}
				else if (tag == "Dark")
				{
					return eType.Sacred;
				}
			}
		}

		return type;
	}
}

//モンスターのドロップ情報
public class MonsterDropInfo
{
	public enum eDropType {None, Monster, Item, Treasure}

	/// <summary>
	/// Stays None unless the constructor recognizes a prefix.
	/// </summary>
	public eDropType			dropType	    = eDropType.None;//ドロップタイプ
	public string				dropValue;						//ドロップ値

	public int					dropGold = -1;							//ドロップしたゴールド枚数
	public int					useCount    = 0;							//使用回数
	public int					treasureContentsSeed = 0;				//宝箱の中身のSEED値
    public MonsterDropInfo() { }
	public MonsterDropInfo(string keyValue)
	{
		// The checks are substring tests in this order, so any text containing "None" counts as no
		// drop before the other prefixes are considered.
		if (keyValue.Contains("None"))
		{
			dropType	= eDropType.None;
		}
		else if (keyValue.Contains("Monster="))
		{
			string	tmpKey		= "Monster=";
			// The value is everything after the prefix length, which assumes the prefix starts the
			// string. For example, "Item=potion" gives "potion".
			string	monsterID	= keyValue.Substring(tmpKey.Length);
			MonsterGroupMasterData	masterData	= MonsterGroupMasterManager.GetInstance().GetMasterData(monsterID);
			// An unknown monster group downgrades the drop to None and leaves dropValue null.
			if (masterData != null)
			{
				dropType		= eDropType.Monster;
				dropValue		= masterData.GetMonsterID();
			}
			else
			{
				dropType		= eDropType.None;
			}
		}
		else if (keyValue.Contains("Item="))
		{
			string	tmpKey		= "Item=";
			string	itemID		= keyValue.Substring(tmpKey.Length);

			dropType			= eDropType.Item;
			dropValue			= itemID;
		}
		else if (keyValue.Contains("Treasure="))
		{
			string	tmpKey		= "Treasure=";
			string	treasureID	= keyValue.Substring(tmpKey.Length);

			dropType			= eDropType.Treasure;
			dropValue			= treasureID;

			// The int Range has an exclusive upper bound, so the seed falls between 1 and
			// 19999999.
			treasureContentsSeed	= UnityEngine.Random.Range(1, 20000000);
		}
	}
}

//モンスターの依頼専用ボスドロップ情報
[System.Serializable]
public class BossBattleDropInfo
{
	public	string				contentsID	= null;							//コンテンツID
	/// <summary>
	/// Used as a percentage threshold against a roll from 1 to 100, after the level and crisis
	/// adjustments.
	/// </summary>
	public	int					probability	= 0;							//抽選時の確率値
}
