/*
 * Music volume picker built on SubmenuContext, offering the values "0" to "100" in steps of ten. A
 * previous button and a next button sit on the first two button objects. The starting value is
 * read from the game options, and ApplyChanges writes currentValue back and refreshes the audio
 * settings.
 */
using System;
using App.Core.ButtonsManager;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class MusicSubmenu : SubmenuContext
	{
		public MusicSubmenu(GameObject clip)
		{
			this.Init(clip);
		}

		public void Init(GameObject clip)
		{
			base.InitChilds(clip);
			this.availableValueList.Add("0");
			this.availableValueList.Add("10");
			this.availableValueList.Add("20");
			this.availableValueList.Add("30");
			this.availableValueList.Add("40");
			this.availableValueList.Add("50");
			this.availableValueList.Add("60");
			this.availableValueList.Add("70");
			this.availableValueList.Add("80");
			this.availableValueList.Add("90");
			this.availableValueList.Add("100");
			this.ReadCurrentValueFromGameOptions();
			// The label text comes from currentValue, so ReadCurrentValueFromGameOptions has to
			// run first.
			this.SetNewLabel(this.currentValue.ToUpper());
			GestureButton previousButton = new GestureButton(this._menuButtonsGO[0], new Action(this.PreviousValueControll), null, null);
			previousButton.SetLabel(Lang.Transl(string.Empty).ToUpper());
			this._menuButtons.Add(previousButton);
			GestureButton nextButton = new GestureButton(this._menuButtonsGO[1], new Action(this.NextValueControll), null, null);
			nextButton.SetLabel(Lang.Transl(string.Empty).ToUpper());
			this._menuButtons.Add(nextButton);
		}

		public override void UpdateLabel()
		{
			this.SetNewLabel(this.currentValue.ToUpper());
		}

		protected override void ApplyChanges()
		{
			GameOptionsController.Instance.SetMusicVolume(this.currentValue);
			GameOptionsController.Instance.UpdateAudioOptions();
		}

		public override void ReadCurrentValueFromGameOptions()
		{
			int index = 0;
			// The volume is truncated to an int and matched as text. A volume of 70 selects index
			// 7, while 75 matches nothing and leaves currentIndex and currentValue as they were.
			int volume = (int)GameOptionsController.Instance.GetMusicVolume();
			foreach (string text in this.availableValueList)
			{
				if (text.Equals(volume.ToString()))
				{
					this.currentIndex = index;
					this.currentValue = this.availableValueList[this.currentIndex];
					break;
				}
				index++;
			}
		}

		protected override void Back()
		{
		}
	}
}
