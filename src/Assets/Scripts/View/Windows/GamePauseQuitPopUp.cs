/*
 * Quit confirmation window opened from the pause screen. Like the language popup, it is built from
 * the PopUpWindow prefab with a translated title and message and a GamePauseQuitMenu inside.
 * Showing it hides the pause menu and selects the first active quit option. Cancel restores the
 * pause menu and gives it input focus. QuitMainMenu hides the popup, the pause screen and the game
 * screen, then quits the level to the MainMenu board screen, and QuitDesktop exits the
 * application.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Menu;
using App.Core.ButtonsManager;
using App.View;
using App.View.Screens;
using UnityEngine;

namespace Assets.Scripts.View.Windows
{
	public class GamePauseQuitPopUp : ScreenComponent
	{
		
		private TKText	titleText;
		private TKText	titleShadowText;
		private TKText 	messageText;
		
		private GamePauseQuitMenu menu;
		
		public GamePauseQuitPopUp(): base(string.Empty, 50){}
		
		public override void PreInit()
		{
			SetBundlPrefab("windows", "PopUpWindow");
		}

		protected override void InitChilds()
		{
			var	mesageC = GOManager.GetChildByName(_clip, "MessageContainer");
			
			var mTitle = GOManager.GetChildByName(mesageC, "MessageTitleText");
			titleText = new TKText(GOManager.GetChildByName(mTitle, "Label"), false);
			titleShadowText = new TKText(GOManager.GetChildByName(mTitle, "LabelShadow"), false);
			
			var mMessage = GOManager.GetChildByName(mesageC, "MessageText");
			messageText = new TKText(GOManager.GetChildByName(mMessage, "Label"), false);
			
			var	quitMenu = GOManager.GetChildByName(_clip, "MenuContainer");
			
			menu = new GamePauseQuitMenu();
			menu.Init(0);
			menu.SetParent(quitMenu);
			
			SetTitleText();
			SetMessageText();
		}

		protected override void DestructChilds()
		{
		}
		
		public override void OnCompleteShow()
		{
		}

		protected override void OnShow()
		{
			// The pause menu is hidden before the quit menu is shown and selected.
			Gui.GamePauseScrn.gamePauseMenu.Hide();
			menu.Show();
			menu.SelectFirstActive();
		}
		
		protected override void OnHide()
		{
		}

		public void Cancel()
		{
			Gui.GamePauseScrn.gamePauseMenu.Show();
			menu.Hide();
			Hide();
			// Input focus moves back to the pause menu last, after both menus have changed
			// visibility.
			MenuInputManager.Instance.SetMenuContext(Gui.GamePauseScrn.gamePauseMenu);

		}

		public void QuitMainMenu()
		{	
			Hide();
			Gui.GamePauseScrn.Hide();
			Gui.GameScrn.Hide();

			GameController.Instance.QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, "MainMenu");
		}

		public void QuitDesktop()
		{
			Application.Quit();
		}

		////////////////////////////////////////////////////////////
		// SET TEXT
		////////////////////////////////////////////////////////////

		private void SetTitleText()
		{
			var text = Lang.Transl("Quit game").ToUpper();
			
			titleText.SetText(text);
			titleShadowText.SetText(text);
		}

		private void SetMessageText()
		{

			// The two literals join into one translation key; calling ToString on the resulting
			// string returns it unchanged.
			var text = Lang.Transl("DO YOU REALLY WANT TO QUIT GAME? " +
			                       "CURRENT PROGRESS WILL BE LOST").ToString();
			messageText.SetText(text.ToUpper());
		}
	}
}
