//--------------------------------------------------------------
// KPIグループ情報マネージャー
//--------------------------------------------------------------

using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class KpiGroupInfoManager {
	private static KpiGroupInfoManager m_Instance;

	private List<KpiGroupInfo> m_KpiGroupInfoList = new List<KpiGroupInfo> ();

	public static KpiGroupInfoManager I {
		get {
			if (m_Instance == null) {
				m_Instance = new KpiGroupInfoManager ();
			}
			return m_Instance;
		}
	}

	private KpiGroupInfoManager()
	{
		LoadMasterData ();
	}


	//--------------------------------------------------------------
	// マスターデータ読み込み
	//--------------------------------------------------------------
	private void LoadMasterData() {
		// A null list leaves no groups, so TrackEventCurrentGroup sends nothing.
		string[] paramStrList = DRMasterManager.GetInstance().GetMasterData().kpiGroupInfos;
		if (paramStrList == null) {
			return;
		}
		foreach (string paramStr in paramStrList) {
			KpiGroupInfo item = new KpiGroupInfo (paramStr);
			m_KpiGroupInfoList.Add (item);
		}
	}


    //--------------------------------------------------------------
    // ユーティリティ
    //--------------------------------------------------------------
    private List<string> GetTargetKpiGroupNameList(long unixTime) {
        // Half-open range: a group with from 100 and to 200 matches times 100 through 199 but not
        // 200; a group whose to date failed to parse (0) never matches a positive time.
        return m_KpiGroupInfoList.Where (x => unixTime >= x.targetFromDateUnixTime && unixTime < x.targetToDateUnixtime).Select (x => x.groupName).ToList ();
    }


    //--------------------------------------------------------------
    // 功績系データ
    //--------------------------------------------------------------
    public void TrackEventCurrentGroup (string category, string eventName) {
        Debug.Log ("[KpiGroupInfoManager.TrackEventCurrentGroup]" + category + " : " + eventName);

        // Groups are chosen by the saved game start time, not the current time; a start time of
        // zero or below sends nothing.
        long gameStartUnixTime = SaveDataManager.GetInstance ().PersistentData.gameStartUnixTime;
        if (gameStartUnixTime <= 0) {
            return;
        }
        var kpiGroupNameList = GetTargetKpiGroupNameList (gameStartUnixTime); 
        foreach (string kpiGroupName in kpiGroupNameList) {
            // One event per matching group, with the group name appended to the category: "Quest"
            // in group "A" is sent as "Quest_A".
            TrackEventUtility.TrackEvent (category + "_" + kpiGroupName, eventName);
        }
    }
}
