// Stands in for the Unity engine: Time, advanced by EngineLoop a fixed 1/60 s a frame (scaled by timeScale);
// inside FixedUpdate deltaTime is the fixed step, as in Unity. realtimeSinceStartup is the unscaled frame clock.
namespace UnityEngine
{
	public static class Time
	{
		private static float _deltaTime;
		private static bool _inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		public static float deltaTime
		{
			get { return _inFixedStep ? fixedDeltaTime : _deltaTime; }
		}

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			unscaledDeltaTime = frameTime;
			realtimeSinceStartup += frameTime;
			_deltaTime = frameTime * timeScale;
			time += _deltaTime;
		}

		internal static void BeginFixedStep()
		{
			_inFixedStep = true;
		}

		internal static void EndFixedStep()
		{
			_inFixedStep = false;
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = 0f;
			realtimeSinceStartup = 0f;
			unscaledDeltaTime = 0f;
			_deltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
