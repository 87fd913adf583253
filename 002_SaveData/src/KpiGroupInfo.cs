//--------------------------------------------------------------
// KPIグループ情報
//--------------------------------------------------------------


using System;
using UnityEngine;

/// <summary>
/// One group entry parsed from text of the form name|from|to, with both dates also kept as Unix
/// seconds for range checks.
/// </summary>
public class KpiGroupInfo {

	//--------------------------------------------------------------
	// オブジェクトの初期化
	//--------------------------------------------------------------
	public KpiGroupInfo (string paramStr) {
		string[] strArray = new string[] { "|" };
		// RemoveEmptyEntries drops empty fields, so "g||x" shifts "x" into the from date and
		// leaves the to date empty.
		string[] paramArray = paramStr.Split (strArray, StringSplitOptions.RemoveEmptyEntries);

		// Missing fields become empty strings, e.g. "g" alone gives empty from and to dates, both
		// of which convert to 0.
		this.groupName = paramArray.Length > 0 ? paramArray [0] : string.Empty;
		this.targetFromDate = paramArray.Length > 1 ? paramArray [1] : string.Empty;
		this.targetToDate = paramArray.Length > 2 ? paramArray [2] : string.Empty;

		this.targetFromDateUnixTime = ConvertUnixTime (this.targetFromDate);
		this.targetToDateUnixtime = ConvertUnixTime (this.targetToDate);
	}


	//--------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------
	public string groupName {
		get;
		private set;
	}

	public string targetFromDate {
		get;
		private set;
	}

	public long targetFromDateUnixTime {
		get;
		private set;
	}

	public string targetToDate {
		get;
		private set;
	}

	public long targetToDateUnixtime {
		get;
		private set;
	}


	//--------------------------------------------------------------
	// ユーティリティ
	//--------------------------------------------------------------
	private long ConvertUnixTime(string dateStr) {
		DateTime date;
		// TryParse follows the current culture; any text it rejects, including an empty string, is
		// logged and becomes 0.
		if (DateTime.TryParse (dateStr, out date)) {
			return LocaleTimeInfo.ConvDateTimeToUnixTimeSec (date);
		}

		Debug.LogError ("@@@ INVALID KpiGroupInfo.ConvertUnixTime [" + dateStr + "]");
		return 0;
	}

}
