/*
 * Parses event shop bonus entries from master-data strings of the form "purchaseId|eventName" and
 * finds one by purchase ID. The manager is created lazily. Its list is built on first access
 * through the private property, or rebuilt from scratch whenever UpdateMaster is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class EventShopBonusEventInfo {
	
	string m_PurchaseID;
	string m_EventName;
	
	public EventShopBonusEventInfo(string paramStr) {
		
		// "P1" gives purchase ID "P1" and an empty event name, and fields after the second '|' are
		// ignored.
		string[] splitStrArr = paramStr.Split(new Char[]{'|'});
		this.m_PurchaseID = splitStrArr.Length <= 0 ? string.Empty : splitStrArr[0];
		this.m_EventName = splitStrArr.Length <= 1 ? string.Empty : splitStrArr[1];
		return;
	}
	
	/// <summary> イベント購入ID </summary>
	public string purchaseId {
		get {
			return this.m_PurchaseID;
		}
	}
	
	/// <summary> イベント名称 </summary>
	public string eventName {
		get {
			return this.m_EventName;
		}
	}

}


public class EventShopBonusEventInfoManager {

	private List<EventShopBonusEventInfo> m_EventShopBonusEventInfoList = null;
	private static EventShopBonusEventInfoManager m_nstance = null;

	private List<EventShopBonusEventInfo> eventShopBonusEventInfoList {
		get {
			if (this.m_EventShopBonusEventInfoList == null) {
				this.UpdateMaster();
			}
			return this.m_EventShopBonusEventInfoList;
		}
	}

	public static EventShopBonusEventInfoManager GetInstance() {
		if( m_nstance == null ) {
			m_nstance = new EventShopBonusEventInfoManager();
		}
		return m_nstance;
	}	

	/// <summary>
	/// MasterDataUpdate
	/// </summary>
	public void UpdateMaster() {

		// The list is replaced rather than appended to, so a null or empty source leaves an empty
		// list, not null.
		m_EventShopBonusEventInfoList = new List<EventShopBonusEventInfo>();

		string[] eventShopBonusEventInfoStrArr = DRMasterManager.GetInstance().GetMasterData().eventShopBonusEventInfos;

		if (eventShopBonusEventInfoStrArr != null && eventShopBonusEventInfoStrArr.Length > 0) {
			foreach(string paramStr in eventShopBonusEventInfoStrArr) {
				EventShopBonusEventInfo eventShopBonusEventInfo = new EventShopBonusEventInfo(paramStr);
				m_EventShopBonusEventInfoList.Add(eventShopBonusEventInfo);				
			}
		}
		return;
	}

	/// <summary>
	/// 購入IDから一致する項目を取得する
	/// </summary>
	public EventShopBonusEventInfo GetEventShopBonusEventInfoByPurchaseID(string purchaseID) {
		if( string.IsNullOrEmpty(purchaseID) ) {
			return null;
		}

        // Returns the first entry with an equal purchase ID, or null when none matches.
        EventShopBonusEventInfo result = eventShopBonusEventInfoList.Where(x => x.purchaseId == purchaseID).FirstOrDefault();

		return result;
	}


}
