/*
 * Defines the equipment master row (EquipmentsMasterData), its matching entries
 * (MatchEquipmentData), a ScriptableObject holding parallel key and row arrays, and a lazily
 * created manager that serves rows from a built-in Resources asset and an optional downloaded
 * asset. Lookups try the downloaded asset first and fall back to the built-in one. The built-in
 * asset is loaded on first use unless an earlier load threw. Key and match lists are cached.
 * SetMasterDataObjectAdd clears only the key cache, so ForceUpdateMatchEquipmentDataArray must be
 * called for the match list to reflect a newly set asset.
 */
using SLua;
using System;
using System.Collections.Generic;
using UnityEngine;

//! マッチング可能な装備情報
[Serializable]
public class MatchEquipmentData
{
    /// <summary>
    /// Prefix of unlockFlagName that marks a stamp-sheet flag; the count follows the colon.
    /// </summary>
    private const string STAMP_FLAG_PREFIX = "Stamp:";
	//! 装備のID
	public string equipID;
	//! マッチング可能な装備のID配列
	public string[] matchEquipItemIDs;
	//! マッチング可能な装備用のスキルID配列
	public string[] matchSkillIDs;
	//! マッチングスキルID
	public string matchID;
	//! 計算用の味方への補正値のステータス：HP
	public int matchHp; 	
	//! 計算用の味方への補正値のステータス：攻撃力
	public int matchAtk;
	//! 計算用の味方への補正値のステータス：防御力
	public int matchDef;
	//! 計算用の味方への補正値のステータス：素早さ
	public int matchSpeed;
	//! 計算用の味方への補正値のステータス：命中力
	public int matchAccuracy;
	//! 計算用の味方への補正値のステータス：運
	public int matchLuck;
	//! 計算用の味方への補正値のステータス：ガード
	public int matchGuard;
	//! GUIに表示するマッチング効果のメッセージ
	public string matchMessage;
	//! マッチング可能な装備タイプ（全種別か？チンかSPGか？）
	public string matchType;
	//! 解放する隠しフラグ
	public string unlockFlagName;
	
	/// <summary>
	/// The int fields would start at zero anyway, so matchAtk, which is not listed here, is also
	/// zero.
	/// </summary>
	public MatchEquipmentData()
	{
        matchHp = 0;
        matchDef = 0;
        matchSpeed = 0;
        matchAccuracy = 0;
        matchLuck = 0;
		matchGuard = 0;
	}
	
	//! マッチング可能な装備IDの数
	public int matchSkillIDNum
	{
		// Counts non-empty entries of matchEquipItemIDs, not matchSkillIDs. For example, {"A", "",
		// null, "B"} gives 2.
		get
		{
			int num = 0;
			if(matchEquipItemIDs != null && matchEquipItemIDs.Length > 0)
			{
				for(int i = 0; i < matchEquipItemIDs.Length; i++)
				{
					if(!string.IsNullOrEmpty(matchEquipItemIDs[i]))
					{
						num ++;
					}
				}
			}
			return num;
		}	
	}

    public String GetLocalizedMatchMessage()
    {
        // The lookup key is "<matchID>_Description". Getting the key itself back means no
        // localized text exists, so the row's matchMessage is used instead.
        string localizedid = string.Format("{0}_Description", this.matchID);
        string name = LocalizedStringManager.GetInstance().getLocalizedString(localizedid, true);
        if(localizedid == name)
        {
            Debug.LogWarning(string.Format(
                                      "MatchEquipmentData GetLocalizedMatchMessage localizedID{0} are not exist", localizedid));
            name = this.matchMessage;
        }
        return name;
    }

    public bool IsStampSheetFlag()
	{
        return unlockFlagName.StartsWith(STAMP_FLAG_PREFIX);
	}

