/*
 * Menu popup that asks whether to load an earlier save from storage, with Cancel and OK buttons
 * built on the prefab's first two button objects. OK stops all audio, applies the temporarily held
 * save data, saves it and quits the current level to the MainMenu board screen. Cancel only hides
 * the popup.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Menu;
using App.Core.ButtonsManager;
using App.View;
using UnityEngine;

using App.View.Interface;

namespace Assets.Scripts.View.Windows
{
	public class CloudSynchronizePopUp : MenuContext
	{


		public CloudSynchronizePopUp()
		{
		}
		
		public override void PreInit()
		{
			SetBundlPrefab("menu", "CloudSynchronizePopUp");
		}
		
		protected override void CreateButtons()
		{
			// Buttons are added to _menuButtons in prefab order: index 0 is Cancel and index 1 is
			// OK.
			var cancelButton = new GestureButton(_menuButtonsGO[0], CancelLoadingClick);
			cancelButton.SetLabel(Lang.Transl("cancel").ToUpper());
			cancelButton.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			cancelButton.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			
			
			
			_menuButtons.Add(cancelButton);
			
			var tkText = GOManager.GetChildByName(_clip, "Label").GetComponent<tk2dTextMesh>();
			var tkTextShadow = GOManager.GetChildByName(_clip, "LabelShadow").GetComponent<tk2dTextMesh>();

			tkText.color = Gui.GuiPupUpBlueShadow;
			tkTextShadow.color = Gui.GuiTextBlue;
			// Label and shadow get the same text but swapped colors: the label uses the blue
			// shadow color and the shadow uses the blue text color.
			tkText.text = tkTextShadow.text = Lang.Transl("would you like to load your previous save from storage").ToUpper()+"?";
			
			var loadFromCloudButton = new GestureButton(_menuButtonsGO[1], LoadFromCloudClick);
			loadFromCloudButton.SetLabel(Lang.Transl("ok").ToUpper());
			loadFromCloudButton.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			loadFromCloudButton.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			
			
			_menuButtons.Add(loadFromCloudButton);
		}

		
		private void LoadFromCloudClick()
		{
			AudioController._instance.StopAllAudio();
			// The temporary data is applied before Save, so the held data is what gets saved, and
			// both happen before QuitLevel leaves the scene.
			SaveGameController.Instance.ApplyTempGameData();
			SaveGameController.Instance.Save(false, true);
			GameController.Instance.QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, "MainMenu");
			Hide();
		}
		
		private void CancelLoadingClick()
		{
			Hide();
		}
	}
}
