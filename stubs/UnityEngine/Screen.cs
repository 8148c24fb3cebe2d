// Stands in for the Unity engine: Screen (a 1920x1080 display; SetResolution changes the window size) and
// QualitySettings (values kept, nothing is rendered).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }

		public override string ToString() { return width + " x " + height; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen = true;
		public static int sleepTimeout = -2;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1920, height = 1080 }; }
		}

		public static Resolution[] resolutions
		{
			get
			{
				return new[]
				{
					new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1366, height = 768 },
					new Resolution { width = 1600, height = 900 },
					new Resolution { width = 1920, height = 1080 }
				};
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// Width and height change at once here, while Unity applies a new resolution only when
			// the current frame ends.
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			SetResolution(1920, 1080, true);
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
		public static int antiAliasing;
		public static int shadowCascades;
		public static float shadowDistance;
	}
}
