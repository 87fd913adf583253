/*
 * Picks the one in-game notice event that should run next. Each entry comes from a pipe-separated
 * master string holding an id, an update stamp and an optional required flag. The manager loads
 * these lazily from DRMasterManager. It compares each stamp with the execution stamp the player
 * data saved for that id, and checks the required flag in SaveDataManager. After showing an event,
 * calling UpdateNoticeEventExecTime saves its stamp, so it is skipped until the master stamp
 * changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;


/// <summary>
/// お知らせイベント情報
/// </summary>
public class NoticeEventInfo {

	//イベントの固有ID
	private string m_EventId;
	//更新日時
	private string m_UpdateDate;
	//実行に必要なイベントフラグ名
	private string m_NeedEventFlagName;

	public NoticeEventInfo(string paramStr) {
		// Split keeps empty parts, and missing parts become empty. "ev1|t1" gives id ev1, stamp t1
		// and no required flag.
		var ary = paramStr.Split(new string[]{"|"}, StringSplitOptions.None);
		this.m_EventId = ary.Length > 0 ? ary[0] : string.Empty;
		this.m_UpdateDate = ary.Length > 1 ? ary[1] : string.Empty;
		this.m_NeedEventFlagName = ary.Length > 2 ? ary[2] : string.Empty;
	}

	/// マスターデータ

	public string eventId { get { return this.m_EventId; } }
	public string updateDate { get { return this.m_UpdateDate; } }
	public string needEventFlagName { get { return this.m_NeedEventFlagName; } }


	/// <summary>
	/// マスターデータで更新があっているか今回の日時と比較する
	/// true -> 更新されています
	/// false -> 更新されていない
	/// </summary>
	public bool IsUpdate(string timeStr) {
		//マスターデータの更新日時がない場合falseで返す
		if (string.IsNullOrEmpty(this.m_UpdateDate)) {
		  	// With no stamp in the master, an event already recorded never counts as updated
		  	// again.
		  	return false;
		}
		//マスターデータの日時と今回の日時を比較して最新情報かどうかを返す
		return this.m_UpdateDate != timeStr;
	}

}


/// <summary>
/// お知らせイベント情報を管理
/// </summary>
public class NoticeEventInfoManager {
	// マスターデータ
	private List<NoticeEventInfo> m_NoticeEventInfoList;
	
	//----------------------------
	//シングルトン
	private static NoticeEventInfoManager m_nstance;

	// プロパティ（アクセスを用意しておく）
	private List<NoticeEventInfo> noticeEventInfoList {
		// Loads on first access. UpdateMaster rebuilds the whole list from the current master
		// data.
		get {
			if (this.m_NoticeEventInfoList == null) {
				this.UpdateMaster();
			}
			return this.m_NoticeEventInfoList;
		}
	}

	/// シングルトンインスタンスを取得
	public static NoticeEventInfoManager GetInstance() {
		if (m_nstance == null) {
			m_nstance = new NoticeEventInfoManager();
		}
		return m_nstance;
	}

	/// マスターデータを更新する
	public void UpdateMaster() {
		this.m_NoticeEventInfoList = new List<NoticeEventInfo>();
		var noticeEventInfoStrs = DRMasterManager.GetInstance().GetMasterData().noticeEventInfos;
		if (noticeEventInfoStrs != null && noticeEventInfoStrs.Length > 0) {
			foreach (string str in noticeEventInfoStrs) {
				var failingInfo = new NoticeEventInfo(str);
				this.m_NoticeEventInfoList.Add(failingInfo);
			}
		}
	}

	/// <summary>
	/// 実行可能なイベント情報を１つだけ返します。
	/// 実行可能なイベントがなければ、nullを返します。
	/// ここで拾ったイベントはsaveDataに日付が記録されているためもう再度実行されません。
	/// </summary>
	public NoticeEventInfo GetEnableEventInfo() {
		//preference、もう実行済み情報（コード内のデータ）
		var dictParam = SaveDataManager.GetInstance().PlayerParams.noticeEventExecTime;
		foreach (NoticeEventInfo info in this.noticeEventInfoList) {
			// Events with no saved stamp pass this check no matter what their own stamp is.
			if (dictParam.ContainsKey(info.eventId) && !info.IsUpdate(dictParam[info.eventId])) {
				//更新ないのでパス
				continue;
			}
			// A required flag must read "true", in any letter case, or the event is skipped.
			if (!string.IsNullOrEmpty(info.needEventFlagName) && !this.GetFlagVal(info.needEventFlagName)) {
				//必要なフラグ達成していないのでパス
				continue;
			}
			// Returns the first qualifying event in master order.
			return info;
		}
		return null;
	}

	/// <summary>
	/// 実行したお知らせの日時更新
	/// </summary>
	public void UpdateNoticeEventExecTime(string eventId) {
		var noticeEventInfo = this.GetNoticeEventInfo(eventId);
		if (noticeEventInfo != null) {
			// Saves the master's current stamp. An unknown id is ignored without error.
			SaveDataManager.GetInstance().PlayerParams.updateNoticeEventExecTime(noticeEventInfo.eventId, noticeEventInfo.updateDate);
		}
	}


	// 指定したIDのお知らせデータを返す
	private NoticeEventInfo GetNoticeEventInfo(string eventId) {
		// Returns the first match when ids repeat, or null when none match.
		var info = this.noticeEventInfoList.Where(x => x.eventId == eventId).FirstOrDefault();
		return info;
	}

	// フラグを参照して結果を返す
	private bool GetFlagVal(string valName) {
		string val = SaveDataManager.GetInstance().Flag.getVal(valName);
		if (!string.IsNullOrEmpty(val) && val.ToLower() == "true") {
			return true;
		} else {
			return false;
		}
	}

}
