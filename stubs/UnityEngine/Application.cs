// Stands in for the Unity engine: Application. persistentDataPath is the folder named by the environment
// variable GAME_DATA_DIR (default ~/.local/share/Game), created on demand. There is no network, so
// internetReachability is NotReachable. LoadLevel takes effect at the end of the frame (see EngineLoop): the
// scene's objects, except DontDestroyOnLoad ones, are destroyed and the host's SceneLoader builds the new scene.
// Quit sets QuitRequested, which the host reads.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		English, French, German, Japanese, Romanian, Russian, Spanish, Ukrainian, Unknown
	}

	public enum NetworkReachability
	{
		NotReachable
	}

	public static class Application
	{
		public static Action<string> SceneLoader;
		public static bool QuitRequested { get; private set; }
		public static RuntimePlatform platform = DesktopPlatform();
		public static SystemLanguage systemLanguage = LanguageOf(CultureInfo.CurrentUICulture);
		public static string loadedLevelName { get; internal set; } = "";

		public static bool isPlaying
		{
			get { return true; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.NotReachable; }
		}

		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name)
		{
			EngineLoop.QueueLevel(name);
		}

		public static void Quit()
		{
			QuitRequested = true;
		}

		private static RuntimePlatform DesktopPlatform()
		{
			return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		}

		private static SystemLanguage LanguageOf(CultureInfo culture)
		{
			while (!culture.Parent.Equals(CultureInfo.InvariantCulture) && !culture.Equals(CultureInfo.InvariantCulture))
			{
				culture = culture.Parent;
			}
			return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
		}

		internal static void Reset()
		{
			QuitRequested = false;
			platform = DesktopPlatform();
			loadedLevelName = "";
		}
	}
}
