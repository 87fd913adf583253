/*
 * Wraps the save-transfer endpoints: load data or status by code, register, complete and cancel.
 * Each call builds a URL from a ServerInfo base, with the code as a path segment, and adds
 * language and region only for non-Japanese settings. The load calls go out as GET through SendGet
 * with query text. The others go through Send with a NetworkParameter set. Both senders show a
 * connection indicator, hide it in either callback, and record success in isSeverAccessSuccess
 * before passing the response to the optional handler.
 */
using UnityEngine;

public class MovingApiManager : Object {

	public static MovingApiManager instance = null;

	//サーバと接続できれば true
	public bool isSeverAccessSuccess = false;
	
	/// <summary>
	/// 復帰コードでデータの読み込みを行う
	/// </summary>
	public void LoadMovingData(string hikitsugi_code, string password, System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler){
		// For code "ABC" the path becomes LoadMovingDataURL + "/ABC", and the query is appended
		// below.
		string apiURL = ServerInfo.LoadMovingDataURL + "/" + hikitsugi_code;

		//共通で付加するパラメータを取得
		string commonParams = GetCommonParams();
		
		// A null password is sent as empty. EscapeDataString percent-encodes reserved characters,
		// so "a b" becomes "a%20b".
		string encodedPassword = System.Uri.EscapeDataString(password ?? string.Empty);

		// The first parameter must follow "?": this gives "?lang=..&region=..&password=.." or just
		// "?password=..".
		if (!string.IsNullOrEmpty(commonParams))
		{
			apiURL += "?" + commonParams;
			apiURL += "&password=" + encodedPassword;
		}
		else
		{
			apiURL += "?password=" + encodedPassword;
		}

		// リクエスト送信
		SendGet(apiURL, inSucceedHandler, inFailedHandler);
	}

	/// <summary>
	/// 移行状態の取得
	/// </summary>
	public void LoadMovingStatus(string hikitsugi_code, System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler){
		string apiURL = ServerInfo.LoadMovingStatusURL + "/" + hikitsugi_code;
		
		//共通で付加するパラメータを取得
		string commonParams = GetCommonParams();
		
		// "?" is added only when there are common parameters. For Japanese settings the URL stays
		// bare.
		if (!string.IsNullOrEmpty(commonParams))
		{
			apiURL += "?" + commonParams;
		}
		
		// リクエスト送信
		SendGet(apiURL, inSucceedHandler, inFailedHandler);
	}

	/// <summary>
	/// 引き継ぎ開始登録
	/// </summary>
	public void RegisterMoving(string gamedata, string sqlitedata, System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler)
	{
		string	apiURL	= ServerInfo.RegisterMovingURL;
		
		NetworkParameter param = new NetworkParameter();
		// Language and region go in first, then the user ID and the two data payloads.
		AddCommonParams(param);
		
		param.Add("user_id", PlayerParamsManager.GetInstance().GetUserID());
		param.Add("gamedata", gamedata);
		param.Add("sqlitedata", sqlitedata);
		
		// リクエスト送信
		Send(apiURL, param, inSucceedHandler, inFailedHandler);
	}

	/// <summary>
	/// 引き継ぎ完了報告
	/// </summary>
	public void CompleteMoving(string hikitsugi_code, string password, System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler)
	{
		string apiURL = ServerInfo.CompleteMovingURL + "/" + hikitsugi_code;

		NetworkParameter param = new NetworkParameter();
		AddCommonParams(param);
		
		param.Add("user_id", PlayerParamsManager.GetInstance().GetUserID());
		param.Add("password", password);
		// Adds the device ID from InAppPurchasePlugin alongside the password.
		param.Add("udid", InAppPurchasePlugin.GetUUId());
		
		// リクエスト送信
		Send(apiURL, param, inSucceedHandler, inFailedHandler);
	}

	/// <summary>
	/// 復帰コードの削除
	/// </summary>
	public void CancelMoving(string hikitsugi_code, string password, System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler)
	{
		string apiURL = ServerInfo.CancelMovingURL + "/" + hikitsugi_code;

		NetworkParameter param = new NetworkParameter();
		AddCommonParams(param);
		param.Add("password", password);

		Send(apiURL, param, inSucceedHandler, inFailedHandler);
	}

