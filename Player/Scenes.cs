// The host's part of Unity's scene files: for each scene the code loads, the objects the code finds by name in
// that scene and the scene's entry component, and nothing else.
using System;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public static void Build(string name)
		{
			switch (name)
			{
				case "MainMenu":
					// The game camera (a level zooms and moves it; the menus have their own camera in
					// ScreenContainer): the tk2d camera shows its native height, one unit a native pixel.
					var camera = new GameObject("tk2dCamera");
					camera.tag = "MainCamera";
					camera.AddComponent<Camera>().orthographicSize = tk2dCamera.NativeHeight / 2;
					camera.AddComponent<tk2dCamera>();
					var enterPoint = new GameObject("EnterPoint");
					enterPoint.AddComponent<Assets.Scripts.EnterPointMainMenu>();
					enterPoint.AddComponent<Assets.Scripts.Controllers.Game.AppLoaderMainMenu>();
					GameObjects(false);
					break;
				case "cutscene":
					new GameObject("Cutscene").AddComponent<tk2dSpriteAnimator>().gameObject.AddComponent<Assets.Scripts.Cutscene.CutsceneController>();
					new GameObject("EnterPoint").AddComponent<Assets.Scripts.Cutscene.EnterPointCutscene>();
					break;
				case "test2":
					GameObjects(true);
					// The game scene starts the level saved as the one to play, through the same entry
					// the main menu has.
					var gameEnterPoint = new GameObject("EnterPoint");
					gameEnterPoint.AddComponent<Assets.Scripts.EnterPointMainMenu>();
					gameEnterPoint.AddComponent<Assets.Scripts.Controllers.Game.AppLoaderMainMenu>();
					Assets.Scripts.Controllers.Game.AppLoaderMainMenu.appLoaderAction = Assets.Scripts.Controllers.Game.AppLoaderMainMenu.AppLoaderAction.OpenGame;
					break;
				case "Workshop":
					new GameObject("EnterPoint");
					break;
				default:
					throw new ArgumentException("There is no scene named " + name);
			}
			Debug.Log("Scene " + name + " built");
		}

		// The objects of the game's scene that the level code finds by name: the root the level is loaded
		// under with its HUD, the combo banners, the inventory strip, the Twitch host and the cameras
		// ("tk2dCamera" only with withCamera: scene MainMenu has its own).
		public static void GameObjects(bool withCamera)
		{
			if (withCamera)
			{
				var camera = new GameObject("tk2dCamera");
				camera.tag = "MainCamera";
				camera.AddComponent<Camera>().orthographicSize = tk2dCamera.NativeHeight / 2;
				camera.AddComponent<tk2dCamera>();
			}
			// The GUI camera shows the native layout, one unit a native pixel: touches are read through it.
			var guiCamera = new GameObject("tk2dGuiCamera").AddComponent<Camera>();
			guiCamera.orthographicSize = tk2dCamera.NativeHeight / 2;
			guiCamera.transform.position = new Vector3(tk2dCamera.NativeWidth / 2, tk2dCamera.NativeHeight / 2, -10);
			var gui = Child(new GameObject("AssetRoot"), "Gui");
			Child(gui, "LogoBg", typeof(tk2dSprite));
			// The HUD stays hidden until a level shows it.
			Texts(Child(gui, "GuiScore", typeof(Assets.Scripts.Controllers.Game.ScoreGui)), "ScoreText", "ScoreShadow").SetActive(false);
			Child(gui, "Flash", typeof(tk2dSprite));
			Child(gui, "RedLight", typeof(tk2dSprite));
			var paper = Child(gui, "NewspaperWindow");
			Child(paper, "PaperBaseImage", typeof(tk2dSprite));
			Child(paper, "PaperBase", typeof(tk2dSprite));
			Texts(paper, "TitleText");
			Child(paper, "Shadow", typeof(tk2dSprite));
			Child(paper, "ItemIcon", typeof(tk2dSprite));
			paper.SetActive(false);
			var statusBar = Child(gui, "StatusBarContainer", typeof(Assets.Scripts.Controllers.Game.StatusBarController));
			foreach (var sign in new[] { "IteractionSign", "IteractionBodySign", "ItemSign", "ReloadLevelSign" })
			{
				Texts(Child(statusBar, sign), "Label").SetActive(false);
			}
			var combo = Child(gui, "ComboMult");
			Texts(Child(combo, "Title"), "TitleText", "TitleShadow");
			Texts(Child(combo, "Score"), "ScoreText", "ScoreShadow");
			Texts(Child(combo, "PrevScore"), "ScoreText", "ScoreShadow");
			combo.SetActive(false);
			var credits = Child(gui, "Credits", typeof(Assets.Scripts.Controllers.Game.CreditsController));
			Texts(Child(credits, "Background", typeof(tk2dSprite)), "Text");
			credits.SetActive(false);
			Texts(new GameObject("LevelObjective").AddComponent<Assets.Scripts.Controllers.UI.LevelObjectiveController>().gameObject, "Label");
			var comboTable = new GameObject("ComboTable");
			foreach (var banner in new[] { "Combo", "Danger", "Destructor", "FireShow", "SecretAgent" })
			{
				Child(comboTable, banner, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
			}
			new GameObject("ScreenInventory");
			new GameObject("TwitchController").AddComponent<Assets.Scripts.Controllers.Game.Twitch.TwitchIRC>();
		}

		private static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			foreach (var component in components)
			{
				child.AddComponent(component);
			}
			return child;
		}

		private static GameObject Texts(GameObject parent, params string[] names)
		{
			foreach (var name in names)
			{
				Child(parent, name, typeof(tk2dTextMesh));
			}
			return parent;
		}
	}
}
