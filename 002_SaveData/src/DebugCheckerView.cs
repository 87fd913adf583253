/*
 * Fills on-screen debug labels from shared state: save and score-submit status, the playable event
 * history, touchable event names from a Lua function, the message window's chapter and text, and
 * frame rate. Each Update method reads its sources when called and overwrites its labels; Start
 * and Update are empty, so callers must drive them.
 */
using UnityEngine;

public class DebugCheckerView : MonoBehaviour {

	public GameObject saveObj;
	public GameObject playableObj;
	public GameObject fpsObj;

	//ラベル
	public UILabel saveLb;
	public UILabel playableLb;
	public UILabel touchLb;
	public UILabel winLb;
	public UILabel fpsLb;

	void Start () {
	}
	
	void Update () {
	}


	//セーブチェックのテキスト更新
	public void UpdateSaveCheckerTxt(){

		string scoreStateTxt = "";
		// With no score-submit state, no comma is added: "saved" plus "sent" shows "saved,sent",
		// otherwise just "saved".
		if(DebugUtility.scoreSubmitState != ""){
			scoreStateTxt = ","+DebugUtility.scoreSubmitState;
		}

		saveLb.text = DebugUtility.saveState + scoreStateTxt;
	}
	
	//プレイアブル通信チェックのテキスト更新
	public void UpdatePlayableChecker(){
		string allEvent = string.Join("\n", DebugUtility.playableHistory.ToArray());
		playableLb.text = allEvent;

		// タッチ可能なイベント名の取得 luaを使用
		SLua.LuaFunction dialogAreaProc = MelteRen.GetInstance().luaContext["GetCurrentTouchEventNames"] as SLua.LuaFunction;
		object ret = dialogAreaProc.call();
		// A non-string Lua result becomes null, which concatenates as empty.
		string evenNames  = ret as string;

		string playableEvent = RoomState.GetInstance().playableEventName;
		if(string.IsNullOrEmpty(playableEvent)){
			playableEvent = "null";
		}
		touchLb.text = "ev "+playableEvent + "\n" + PlayerParamsManager.GetInstance().getCleanupTimeLeft() + "s\n"+evenNames;//タイムアウトまでの時間表示
	}

	public void UpdateDebugWin()
	{
		string chapter = DialogController.GetInstance().dialogUI.GetMessageWindowPass();
		if(chapter == null)chapter = "";
		
		string message = DialogController.GetInstance().dialogUI.GetMessageWindowText();
		if(message == null)message = "";
		
		string text = chapter + "\n" + message;
		winLb.text = text;
	}
	
	//FPSチェックのテキスト更新
	public void UpdateFpsChecker(){
		// Reflects only the last frame: a deltaTime of 0.016 shows "62.5 fps".
		fpsLb.text = ( 1f / Time.deltaTime ).ToString( "0.0" ) + " fps";
	}


}
