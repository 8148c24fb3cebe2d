// Stands in for the Unity engine: Camera, an orthographic view (the game is 2D) of orthographicSize half-height
// in world units, centred on the camera's position, over the whole Screen. Nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (var camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		private float UnitsPerPixel
		{
			get { return orthographicSize * 2f / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var t = transform;
			var offset = t.right * ((position.x - Screen.width / 2f) * UnitsPerPixel) + t.up * ((position.y - Screen.height / 2f) * UnitsPerPixel);
			return t.position + offset + t.forward * position.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var t = transform;
			var d = position - t.position;
			return new Vector3(Vector3.Dot(d, t.right) / UnitsPerPixel + Screen.width / 2f, Vector3.Dot(d, t.up) / UnitsPerPixel + Screen.height / 2f, Vector3.Dot(d, t.forward));
		}
	}
}
