/*
 * Keeps one Actor component per name on a single, lazily created GameObject and routes each
 * per-actor command to the Actor registered under that name; the Lua-facing commands pass their
 * numbers as strings. A lookup that finds no actor logs an error and does nothing, except the two
 * position getters, which return "0". AddActor registers actors, and DestroyActor, the
 * auto-release queue and DestroyAll remove them. autoDepth counts actors added with the default
 * depth "0". UpdateActorActive shows or hides each actor's object by where it sits and by the
 * screenshot flag.
 */
using System;
using System.Collections.Generic;
using SLua;
using UnityEngine;

/// <summary>
/// CustomLuaClass exposes the class to the SLua bindings, and members marked DoNotToLua stay out of
/// them.
/// </summary>
[CustomLuaClass]
public class ActorManager : MonoBehaviour
{
	[DoNotToLua]
	public static ActorManager instance;

	[DoNotToLua]
	public static bool isSSActive;

	[DoNotToLua]
	private Dictionary<string, Actor> _actors = new Dictionary<string, Actor>();

	[DoNotToLua]
	private List<string> _autoreleases = new List<string>();

	[DoNotToLua]
	public int autoDepth;

	public static ActorManager GetInstance()
	{
		// Unity's overloaded null check also treats a destroyed instance as missing, so a fresh
		// GameObject is built in that case too.
		if (instance == null)
		{
			GameObject target = new GameObject("ActorManager");
			instance = target.AddComponent<ActorManager>();
		}
		return instance;
	}

	public Actor AddActor(string name, string fname, string depth = "0")
	{
		if (depth == null)
		{
			depth = "0";
		}
		// A "player" actor is always rebuilt: any existing actor under that name is destroyed
		// first, so Init runs again with the new fname and depth.
		if (fname == "player" && _actors.ContainsKey(name))
		{
			DestroyActor(name);
		}
		// For any other name that already exists, the existing actor is returned unchanged and the
		// new fname and depth are ignored.
		if (!_actors.ContainsKey(name))
		{
			// Only the default depth counts; for example, three AddActor calls without a depth
			// leave autoDepth at 3.
			if (depth == "0")
			{
				autoDepth++;
			}
			_actors[name] = base.gameObject.AddComponent<Actor>();
			_actors[name].Init(name, fname, depth);
		}
		return _actors[name];
	}

