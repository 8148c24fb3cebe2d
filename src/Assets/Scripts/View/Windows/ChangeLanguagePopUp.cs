/*
 * Confirmation window used by the title screen's language menus. Init loads the shared PopUpWindow
 * prefab, fills the title, its shadow and the message with translated upper-case text, and places
 * a ConfirmLanguageMenu in the menu container. Cancel returns to whichever language menu matches
 * TouchController.TouchMobileMode and resets that menu's pending save. Save applies the pending
 * save and reloads the MainMenu scene with the loader set to open the board screen.
 */
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Menu;
using App.View;
using UnityEngine;
using App.View.Screens;

namespace Assets.Scripts.View.Windows
{
	public class ChangeLanguagePopUp : ScreenComponent
	{
		
		private TKText	titleText;
		private TKText	titleShadowText;
		private TKText 	messageText;
		
		private ConfirmLanguageMenu menu;
		
		/// <summary>
		/// The prefab path is empty here because PreInit sets it before Init loads anything.
		/// </summary>
		public ChangeLanguagePopUp(): base(string.Empty, 80){}
		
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
			
			var	Confirm = GOManager.GetChildByName(_clip, "MenuContainer");
			
			menu = new ConfirmLanguageMenu();
			menu.Init(0);
			menu.SetParent(Confirm);
			
			// Shifts the menu container 10 units down in y after the menu has been parented into
			// it.
			GOManager.SetY(Confirm, Confirm.transform.position.y -10, true);
			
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
			menu.Show();
			// Called after Show so the menu is already visible when its first active item is
			// selected.
			menu.SelectFirstActive();
		}
		
		protected override void OnHide()
		{
		}

		public void OnClickCancel()
		{
			// Hides first; ResetSaveAction then runs on the language menu that was just shown and
			// made the input context.
			HideAndReturnToLanguageMenuScreen();
			if(!TouchController.TouchMobileMode)
			{
				Gui.TitleScrn.languagesMenu.ResetSaveAction();
			}
			else
			{
				Gui.TitleScrn.languagesMobileMenu.ResetSaveAction();	
			}

		}
		
		
		public void Save()
		{
			Hide();
			if(!TouchController.TouchMobileMode)
			{
				Gui.TitleScrn.languagesMenu.SaveAction();
			}
			else
			{
				Gui.TitleScrn.languagesMobileMenu.SaveAction();
			}

			// Stored in a static field before the scene reload, so the value is in place when
			// MainMenu loads.
			AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen;
			Application.LoadLevel("MainMenu");
		}
		
		
		////////////////////////////////////////////////////////////
		// SET TEXT
		////////////////////////////////////////////////////////////

		private void SetTitleText()
		{
			var text = Lang.Transl("language").ToUpper();
			
			titleText.SetText(text);
			titleShadowText.SetText(text);
		}

		private void SetMessageText()
		{
			var text = Lang.Transl("confirm selected language").ToUpper();
			messageText.SetText(text);
		}
		
		public void HideAndReturnToLanguageMenuScreen()
		{
			Hide();
			if(!TouchController.TouchMobileMode)
			{
				Gui.TitleScrn.languagesMenu.Show();
				MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.languagesMenu);
			}
			else
			{
				Gui.TitleScrn.languagesMobileMenu.Show();
				MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.languagesMobileMenu);	
			}
		}
	}
}
