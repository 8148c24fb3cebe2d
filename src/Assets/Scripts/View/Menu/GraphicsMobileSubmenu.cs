/*
 * Two-value submenu that switches graphics quality between Low and High through
 * DeviceShaderManager. ReadCurrentValueFromGameOptions maps GetGraphicsLow onto a list index and a
 * label. The two buttons step through the list via the base-class handlers, and ApplyChanges
 * writes the chosen value back as a boolean.
 */
namespace Assets.Scripts.View.Menu
{
    #region

    using System;

    using App.Core.ButtonsManager;

    using Assets.Scripts.Core.Localization;

    using UnityEngine;

    #endregion

    /// <summary>
    ///     Класс сабменю выбора качества графики GraphicsMobileSubmenu
    /// </summary>
    public class GraphicsMobileSubmenu : SubmenuContext
    {
        public GraphicsMobileSubmenu(GameObject clip)
        {
            this.Init(clip);
        }

        #region Init

        /// <summary>
        ///     Инициализация контекста
        /// </summary>
        public void Init(GameObject clip)
        {
            this.InitChilds(clip);
            // List order fixes the indices, with Low at 0 and High at 1; calling Init again would
            // append a second pair and two more buttons.
            availableValueList.Add("Low");
            availableValueList.Add("High");

            // инициализируем кнопки
            var menUpBotton = new GestureButton(_menuButtonsGO[0], PreviousValueControll);
            menUpBotton.SetLabel(Lang.Transl(string.Empty).ToUpper());
            _menuButtons.Add(menUpBotton);

            var menDownBotton = new GestureButton(_menuButtonsGO[1], NextValueControll);
            menDownBotton.SetLabel(Lang.Transl(string.Empty).ToUpper());
            _menuButtons.Add(menDownBotton);
        }

        #endregion

        #region Interface Implemetation

        /// <summary>
        ///     Прочитать текущее значение из GameOptions
        /// </summary>
        public override void ReadCurrentValueFromGameOptions()
        {
            var index = 0;
            // For example, if GetGraphicsLow returns true the value is Low, the loop stops at
            // index 0 and the label becomes LOW. This method is the only place in the class that
            // sets currentIndex and currentValue.
            string quality = EnterPointMainMenu.DeviceShaderManager.GetGraphicsLow() ? "Low" : "High";
            foreach (var value in availableValueList)
            {
                if (value.Equals(quality))
                {
                    currentIndex = index;
                    currentValue = availableValueList[currentIndex];
                    SetNewLabel(currentValue.ToUpper());
                    break;
                }
                index++;
            }
        }

        #endregion

        protected override void ApplyChanges()
        {
            // Any value other than Low, which here can only be High, selects the high level.
            var isLow = currentValue.Equals("Low");
            EnterPointMainMenu.DeviceShaderManager.SetGraphicsLevel(isLow);
        }
    }
}
