using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// Asks before a new game replaces the saved progress; StartNewGameMenu gives Cancel and
	/// Continue.
	/// </summary>
	public class RewriteSaveGamePopUp : MessagePopUp
	{
		private StartNewGameMenu menu;

		protected override void InitChilds()
		{
			base.InitChilds();
			menu = AddMenu<StartNewGameMenu>();
			SetTitle(Lang.Transl("New game").ToUpper());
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
