// The host's part (Unity's player): builds the scene named on the command line (default "MainMenu"), runs the
// frame loop and reads commands from standard input, one a line:
//   a key name (Return, UpArrow, Escape, Space, LeftShift, A..Z, 0..9, ...)  press it for one frame, run 5 frames
//   wait N        run N frames
//   tap X Y       one touch at screen point X Y (Began one frame, Ended the next), then 3 more frames
//   screen        print the text of every active tk2dTextMesh and UILabel, with the object's path; a text on a
//                 button also gives its colour and the screen point that taps the button
//   chat USER TEXT  viewer USER writes TEXT in the Twitch chat (the local chat server of stubs/TwitchChat,
//                 started here; the game's chat client is pointed at it through TWITCH_CHAT_SERVER)
//   quit          end (so do the end of input and Application.Quit)
// Options: --platform NAME sets Application.platform (a RuntimePlatform name such as Android or IPhonePlayer).
// Saves and PlayerPrefs go to Application.persistentDataPath (environment variable GAME_DATA_DIR).
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			var scene = "MainMenu";
			for (var i = 0; i < args.Length; i++)
			{
				if (args[i] == "--platform" && i + 1 < args.Length)
				{
					Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true);
				}
				else
				{
					scene = args[i];
				}
			}
			Debug.Log("Platform " + Application.platform + ", data in " + Application.persistentDataPath);
			Application.SceneLoader = Scenes.Build;
			Environment.SetEnvironmentVariable("TWITCH_CHAT_SERVER", "127.0.0.1:" + Chat.Port);
			Application.LoadLevel(scene);
			Frames(1);
			EngineLoop.SetFocus(true);
			string line;
			while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
			{
				var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				if (words[0] == "quit")
				{
					break;
				}
				Run(words);
			}
			EngineLoop.Shutdown();
			Chat.Dispose();
			return 0;
		}

		private static readonly TwitchChat.ChatServer Chat = new TwitchChat.ChatServer();

		private static void Run(string[] words)
		{
			switch (words[0])
			{
				case "chat" when words.Length > 2:
					Chat.Say(words[1], string.Join(" ", words.Skip(2)));
					Frames(1);
					return;
				case "wait" when words.Length == 2 && int.TryParse(words[1], out var frames):
					Frames(frames);
					return;
				case "screen":
					PrintScreen();
					return;
				case "tap" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
					Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
					Frames(1);
					Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended });
					Frames(4);
					return;
			}
			var name = words[0].Length == 1 && char.IsDigit(words[0][0]) ? "Alpha" + words[0] : words[0];
			if (words.Length == 1 && !char.IsDigit(name[0]) && Enum.TryParse(name, true, out KeyCode key))
			{
				Input.PressKey(key);
				Frames(5);
				return;
			}
			Console.WriteLine("Unknown command: " + string.Join(" ", words));
		}

		// Unity quits at the end of the frame in which Application.Quit was called.
		private static void Frames(int n)
		{
			for (var i = 0; i < n && !Application.QuitRequested; i++)
			{
				EngineLoop.RunFrames(1);
			}
		}

		// tk2dTextMesh and UILabel are read by name through their public `text`.
		private static void PrintScreen()
		{
			foreach (var component in UnityEngine.Object.FindObjectsOfType(typeof(Component)).Cast<Component>())
			{
				var type = component.GetType();
				if (type.Name != "tk2dTextMesh" && type.Name != "UILabel")
				{
					continue;
				}
				var text = (string)type.GetProperty("text")?.GetValue(component) ?? (string)type.GetField("text")?.GetValue(component);
				Console.WriteLine(PathOf(component.transform) + ": " + text?.Replace("\n", "\\n") + ButtonOf(component));
			}
		}

		// The nearest parent with a collider is the button that a tap on the text hits.
		private static string ButtonOf(Component text)
		{
			var button = text.transform.parent;
			while (button != null && button.GetComponent<Collider>() == null)
			{
				button = button.parent;
			}
			if (button == null || Camera.main == null)
			{
				return "";
			}
			Color32 color = (Color)(text.GetType().GetProperty("color")?.GetValue(text) ?? text.GetType().GetField("color")?.GetValue(text));
			var point = Camera.main.WorldToScreenPoint(button.GetComponent<Collider>().bounds.center);
			return string.Format("  #{0:X2}{1:X2}{2:X2} (tap {3:0} {4:0})", color.r, color.g, color.b, point.x, point.y);
		}

		private static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}
}
