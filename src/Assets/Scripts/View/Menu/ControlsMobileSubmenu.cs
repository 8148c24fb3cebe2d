/*
 * An option selector for the control scheme that cycles through "Touch", "Virtual" and, when a
 * gamepad is detected, "Physical". Init builds the value list, reads the stored choice from
 * TouchControlsValue, reconciles it with gamepad presence and creates the previous and next
 * buttons. Applying a change writes the value back to TouchControlsValue and shows the pad name
 * label only for "Physical".
 */
using System.Collections.Generic;
using System.Linq;
using App.Core.ButtonsManager;
using static App.View.Gui;
using Assets.Scripts.Char;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using InControl;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class ControlsMobileSubmenu : SubmenuContext
	{
		#region Fields
		tk2dTextMesh _padInfoLabel;
		tk2dTextMesh _padInfoShadowLabel;
		#endregion

		#region Init and update
		public ControlsMobileSubmenu(GameObject clip)
		{
			Init(clip);
		}

		public void Init(GameObject clip)
		{
			// The pad labels are fetched and hidden before ReadCurrentValueFromGameOptions and
			// CheckGamePad run, because CheckGamePad writes their text and visibility.
			InitChilds(clip);
			availableValueList.Add("Touch");
			availableValueList.Add("Virtual");

			// Label del icono de input
			_padInfoLabel = GOManager.GetChildByName(subMenu, "PadLabel").GetComponent<tk2dTextMesh>();
			_padInfoShadowLabel = GOManager.GetChildByName(subMenu, "PadLabelShadow").GetComponent<tk2dTextMesh>();
			_padInfoLabel.color = Color.white;
			_padInfoShadowLabel.color = GuiTextBlue;
			_padInfoLabel.gameObject.SetActive(false);
			_padInfoShadowLabel.gameObject.SetActive(false);

			ReadCurrentValueFromGameOptions();

			CheckGamePad();

			// Labels de control
			SetNewLabel(currentValue.ToUpper());

			GestureButton buttonOption0 = new GestureButton(_menuButtonsGO[0], PreviousValueControll);
			buttonOption0.SetLabel(Lang.Transl(string.Empty).ToUpper());
			_menuButtons.Add(buttonOption0);

			GestureButton buttonOption1 = new GestureButton(_menuButtonsGO[1], NextValueControll);
			buttonOption1.SetLabel(Lang.Transl(string.Empty).ToUpper());
			_menuButtons.Add(buttonOption1);
		}

		public override void UpdateLabel()
		{
			SetNewLabel(currentValue.ToUpper());
		}

		protected override void ApplyChanges()
		{
			// Aplicados los cambios los guardamos en touchcontrol
			TouchControlsValue.ControlsValue = currentValue;

			_padInfoLabel.gameObject.SetActive(currentValue == "Physical");
			_padInfoShadowLabel.gameObject.SetActive(currentValue == "Physical");
		}

		public override void ReadCurrentValueFromGameOptions()
		{
			// A linear search of availableValueList. For example, a stored "Virtual" matches at
			// counter 1, giving currentIndex 1. If no entry matches, currentIndex and currentValue
			// keep their previous values.
			int counter = 0;
			string value = TouchControlsValue.ControlsValue;

			foreach (string s in availableValueList)
			{
				if (s.Equals(value))
				{
					currentIndex = counter;
					currentValue = availableValueList[currentIndex];
					break;
				}

				counter++;
			}
		}

		protected override void Back()
		{
		}

		public void CheckGamePad()
		{
			//Si encontramos la opción de gamepad en las plataformas que estén soportadas
			if (CharController.CheckGamepad() && !availableValueList.Contains("Physical"))
			{
				// On first detection "Physical" is appended after Touch and Virtual, selected, and
				// written straight to TouchControlsValue. The active device's name, upper-cased,
				// becomes the text of both pad labels.
				availableValueList.Add("Physical");
				currentValue = "Physical";
				TouchControlsValue.ControlsValue = currentValue;

				_padInfoLabel.text = _padInfoShadowLabel.text = InputManager.ActiveDevice.Name.ToUpper();
			}

			// Si no encontramos la opción de gamepad en las plataformas que estén soportadas
			if (!CharController.CheckGamepad() && availableValueList.Contains("Physical"))
			{
				// When the gamepad is gone, "Physical" is dropped and the selection falls back to
				// the first remaining entry, which is "Touch" in the list built by Init. That
				// value is also written back.
				availableValueList.Remove("Physical");
				currentValue = availableValueList.FirstOrDefault();
				TouchControlsValue.ControlsValue = currentValue;
			}

			_padInfoLabel.gameObject.SetActive(currentValue == "Physical");
			_padInfoShadowLabel.gameObject.SetActive(currentValue == "Physical");

			UpdateLabel();
		}
		#endregion
	}
}
