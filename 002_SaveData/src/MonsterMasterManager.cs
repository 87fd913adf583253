/*
 * Serves monster master data from a base asset loaded from Resources and an optional added asset
 * that takes precedence over it, and builds the collection view from them. GetMasterData checks
 * the added asset first and falls back to the base one, while GetAllMonsterList uses only one of
 * the two. GetCollectionMonsterNum fills the cached list and counters returned by GetMonsterList,
 * GetCollectedMonsterNum, GetMasterMonsterNum and GetBeatMonsterHistoryDict, so it must run before
 * those getters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonsterMasterManager
{
	// モンスターマスターマネージャー実態.
	private static MonsterMasterManager instance = null;
	private MonstersMasterDataObject masterDataObject = null;

	private MonstersMasterDataObject masterDataObjectAdd = null;

    /// <summary>
    /// Merged key list, built on demand and kept until ResetMasterDataKeyArray clears it.
    /// </summary>
    private string[] masterDataKeyArray;

    private int _masterMonsterNum;
	private int _collectedMonsterNum;
	private List<MonsterMasterData> _monsterList;
	private Dictionary<string , bool> _beatMonsterHistoryDictionary;

	// モンスターマスターマネージャー実態取得.
	public static MonsterMasterManager GetInstance() {
		if( instance == null) {
			instance = new MonsterMasterManager();
		}
		
		return instance;
	}

	// マスターデータのロード.
	public void LoadMasterData( ) {
		if (masterDataObject == null) {
			try {
				masterDataObject = Resources.Load<MonstersMasterDataObject>("ScriptableObject/Monster/MonstersMasterDataObject");
			} catch (System.Exception) {
				masterDataObject = null;
			}
		}
	}

    public void SetMasterDataObjectAdd(MonstersMasterDataObject obj)
    {
        masterDataObjectAdd = obj;
        // Clearing the key cache makes the next collection count include the new asset's keys.
        ResetMasterDataKeyArray();
    }

    public void ResetMasterDataKeyArray()
    {
        masterDataKeyArray = null;
    }

	// マスターデータの取得.
	public MonsterMasterData GetMasterData(string id ) {
		MonsterMasterData masterData = null;

		masterData = masterDataObjectAdd != null ? masterDataObjectAdd.GetMasterData(id) : null;
		if (masterData == null && masterDataObject != null ) {
			masterData = masterDataObject.GetMasterData(id);
		}

		// Logs an error when neither asset has the ID; the caller still receives null.
		if (masterData == null)
		{
			Debug.LogError("MonsterMasterManager GetMasterData table is null. id:" + id);
		}
		return masterData;
	}

	// 全モンスターリストの取得.
	public List<MonsterMasterData> GetAllMonsterList() {
		List<MonsterMasterData> monsterList = new List<MonsterMasterData>();
		// The added asset, when present, replaces the base list entirely rather than being merged
		// with it.
		MonstersMasterDataObject targetMasterData = masterDataObjectAdd != null ? masterDataObjectAdd : masterDataObject;
		if (targetMasterData != null) {
			monsterList = targetMasterData.masterDataArray.ToList ();
		}
		return monsterList;
	}

	// 図鑑管理モンスター取得.
	public int GetCollectionMonsterNum() {
        if (masterDataKeyArray == null)
        {
            UpdateMasterDataKeyArray();
        }

        // 討伐記録.
        _beatMonsterHistoryDictionary = BeatMonsterHistoryMasterManager.LoadHistoryFlag( );

		_monsterList = new List<MonsterMasterData>();


		_collectedMonsterNum = 0;
		_masterMonsterNum = 0;
		foreach( var key in masterDataKeyArray) {
			MonsterMasterData md = GetMasterData( key );
			// Counts every key, including monsters with index 0 or no data, which are left out of
			// the collection list.
			_masterMonsterNum++;

			// 図鑑管理対象のモンスターか.
			if( md != null && md.index != 0) {
				_monsterList.Add( md );

				// 出現済みか判定.
				if( _beatMonsterHistoryDictionary != null
					&& _beatMonsterHistoryDictionary.ContainsKey( key )
					&& _beatMonsterHistoryDictionary[ key ]
				) {
					
					// Counted only when the key's beaten-history flag is present and true.
					_collectedMonsterNum ++;
				}
			}
		}

		// indexでソート.
		_monsterList.Sort( ( MonsterMasterData m1 , MonsterMasterData m2) => {
			// Sorts ascending by index, so indexes 5, 2 and 9 end up as 2, 5, 9.
			return m1.index - m2.index;
		});

		return _monsterList.Count;

	}

    private void UpdateMasterDataKeyArray()
    {
        var masterDataKeyList = new List<string>();
        if (masterDataObjectAdd != null)
        {
			masterDataKeyList.AddRange( masterDataObjectAdd.masterDataKey );
        }

        if (masterDataObject != null)
        {
            // Keys from the added asset come first, and base keys are appended only if not already
            // present, so a monster defined in both assets is listed once.
            if (masterDataKeyList.Count == 0)
            {
                masterDataKeyList.AddRange(masterDataObject.masterDataKey);
            }
            else
            {
                for (var i = 0; i < masterDataObject.masterDataKey.Length; i++)
                {
                    if (!masterDataKeyList.Contains(masterDataObject.masterDataKey[i]))
                    {
                        masterDataKeyList.Add(masterDataObject.masterDataKey[i]);
                    }
                }
            }
        }

        // With no keys from either asset, the cache stays null and is rebuilt on the next call.
        if (masterDataKeyList.Count > 0)
        {
            masterDataKeyArray = masterDataKeyList.ToArray();
        }
    }

    public Dictionary<string , bool> GetBeatMonsterHistoryDict() {
		return _beatMonsterHistoryDictionary;
	}

	public int GetCollectedMonsterNum() {
		return _collectedMonsterNum;
	}

	public List<MonsterMasterData> GetMonsterList() {
		return _monsterList;
	}

	public int GetMasterMonsterNum() {
		return _masterMonsterNum;
	}

}
