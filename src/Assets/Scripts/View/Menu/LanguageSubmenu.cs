/*
 * Submenu that cycles the game language through en, ru and de, and applies the choice by saving it
 * in GameOptionsController and reloading the MainMenu scene. Init fills the value list and reads
 * the stored language to set the starting index and label. It then wires the left and right
 * buttons to the base-class stepping handlers.
 */
namespace Assets.Scripts.View.Menu
{
    #region

    using System;

    using App.Core.ButtonsManager;

    using Assets.Scripts.Controllers.Engine;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Core.Localization;

    using UnityEngine;

    #endregion

    /// <summary>
    ///     Класс сабменю выбора языка LanguageSubmenu
    /// </summary>
    public class LanguageSubmenu : SubmenuContext
    {
        public LanguageSubmenu(GameObject clip)
        {
            Init(clip);
        }

        #region Init

        /// <summary>
        ///     Инициализация контекста
        /// </summary>
        public void Init(GameObject clip)
        {
            InitChilds(clip);
            // Entries are enum member names, so they match Language only when it is stored in the
            // same form; list order gives en 0, ru 1 and de 2.
            availableValueList.Add(GameOptionsController.LanguageE.en.ToString());
            availableValueList.Add(GameOptionsController.LanguageE.ru.ToString());
            availableValueList.Add(GameOptionsController.LanguageE.de.ToString());
            ReadCurrentValueFromGameOptions();
            SetNewLabel(currentValue.ToUpper());

            // инициализируем кнопки 
            var menLeftBotton = new GestureButton(_menuButtonsGO[0], PreviousValue);
            menLeftBotton.SetLabel(Lang.Transl(string.Empty).ToUpper());
            _menuButtons.Add(menLeftBotton);

            var menRightBotton = new GestureButton(_menuButtonsGO[1], NextValue);
            menRightBotton.SetLabel(Lang.Transl(string.Empty).ToUpper());
            _menuButtons.Add(menRightBotton);
        }

        #endregion

        #region Interface Implemetation

        protected override void ApplyChanges()
        {
            GameOptionsController.Instance.Language = currentValue;
            GameOptionsController.Instance.UpdateGameOptions();
            // appLoaderAction is static, so it survives the scene load and tells the loader to
            // open the title menu. Both input contexts are cleared before LoadLevel so no input is
            // routed to these menus during the reload.
            AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu;
            MenuInputManager.Instance.SetSubmenuContext(null);
            MenuInputManager.Instance.SetMenuContext(null);
            Application.LoadLevel("MainMenu");
        }

        /// <summary>
        ///     Прочитать текущее значение из GameOptions
        /// </summary>
        public override void ReadCurrentValueFromGameOptions()
        {
            var index = 0;
            string language = GameOptionsController.Instance.Language;
            foreach (var value in availableValueList)
            {
                // If the stored language is not in the list, no entry matches and currentIndex and
                // currentValue keep their previous values.
                if (value.Equals(language))
                {
                    currentIndex = index;
                    currentValue = availableValueList[currentIndex];
                    break;
                }
                index++;
            }
        }

        #endregion

        /// <summary>
        /// Back input is ignored while this submenu is active.
        /// </summary>
        protected override void Back()
        {
            //nothing
        }
    }
}
