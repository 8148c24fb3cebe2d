// Stands in for NGUI: UIButtonColor (a widget's button state), UIButton (its list of onClick delegates) and
// EventDelegate. Nothing here finds what the pointer is over, so no click reaches a button.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Disabled
	}

	public State state = State.Normal;

	public virtual void SetState(State state, bool instant)
	{
		this.state = state;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback _callback;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	// As NGUI, a callback already in the list is not added twice.
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (!list.Exists(d => d._callback == callback))
		{
			list.Add(new EventDelegate(callback));
		}
	}
}
