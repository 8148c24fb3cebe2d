using App.View;
using App.View.Screens;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Screens
{
	/// <summary>
	/// The logo shown once at start; after SPLASH_FRAMES frames, or when SplashScreenMenu's skip
	/// button is pressed, the title screen follows.
	/// </summary>
	public class SplashScreen : ScreenComponent
	{
		private const int SPLASH_FRAMES = 180;

		private SplashScreenMenu menu = new SplashScreenMenu();

		public SplashScreen() : base(string.Empty, 50)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("screen", "SplashScreen");
		}

		protected override void InitChilds()
		{
			menu.Init(0);
		}

		protected override void OnShow()
		{
			menu.Show();
			FrameCreator.AddDelayedTask(SPLASH_FRAMES, "SplashScreen", SkipSplashScreen);
		}

		protected override void OnHide()
		{
			FrameCreator.RemoveDelayedTask(SkipSplashScreen);
			menu.Hide();
		}

		public void SkipSplashScreen()
		{
			if (!IsShow() || Gui.Shadow.IsShow())
				return;

			Gui.ShowScreen(Gui.ScreenType.TitleScreen, null, true, true);
		}
	}
}
