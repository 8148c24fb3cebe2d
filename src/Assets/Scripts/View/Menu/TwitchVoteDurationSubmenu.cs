/*
 * Offers a fixed set of vote durations as a cycling option. Init fills the list, finds the stored
 * duration in it, labels the row and wires a previous and a next button. ApplyChanges writes the
 * chosen text back to the game options and applies them.
 */
using App.Core.ButtonsManager;
using static App.View.Gui;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class TwitchVoteDurationSubmenu : SubmenuContext
	{
		public TwitchVoteDurationSubmenu(GameObject clip)
		{
			this.Init(clip);
		}

		public void Init(GameObject clip)
		{
			base.InitChilds(clip);
            // Entries are matched by exact text, so the stored duration must read as "mm:ss" with
            // leading zeros, e.g. "01:30", to be found.
            this.availableValueList.Add("01:00");
            this.availableValueList.Add("01:30");
            this.availableValueList.Add("02:00");
            this.availableValueList.Add("02:30");
            this.availableValueList.Add("03:00");

			this.ReadCurrentValueFromGameOptions();
			base.SetNewLabel(this.currentValue.ToUpper());
			GestureButton item = new GestureButton(this._menuButtonsGO[0], new System.Action(this.PreviousValue), null, null);
			this._menuButtons.Add(item);
			GestureButton item2 = new GestureButton(this._menuButtonsGO[1], new System.Action(this.NextValue), null, null);
			this._menuButtons.Add(item2);
		}

		protected override void ApplyChanges()
		{
			GameOptionsController.Instance.SetTwitchVoteDuration(this.currentValue);
			GameOptionsController.Instance.UpdateGameOptions();
		}

		public override void ReadCurrentValueFromGameOptions()
		{
			// Linear search: a stored "02:00" stops at num 2, while a value with no entry leaves
			// currentIndex and currentValue as they were.
			int num = 0;
            string voteDuration = GameOptionsController.Instance.GetTwitchVoteDuration();
			foreach (string b in this.availableValueList)
			{
				if (b.Equals(voteDuration))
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
