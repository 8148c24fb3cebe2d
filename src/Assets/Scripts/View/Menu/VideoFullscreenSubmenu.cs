/*
 * Offers fullscreen as an "off"/"on" option. Init fills the list, finds the stored value, labels
 * the row and builds the previous and next buttons. ApplyChanges writes the chosen text to
 * GameOptionsController.Fullscreen and applies the options, and Back returns from the video and
 * audio screen to the options menu.
 */
using App.Core.ButtonsManager;
using static App.View.Gui;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;

using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class VideoFullscreenSubmenu : SubmenuContext
	{
		public VideoFullscreenSubmenu(GameObject clip)
		{
			this.Init(clip);
		}

		public void Init(GameObject clip)
		{
			base.InitChilds(clip);
			this.availableValueList.Add("off");
			this.availableValueList.Add("on");
			this.ReadCurrentValueFromGameOptions();
			base.SetNewLabel(this.currentValue.ToUpper());
			// A missing child is logged instead of building a button, so the next button then sits
			// at index 0 of _menuButtons.
			if (this._menuButtonsGO[0] != null)
			{
				GestureButton item = new GestureButton(this._menuButtonsGO[0], new System.Action(this.PreviousValue), null, null);
				item.SetLabel(Lang.Transl(string.Empty).ToUpper());
				this._menuButtons.Add(item);
			}
			else
			{
				Debug.Log("VideoFullscreenSubmenu::Init _menuButtonsGO[0]= null");
			}
			if (this._menuButtonsGO[1] != null)
			{
				GestureButton item2 = new GestureButton(this._menuButtonsGO[1], new System.Action(this.NextValue), null, null);
				item2.SetLabel(Lang.Transl(string.Empty).ToUpper());
				this._menuButtons.Add(item2);
			}
			else
			{
				Debug.Log("VideoFullscreenSubmenu::Init _menuButtonsGO[1]= null");
			}
		}

		public override void ReadCurrentValueFromGameOptions()
		{
			// Exact text match: a stored "on" gives index 1, while any other text leaves
			// currentIndex and currentValue unchanged.
			int num = 0;
			string fullscreen = GameOptionsController.Instance.Fullscreen;
			foreach (string b in this.availableValueList)
			{
				if (b.Equals(fullscreen))
				{
					this.currentIndex = num;
					this.currentValue = this.availableValueList[this.currentIndex];
					break;
				}
				num++;
			}
		}

		protected override void ApplyChanges()
		{
			Debug.Log("currentValue=" + this.currentValue);
			GameOptionsController.Instance.Fullscreen = this.currentValue;
			GameOptionsController.Instance.UpdateGameOptions();
		}

		protected override void Back()
		{
			TitleScrn.videoAudioOptionsMenu.Hide();
			TitleScrn.optionsMenu.Show();
		}
	}
}
