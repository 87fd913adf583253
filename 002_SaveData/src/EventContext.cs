/*
 * Holds the GameObject that sent an event and a flag, true by default, for whether the event
 * should go on to the parent.
 */
using UnityEngine;

public class EventContext : Object
{
	public GameObject sender;

	public bool shouldThrowEventToParent = true;
}
