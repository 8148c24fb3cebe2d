// Stands in for NGUI: UICamera's static state. No UI raycast runs here: currentCamera (the camera of the last UI
// event) is null and isOverUI (the pointer is over a UI widget) false unless the host or a test sets them.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static bool isOverUI;
}
