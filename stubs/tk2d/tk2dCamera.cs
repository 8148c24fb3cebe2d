// Stands in for 2D Toolkit (tk2d): tk2dCamera, a camera of native resolution NativeWidth x NativeHeight (the game's
// 640x360, see TouchCamerasValue.GameNative) scaled to fit the screen, origin at the centre. ScreenExtents is the
// visible world rect around the camera's position: the screen size over the fit scale and the zoom.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public const float NativeWidth = 640f;
	public const float NativeHeight = 360f;

	public float ZoomFactor = 1f;

	public Rect ScreenExtents
	{
		get
		{
			var fit = Mathf.Min(Screen.width / NativeWidth, Screen.height / NativeHeight);
			var width = Screen.width / fit / ZoomFactor;
			var height = Screen.height / fit / ZoomFactor;
			return new Rect(-width / 2, -height / 2, width, height);
		}
	}
}
