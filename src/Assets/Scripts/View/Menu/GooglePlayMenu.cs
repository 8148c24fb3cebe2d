/*
 * Menu for signing in to the platform social service through Unity's Social API. It offers three
 * buttons: one toggles sign-in and sign-out via Social.localUser and the
 * DeviceAchievementController on EnterPointMainMenu, one opens the achievements UI, and one
 * returns to the mobile options menu. OnShow builds the buttons once, then on every show refreshes
 * the sign-in label and the achievements button's visibility from the current authentication
 * state. Each click handler plays the same short press animation and runs its action from the
 * tween's completion callback. Button positions in _menuButtons and _menuButtonsGO are fixed by
 * CreateButtons: 0 is sign-in, 1 is achievements and 2 is back.
 */
#region

using System;
using App.Core;
using App.Core.ButtonsManager;
using App.View;
using static App.View.Gui;
using App.View.Interface;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.Localization;
using Holoville.HOTween;
using UnityEngine;
using Application = UnityEngine.Application;
using Social = UnityEngine.Social;

#endregion

namespace Assets.Scripts.View.Menu
{
    public class GooglePlayMenu : MenuContext
    {
        public GooglePlayMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "GooglePlayMenu");
        }

        #region Init


        /// <summary>
        ///     Создание контекста
        /// </summary>
        protected override void OnShow()
        {
            // Buttons are built only on the first show; buttonsCreated keeps a later show from
            // appending a second set of entries to _menuButtons.
            if (!buttonsCreated)
            {
                CreateButtons();
            }

            // The label is recomputed on every show because the authentication state can change
            // while the menu is hidden, and CreateButtons sets it only once.
            string authenticationLabel = Social.localUser.authenticated ? "log out" : "log in";
            _menuButtons[0].SetLabel(Lang.Transl(authenticationLabel).ToUpper());

            MenuInputManager.Instance.SetMenuContext(this);


            UpdateMenu(false);
            // Achievements are reachable only while signed in, so the button is hidden otherwise
            // (after UpdateMenu, which shows every button).
            _menuButtonsGO[1].SetActive(Social.localUser.authenticated);
            // Clears any selection left in the submenus, so the menu opens with nothing
            // highlighted.
            DeselectButtons();

            return;
        }

        /// <summary>
        ///     Создание кнопок сабменю
        /// </summary>
        protected override void CreateButtons()
        {
            InitMenuName(" Google \nPlay");

            string authenticationLabel = Social.localUser.authenticated ? "log out" : "log in";
            // Creation order fixes the indices: OnShow and LoginLogout address the sign-in button
            // as _menuButtons[0], and the click handlers animate _menuButtonsGO by the same fixed
            // positions.
            var button = new GestureButton(_menuButtonsGO[0], OnClickLogging);
            button.SetLabel(Lang.Transl(authenticationLabel).ToUpper());
            button.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            button.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(button);

            var button2 = new GestureButton(_menuButtonsGO[1], OnClickAchievements);
            button2.SetLabel(Lang.Transl("Achievements").ToUpper());
            button2.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            button2.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(button2);
            // Stays hidden until sign-in succeeds; OnShow and LoginLogout update this visibility
            // later.
            _menuButtonsGO[1].SetActive(Social.localUser.authenticated);

            var backButton = new GestureButton(_menuButtonsGO[2], OnClickBack);
            _backButton = backButton;

            backButton.SetLabel(Lang.Transl("back").ToUpper());
            backButton.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            backButton.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(backButton);

            buttonsCreated = true;
        }

        #endregion

        #region Handler

        private void OnClickAchievements()
        {
            // Press feedback: a zero-length tween sets the scale to 0.95 at once, and a second
            // tween restores full scale after a 0.1 s delay. Only its completion runs the action,
            // so the achievements UI opens about 0.1 s after the tap.
            HOTween.To(_menuButtonsGO[1].transform, 0f, new TweenParms().Prop("localScale",
                new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
            HOTween.To(_menuButtonsGO[1].transform, 0f, new TweenParms().Prop("localScale", Vector3.one)
                .Delay(0.1f)
                .Ease(EaseType.Linear)
                .OnComplete(
                    () =>
                    {
                        DeselectButtons();
                        Social.ShowAchievementsUI();
                    }));
        }

        private void OnClickLogging()
        {
            // Same press animation as OnClickAchievements; the sign-in toggle runs only once the
            // button is back at full scale.
            HOTween.To(_menuButtonsGO[0].transform, 0f, new TweenParms().Prop("localScale",
                new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
            HOTween.To(_menuButtonsGO[0].transform, 0f, new TweenParms().Prop("localScale", Vector3.one)
                .Delay(0.1f)
                .Ease(EaseType.Linear)
                .OnComplete(
                    () =>
                    {
                        DeselectButtons();
                        LoginLogout();
                    }));
        }

        private void OnClickBack()
        {
            HOTween.To(_menuButtonsGO[2].transform, 0f, new TweenParms().Prop("localScale",
                new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
            HOTween.To(_menuButtonsGO[2].transform, 0f, new TweenParms().Prop("localScale", Vector3.one)
                .Delay(0.1f)
                .Ease(EaseType.Linear)
                .OnComplete(
                    () =>
                    {
                        DeselectButtons();
                        // This menu is hidden before the mobile options menu is shown, so only one
                        // of the two is on screen.
                        TitleScrn.googlePlayMenu.Hide();
                        TitleScrn.optionsMenuMobile.Show();
                    }));
        }


        #endregion

        #region Additional function

        private void DeselectButtons()
        {
            // Forwards deselection to every submenu; with an empty _submenuList this does nothing.
            _submenuList.ForEach(e => e.DeselectButtons());
        }

        #endregion

        #region Place your util function here

        /// <summary>
        /// Toggles the sign-in state.
        /// </summary>
        private void LoginLogout()
        {
            // When signed out and the achievement controller is not yet initialised, this call
            // only runs Init and returns without reaching Authenticate, so a further tap is needed
            // to authenticate.
            bool isLoggedOut = !Social.localUser.authenticated;
            if (isLoggedOut)
            {
                if (!EnterPointMainMenu.DeviceAchievementController.IsInit)
                {
                    EnterPointMainMenu.DeviceAchievementController.Init(null);
                    return;
                }
                Social.localUser.Authenticate(success =>
                {
                    // On failure nothing changes, so the label keeps reading log in and
                    // achievements stay hidden.
                    if (success)
                    {
                        _menuButtons[0].SetLabel(Lang.Transl("log out").ToUpper());
                        _menuButtonsGO[1].SetActive(Social.localUser.authenticated);
                    }
                });
            }
            else
            {
                // Sign-out goes through the achievement controller, and the label and achievements
                // button change only in its callback. Visibility is read back from authenticated
                // rather than forced off.
                EnterPointMainMenu.DeviceAchievementController.LogOut(() =>
                {
                    _menuButtons[0].SetLabel(Lang.Transl("log in").ToUpper());
                    _menuButtonsGO[1].SetActive(Social.localUser.authenticated);
                });
            }
        }

        #endregion
    }
}
