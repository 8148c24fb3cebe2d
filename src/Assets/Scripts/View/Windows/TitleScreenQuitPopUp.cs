using App.View;
using App.View.Screens;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// Asks before the game quits to the desktop, from the title menu or the level board;
	/// TitleScreenQuitMenu gives Cancel and Desktop.
	/// </summary>
	public class TitleScreenQuitPopUp : ScreenComponent
	{
		private TKText titleText;
		private TKText titleShadowText;
		private TKText messageText;

		private TitleScreenQuitMenu menu;

		public TitleScreenQuitPopUp() : base(string.Empty, 80) { }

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

			menu = new TitleScreenQuitMenu();
			menu.Init(0);
			menu.SetParent(GOManager.GetChildByName(_clip, "MenuContainer"));

			var title = Lang.Transl("Quit game").ToUpper();
			titleText.SetText(title);
			titleShadowText.SetText(title);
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
