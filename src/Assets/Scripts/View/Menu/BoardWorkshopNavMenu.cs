/*
 * Shows a three-button workshop navigation menu whose buttons are built on first show. Each show
 * refreshes the menu, takes menu input and selects the first active button. Every one of the three
 * buttons calls OnClickBack, which only hides this menu.
 */
namespace Assets.Scripts.View.Menu
{
    using App.Core.ButtonsManager;
    using static App.View.Gui;
    using App.View.Interface;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Core.Localization;
    using Assets.Scripts.Controllers.Game;

    public class BoardWorkshopNavMenu : MenuContext
    {
        public BoardWorkshopNavMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "BoardWorkshopNavMenu");
        }
        

        protected override void OnShow()
        {
            // The flag is set before building, so repeated shows keep exactly three buttons.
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
            // The three buttons are identical apart from their GameObject; the first also serves
            // as _backButton.
            var uButton = new GestureButton(_menuButtonsGO[0], new System.Action(OnClickBack), null);
            uButton.SetLabel(Lang.Transl("").ToUpper());
            uButton.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(uButton);

            var uButton2 = new GestureButton(_menuButtonsGO[1], new System.Action(OnClickBack), null);
            uButton2.SetLabel(Lang.Transl("").ToUpper());
            uButton2.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(uButton2);

            var uButton3 = new GestureButton(_menuButtonsGO[2], new System.Action(OnClickBack), null);
            uButton3.SetLabel(Lang.Transl("").ToUpper());
            uButton3.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(uButton3);


            _backButton = uButton;
        }

        private void OnClickBack()
        {
            // Hiding sets no other menu context here, unlike the back handler in BoardItemsMenu.
            Hide();
        }
    }
}
