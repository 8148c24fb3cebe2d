using App.View;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	/// <summary>
	/// Entry of the "cutscene" scene: plays the cutscene set in Cutscene on the scene object
	/// "Cutscene", then goes where AppLoaderMainMenu.appLoaderAction says: the game, or the main
	/// menu for every other action.
	/// </summary>
	public class EnterPointCutscene : MonoBehaviour
	{
		public static CutsceneController.CutscenesEn Cutscene;

		void Start()
		{
			GameObject.Find("Cutscene").GetComponent<CutsceneController>().Play(Cutscene, OnCutsceneComplete);
		}

		private void OnCutsceneComplete()
		{
			AudioController.Instance.ResetController();
			// As GameController.ReloadLevel: the game opens through the main menu scene when its
			// screens exist, else in the game scene.
			if (AppLoaderMainMenu.appLoaderAction == AppLoaderMainMenu.AppLoaderAction.OpenGame &&
				(Gui.GamePauseScrn == null || !Gui.GamePauseScrn.IsInit()))
			{
				Application.LoadLevel("test2");
			}
			else
			{
				Application.LoadLevel("MainMenu");
			}
		}
	}
}