	/// <summary>
	/// Returns the number after the colon minus one. A stamp flag always contains a colon, so
	/// words[1] exists. "Stamp:3" gives 2, a non-stamp flag gives 1-1=0, and an unparsable count
	/// makes TryParse store 0, which gives -1.
	/// </summary>
	public int GetStampSheetCont()
	{
		int result = 1;
		var words = unlockFlagName.Split(':');
		if (IsStampSheetFlag() && 1 <= words.Length)
		{
			int.TryParse(words[1], out result);
		}
		return result - 1;
	}
}

//! マスターデータ1行分
[Serializable]
public class EquipmentsMasterData
{
	//! 固有ID
	public int uid;
	//! 強化レベル
	public int enhanceLevel;
	//! HP増分
	public int hp;
	//! AP増分
	public int atk;
	//! 防御力増分
	public int def; 			
	//! 素早さ増分
	public int speed; 			
	//! 命中力増分
	public int accuracy; 		
	//! 運増分
	public int luck;
	//! ガード増分
	public int guard;
	//! 売却値
	public int sell;
	//! レア度
	public int rare;
	//! 両手持ちフラグ
	public bool isTwoHanded;
	//! 付与スキル
	public string[] skillIDs;
	//! 付与スキル開放レベル
	public int[] skillUnlockLevels;
	//! 進化先ID
	public string evolutionItemID;
	//! 進化に必要なアイテムID
	public string[] evolutionItemIDs;
	//! 強化経験値
	public int enhanceBaseExp;
	//! 強化タイプ
	public string enhanceLevelType;
	//! 強化行列タイプ
	public string enhanceMatrixType;
	//! スキル取得演出ID
	public string skillGetDemoID;
	//! 進化サイン演出ID
	public string evoSignDemoID;
	//! 進化演出ID
	public string evoDemoID;
	//! アイコン画像名
	public string icon;
	//! 拡張表示用画像名
	public string texture;
	//! 武器の名前
	public string name;
	//! 武器の説明
	public string desc;
	//! 素材名
	public string material;
	//! 表示用ソートID(探索メニュー用)
	public string sort;
	//! マッチング可能装備リスト
	public List<MatchEquipmentData> matchEquip;
	//! ミッションタグ
	public string missionTag;
	//! レジェンドフラグ.
	public bool isLegend;
	//! ローカライズエディタから取得したのを装備IDを格納する
	private string _id;
	
	/// <summary>
	/// Rarity starts at 1, so enhanceMaxLevel is 5 for an unset row. There are five skill slots and
	/// five evolution-item slots; skill IDs stay null while evolution IDs start empty.
	/// </summary>
	public EquipmentsMasterData()
    {
		enhanceLevel =	0;
        hp =			0;
        atk =			0;
        def =			0;
        speed =			0;
        accuracy =		0;
        luck =			0;
		guard = 0;
        sell =			0;
        rare =			1;
        isTwoHanded	=   false;
		enhanceBaseExp = 0;
		enhanceLevelType = "expType_1";
		material = "none";
		
		int num = 5;
		skillIDs = new string[num];
		skillUnlockLevels = new int[num];
		for (int i = 0; i < num; i++)
		{
			skillUnlockLevels[i] = 0;
		}
		
		int num2 = 5;
		this.evolutionItemIDs = new string[num2];
		for (int j = 0; j < num2; j++)
		{
			this.evolutionItemIDs[j] = string.Empty;
		}
		this.evolutionItemID = string.Empty;
		
		skillGetDemoID = string.Empty;
		evoSignDemoID = string.Empty;
		evoDemoID = string.Empty;
		
		matchEquip = new List<MatchEquipmentData>();
    }
    
    //! 強化レア毎に必要な強化ポイント量
    public static int enhanceLevelCoefficient = 5;
    
    //! レアから強化上限を求める
    public int enhanceMaxLevel
    {
    	// The enhancement cap is rarity times the shared coefficient. For example, rare 3 gives
    	// 15.
    	get{ return this.rare * EquipmentsMasterData.enhanceLevelCoefficient; }
    }
    
    //! 付与スキルを持っているかどうかを返す
    public bool hasSkill
    {
		// Checks only the first slot, so this treats skills as filled from slot 0 onward.
		get{ return skillIDs != null && !string.IsNullOrEmpty(skillIDs[0]); }
    }
	
