/*
 * Menu with two Twitch timing rows, vote duration and pause duration. Each row has its own
 * SubmenuContext built on the same GameObject as its row button. Clicking a row hands
 * MenuInputManager's submenu context to that submenu and selects its buttons, and from then on the
 * submenu's previous and next buttons change and save the value. Buttons and submenus are built on
 * the first show, and every show refreshes the menu.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using System;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class TwitchEventDurationMenu : MenuContext
    {
        private SubmenuContext voteDuration;
        private SubmenuContext pauseDuration;

        public TwitchEventDurationMenu()
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", typeof(TwitchEventDurationMenu).Name);
        }

        protected override void OnShow()
        {
            if (!buttonsCreated)
            {
                CreateButtons();
            }

            UpdateMenu(false);
        }

        protected override void CreateButtons()
        {
            // The submenu is created before its row button and registered in _submenuList, which
            // DeselectButtons walks.
            this.voteDuration = new TwitchVoteDurationSubmenu(_menuButtonsGO[0]);
            this._submenuList.Add(this.voteDuration);

            GestureButton btnVoteDuration = new GestureButton(this._menuButtonsGO[0], null, new System.Action(this.OnClickTwitchVoteDuration));
            btnVoteDuration.SetLabel(Lang.Transl("vote duration").ToUpper());
            btnVoteDuration.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            this._menuButtons.Add(btnVoteDuration);

            this.pauseDuration = new TwitchPauseDurationSubmenu(_menuButtonsGO[1]);
            this._submenuList.Add(this.pauseDuration);

            GestureButton btnPauseDuration = new GestureButton(this._menuButtonsGO[1], null, new System.Action(this.OnClickTwitchPauseDuration));
            btnPauseDuration.SetLabel(Lang.Transl("pause duration").ToUpper());
            btnPauseDuration.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            this._menuButtons.Add(btnPauseDuration);

            buttonsCreated = true;

            this.UpdateMenu(false);
        }

        /// <summary>
        /// Returns every submenu to its unselected state at z 0.5.
        /// </summary>
        private void DeselectButtons()
        {
            this._submenuList.ForEach(e => e.DeselectButtons());
        }

        /// <summary>
        /// Input is redirected first, then the submenu's buttons are highlighted.
        /// </summary>
        private void OnClickTwitchVoteDuration()
        {
            MenuInputManager.Instance.SetSubmenuContext(this.voteDuration);
            this.voteDuration.SelectButtons();
        }

        private void OnClickTwitchPauseDuration()
        {
            MenuInputManager.Instance.SetSubmenuContext(this.pauseDuration);
            this.pauseDuration.SelectButtons();
        }
    }
}
