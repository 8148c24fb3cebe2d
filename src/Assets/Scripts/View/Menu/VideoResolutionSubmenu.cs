/*
 * Offers three fixed resolutions as a cycling option. Init fills the list, looks up the stored
 * resolution, labels the row and builds previous and next buttons. ApplyChanges writes the chosen
 * text to GameOptionsController.Resolution and applies the options.
 */
using App.Core.ButtonsManager;
using static App.View.Gui;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;

using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class VideoResolutionSubmenu : SubmenuContext
	{
		public VideoResolutionSubmenu(GameObject clip)
		{
			this.Init(clip);
		}

		public void Init(GameObject clip)
		{
			base.InitChilds(clip);
			// Entries are matched as exact "widthxheight" text, so a stored "1920x1080" matches
			// index 2.
			this.availableValueList.Add("1280x720");
			this.availableValueList.Add("1600x900");
			this.availableValueList.Add("1920x1080");
			// The label shows the stored resolution, also one outside the list, which leaves
			// currentValue unset.
			this.ReadCurrentValueFromGameOptions();
			base.SetNewLabel(GameOptionsController.Instance.Resolution);
			GestureButton item = new GestureButton(this._menuButtonsGO[0], new System.Action(this.PreviousValue), null, null);
			item.SetLabel(Lang.Transl(string.Empty).ToUpper());
			this._menuButtons.Add(item);
			GestureButton item2 = new GestureButton(this._menuButtonsGO[1], new System.Action(this.NextValue), null, null);
			item2.SetLabel(Lang.Transl(string.Empty).ToUpper());
			this._menuButtons.Add(item2);
		}

		protected override void ApplyChanges()
		{
			// Writes the value before UpdateGameOptions so the update sees it.
			GameOptionsController.Instance.Resolution = this.currentValue;
			GameOptionsController.Instance.UpdateGameOptions();
		}

		public override void ReadCurrentValueFromGameOptions()
		{
			int num = 0;
			string resolution = GameOptionsController.Instance.Resolution;
			foreach (string b in this.availableValueList)
			{
				if (b.Equals(resolution))
				{
					this.currentIndex = num;
					this.currentValue = this.availableValueList[this.currentIndex];
					break;
				}
				num++;
			}
		}

		/// <summary>
		/// Back leaves the whole video and audio screen for the options menu.
		/// </summary>
		protected override void Back()
		{
			TitleScrn.videoAudioOptionsMenu.Hide();
			TitleScrn.optionsMenu.Show();
		}
	}
}