	//! IDプロパティ
	public string id
	{
		get { return _id; }
		set { _id = value; }
	}
	
	//! スキルを所持スキルの存在数
	public int skillNum
	{
		get
		{
			// Counts non-empty skill slots anywhere in the array, unlike hasSkill.
			int num = 0;
			if(this.skillIDs != null && this.skillIDs.Length>0)
			{
				for(int i = 0; i < this.skillIDs.Length; i++)
				{
					if(!string.IsNullOrEmpty(this.skillIDs[i]))
					{
						num ++;
					}
				}
			}
			return num;
		}
	}
	
	//! 進化素材の所持アイテム数
	public int evolutionItemNum
	{
		get
		{
			int num = 0;
			if(this.evolutionItemIDs != null && this.evolutionItemIDs.Length>0)
			{
				for(int i = 0; i < this.evolutionItemIDs.Length; i++)
				{
					if(!string.IsNullOrEmpty(this.evolutionItemIDs[i]))
					{
						num ++;
					}
				}
			}
			return num;
		}
	}
	
	//! マッチング情報を取得する
	public string[] GetMatchEquipItemIDs()
	{
		// Returns the item list of the first entry whose matchType is "chin". It returns null when
		// no entry matches or the list is empty.
		if(matchEquip.Count > 0)
		{
			foreach(MatchEquipmentData data in matchEquip)
			{
				if(data.matchType == "chin")
				{
					return data.matchEquipItemIDs;
				}
			}
		}
		return null;
	}

    public string GetLocalizedName()
    {
        // Looks up "<id>_Name" and falls back to the row's name when the lookup returns the key
        // unchanged. This relies on id having been set by EquipmentsMasterManager.GetMasterData.
        string localizedid = string.Format("{0}_Name", id);
        string name = LocalizedStringManager.GetInstance().getLocalizedString(localizedid, true);
        if(localizedid == name)
        {
            Debug.LogWarning(string.Format(
                                      "EquipmentsMasterData GetLocalizedName localizedID{0} are not exist", localizedid));
            name = this.name;
        }
        return name;
    }
    
    public string GetLocalizedDescription()
    {
        string localizedid = string.Format("{0}_Description", id);
        string name = LocalizedStringManager.GetInstance().getLocalizedString(localizedid, true);
        if(localizedid == name)
        {
            Debug.LogWarning(string.Format(
                                      "EquipmentsMasterData GetLocalizedDescription localizedID{0} are not exist", localizedid));
            name = this.desc;
        }
        return name;
    }
	
	public string[] GetMissionTagArray()
	{
		// A null or empty tag gives an empty array. Otherwise the tag is split on '|' with empty
		// parts kept, so "a||b" gives {"a", "", "b"}.
		string[] array = new string[0];
		if (string.IsNullOrEmpty(this.missionTag))
		{
			return array;
		}
		string[] separator = new string[]
		{
			"|"
		};
		return this.missionTag.Split(separator, StringSplitOptions.None);
	}
}

//! 装備パネルマスターデータリスト用ScriptableObject
public class EquipmentsMasterDataObject : ScriptableObject
{
    /// <summary>
    /// masterDataKey[i] is the ID of masterDataArray[i]; the two arrays are parallel.
    /// </summary>
    public string[] 				masterDataKey;
    public EquipmentsMasterData[] 	masterDataArray;

    public EquipmentsMasterData GetMasterData(string id)
	{
        int idx = this.GetMasterIndex(id);
		if(idx >= 0)
		{
	    	return masterDataArray[idx];
		}
	    return null;
	}

    public int GetMasterIndex(string id)
	{
		// Any lookup returns -1 unless both arrays are non-empty and equal in length. Otherwise
		// the index of the first equal key is returned, or -1 if the key is absent.
		if(masterDataKey != null && 
           masterDataArray != null &&
           masterDataKey.Length > 0 &&
           masterDataArray.Length > 0 &&
           masterDataKey.Length == masterDataArray.Length)
		{
	    	return Array.IndexOf(masterDataKey, id);
		}
		return -1;
	}
}

