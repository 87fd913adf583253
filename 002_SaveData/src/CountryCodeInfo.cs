/*
 * Makes sure a two-letter country code is saved before running a success callback, and fetches it
 * from the country-code server when the saved value is empty. The request step shows a connection
 * indicator around a GET and hands the response to a success or failure handler. The check step
 * stores a valid code, refreshes region and language, sends an analytics event and calls back.
 * Malformed replies and network failures each show an error window whose retry runs the check
 * again, so it repeats until a code is stored.
 */
using System;

public class CountryCodeInfo
{
    // PHPエラー：国番号を識別できなかった時
    const string UNKNOWN_IP_ADDRESS_ERROR_KEY = "ERROR:999/";

    // 国番号がわからない
    const string UNKONWN_COUNTRY_CODE = "XX";

	public static void CheckThenGetCounrtryCode(Action callbackForSuccess) {
        var ssm = SystemUIController.GetInstance();
		ssm.HideWarningWindow();

        // A saved code skips the request, so the server is only asked while no code is stored.
        if (string.IsNullOrEmpty(SaveDataManager.GetInstance().COUNTRY_CODE) == false) {
            if (callbackForSuccess != null) {
                callbackForSuccess();
            }
            return;
        }

        Debug.LogWarning("@@@ COUNTRY CODE NOT FOUND");
        AccessToCountryCodePhp(
            delegate(NetworkResponse successRes) {
                string msg = successRes.text;

                // An unknown-IP reply is logged with the text after the prefix and then becomes
                // "XX", so it is stored like any real code.
                if (msg.StartsWith(UNKNOWN_IP_ADDRESS_ERROR_KEY)) {
                    msg = msg.Substring(UNKNOWN_IP_ADDRESS_ERROR_KEY.Length);
                    Debug.LogErrorForSmartBeat("UNKNOWN IP4:" + msg);
                    msg = UNKONWN_COUNTRY_CODE;
                }

                // Any two-character reply is accepted as the code; longer or shorter replies are
                // shown as server errors.
                if (msg.Length == 2) {
                    Debug.LogWarning("@@@ SET COUNTRY CODE = " + msg);
                    SaveDataManager.GetInstance().COUNTRY_CODE = msg;

                    App.GetInstance().UpdateRegionThenLang();

                    Debug.Log("@@@ [METAPS]: TrackEvent( country_code, " + msg + " )");
                    MetapsAnalyticsScript.TrackEvent("country_code", msg);

                    if (callbackForSuccess != null) {
                        callbackForSuccess();
                    }
                }
                else {

                    Debug.LogWarning("@@@ PHP ERROR = "+ msg);
                    // The error text becomes up to five dot-separated integers, with unparsed or
                    // absent parts left at 0; e.g. "ERROR:12/3.4" gives 12, 3, 4, 0, 0 and the
                    // code "01203.040000" inside the bracket tags.
                    msg = msg.Replace("ERROR:", string.Empty);
                    msg = msg.Replace("/", ".");
                    char[] sep = new char[]{'.'};
                    string[] args = msg.Split(sep);
                    int v0 = 0;
                    int v1 = 0;
                    int v2 = 0;
                    int v3 = 0;
                    int v4 = 0;
                    if (args.Length >= 1) { int.TryParse(args[0], out v0); }
                    if (args.Length >= 2) { int.TryParse(args[1], out v1); }
                    if (args.Length >= 3) { int.TryParse(args[2], out v2); }
                    if (args.Length >= 4) { int.TryParse(args[3], out v3); }
                    if (args.Length >= 5) { int.TryParse(args[4], out v4); }

                    string code = string.Format("code:[ffff88]{0:D3}{1:X2}.{2:X2}{3:X2}{4:X2}[ffffff]", v0, v1, v2, v3, v4);

                    // Retry re-runs the whole check, including the early return for a saved code.
                    SystemUIController.GetInstance().ShowCountryCodeErrorWindow(delegate() {
                        CheckThenGetCounrtryCode(callbackForSuccess);
                    },
                     code);
                }
            },
            delegate(NetworkResponse failedRes) {
                string code = null;
                // A failure with no response or no meta passes a null code to the window.
                if (failedRes != null && failedRes.meta != null) {
                    code = "code:" + failedRes.meta.status.ToString();
                }
                SystemUIController.GetInstance().ShowConnectionErrorWindow(delegate() {
                    CheckThenGetCounrtryCode(callbackForSuccess);
                },
                 code);
            }
        );
    }

    private static void AccessToCountryCodePhp(Action<NetworkResponse> inSucceedHandler, Action<NetworkResponse> inFailedHandler) {
        string url = ServerInfo.CcServerURL;

		// The loop text is hidden in both callbacks, so it stays up for the whole request.
		SystemUIController.GetInstance().ShowConnectionLoopText(
            ConnectionLoopTextView.eConnectType.API, 
            string.Empty, 
            0.0f);
		var req = new NetworkRequest(string.Empty, url, null, null, null, false, null);
        req.SendGet(
            delegate(NetworkResponse successRes) {
                SystemUIController.GetInstance().HideConnectionLoopText();
                if (inSucceedHandler != null) {
                    inSucceedHandler(successRes);
                }
            },
            delegate(NetworkResponse failedRes) {
                SystemUIController.GetInstance().HideConnectionLoopText();
                if (inFailedHandler != null) {
                    inFailedHandler(failedRes);
                }
            }
        );
	}
}
