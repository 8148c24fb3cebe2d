using App.View;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// Asks before the game quits to the desktop, from the title menu or the level board;
	/// TitleScreenQuitMenu gives Cancel and Desktop.
	/// </summary>
	public class TitleScreenQuitPopUp : MessagePopUp
	{
		private TitleScreenQuitMenu menu;

		protected override void InitChilds()
		{
			base.InitChilds();
			menu = AddMenu<TitleScreenQuitMenu>();
			SetTitle(Lang.Transl("Quit game").ToUpper());
			messageText.SetText(Lang.Transl("DO YOU REALLY WANT TO QUIT GAME?").ToUpper());
		}

		protected override void OnShow()
		{
			menu.Show();
			menu.SelectFirstActive();
		}

		/// <summary>
		/// The menu hands the input to the board's level menu; when the popup was opened from the
		/// title screen the title menu gets it instead.
		/// </summary>
		protected override void OnHide()
		{
			menu.Hide();
			if (Gui.IsCurrentScreen(Gui.TitleScrn))
			{
				MenuInputManager.Instance.SetMenuContext(TouchController.TouchMobileMode ? Gui.TitleScrn.titleScreenMobileMenu : Gui.TitleScrn.titleScreenMenu);
			}
		}
	}
}
