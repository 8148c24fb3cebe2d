/*
 * Mobile title screen with a single play button and an Options button. The play button's action is
 * chosen when the buttons are built: if save data exists with Lvl01 open it continues to the board
 * screen, otherwise it starts a new game through GameStartController. Each handler plays a short
 * press effect with HOTween and runs its real action only in the second tween's OnComplete. OnShow
 * puts button 0 back to full scale on later shows and deselects the buttons each time.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.Localization;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class TitleScreenMobileMenu : MenuContext
    {

        public TitleScreenMobileMenu()
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", typeof(TitleScreenMobileMenu).Name);
        }

        protected override void CreateButtons()
        {
            GestureButton btnContinue;

            // Same save check as the desktop menu, but instead of disabling a button it swaps the
            // click handler behind one "play" label.
            if (SaveGameController.Instance.SaveGameDataExists() && SaveGameController.Instance.GetSaveGameData().IsLevelOpen(LevelManager.Levels.Lvl01))
            {
                btnContinue = new GestureButton(this._menuButtonsGO[0], new System.Action(this.OnClickContinue));
            }
            else
            {
                btnContinue = new GestureButton(this._menuButtonsGO[0], new System.Action(this.OnClickStart));
            }

            btnContinue.SetLabel(Lang.Transl("play").ToUpper());
            btnContinue.SetLabelColors(Gui.GuiTextUltraGreen, Gui.GuiPupUpUltramarineShadow);
            // The normal and active color pairs get the same values.
            btnContinue.SetActiveLabelColors(Gui.GuiTextUltraGreen, Gui.GuiPupUpUltramarineShadow);

            this._menuButtons.Add(btnContinue);

            GestureButton btnOptions = new GestureButton(this._menuButtonsGO[1], new System.Action(this.OnClickOptions));
            btnOptions.SetLabel(Lang.Transl("Options").ToUpper());
            btnOptions.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            this._menuButtons.Add(btnOptions);

            buttonsCreated = true;

            this.UpdateMenu(false);
        }

        protected override void OnShow()
        {
            if (!buttonsCreated)
            {
                CreateButtons();
            }
            else
            {
                // restore default state
                this._menuButtonsGO[0].transform.localScale = Vector3.one;
            }

            // Runs on every show, the first one included.
            DeselectButtons();
        }

        /// <summary>
        /// Both tweens have duration 0. The first sets the scale to 0.95 at once. The second waits
        /// 0.1 s, sets the scale back to 1, and then opens the board screen and clears the menu
        /// input context.
        /// </summary>
        private void OnClickContinue()
        {
            // animation
            HOTween.To(this._menuButtonsGO[0].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f,0.95f,0.95f)).Ease(EaseType.Linear));
            HOTween.To(this._menuButtonsGO[0].transform, 0f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear).Delay(0.1f).OnComplete( delegate() {
                Gui.ShowScreen(Gui.ScreenType.BoardSceeen, null, true, false, false);
                MenuInputManager.Instance.SetMenuContext(null);
            }));
           
        }

        /// <summary>
        /// Same press effect on button 0, then GameStartController runs its save check and starts a
        /// new game after the 0.1 s delay.
        /// </summary>
        private void OnClickStart()
        {
            // animation
            HOTween.To(this._menuButtonsGO[0].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f,0.95f,0.95f)).Ease(EaseType.Linear));
            HOTween.To(this._menuButtonsGO[0].transform, 0f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear).Delay(0.1f).OnComplete( delegate() {
                GameStartController.Instance.CheckSavegameAndStartNewGame();
            }));
        }

        /// <summary>
        /// Same press effect on button 1; the options open only once the delayed tween completes.
        /// </summary>
        private void OnClickOptions()
        {
            // animation
            HOTween.To(this._menuButtonsGO[1].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f,0.95f,0.95f)).Ease(EaseType.Linear));
            HOTween.To(this._menuButtonsGO[1].transform, 0f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear).Delay(0.1f).OnComplete( delegate() {
                Gui.TitleScrn.ShowOptions();
            }));
        }

        private void OnClickWorkshop()
        {
            MenuInputManager.Instance.SetMenuContext(null);

            Gui.Shadow.ShowServerShadow();
            Gui.ShowScreen(Gui.ScreenType.WorkshopMainScreen, null, false, false, false);
        }

        private void OnClickQuit()
        {
            Gui.TitleScrn.quitPopUp.Show();
        }
    }
}
