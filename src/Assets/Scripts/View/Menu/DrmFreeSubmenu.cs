/*
 * Provides an On/Off option row bound to AudioController's DrmFree flag. Init builds the value
 * list and two buttons that step to the previous or next value. ReadCurrentValueFromGameOptions
 * maps the current flag onto that list, and ApplyChanges writes the chosen value back to the flag.
 */
using System;
using UnityEngine;
using App.Core.ButtonsManager;

using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Audio;

using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.View.Menu
{
    public class DrmFreeSubmenu : SubmenuContext
    {
        public DrmFreeSubmenu(GameObject clip)
            : base()
        {
            Init(clip);
        }

        public void Init(GameObject clip)
        {
            InitChilds(clip);

            // List order fixes the indices, with "On" at 0 and "Off" at 1, and both other methods
            // match these exact strings.
            availableValueList.Add("On");
            availableValueList.Add("Off");

            GestureButton butt = new GestureButton(_menuButtonsGO[0], PreviousValueControll, null, null);
            butt.SetLabel(Lang.Transl(string.Empty).ToUpper());
            _menuButtons.Add(butt);

            GestureButton butt1 = new GestureButton(_menuButtonsGO[1], NextValueControll, null, null);
            butt1.SetLabel(Lang.Transl(string.Empty).ToUpper());
            _menuButtons.Add(butt1);
        }

        public override void ReadCurrentValueFromGameOptions()
        {
            // Example: if GetDrmFree returns true, value is "On", the loop matches it at i = 0,
            // and the label becomes "ON". If nothing matched, the index and label would stay as
            // they were.
            int i = 0;
            String value = AudioController.Instance.GetDrmFree() ? "On" : "Off";

            foreach (String str in availableValueList)
            {
                if (str.Equals(value))
                {
                    currentIndex = i;
                    currentValue = availableValueList[currentIndex];
                    SetNewLabel(currentValue.ToUpper());
                    break;
                }
                i++;
            }
        }

        protected override void ApplyChanges()
        {
            // Any current value other than exactly "On" switches the flag off.
            bool isOn = currentValue.Equals("On");
            AudioController.Instance.SetDrmFree(isOn);
        }         
    }
}
