// Stands in for NGUI: UICamera, the component on a GUI camera that sends the touches to the widgets it sees (the
// colliders of the active objects under the camera's root, seen through its camera, x and y only). As NGUI does,
// a finger that goes down on a widget sends it OnPress(true), and when that finger lifts OnPress(false), then
// OnClick if it lifts over the same widget. currentCamera is the camera of the last UI event; isOverUI is true
// while a touch is over a widget or holds one pressed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	private readonly Dictionary<int, GameObject> _pressed = new Dictionary<int, GameObject>();

	public static bool isOverUI
	{
		get
		{
			return FindObjectsOfType<UICamera>().Any(c => c.isActiveAndEnabled && Enumerable.Range(0, Input.touchCount)
				.Any(i => c._pressed.ContainsKey(i) || c.Hit(Input.GetTouch(i).position) != null));
		}
	}

	private GameObject Hit(Vector2 position)
	{
		var point = GetComponent<Camera>().ScreenToWorldPoint(position);
		var hit = transform.root.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled && point.x >= c.bounds.min.x
			&& point.x <= c.bounds.max.x && point.y >= c.bounds.min.y && point.y <= c.bounds.max.y);
		return hit == null ? null : hit.gameObject;
	}

	private void Update()
	{
		foreach (var finger in _pressed.Keys.Where(i => i >= Input.touchCount).ToList())
		{
			Release(finger, false);
		}
		for (var i = 0; i < Input.touchCount; i++)
		{
			var touch = Input.GetTouch(i);
			var hit = touch.phase == TouchPhase.Began ? Hit(touch.position) : null;
			if (hit != null)
			{
				_pressed[i] = hit;
				Notify(hit, "OnPress", true);
			}
			else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && _pressed.ContainsKey(i))
			{
				Release(i, touch.phase == TouchPhase.Ended && Hit(touch.position) == _pressed[i]);
			}
		}
	}

	private void Release(int finger, bool click)
	{
		var pressed = _pressed[finger];
		_pressed.Remove(finger);
		Notify(pressed, "OnPress", false);
		if (click)
		{
			Notify(pressed, "OnClick");
		}
	}

	private void Notify(GameObject widget, string message, params object[] args)
	{
		currentCamera = GetComponent<Camera>();
		foreach (var script in widget.GetComponents<MonoBehaviour>())
		{
			EngineLoop.Send(script, message, args);
		}
	}
}
