/*
 * Eleven-step sound volume selector built on SubmenuContext. Init finds the child objects, fills
 * the list with "0" to "100" in steps of ten, looks up the stored volume in that list and shows
 * it, then wires the first two buttons to step down and up. Each step goes through the base
 * navigation methods, which call ApplyChanges here so the new value is written to
 * GameOptionsController and persisted at once.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using System;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class SoundSubmenu : SubmenuContext
    {
        public SoundSubmenu(GameObject clip)
        {
            Init(clip);
        }

        public void Init(GameObject clip)
        {
            this.InitChilds(clip);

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
            // Must run after the list is filled, since the lookup searches it; SetNewLabel then
            // reads the currentValue it chose.
            this.ReadCurrentValueFromGameOptions();
            this.SetNewLabel(this.currentValue.ToUpper());

            // Button 0 steps down and button 1 steps up; this relies on InitChilds having found at
            // least two buttons.
            GestureButton subButton = new GestureButton(_menuButtonsGO[0], new Action(this.PreviousValue));
            subButton.SetLabel(Lang.Transl(string.Empty).ToUpper());
            this._menuButtons.Add(subButton);

            GestureButton addButton = new GestureButton(_menuButtonsGO[1], new Action(this.NextValue));
            addButton.SetLabel(Lang.Transl(string.Empty).ToUpper());
            this._menuButtons.Add(addButton);
        }

        protected override void ApplyChanges()
        {
            GameOptionsController.Instance.SetSoundVolume(currentValue);
            GameOptionsController.Instance.UpdateGameOptions();
        }

        public override void ReadCurrentValueFromGameOptions()
        {
            // Linear search for the stored volume as text. A stored 70 becomes "70" and matches
            // index 7. If nothing matches, for example 75, currentIndex and currentValue keep
            // whatever they held before.
            int num = 0;
            int soundVolume = (int)GameOptionsController.Instance.GetSoundVolume();
            foreach (string str in this.availableValueList)
            {
                if (str.Equals(soundVolume.ToString()))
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
