using App.View;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.SaveGame;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Entry component of the "MainMenu" scene (on the "EnterPoint" object, beside
	/// EnterPointMainMenu). Brings the engine side up, builds the GUI, then opens the screen that
	/// appLoaderAction names; the code that loads "MainMenu" sets the action first.
	/// </summary>
	public class AppLoaderMainMenu : MonoBehaviour
	{
		public enum AppLoaderAction
		{
			OpenTitleMenu,
			OpenBoardScreen,
			OpenGame,
			CutsceneMenu
		}

		public static AppLoaderAction appLoaderAction = AppLoaderAction.OpenTitleMenu;

		/// <summary>
		/// The scene's EnterPointMainMenu; its Level is the level the game screen loads.
		/// </summary>
		public static EnterPointMainMenu enterPoint;

		// The splash screen comes before the title screen once per run.
		private static bool _splashShown;

		private void Start()
		{
			enterPoint = GetComponent<EnterPointMainMenu>();
			enterPoint.Init();

			Gui.Init();
			Gui.InitMainScreens();

			OpenScreen(appLoaderAction);
		}

		private static void OpenScreen(AppLoaderAction action)
		{
			switch (action)
			{
				case AppLoaderAction.OpenGame:
					// Whoever asked for the game saved the level to play first.
					enterPoint.Level = SaveGameController.Instance.GetSaveGameData().GetLevel();
					Gui.ShowScreenSpecial(Gui.ScreenType.GameScreen, null);
					break;
				case AppLoaderAction.OpenBoardScreen:
					PlayMenuMusic();
					Gui.ShowScreen(Gui.ScreenType.BoardSceeen, null);
					break;
				case AppLoaderAction.CutsceneMenu:
					// Back from a cutscene watched in the gallery: the gallery opens again.
					PlayMenuMusic();
					Gui.ShowScreen(Gui.ScreenType.TitleScreen, null);
					Gui.Shadow.AddOnComplete(() =>
					{
						Gui.TitleScrn.ShowOptions();
						Gui.TitleScrn.cutsceneMenu.Show();
					});
					break;
				default:
					PlayMenuMusic();
					if (!_splashShown)
					{
						_splashShown = true;
						Gui.ShowScreen(Gui.ScreenType.SplashScreen, null, false);
					}
					else
					{
						Gui.ShowScreen(Gui.ScreenType.TitleScreen, null);
					}
					break;
			}
		}

		private static void PlayMenuMusic()
		{
			AudioController.Instance.PlayAudio(AudioController.Instance.M_MAIN_MENU, AudioController.ChannelTypeE.Music, true, false);
		}
	}
}
