/*
 * Pause-duration selector on SubmenuContext with five fixed entries from "01:00" to "03:00". Init
 * finds the child objects, fills the list, selects the entry equal to the stored setting and shows
 * it. It then wires buttons 0 and 1 to step back and forward without giving them labels. Every
 * step stores the new string in GameOptionsController and persists it at once.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using System;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class TwitchPauseDurationSubmenu : SubmenuContext
    {
        public TwitchPauseDurationSubmenu(GameObject clip)
        {
            Init(clip);
        }

        public void Init(GameObject clip)
        {
            this.InitChilds(clip);

            this.availableValueList.Add("01:00");
            this.availableValueList.Add("01:30");
            this.availableValueList.Add("02:00");
            this.availableValueList.Add("02:30");
            this.availableValueList.Add("03:00");

            this.ReadCurrentValueFromGameOptions();
            this.SetNewLabel(this.currentValue.ToUpper());

            GestureButton subButton = new GestureButton(_menuButtonsGO[0], new Action(this.PreviousValue));
            this._menuButtons.Add(subButton);

            GestureButton addButton = new GestureButton(_menuButtonsGO[1], new Action(this.NextValue));
            this._menuButtons.Add(addButton);
        }

        protected override void ApplyChanges()
        {
            // The entry string itself, for example "02:30", is what gets stored.
            GameOptionsController.Instance.SetTwitchPauseDuration(currentValue);
            GameOptionsController.Instance.UpdateGameOptions();
        }

        public override void ReadCurrentValueFromGameOptions()
        {
            int num = 0;
            // Matching is by exact string, so a stored "1:00" would not match "01:00". With no
            // match, currentIndex and currentValue stay as they were.
            string pauseDuration = GameOptionsController.Instance.GetTwitchPauseDuration();
            foreach (string str in this.availableValueList)
            {
                if (str.Equals(pauseDuration))
                {
                    this.currentIndex = num;
                    this.currentValue = this.availableValueList[this.currentIndex];
                    break;
                }
                ++num;
            }
        }

        protected override void Back()
        {

        }
    }
}
