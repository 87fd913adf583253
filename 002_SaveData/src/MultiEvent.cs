/*
 * Runs one Lua event function as a Lua coroutine, stepping it from a Unity coroutine and pausing
 * as the Lua side asks. CallLuaEventFunction stores the wrapped coroutine in a Lua global named
 * "co_" plus the first part of the function name, then calls it repeatedly and reads each result:
 * "true" or "false" ends the event, "wait" blocks until ResetWait, "AddWait" arms that block, and
 * a number waits that many seconds. DestroyExecutedEvent replaces the global and clears
 * currentEventName, which makes the running loop stop on its next pass; ForcePause holds the loop
 * before each call.
 */
using UnityEngine;
using System.Collections;

public class MultiEvent : MonoBehaviour {

    public string 		currentEventName	 		   = string.Empty;		// マルチルーム管理名（空は単体ルームとして呼ばれている場合）
    private string 		_fname 				   = string.Empty;		// イベント名前
    /// <summary>
    /// When false, a "wait" result holds the event until ResetWait sets it back.
    /// </summary>
    private bool _isWait = true;
    /// <summary>
    /// Set by Init; only multi-room events report their end to MultiEventManager.
    /// </summary>
    private bool _isMulti = false;
    private bool _isForcePause = false;
    
    public void Init(bool isMulti = false)
    {
	    _isMulti = isMulti;
    }
    
    public IEnumerator CallLuaEventFunction(string cfuncname, params object[] args)
    {
	    Debug.Log("MultiEventManager CallLuaEventFunction cfuncname:" + cfuncname);
	    _fname = cfuncname;
		// The name needs a dot: the part before it names the Lua global, so "room1.start" stores
		// the coroutine in co_room1, and the part after it becomes DebugUtility.currentEvent.
		string[] 	func             = cfuncname.Split('.');						// Luaファンクション名
		currentEventName                = "co_" + func[0];												// 一時generator変数名を作る

	    string 		cmd_text= "coroutine.wrap(function() coroutine.name='" + cfuncname + "' " + cfuncname + "() end)";
	    // With exactly five arguments the wrapper forwards them; with any other count the function
	    // is wrapped without arguments.
	    if (args.Length == 5) {
		    cmd_text = "coroutine.wrap(function(args0,args1,args2,arg3,arg4) coroutine.name='" + cfuncname + "' " + cfuncname + "(args0,args1,args2,arg3,arg4) end)";
	    }
	    string loadStr = string.Format ("{0} = {1}", currentEventName, cmd_text);
	    MelteRen.GetInstance().luaContext.doString(loadStr);

	    SLua.LuaFunction corStarter = MelteRen.GetInstance().luaContext[currentEventName] as SLua.LuaFunction;
	    // Keeps the debug history at 20 entries by dropping the oldest before adding.
	    if (DebugUtility.playableHistory.Count == 20) {
		    DebugUtility.playableHistory.RemoveAt(0);
	    }
	    
		string time = System.DateTime.Now.ToString ("HH:mm:ss");
		string[] strs = cfuncname.Split('.');
		DebugUtility.currentEvent = strs [1];
      	DebugUtility.playableHistory.Add("[FF0000]" + DebugUtility.currentEvent + " " + time);
	    
	    bool isTerminate = false;
	    Debug.Log("MultiEventManager CallLuaEventFunction _isForcePause:" + _isForcePause + " cfuncname:" + cfuncname);
	    while (true) {
		    // While force-paused, the loop checks again after each frame-length wait.
		    while (_isForcePause) {
			    yield return new WaitForSeconds(Time.deltaTime);
			    continue;
		    }
		    RoomViewController.GetInstance().startTime = Time.realtimeSinceStartup;
		    //ブランクの場合は何もしない
		    if (currentEventName == string.Empty) {
			    isTerminate = true;
			    break;
		    }
		    
			object ret = null;
			if (args.Length == 5) {
				ret = corStarter.call(args[0], args[1], args[2], args[3], args[4]);
			}
		    
		    if (ret != null) {
			    if (ret.GetType() == typeof(string)) {
				    string str = ret as string;
				    // A boolean-like string marks the Lua function as finished; once
				    // MultiEventManager reports every event ended, play is allowed again.
				    if (str == "true" || str == "false") {
					   	if (_isMulti) {
					   		MultiEventManager.GetInstance().DestroyExecutedEvent(_fname);
						}
						isTerminate = true;
						currentEventName = string.Empty;
					    _fname = string.Empty;
						if (MultiEventManager.GetInstance().isEventAllEnd()) {
							EventSequenceFunctions.GetInstance().isGamePlayable = true;
						}
				    }
				    else if (str == "wait") {
					    // Waits only if AddWait was called earlier; otherwise "wait" passes
					    // through at once.
					    while (!_isWait) {
						    yield return new WaitForSeconds(Time.deltaTime);
					    }
				    }
				    else if (str == "AddWait") {
					    AddWait();
				    }
			    }
			    else if (ret.GetType() == typeof(double)) {
				    // A numeric result is a delay in seconds, so 0.5 pauses half a second before
				    // the next call.
				    float waitTime = (float)((double)ret);
				    yield return new WaitForSeconds(waitTime);
			    }
		    }
		    
		    if (isTerminate) {
			    break;
		    }
	    }
    }
    
    public void DestroyExecutedEvent()
    {
	    if(currentEventName == string.Empty){
		    return;
	    }
	    // The replacement wrapper only returns 0, so the old event body is no longer reached
	    // through that global.
	    string 		corArg	= "coroutine.wrap(function() return 0 end)";						// (no more cmd)
		string		loadStr		= string.Format ("{0} = {1}", currentEventName, corArg);
	    MelteRen.GetInstance().luaContext.doString(loadStr);
	    
	    currentEventName = string.Empty;
	    _fname = string.Empty;
    }
    
    public void AddWait()
    {
	    _isWait = false;
    }
    
    public void ResetWait()
    {
	    _isWait = true;
    }
    
    public void ForcePause(bool flg)
    {
	    _isForcePause = flg;
    }
}