	protected float RETRY = 180; // リトライ回数
	
	/// <summary>
	/// Creates the shared instance lazily on first call. There is no locking, so the first call is
	/// expected on a single thread.
	/// </summary>
	public static MovingApiManager GetInstance() {
		if(instance == null) {
			instance = new MovingApiManager();
		}
		return instance;
	}

#region コモンパラメータ関連

	/// <summary>
	/// 共通で付加するパラメータを取得
	/// </summary>
	private string GetCommonParams()
	{
		// Returns an empty string for Japanese, which callers test to decide whether to add "?".
		string	commonParams	= string.Empty;
		
		//言語設定取得
		if (!LangInfo.IsLangJP)
		{
			commonParams += "lang=" + LangInfo.Lang;
			commonParams += "&region=" + RegionInfo.Region;
		}
		
		return commonParams;
	}
	
	/// <summary>
	/// コモンパラメータを加算
	/// </summary>
	/// <param name="param">通信パラメータ.</param>
	private void AddCommonParams(NetworkParameter param)
	{
		//言語設定取得
		if (!LangInfo.IsLangJP)
		{
			// Adds the same language and region pair as GetCommonParams, but as request parameters
			// instead of query text.
			param.Add("lang", LangInfo.Lang);
			param.Add("region", RegionInfo.Region);
		}
	}
	#endregion

	/// <summary>
	/// [GET]パラメータを[apiURL]へ送信
	/// </summary>
	/// <param name="apiURL">API URL.</param>
	private void SendGet(string apiURL, System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler) {

		// When offline, the method returns at once. Neither handler runs and the indicator never
		// appears, so a caller waiting on a callback gets none.
		if(CommonDataManager.GetInstance().netWork == eNetWork.Offline){
			return;
		}

		// The flag is reset before each request and set only on success, so after a failure it
		// reads false.
		isSeverAccessSuccess = false;

		// The indicator is hidden in both callbacks, so it does not stay on screen after a
		// response.
		SystemUIController.GetInstance().ShowConnectionLoopText(ConnectionLoopTextView.eConnectType.API, string.Empty, 0);

		NetworkRequest	req	= new NetworkRequest(string.Empty, apiURL, null, null, null, false, null);
		req.SendGetHikitsugi(delegate(NetworkResponse successRes) {

			SystemUIController.GetInstance().HideConnectionLoopText();
			
			isSeverAccessSuccess = true;
			
			if( inSucceedHandler != null ){
				inSucceedHandler.Invoke( successRes );
			}
			
		}, delegate(NetworkResponse failedRes) {

			SystemUIController.GetInstance().HideConnectionLoopText();

			if( inFailedHandler != null ){
				inFailedHandler.Invoke( failedRes );
			}
		});
	}

	/// <summary>
	/// パラメータを[apiURL]へ送信
	/// </summary>
	/// <param name="apiURL">API URL.</param>
	/// <param name="param">送信パラメータ</param>
	private void Send(string apiURL, NetworkParameter param, System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler){
		
		if(CommonDataManager.GetInstance().netWork == eNetWork.Offline){
			return;
		}
		
		// Follows the same flag and indicator order as SendGet.
		isSeverAccessSuccess = false;
		
		SystemUIController.GetInstance().ShowConnectionLoopText(ConnectionLoopTextView.eConnectType.API, string.Empty, 0);

		NetworkRequest req = new NetworkRequest(string.Empty, apiURL, param, delegate() {}, networkResponse);
		
		req.SendHikitsugi(delegate(NetworkResponse successRes) {
			
			SystemUIController.GetInstance().HideConnectionLoopText();

			isSeverAccessSuccess = true;

			if( inSucceedHandler != null ){
				inSucceedHandler.Invoke( successRes );
			}
			
		}, delegate(NetworkResponse failedRes) {
			
			SystemUIController.GetInstance().HideConnectionLoopText();

			if( inFailedHandler != null ){
				inFailedHandler.Invoke( failedRes );
			}
		});
	}

	// ネットワークレスポンス
	private void networkResponse(NetworkRequest req, System.Action<bool> action){
	}
}
