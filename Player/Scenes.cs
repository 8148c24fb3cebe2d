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
					// The camera the GUI is seen through (touch points are turned into world points
					// through Camera.main): the tk2d camera shows its native height, one unit a native pixel.
					var camera = new GameObject("tk2dCamera");
					camera.tag = "MainCamera";
					camera.AddComponent<Camera>().orthographicSize = tk2dCamera.NativeHeight / 2;
					camera.AddComponent<tk2dCamera>();
					var enterPoint = new GameObject("EnterPoint");
					enterPoint.AddComponent<Assets.Scripts.EnterPointMainMenu>();
					enterPoint.AddComponent<Assets.Scripts.Controllers.Game.AppLoaderMainMenu>();
					break;
				case "cutscene":
					new GameObject("Cutscene").AddComponent<tk2dSpriteAnimator>().gameObject.AddComponent<Assets.Scripts.Cutscene.CutsceneController>();
					new GameObject("EnterPoint").AddComponent<Assets.Scripts.Cutscene.EnterPointCutscene>();
					break;
				case "test2":
					new GameObject("EnterPoint");
					break;
				case "Workshop":
					new GameObject("EnterPoint");
					break;
				default:
					throw new ArgumentException("There is no scene named " + name);
			}
			Debug.Log("Scene " + name + " built");
		}
	}
}