//! 装備パネルマスターデータ管理クラス
public class EquipmentsMasterManager
{
	/// <summary>
	/// Set only when loading throws, which stops later calls from retrying. Resources.Load returns
	/// null without throwing when the asset is missing, which leaves this false, so every later
	/// call tries the load again.
	/// </summary>
	private bool 							masterDataObjectFileNotFound;
    private EquipmentsMasterDataObject 		masterDataObject;
	private EquipmentsMasterDataObject 		masterDataObjectAdd;	// New assetbundle download target
	/// <summary>
	/// Cached union of keys from both assets; null means it must be rebuilt.
	/// </summary>
	private string[]						masterDataKeyArray;
	/// <summary>
	/// Cached match entries from both assets, built on first use.
	/// </summary>
	private MatchEquipmentData[] 			matchEquipmentDataArray;
	
	public static EquipmentsMasterManager instance;

	public static EquipmentsMasterManager GetInstance()
	{
		if(instance == null)
		{
			instance = new EquipmentsMasterManager();
		}
		return instance;
	}

    public void LoadMasterData()
    {
        try
        {
            masterDataObject = Resources.Load<EquipmentsMasterDataObject>("ScriptableObject/Equipment/EquipmentsMasterDataObject");

            this.masterDataObjectFileNotFound = false;
        }
        catch (Exception)
        {
            this.masterDataObjectFileNotFound = true;
            this.masterDataObject = null;
            return;
        }
    }
	
	//! Set new asset masterdata directly.
	//! New asset will be added to the Resources one.
	public void SetMasterDataObjectAdd(EquipmentsMasterDataObject obj)
	{
		this.masterDataObjectAdd = obj;
		this.ResetMasterDataKeyArray();
	}

	//! Reset master key array.
	public void ResetMasterDataKeyArray()
	{
		this.masterDataKeyArray = null;
	}
	
	//! ターゲットとなるIDのデータ取得(IDは探索テーブルから取得する)
    public EquipmentsMasterData GetMasterData(string id)
    {
        if (masterDataObject == null &&
            this.masterDataObjectFileNotFound == false)
        {
            this.LoadMasterData();
        }

		EquipmentsMasterData master = null;
		// A downloaded row wins over a built-in row with the same ID.
		if(this.masterDataObjectAdd != null)
		{
			master = this.masterDataObjectAdd.GetMasterData(id);
		}
		if(master == null)
		{
			// Uses the UnityEngine.Object boolean test, which is also false for a destroyed asset.
			if(masterDataObject)
			{
				master = this.masterDataObject.GetMasterData(id);
			}
        	if (master == null)
        	{
		        Debug.LogWarning("EquipmentsMasterManager GetMasterData master is null. id:" + id);
			}
	    }
		
		if(master != null)
		{
			// The id is written onto the shared row object itself, which lets GetLocalizedName and
			// GetLocalizedDescription build their keys.
			master.id = id;
		}
	
        return master;
    }
	
	//! ターゲットとなるIDから配列の中身を返す
    public int GetMasterIndex(string id)
    {
        if (masterDataObject == null &&
            this.masterDataObjectFileNotFound == false)
        {
            this.LoadMasterData();
        }

		// The index points into whichever asset's array held the ID, downloaded asset first. The
		// caller cannot tell which asset that was.
		int idx = -1;
		if(this.masterDataObjectAdd != null)
		{
			idx = this.masterDataObjectAdd.GetMasterIndex(id);
		}
		if(idx < 0)
		{
			if(masterDataObject != null)
			{
				idx = this.masterDataObject.GetMasterIndex(id);
			}
        	if (idx < 0)
        	{
		        Debug.LogWarning("EquipmentsMasterManager GetMasterIndex master is null. id:" + id);
			}
	    }
		
		return idx;
    }
	
