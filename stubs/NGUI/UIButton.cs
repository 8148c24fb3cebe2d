// Stands in for NGUI: UIButtonColor (a widget's button state), UIButton (its list of onClick delegates, run when
// UICamera sends it OnClick), EventDelegate and UIEventTrigger.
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

	private void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}

// The prefab's bindings of a widget's press and release to methods of the GUI's scripts. NGUI saves each as a
// target script and a method name; here the prefab gives the method name, and the method is called on the
// scripts of the widget's object and of its parents (as SendMessageUpwards does).
public class UIEventTrigger : MonoBehaviour
{
	public string onPress;
	public string onRelease;

	private void OnPress(bool pressed)
	{
		var method = pressed ? onPress : onRelease;
		for (var t = transform; t != null && !string.IsNullOrEmpty(method); t = t.parent)
		{
			foreach (var script in t.gameObject.GetComponents<MonoBehaviour>())
			{
				EngineLoop.Send(script, method);
			}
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

	public static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray())
		{
			d._callback();
		}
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
