/*
 * Three small states, which write what they do into the root's shared static log, exercise the
 * StateMachine base: ChangeSubState creates a named state as a child object whose enter runs only
 * on the next frame, so the creator can set its fields first; ChangeState swaps a state within its
 * parent; CallEvent sends an event to the active state and then up to its parents while each
 * handler leaves shouldThrowEventToParent set.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// States of a small machine; ChangeSubState finds them by class name beside the machine.
public class SmRootState : StateMachine
{
	/// <summary>
	/// Shared by every state and both tests; each test clears it first, since a static list
	/// outlives the test that filled it.
	/// </summary>
	public static List<string> log = new List<string>();

	protected override void EvStateEnter()
	{
		log.Add("enter root");
	}

	public void EvPing(EventContext context)
	{
		log.Add("root ping");
	}
}

public class SmFirstState : StateMachine
{
	public string passedIn;

	protected override void EvStateEnter()
	{
		SmRootState.log.Add("enter first " + passedIn);
	}

	protected override void EvStateExit()
	{
		SmRootState.log.Add("exit first " + passedIn);
	}

	public void EvPing()
	{
		SmRootState.log.Add("first ping");
	}
}

public class SmSecondState : StateMachine
{
	public bool keepEvent = true;

	protected override void EvStateEnter()
	{
		SmRootState.log.Add("enter second");
	}

	public void EvPing(EventContext context)
	{
		SmRootState.log.Add("second ping");
		// With keepEvent true the event goes on to the root's EvPing; false stops it here.
		context.shouldThrowEventToParent = keepEvent;
	}
}

namespace Game.Tests
{
	public class StateMachineTests
	{
		[Fact]
		public void SubStatesAreChildObjectsEnteredAfterTheirCreatorSetsThemUp()
		{
			SmRootState.log.Clear();
			SmRootState root = new GameObject("SmRootState").AddComponent<SmRootState>();
			PlayerLoop.Frame();

			root.ChangeSubState("SmFirstState");
			SmFirstState first = root.GetCurrentSubState() as SmFirstState;
			first.passedIn = "reward";
			PlayerLoop.Frame();
			Assert.Equal(new[] { "enter root", "enter first reward" }, SmRootState.log);
			Assert.Same(root.transform, first.transform.parent);
			Assert.Same(root, first.GetParentStateMachine());

			first.ChangeSubState("SmFirstState");
			(first.GetCurrentSubState() as SmFirstState).passedIn = "inner";
			PlayerLoop.Frame();

			// A state replaces itself inside its parent: the old one exits after its own sub-state, its object stays
			// inactive until the scene unloads.
			first.ChangeState("SmSecondState");
			PlayerLoop.Frame();
			// Entries 0 to 2 are the earlier enters (root, first reward, first inner); the inner
			// sub-state exits before its owner.
			Assert.Equal(new[] { "exit first inner", "exit first reward", "enter second" }, SmRootState.log.GetRange(3, 3));
			Assert.False(first == null || first.gameObject.activeSelf);
			Assert.Equal("SmSecondState", root.GetActiveState().name);
			Assert.Null(root.GetSubState("SmFirstState"));
			PlayerLoop.RegisterScene("SmScene", () => { });
			PlayerLoop.LoadScene("SmScene");
			// Unity's overloaded == makes a destroyed component compare equal to null, so this
			// shows the scene load destroyed the inactive old state.
			Assert.True(first == null);
		}

		[Fact]
		public void EventsGoToTheActiveStateAndUpToParentsUntilStopped()
		{
			SmRootState.log.Clear();
			SmRootState root = new GameObject("SmRootState").AddComponent<SmRootState>();
			root.ChangeSubState("SmSecondState");
			PlayerLoop.Frame();
			SmRootState.log.Clear();

			root.CallEvent(root.gameObject, "EvPing");
			Assert.Equal(new[] { "second ping", "root ping" }, SmRootState.log);

			SmRootState.log.Clear();
			((SmSecondState)root.GetActiveState()).keepEvent = false;
			root.CallEvent(root.gameObject, "EvPing");
			Assert.Equal(new[] { "second ping" }, SmRootState.log);
		}
	}
}
