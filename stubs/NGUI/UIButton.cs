// Stands in for NGUI: UIButtonColor (a widget's button state), UIButton (runs its onClick delegates when it is
// clicked and not Disabled) and EventDelegate. Nothing here finds what the pointer is over: a click reaches a
// button as NGUI's OnClick message, sent by the host or a test (button.OnClick()).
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

	public void OnClick()
	{
		if (state != State.Disabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback _callback;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	public void Execute()
	{
		_callback?.Invoke();
	}

	// As NGUI, a callback already in the list is not added twice.
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (!list.Exists(d => d._callback == callback))
		{
			list.Add(new EventDelegate(callback));
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray())
		{
			d.Execute();
		}
	}
}