	public void SetItemImage(string name, string icon)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].SetItemImage(icon);
		}
		else
		{
			Debug.LogError("ActorManager SetItemImage _actors[" + name + "] is null.");
		}
	}

	public void SetPosition(string name, string x, string y)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].SetPosition(x, y);
		}
		else
		{
			Debug.LogError("ActorManager SetPosition _actors[" + name + "] is null.");
		}
	}

	[DoNotToLua]
	public void SetSsPosition(string name, string x, string y)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			// Moves the actor's separate ss object directly and keeps its z; float.Parse throws on
			// text that is not a number.
			GameObject actorSsObj = _actors[name].GetActorSsObj();
			Vector3 localPosition = actorSsObj.transform.localPosition;
			localPosition.x = float.Parse(x);
			localPosition.y = float.Parse(y);
			actorSsObj.transform.localPosition = localPosition;
		}
		else
		{
			Debug.LogError("ActorManager SetSsPosition _actors[" + name + "] is null.");
		}
	}

	public void SetScale(string name, string x, string y)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].SetScale(x, y);
		}
		else
		{
			Debug.LogError("ActorManager SetScale _actors[" + name + "] is null.");
		}
	}

	public void SetRotation(string name, string z)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].SetRotation(z);
		}
		else
		{
			Debug.LogError("ActorManager SetRotation _actors[" + name + "] is null.");
		}
	}

	public void SetActorActive(string name, bool active)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].SetActorActive(active);
		}
		else
		{
			Debug.LogError("ActorManager SetActorActive _actors[" + name + "] is null.");
		}
	}

	public string GetPositionX(string name)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			return _actors[name].GetPositionX();
		}
		// A missing actor reads as position "0" rather than null.
		Debug.LogError("ActorManager GetPositionX _actors[" + name + "] is null.");
		return "0";
	}

	public string GetPositionY(string name)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			return _actors[name].GetPositionY();
		}
		Debug.LogError("ActorManager GetPositionY _actors[" + name + "] is null.");
		return "0";
	}

	public void MoveTo(string name, string eventname, string x, string y, string animeID, string speed, string hasComplete)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].MoveTo(eventname, x, y, animeID, speed, hasComplete);
		}
		else
		{
			Debug.LogError("ActorManager MoveTo _actors[" + name + "] is null.");
		}
	}

	public void JumpTo(string name, string eventname, string x, string y, string h, string animeID, string speed, string hasComplete)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			// A plain jump reuses the scaled jump and passes empty strings for both scale values.
			_actors[name].JumpToWithScale(eventname, x, y, string.Empty, string.Empty, h, animeID, speed, hasComplete);
		}
		else
		{
			Debug.LogError("ActorManager JumpTo _actors[" + name + "] is null.");
		}
	}

	[DoNotToLua]
	public void JumpToWithScale(string name, string eventname, string x, string y, string sX, string sY, string h, string animeID, string speed, string hasComplete)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].JumpToWithScale(eventname, x, y, sX, sY, h, animeID, speed, hasComplete);
		}
		else
		{
			Debug.LogError("ActorManager JumpToWithScale _actors[" + name + "] is null.");
		}
	}

	public void ScaleTo(string name, string eventname, string x, string y, string animeID, string speed, string hasComplete)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].ScaleTo(eventname, x, y, animeID, speed, hasComplete);
		}
		else
		{
			Debug.LogError("ActorManager ScaleTo _actors[" + name + "] is null.");
		}
	}

	public void RotateTo(string name, string eventname, string z, string speed, string loop)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].RotateTo(eventname, z, speed, loop);
		}
		else
		{
			Debug.LogError("ActorManager RotateTo _actors[" + name + "] is null.");
		}
	}

	public void FadeIn(string name, string eventname, string speed, string hasComplete)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].FadeIn(eventname, speed, hasComplete);
		}
		else
		{
			Debug.LogError("ActorManager FadeIn _actors[" + name + "] is null.");
		}
	}

	public void FadeOut(string name, string eventname, string speed, string hasComplete)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].FadeOut(eventname, speed, hasComplete);
		}
		else
		{
			Debug.LogError("ActorManager FadeOut _actors[" + name + "] is null.");
		}
	}

	public void PlayAnimation(string name, string animeID, string loop)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			try
			{
				_actors[name].PlayAnimation(animeID, loop);
			}
			finally
			{
			}
		}
		else if (_actors == null)
		{
			Debug.LogError("ActorManager PlayAnimation _actors is null.");
		}
		else
		{
			// The two messages tell a missing map apart from a missing name.
			Debug.LogError("ActorManager PlayAnimation !_actors.ContainsKey(" + name + ")");
		}
	}

	public void SetAnimationSpeed(string name, string speed)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].SetAnimationSpeed(speed);
		}
		else
		{
			Debug.LogError("ActorManager SetAnimationSpeed _actors[" + name + "] is null.");
		}
	}

	public void PauseAnimation(string name)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].PauseAnimation();
		}
		else
		{
			Debug.LogError("ActorManager PauseAnimation _actors[" + name + "] is null.");
		}
	}

	public void ResumeAnimation(string name)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].ResumeAnimation();
		}
		else
		{
			Debug.LogError("ActorManager ResumeAnimation _actors[" + name + "] is null.");
		}
	}

	public void SetDepth(string name, string depth)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].SetDepth(depth);
		}
		else
		{
			Debug.LogError("ActorManager SetDepth _actors[" + name + "] is null.");
		}
	}

	[DoNotToLua]
	public void WaitAnimation(string name)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			_actors[name].WaitAnimation();
		}
		else
		{
			Debug.LogError("ActorManager WaitAnimation _actors[" + name + "] is null.");
		}
	}

	public void AutoRelease(string name)
	{
		if (_actors != null && _actors.ContainsKey(name))
		{
			// Only registered names are queued, and the actor stays live until
			// DestroyAutoReleaseObj runs.
			_autoreleases.Add(name);
		}
		else
		{
			Debug.LogError("ActorManager AutoRelease _actors[" + name + "] is null.");
		}
	}

	public void DestroyAutoReleaseObj()
	{
		for (int i = 0; i < _autoreleases.Count; i++)
		{
			if (_autoreleases[i] != null)
			{
				DestroyActor(_autoreleases[i]);
				_autoreleases[i] = null;
			}
		}
		_autoreleases.Clear();
	}

	[DoNotToLua]
	public Actor GetActor(string name)
	{
		if (_actors.ContainsKey(name))
		{
			return _actors[name];
		}
		return null;
	}

	[DoNotToLua]
	public bool IsActorExist(string name)
	{
		if (_actors == null)
		{
			return false;
		}
		return _actors.ContainsKey(name);
	}

	[DoNotToLua]
	public void UpdateActorActive()
	{
		foreach (string item in _actors.Keys)
		{
			if (!_actors.ContainsKey(item) || !(_actors[item].GetActorObj() != null))
			{
				continue;
			}
			// Actor returns positions as strings, so they are parsed on every pass.
			float num = float.Parse(_actors[item].GetPositionX());
			float num2 = float.Parse(_actors[item].GetPositionY());
			// The default visible box runs from -99 to 99 in x and from -199 to 199 in y.
			float num3 = -99f;
			float num4 = 199f;
			float num5 = 99f;
			float num6 = -199f;
			string text = string.Empty;
			if (App.GetInstance() != null)
			{
				text = App.GetInstance().GetCurrentSubState().name;
			}
			// While the current sub-state is named GameState, the box widens to ±420 in x and ±801
			// in y; for example, an actor at (300, 500) is shown there but hidden in any other
			// state.
			if (text == "GameState")
			{
				num3 = -420f;
				num4 = 801f;
				num5 = 420f;
				num6 = -801f;
			}
			// SetActive is called only when the state actually changes.
			if (num >= num3 && num2 <= num4 && num <= num5 && num2 >= num6)
			{
				if (!_actors[item].GetActorObj().activeSelf)
				{
					_actors[item].GetActorObj().SetActive(value: true);
				}
			}
			else if (_actors[item].GetActorObj().activeSelf)
			{
				_actors[item].GetActorObj().SetActive(value: false);
			}
			// This check runs after the bounds check, so it overrides any activation made just
			// above.
			if (isSSActive && _actors[item].GetActorObj().name.Contains("ss_"))
			{
				_actors[item].GetActorObj().SetActive(value: false);
			}
		}
	}

	public void DestroyActor(string name)
	{
		if (_actors.ContainsKey(name))
		{
			// Dispose runs before the component is destroyed, and the entry is then removed so
			// AddActor can reuse the name.
			_actors[name].Dispose();
			UnityEngine.Object.Destroy(_actors[name]);
			_actors[name] = null;
			_actors.Remove(name);
		}
		// The count is lowered even when the name was not registered.
		autoDepth--;
		if (autoDepth < 0)
		{
			autoDepth = 0;
		}
	}

	[DoNotToLua]
	public void DestroyAll()
	{
		// The keys are copied first because assigning null through the indexer while enumerating
		// Keys would invalidate the enumerator.
		List<string> list = new List<string>(_actors.Keys);
		foreach (string item in list)
		{
			if (_actors.ContainsKey(item))
			{
				_actors[item].Dispose();
				UnityEngine.Object.Destroy(_actors[item]);
				_actors[item] = null;
			}
		}
		_actors.Clear();
		autoDepth = 0;
	}

	[DoNotToLua]
	public void Dump()
	{
		foreach (string item in _actors.Keys)
		{
			if (_actors.ContainsKey(item))
			{
				Debug.Log(">>>>>>>>>>>> Dump Actor:" + item + " : " + _actors[item]);
			}
		}
	}

	[DoNotToLua]
	private void OnDestroy()
	{
		// Destroying the manager tears down every actor and clears the singleton, so the next
		// GetInstance call builds a new one.
		DestroyAll();
		instance = null;
	}
}