	//! マスターデータの一覧取得
    public EquipmentsMasterData[] GetMasterDataArray()
    {
        if (masterDataObject == null &&
            this.masterDataObjectFileNotFound == false)
        {
            this.LoadMasterData();
        }

		// When both assets exist, downloaded rows come first, followed by built-in rows whose keys
		// are absent from the downloaded asset. Throws if neither asset is loaded.
		if (this.masterDataObjectAdd == null || this.masterDataObject == null)
		{
			return (this.masterDataObjectAdd != null) ? this.masterDataObjectAdd.masterDataArray : this.masterDataObject.masterDataArray;
		}
		// For example, downloaded keys {A, C} and built-in keys {A, B} give rows A and C from the
		// download, then B from the built-in asset.
		List<EquipmentsMasterData> list = new List<EquipmentsMasterData>(this.masterDataObjectAdd.masterDataArray);
		for (int i = 0; i < this.masterDataObject.masterDataKey.Length; ++i)
		{
			if (Array.IndexOf(this.masterDataObjectAdd.masterDataKey, this.masterDataObject.masterDataKey[i]) < 0)
			{
				list.Add(this.masterDataObject.masterDataArray[i]);
			}
		}
		return list.ToArray();
    }
	
	//! マスターデータキーの一覧取得
    public string[]	GetMasterDataKeyArray()
    {
		if(this.masterDataKeyArray == null)
		{
			this.UpdateMasterDataKeyArray();
		}
		return this.masterDataKeyArray;
    }
	
	//! マスターデータキーUpdate
    private void UpdateMasterDataKeyArray()
    {
        if (masterDataObject == null &&
            this.masterDataObjectFileNotFound == false)
        {
            this.LoadMasterData();
        }

		// Downloaded keys come first, then built-in keys not already present. When the downloaded
		// asset is absent or has no keys, all built-in keys are copied as they are.
		List<string> keys = new List<string>();
		
		if(masterDataObjectAdd != null)
		{
			keys.AddRange(masterDataObjectAdd.masterDataKey);
		}
		
		if(masterDataObject != null)
		{
			if(keys.Count == 0)
			{
				keys.AddRange(masterDataObject.masterDataKey);
			}
			else
			{
				for(int i=0; i<masterDataObject.masterDataKey.Length; ++i)
				{
					if(keys.Contains(masterDataObject.masterDataKey[i]) == false)
					{
						keys.Add(masterDataObject.masterDataKey[i]);
					}
				}
			}
		}
		
		// If neither asset gives any key, the cache stays null and the next call rebuilds it.
		if(keys.Count > 0)
		{
		    this.masterDataKeyArray = keys.ToArray();
		}
	}
	
	//! ターゲットとなるマッチングIDのデータ取得
	public MatchEquipmentData GetMatchEquipmentData(string id)
	{
		// A linear search over the cached array; the first equal matchID wins. A miss logs an
		// error and returns null.
		MatchEquipmentData[] array = this.GetMatchEquipmentDataArray();
		for(int i=0;i<array.Length; ++i)
		{
			MatchEquipmentData data = array[i];
			if(data.matchID == id)
			{
				return data;
			}
		}	
		Debug.LogError("@@@ GetMatchEquipmentData: id=" + id);
		return null;
	}
	
	//! マッチングマスターデータの一覧取得
	public MatchEquipmentData[] GetMatchEquipmentDataArray()
	{
		if(this.matchEquipmentDataArray == null)
		{
			this.UpdateMatchEquipmentDataArray();
		}
		return this.matchEquipmentDataArray;
	}
	
