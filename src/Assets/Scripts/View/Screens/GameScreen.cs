using App.View.Screens;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.FrameManager;

namespace Assets.Scripts.View.Screens
{
	/// <summary>
	/// The level being played. Showing it loads AppLoaderMainMenu.enterPoint.Level and starts the
	/// game; the fade waits with its title until GameController.Init calls LevelIsInit.
	/// </summary>
	public class GameScreen : ScreenComponent
	{
		private bool _levelIsInit;

		public GameScreen() : base(string.Empty, 0)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("screen", "GameScreen");
		}

		public override bool NeedLoadContent(object data)
		{
			return true;
		}

		public override bool IsCompleteLoadContent()
		{
			return _levelIsInit;
		}

		public void LevelIsInit()
		{
			_levelIsInit = true;
		}

		protected override void OnShow()
		{
			_levelIsInit = false;
			// LevelManager must run first: it creates "Level", which GameController.Init reads.
			LevelManager.Level = AppLoaderMainMenu.enterPoint.Level;
			LevelManager.Init();
			TouchController.Init();
			GameController.Init();
			// The level's spawners put in the player, the guests and the traps once the containers are bound.
			SpawnerController.Init();
			SpawnerController.Instance.LaunchAllAutoSpawn();
			// Touch or pad play on a phone is read every frame while the level is shown.
			FrameCreator.AddNormal(TouchController.TouchUpdate);
		}

		protected override void OnHide()
		{
			FrameCreator.RemoveNormal(TouchController.TouchUpdate);
		}
	}
}
