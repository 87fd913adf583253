/*
 * Runs Lua event functions as MultiEvent components on one lazily created singleton GameObject,
 * keyed by function name, so each name can have only one running instance at a time. Wait counts
 * and pause flags are forwarded to the matching event by name. Removing an entry lets the same
 * name be started again. DestroyAllExecutedEvent tears down every event, then disables gameplay
 * input and hides the "bg_effect" object in either the game UI or the dialog player panel,
 * depending on the current substate.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiEventManager : MonoBehaviour
{
	/// <summary>
	/// Presence of a key is what blocks a second start of the same function name.
	/// </summary>
	Dictionary<string, MultiEvent> _events = new Dictionary<string, MultiEvent> ();
	public static MultiEventManager instance;

	/// <summary>
	/// Builds a new GameObject only when no instance exists, including after OnDestroy has cleared
	/// the reference.
	/// </summary>
	public static MultiEventManager GetInstance ()
	{
		if (instance == null) {
			var obj = new GameObject ("MultiEventManager");
			instance = obj.AddComponent<MultiEventManager> ();
		}
		return instance;
	}

	/// <summary>
	/// A call with a name already registered does nothing; otherwise the five string arguments,
	/// empty by default, are passed to the Lua call as an object array.
	/// </summary>
	public void ExcuteMultiEvent (string cfuncname, string inArg1 = "", string inArg2 = "", string inArg3 = "", string inArg4 = "", string inArg5 = "")
	{
		if (!_events.ContainsKey (cfuncname)) {
			_events [cfuncname] = gameObject.AddComponent<MultiEvent> ();
			_events [cfuncname].Init (true);
			StartCoroutine (_events [cfuncname].CallLuaEventFunction (cfuncname, new object[] { inArg1, inArg2, inArg3, inArg4, inArg5 }));
		}
		
	}

	/// <summary>
	/// Names with no registered event are ignored.
	/// </summary>
	public void AddWait (string cfuncname)
	{
		if (_events.ContainsKey (cfuncname)) {
			_events [cfuncname].AddWait ();
		}
	}

	public void ResetWait (string cfuncname)
	{
		if (_events.ContainsKey (cfuncname)) {
			_events [cfuncname].ResetWait ();
		}
	}

	/// <summary>
	/// After removal, ExcuteMultiEvent can start this name again.
	/// </summary>
	public void DestroyExecutedEvent (string name)
	{
		if (_events.ContainsKey (name)) {
			Destroy (_events [name]);
			_events [name].DestroyExecutedEvent ();
			_events [name] = null;
			_events.Remove (name);
		}

		// Ending the 901 enter event also tears down the duck home enter event and resets the duck
		// signal, even when the 901 event itself was not registered.
		if (name == "RoomEvent.RoomEvent_901.OnEnter") {
			string name2 = "RoomEvent.RoomEvent_Duck_Home.OnEnter";
			if (_events.ContainsKey (name2)) {
				Destroy (_events [name2]);
				_events [name2].DestroyExecutedEvent ();
				_events [name2] = null;
				_events.Remove (name2);
			}
	
			RoomViewController.GetInstance ().ResetDuckSignal ();
		}
	}

	/// <summary>
	/// Passing false keeps the player's record of incomplete events.
	/// </summary>
	public void DestroyAllExecutedEvent (bool clearIncompleteEvent = true)
	{
		if (clearIncompleteEvent) {
			PlayerParamsManager.GetInstance ().ClearIncompleteEvent ();
		}

		foreach (var cfuncname in _events.Keys) {
			if (_events.ContainsKey (cfuncname)) {
				Destroy (_events [cfuncname]);
				_events [cfuncname].DestroyExecutedEvent ();
			}
		}
		_events.Clear ();
		EventSequenceFunctions.GetInstance ().isGamePlayable = false;
		EventSequenceFunctions.GetInstance ().ExcuteResetTouchPosition ();
		// The substate decides which UI tree holds the bg_effect object.
		string substateName = App.GetInstance ().GetCurrentSubState ().name;
		if (substateName == "GameState") {
			GameObject stage = GameViewController.GetInstance ().gameObject;
			// Searches exactly three levels by name: GameUICamera, then 99_Top, then bg_effect.
			foreach (Transform child0 in stage.transform) {
				GameObject gameUICamera = child0.gameObject;
				if (gameUICamera.name == "GameUICamera") {
					foreach (Transform child1 in gameUICamera.transform) {
						GameObject pannel1 = child1.gameObject;
						if (pannel1.name == "99_Top") {
							foreach (Transform child2 in pannel1.transform) {
								GameObject pannel2 = child2.gameObject;
								if (pannel2.name == "bg_effect") {
									pannel2.SetActive (false);
								}
							}
						}
					}
				}
			}
		} else {
			GameObject pannelPlayer = DialogController.GetInstance ().dialogUI.playerPannelPref;
			foreach (Transform child1 in pannelPlayer.transform) {
				GameObject pannel1 = child1.gameObject;
				if (pannel1.name == "bg_effect") {
					pannel1.SetActive (false);
				}
			}
		}
	}

	//全ての走っているイベントに、pause中であるかどうかのFlgを渡す。
	public void PauseAllExecutedEvent (bool flg)
	{
		foreach (var cfuncname in _events.Keys) {
			if (_events.ContainsKey (cfuncname)) {
				_events [cfuncname].ForcePause (flg);
			}
		}
	}

	/// <summary>
	/// Returns true for an empty dictionary; an event counts as unfinished while its
	/// currentEventName is non-empty.
	/// </summary>
	public bool isEventAllEnd ()
	{
		foreach (var cfuncname in _events.Keys) {
			if (_events [cfuncname].currentEventName != string.Empty) {
				return false;
			}
		}
		return true;
	}

	public void DumpCurrentEvents ()
	{
	}

	void OnDestroy ()
	{
		// Clearing the static lets GetInstance build a fresh manager later.
		instance = null;
	}
}
