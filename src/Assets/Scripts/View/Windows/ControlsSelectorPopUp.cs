/*
 * Menu popup offering Virtual or Touch controls, built from the first two button objects of its
 * prefab. Either choice stores the matching TouchControllerType name in
 * TouchControlsValue.ControlsValue, starts a cloud load through GPG_CloudSaveSystem and hides the
 * popup.
 */
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Menu;
using App.Core.ButtonsManager;
using App.View;
using UnityEngine;

using App.View.Interface;

namespace Assets.Scripts.View.Windows
{
	public class ControlsSelectorPopUp : MenuContext
	{
		
		public ControlsSelectorPopUp(): base(){}
		
		public override void PreInit()
		{
			SetBundlPrefab("menu", "ControlsSelectorPopUp");
		}
		
		protected override void CreateButtons()
		{
			var virtualSelectButton = new GestureButton(_menuButtonsGO[0], SelectVirtualControls);
			virtualSelectButton.SetLabel(Lang.Transl("Virtual").ToUpper());
			virtualSelectButton.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			virtualSelectButton.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			
			_menuButtons.Add(virtualSelectButton);
			
			var touchSelectButton = new GestureButton(_menuButtonsGO[1], SelectTouchControls);
			touchSelectButton.SetLabel(Lang.Transl("Touch").ToUpper());
			touchSelectButton.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			touchSelectButton.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
			
			_menuButtons.Add(touchSelectButton);
		}
		
		private void SelectTouchControls()
		{
			// Stores the enum name as text, e.g. "Touch", so readers of ControlsValue compare
			// strings.
			TouchControlsValue.ControlsValue = TouchController.TouchControllerType.Touch.ToString();
			GPG_CloudSaveSystem.Instance.LoadFromCloud();
			Hide();
		}
		
		private void SelectVirtualControls()
		{
			// Same sequence as SelectTouchControls; only the stored name differs.
			TouchControlsValue.ControlsValue = TouchController.TouchControllerType.Virtual.ToString();
			GPG_CloudSaveSystem.Instance.LoadFromCloud();
			Hide();
		}
		
	}
}