	//! マッチングマスターキーUpdate
    private void UpdateMatchEquipmentDataArray()
    {
        if (masterDataObject == null &&
            this.masterDataObjectFileNotFound == false)
        {
            this.LoadMasterData();
        }

		// Among built-in rows, the first entry for each matchID is kept. Each downloaded entry
		// then replaces any earlier one with the same matchID, so downloaded data overrides
		// built-in data.
		Dictionary<string, MatchEquipmentData> data_dic = new Dictionary<string, MatchEquipmentData>();
		
		if (masterDataObject != null)
		{
			foreach(var eqData in masterDataObject.masterDataArray)
			{
				foreach(var matchEquipData in eqData.matchEquip)
				{
					if (!data_dic.ContainsKey(matchEquipData.matchID))
					{
						data_dic.Add(matchEquipData.matchID, matchEquipData);
					}
				}
			}
		}
		
		if (masterDataObjectAdd != null)
		{
			foreach (var eqData in masterDataObjectAdd.masterDataArray)
			{
				foreach(var matchEquipData in eqData.matchEquip)
				{
					if (data_dic.ContainsKey(matchEquipData.matchID))
					{
						data_dic.Remove(matchEquipData.matchID);
					}
					data_dic.Add(matchEquipData.matchID, matchEquipData);
				}
			}
		}
		
		this.matchEquipmentDataArray = new MatchEquipmentData[data_dic.Values.Count];
		data_dic.Values.CopyTo(this.matchEquipmentDataArray, 0);
    }
	
	//! マッチングマスターキーUpdate(強制更新)
	public void ForceUpdateMatchEquipmentDataArray()
	{
		this.UpdateMatchEquipmentDataArray();
	}
	
	//! 指定キーからMatchEquipmentDataのインデックスを取得する
	public int CalculateMatchEquipmentIndex(string id, int maxSortValue = 99999, int maxMatchEquipmentValue = 999, bool containsSecret = false)
	{
		// Walks the cached match list, counting positions from 1. The first entry that is of type
		// "chin" (or of any type when containsSecret is true) and lists id gives rareID = max(0, 5
		// - rarity of its first item). The result is rareID*(maxMatchEquipmentValue+1)+position,
		// so higher rarity sorts first. For example, rarity 4 at position 7 with the default 999
		// gives 1*1000+7=1007. When no entry matches, maxSortValue is returned.
		if(this.matchEquipmentDataArray == null)
		{
			this.UpdateMatchEquipmentDataArray();
		}
		
		int cnt = 0;
		int idx = maxSortValue;
		foreach(MatchEquipmentData data in this.matchEquipmentDataArray)
		{
			cnt ++;
			if(data.matchType == "chin" ||
				containsSecret)
			{
				if(data.matchEquipItemIDs != null && 
					data.matchEquipItemIDs.Length > 0 &&
					Array.IndexOf(data.matchEquipItemIDs, id) >= 0)
				{
					EquipmentsMasterData eqdata = this.GetMasterData(data.matchEquipItemIDs[0]);
					int rareID = Mathf.Max(0, 5 - eqdata.rare);
					idx = rareID * (maxMatchEquipmentValue + 1) + cnt;
					break;
				}
			}
		}
		
		return idx;
	}
	
	//! レアから強化上限を求める
	public int GetEnhanceMaxLevel(int rare)
    {
		// Same formula as enhanceMaxLevel, for a rarity that has no row object; for example, 4
		// gives 20.
		return rare * EquipmentsMasterData.enhanceLevelCoefficient;
	}
	
	//! 武器IDから伝説武器のIDを取得する
	public string ConvWeaponLegendId(string weaponId)
	{
		// Returns empty when legend enhancement is disabled. Otherwise every "Weapon_" becomes
		// "Weapon_Den", so "Weapon_Sword01" gives "Weapon_DenSword01".
		if(DRMasterManager.GetInstance().IsLegendEnhanceEnable() == false)
		{
			return string.Empty;
		}

		return weaponId.Replace("Weapon_", "Weapon_Den");
	}
	
	//! 伝説に変化できるキーかどうか
	public bool IsEnabledLegendEvolution(string id)
	{
		// True only when legend enhancement is enabled and a master row exists for the converted
		// ID. A missing row also logs a warning through GetMasterData.
		string legendID = this.ConvWeaponLegendId(id);
		if(string.IsNullOrEmpty(legendID))
		{
			return false;
		}
		return this.GetMasterData(legendID) != null;
	}
}
