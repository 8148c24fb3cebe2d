using App.View;
using App.View.Screens;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// Asks before a new game replaces the saved progress; StartNewGameMenu gives Cancel and
	/// Continue.
	/// </summary>
	public class RewriteSaveGamePopUp : ScreenComponent
	{
		private TKText titleText;
		private TKText titleShadowText;
		private TKText messageText;

		private StartNewGameMenu menu;

		public RewriteSaveGamePopUp() : base(string.Empty, 80) { }

		public override void PreInit()
		{
			SetBundlPrefab("windows", "PopUpWindow");
		}

		protected override void InitChilds()
		{
			var mesageC = GOManager.GetChildByName(_clip, "MessageContainer");

			var mTitle = GOManager.GetChildByName(mesageC, "MessageTitleText");
			titleText = new TKText(GOManager.GetChildByName(mTitle, "Label"), false);
			titleShadowText = new TKText(GOManager.GetChildByName(mTitle, "LabelShadow"), false);

			var mMessage = GOManager.GetChildByName(mesageC, "MessageText");
			messageText = new TKText(GOManager.GetChildByName(mMessage, "Label"), false);

			menu = new StartNewGameMenu();
			menu.Init(0);
			menu.SetParent(GOManager.GetChildByName(_clip, "MenuContainer"));

			var title = Lang.Transl("New game").ToUpper();
			titleText.SetText(title);
			titleShadowText.SetText(title);
			messageText.SetText(Lang.Transl("ALL CURRENT PROGRESS WILL BE LOST").ToUpper());
		}

		protected override void OnShow()
		{
			menu.Show();
			menu.SelectFirstActive();
		}

		protected override void OnHide()
		{
			menu.Hide();
		}

		/// <summary>
		/// Closes the popup and gives the input back to the title menu.
		/// </summary>
		public void OnClickCancel()
		{
			Hide();
			MenuInputManager.Instance.SetMenuContext(TouchController.TouchMobileMode ? Gui.TitleScrn.titleScreenMobileMenu : Gui.TitleScrn.titleScreenMenu);
		}

		public void OnClickRewriteSaveGameDataAndStartNewGame()
		{
			Hide();
			GameStartController.Instance.CreateSaveGameAndStartNewGame();
		}
	}
}
