using App.View;
using App.View.Screens;
using Assets.Scripts.Controllers.Engine.SteamWorkshop;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;

namespace Assets.Scripts.View.Screens
{
	/// <summary>
	/// Steam workshop screen: StartWorkshopLevel plays a downloaded workshop level, stored in the
	/// save under its published file id like WinPlayNextWindow does.
	/// </summary>
	public class WorkshopMainScreen : ScreenComponent
	{
		public WorkshopMainScreen() : base(string.Empty, 200)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("screen", "WorkshopMainScreen");
		}

		protected override void OnShow()
		{
			Gui.Shadow.HideServerShadow();
		}

		public void StartWorkshopLevel(WorkshopItem item)
		{
			int id = (int)(ulong)item.publishedFileId;
			SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = id;
			SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = id;
			SaveGameController.Instance.Save(false, true);
			GameController.Instance.currentLevelNum = id;
			AppLoaderMainMenu.enterPoint.Level = LevelManager.Levels.CustomLevel;

			// The server shadow still covers the screen, so the swap runs without a second fade.
			Gui.ShowScreen(Gui.ScreenType.GameScreen, null, false);
			Gui.Shadow.HideServerShadow();
		}
	}
}
