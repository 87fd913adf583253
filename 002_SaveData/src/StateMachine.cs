/*
 * A hierarchical state machine in which each state is a component on its own child GameObject,
 * named after its class. A parent creates a child in ChangeSubState by looking up the type name
 * through reflection. The child's first Start then runs EvStateEnter. Leaving a state runs
 * EvStateExit from the deepest child upward, and then its object is deactivated. CallEvent sends
 * an event to the deepest active state, and it passes up to each parent while the handler sets
 * shouldThrowEventToParent. States share nothing except the parent and current-sub-state links.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// 階層型ステートマシン.
/// 各ステートはクラス名と同じ名前の子GameObjectで、そのクラスのコンポーネントを持つ.
/// ステートは生成された後、最初のStartでEvStateEnterを呼ぶ(生成した側がその前に値を渡せる).
/// </summary>
public class StateMachine : MonoBehaviour
{
	// 親のステートマシン(ルートはnull).
	private StateMachine _parentStateMachine;
	// 現在のサブステート(子GameObjectのステート).
	private StateMachine _currentSubState;
	// EvStateEnterが呼ばれたか.
	private bool _isEntered;

	/// <summary>
	/// Unity calls Start on a later frame than AddComponent, so the creator can set fields on the
	/// new state before EvStateEnter runs.
	/// </summary>
	private void Start()
	{
		// The flag is set before EvStateEnter, so a state exited during or after its enter still
		// gets EvStateExit. A state replaced before its first Start never gets it.
		_isEntered = true;
		EvStateEnter();
	}

	/// <summary>
	/// ステートクラスが生成され、親が設定された後に呼ばれる.
	/// </summary>
	protected virtual void EvStateEnter()
	{
	}

	/// <summary>
	/// ステートを抜けるとき(オブジェクトが非アクティブになる前)に呼ばれる.
	/// </summary>
	protected virtual void EvStateExit()
	{
	}

	/// <summary>
	/// 親のステートマシンで、自分を指定のステートに置き換える.
	/// </summary>
	public void ChangeState(string stateName)
	{
		// Only states created by ChangeSubState have a parent, so the root cannot replace itself
		// and only logs an error.
		if (_parentStateMachine == null)
		{
			Debug.LogError("StateMachine ChangeState no parent state machine. state:" + this.name + " next:" + stateName);
			return;
		}
		_parentStateMachine.ChangeSubState(stateName);
	}

	public void ChangeState<T>() where T : StateMachine
	{
		ChangeState(typeof(T).Name);
	}

	/// <summary>
	/// ネストしたステートマシンに状態遷移.
	/// 現在のサブステートを(その配下のサブステートを深い方から先に)終了して非アクティブにし、指定のクラスのステートを子として生成する(開始は次のStart).
	/// 抜けたステートのオブジェクトはシーンのアンロードまで残る(報酬の処理がダンジョンのGameStateを読む).
	/// </summary>
	public void ChangeSubState(string stateName)
	{
		if (_currentSubState != null)
		{
			// 終了処理の間は、まだ現在のサブステート(App.GetCurrentSubState().nameで呼び出し元を見分ける処理がある).
			StateMachine prevState = _currentSubState;
			prevState.ExitState();
			_currentSubState = null;
			// The object is only deactivated. A state replaced before it reached Start will
			// therefore never enter, and ExitState has already skipped its EvStateExit through
			// _isEntered.
			prevState.gameObject.SetActive(false);
		}

		// ステートクラスは、このステートマシンと同じアセンブリ、またはゲーム本体から探す.
		Type stateType = this.GetType().Assembly.GetType(stateName) ?? typeof(StateMachine).Assembly.GetType(stateName);
		// The old sub-state has already been exited at this point, so a missing or wrong type
		// leaves this machine with no current sub-state.
		if (stateType == null || !typeof(StateMachine).IsAssignableFrom(stateType))
		{
			Debug.LogError("StateMachine ChangeSubState state class not found:" + stateName);
			return;
		}

		GameObject stateObject = new GameObject(stateName);
		stateObject.transform.parent = this.transform;
		// AddComponent(Type) returns a Component; the cast succeeds because of the type check
		// above.
		StateMachine nextState = stateObject.AddComponent(stateType) as StateMachine;
		// The parent is linked straight after creation, before the next frame's Start. This is
		// what lets ChangeState and GetParentStateMachine work inside EvStateEnter.
		nextState._parentStateMachine = this;
		_currentSubState = nextState;
	}

	// 配下のサブステートを深い方から終了してから、自分を終了する.
	private void ExitState()
	{
		if (_currentSubState != null)
		{
			// The recursion reaches the deepest state first, so children exit before their
			// parents. Deeper objects are not deactivated one by one; they become inactive
			// together with their ancestor.
			_currentSubState.ExitState();
			_currentSubState = null;
		}
		if (_isEntered)
		{
			EvStateExit();
		}
	}

	public StateMachine GetParentStateMachine()
	{
		return _parentStateMachine;
	}

	/// <summary>
	/// 直下のサブステート(無ければnull).
	/// </summary>
	public StateMachine GetCurrentSubState()
	{
		return _currentSubState;
	}

	/// <summary>
	/// 一番深いところで動いているステート.
	/// </summary>
	public StateMachine GetActiveState()
	{
		StateMachine state = this;
		// Follows the current-sub-state links downward and returns this machine itself when it has
		// no child.
		while (state._currentSubState != null)
		{
			state = state._currentSubState;
		}
		return state;
	}

	/// <summary>
	/// 配下のステートから、名前が一致するものを探す.
	/// </summary>
	public StateMachine GetSubState(string stateName)
	{
		StateMachine state = _currentSubState;
		while (state != null)
		{
			// Compares GameObject names, which ChangeSubState set to the requested type name. Only
			// the active chain is searched, not earlier states that were deactivated.
			if (state.name == stateName)
			{
				return state;
			}
			state = state._currentSubState;
		}
		return null;
	}

	/// <summary>
	/// カレントのステートにイベントを投げる.
	/// ハンドラは EvXxx() か EvXxx(EventContext). shouldThrowEventToParent の間、親へも投げる.
	/// </summary>
	public void CallEvent(GameObject sender, string eventName)
	{
		// Each call gets a fresh context, so a flag set while handling one event never carries
		// over to the next.
		EventContext context = new EventContext();
		context.sender = sender;

		StateMachine state = GetActiveState();
		while (state != null)
		{
			state.InvokeEvent(eventName, context);
			// A state without a matching method leaves the flag unchanged. Whether the event keeps
			// going up then depends on what earlier handlers set, or on the context's starting
			// value.
			if (!context.shouldThrowEventToParent)
			{
				break;
			}
			state = state._parentStateMachine;
		}
	}

	private void InvokeEvent(string eventName, EventContext context)
	{
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// The overload that takes EventContext is preferred. For example, if both EvFoo() and
		// EvFoo(EventContext) exist, only the second is called.
		MethodInfo method = this.GetType().GetMethod(eventName, flags, null, new Type[] { typeof(EventContext) }, null);
		object[] args = new object[] { context };
		if (method == null)
		{
			// Type.EmptyTypes matches only a method with no parameters, and it is invoked with
			// null arguments.
			method = this.GetType().GetMethod(eventName, flags, null, Type.EmptyTypes, null);
			args = null;
		}
		if (method == null)
		{
			return;
		}
		try
		{
			method.Invoke(this, args);
		}
		catch (TargetInvocationException e)
		{
			// Reflection wraps any exception thrown by a handler. Rethrowing the inner exception
			// through ExceptionDispatchInfo gives callers its original type and stack trace.
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}
}
