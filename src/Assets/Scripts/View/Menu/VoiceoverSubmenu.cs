/*
 * Offers voiceover volume in steps of ten as a cycling option. Init fills the list, finds the
 * stored volume, labels the row and builds previous and next buttons. ApplyChanges passes the
 * chosen text to SetVoiceoverVolume and applies the options.
 */
using App.Core.ButtonsManager;
using static App.View.Gui;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;

using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class VoiceoverSubmenu : SubmenuContext
	{
		public VoiceoverSubmenu(GameObject clip)
		{
			this.Init(clip);
		}

		public void Init(GameObject clip)
		{
			base.InitChilds(clip);
			// Eleven entries, "0" to "100"; the list position is the volume divided by ten.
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
			base.SetNewLabel(this.currentValue.ToUpper());
			GestureButton item = new GestureButton(this._menuButtonsGO[0], new System.Action(this.PreviousValue), null, null);
			item.SetLabel(Lang.Transl(string.Empty).ToUpper());
			this._menuButtons.Add(item);
			GestureButton item2 = new GestureButton(this._menuButtonsGO[1], new System.Action(this.NextValue), null, null);
			item2.SetLabel(Lang.Transl(string.Empty).ToUpper());
			this._menuButtons.Add(item2);
		}

		protected override void ApplyChanges()
		{
			GameOptionsController.Instance.SetVoiceoverVolume(this.currentValue);
			GameOptionsController.Instance.UpdateGameOptions();
		}

		public override void ReadCurrentValueFromGameOptions()
		{
			int num = 0;
			// The stored volume is cast to int and compared as text, so 40 matches index 4; a
			// value with no entry, such as 45, leaves currentIndex and currentValue as they were.
			int voiceoverVolume = (int)GameOptionsController.Instance.GetVoiceoverVolume();
			foreach (string b in this.availableValueList)
			{
				if (b.Equals(voiceoverVolume.ToString()))
				{
					this.currentIndex = num;
					this.currentValue = this.availableValueList[this.currentIndex];
					break;
				}
				num++;
			}
		}

		protected override void Back()
		{
		}
	}
}
