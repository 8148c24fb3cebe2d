// The host's part (Unity's player): builds the scene named on the command line (default "MainMenu"), runs the
// frame loop and reads commands from standard input, one a line:
//   a key name (Return, UpArrow, Escape, Space, LeftShift, A..Z, 0..9, ...)  press it for one frame, run 5 frames
//   wait N        run N frames
//   hold KEY      hold KEY down from the next frame on (several keys can be held at once); release KEY lets it go
//   tap X Y       one touch at screen point X Y (Began one frame, Ended the next), then 3 more frames
//   down X Y [X2 Y2]  one or two fingers touch the screen there (Began) and stay down across wait; 1 frame
//   move X Y [X2 Y2]  the fingers move there (Moved, with the delta since their last place); 1 frame
//   up            the fingers lift (Ended); 1 frame
//   screen        print the text of every active tk2dTextMesh and UILabel, with the object's path; a text on a
//                 button also gives its colour and the screen point that taps the button, and so does an
//                 active NGUI button without a text (the touch buttons); then the game camera's place and zoom,
//                 and the level's characters (sprites) with their place, their animation, whether they are
//                 dead, carry a body or are hidden, and their behaviour tree (what they are up to)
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
				case "hold" when words.Length == 2 && ParseKey(words[1], out var held):
					Input.SetKey(held, true);
					return;
				case "release" when words.Length == 2 && ParseKey(words[1], out var released):
					Input.SetKey(released, false);
					return;
				case "down" when Points(words, out var down):
					_fingers = down;
					Input.SetTouches(down.Select(p => new Touch { position = p, phase = TouchPhase.Began }).ToArray());
					Frames(1);
					return;
				case "move" when Points(words, out var moved):
					Input.SetTouches(moved.Select((p, i) => new Touch { position = p, deltaPosition = i < _fingers.Length ? p - _fingers[i] : Vector2.zero, phase = TouchPhase.Moved }).ToArray());
					_fingers = moved;
					Frames(1);
					return;
				case "up" when words.Length == 1:
					Input.SetTouches(_fingers.Select(p => new Touch { position = p, phase = TouchPhase.Ended }).ToArray());
					_fingers = new Vector2[0];
					Frames(1);
					return;
				case "tap" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
					Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
					Frames(1);
					Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended });
					Frames(4);
					return;
			}
			if (words.Length == 1 && ParseKey(words[0], out var key))
			{
				Input.PressKey(key);
				Frames(5);
				return;
			}
			Console.WriteLine("Unknown command: " + string.Join(" ", words));
		}

		private static Vector2[] _fingers = new Vector2[0];

		private static bool ParseKey(string word, out KeyCode key)
		{
			var name = word.Length == 1 && char.IsDigit(word[0]) ? "Alpha" + word : word;
			key = KeyCode.None;
			return !char.IsDigit(name[0]) && Enum.TryParse(name, true, out key);
		}

		// One or two points: X Y [X2 Y2].
		private static bool Points(string[] words, out Vector2[] points)
		{
			var numbers = words.Skip(1).Select(w => float.TryParse(w, out var n) ? n : float.NaN).ToArray();
			points = Enumerable.Range(0, numbers.Length / 2).Select(i => new Vector2(numbers[2 * i], numbers[2 * i + 1])).ToArray();
			return (numbers.Length == 2 || numbers.Length == 4) && !numbers.Any(float.IsNaN);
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
			foreach (var button in UnityEngine.Object.FindObjectsOfType<UIButton>().Where(b => b.GetComponentInChildren<UILabel>() == null))
			{
				Console.WriteLine(PathOf(button.transform) + ButtonOf(button));
			}
			var camera = UnityEngine.Object.FindObjectsOfType<tk2dCamera>().FirstOrDefault();
			if (camera != null)
			{
				Console.WriteLine("{0} at {1:0} {2:0} zoom {3:0.0}", camera.name, camera.transform.position.x, camera.transform.position.y, camera.ZoomFactor);
			}
			foreach (var npc in Assets.Scripts.Controllers.Npc.NpcController.GetNpcList())
			{
				var p = npc.GetNpcCompsData().Clip.transform.position;
				Console.WriteLine("{0} {1} at {2:0} {3:0} {4}{5}{6}{7} ({8})", npc.StatusData.NpcAiType, npc.SpawnedSource?.name, p.x, p.y,
					npc.GetNpcCompsData().AnimatorComp.CurrentClip?.name, npc.StatusData.IsDead ? " dead" : "", npc.StatusData.CarriedBody != null ? " carrying a body" : "",
					npc.Face.gameObject.activeSelf ? "" : " hidden", npc.BaseAiComp?.BehaviourTree?.ExternalBehavior?.name);
			}
		}

		// The nearest object with a collider (the text's parent, or the button itself) is the button that a tap
		// on it hits, seen through the camera of its root (the menus and the touch buttons have their own), else
		// through the main camera.
		private static string ButtonOf(Component shown)
		{
			var button = shown is UIButton ? shown.transform : shown.transform.parent;
			while (button != null && button.GetComponent<Collider>() == null)
			{
				button = button.parent;
			}
			var camera = button == null ? null : button.root.GetComponentInChildren<Camera>() ?? Camera.main;
			if (camera == null)
			{
				return "";
			}
			var point = camera.WorldToScreenPoint(button.GetComponent<Collider>().bounds.center);
			var tap = string.Format(" (tap {0:0} {1:0})", point.x, point.y);
			if (shown is UIButton)
			{
				return "  " + ((UIButton)shown).state + tap;
			}
			Color32 color = (Color)(shown.GetType().GetProperty("color")?.GetValue(shown) ?? shown.GetType().GetField("color")?.GetValue(shown));
			return string.Format("  #{0:X2}{1:X2}{2:X2}", color.r, color.g, color.b) + tap;
		}

		private static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}
}
