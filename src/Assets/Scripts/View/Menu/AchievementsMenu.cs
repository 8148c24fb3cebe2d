/*
 * Shows an achievements screen whose only control is a Back button, built on first show, which
 * hides this menu and shows the title screen's options menu. Each show refreshes the menu, makes
 * this the menu input context and selects the first active button.
 */
namespace Assets.Scripts.View.Menu
{
    using App.Core.ButtonsManager;
    using static App.View.Gui;
    using App.View.Interface;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Core.Localization;
    using Assets.Scripts.Controllers.Game;

    public class AchievementsMenu : MenuContext
    {
        public AchievementsMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "AchievementsMenu");
        }


        protected override void OnShow()
        {
            // The flag is set before CreateButtons runs, so later shows reuse the single Back
            // button instead of adding another one to _menuButtons.
            if (!buttonsCreated)
            {
                buttonsCreated = true;
                CreateButtons();
            }
            UpdateMenu(false);
            MenuInputManager.Instance.SetMenuContext(this);
            SelectFirstActive();

        }

        private void CreateButtons()
        {
            var uButton = new GestureButton(_menuButtonsGO[0], new System.Action(OnClickBack), null);
            uButton.SetLabel(Lang.Transl("Back").ToUpper());
            uButton.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(uButton);
            _backButton = uButton;
        }

        private void OnClickBack()
        {
            TitleScrn.achievementsMenu.Hide();
            TitleScrn.optionsMenu.Show();

        }
    }
}
