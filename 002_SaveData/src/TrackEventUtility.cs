using UnityEngine;

/// <summary>
/// トラックイベントユーティリティ
/// </summary>
public class TrackEventUtility {
	/// <summary>
	/// カテゴリと名称を指定してトラックイベントを送る
	/// </summary>
	/// <param name="category">カテゴリ 処理内容に使用</param>
	/// <param name="name">名称 稼動日や対象ページなどに使用</param>
	public static void TrackEvent( string category, string name )
	{
		Debug.Log( string.Format( "@@@ [METAPS]: TrackEvent( {0}, {1} )", category, name ) );
		// Every event is logged before it is forwarded to the analytics script.
		MetapsAnalyticsScript.TrackEvent( category, name );
	}

	/// <summary>
	/// カテゴリと名称を指定してトラックイベントを送る
	/// ターゲットリージョンをサフィックスに付与する
	/// </summary>
	/// <param name="category">カテゴリ 処理の内容に使用する</param>
	/// <param name="name">名称 稼動日や対象ページなどに使用</param>
	public static void TrackEventWithRegion( string category, string name )
	{
		// Joined with an underscore: name "top" becomes "top_" followed by RegionInfo.Region.
		TrackEvent( category, name + "_" + RegionInfo.Region );
	}
}
