/*
 * Asks the time server for a response and reports success only when the body parses as a long
 * integer; a connection indicator is shown during the request and hidden on either outcome, and
 * isSeverAccessSuccess records whether the last call got a valid answer.
 */
using UnityEngine;
using System;

/// <summary>
/// 指定したサーバーからの返答が短時間の場合はサーバーから受け取った時間を返します.
/// 返答が長時間の場合はクライアント時間を返します.
/// </summary>
public class TimeApiManager
{

	public static TimeApiManager instance;



	public bool isSeverAccessSuccess;

	public static TimeApiManager GetInstance(){
		if(instance == null){
			instance = new TimeApiManager();
		}
		return instance;
	}

	public void Send(System.Action<NetworkResponse> inSucceedHandler, System.Action<NetworkResponse> inFailedHandler)
	{
		if(CommonDataManager.GetInstance().netWork == eNetWork.Offline){
			// Offline mode returns without calling either handler.
			return;
		}
		// Reset before each request so a failure leaves the flag false.
		isSeverAccessSuccess = false;
		string url = ServerInfo.TimeServerURL;		
		SystemUIController.GetInstance().ShowConnectionLoopText(ConnectionLoopTextView.eConnectType.API,string.Empty,0.0f);
		
		NetworkRequest request = new NetworkRequest(string.Empty, url, null, null, null, false, null);
		request.SendGet(
			// Success
			(NetworkResponse successRes) => {
				SystemUIController.GetInstance().HideConnectionLoopText();
				long ticks = 0;
				
				// The parsed number is not kept; only whether the body parses decides success or
				// failure.
				if(!long.TryParse(successRes.text, out ticks)){
					Debug.LogError("@@@ TimerApi: INVALID RESPONSE:"+ successRes.text);
					
					if (inFailedHandler != null) { inFailedHandler(successRes); }
					return;
				}
				isSeverAccessSuccess = true;
				
				if (inSucceedHandler != null) { inSucceedHandler(successRes); }
			},
			// Fail
			(NetworkResponse failedRes) => {
				SystemUIController.GetInstance().HideConnectionLoopText();
				if (inFailedHandler != null) { inFailedHandler(failedRes); }
			});
	}
}
