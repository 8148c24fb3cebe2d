/*
 * Starts a new game from the title screen. CheckSavegameAndStartNewGame shows rewriteSaveGamePopUp
 * instead of starting when the existing save has Lvl01 open. CreateSaveGameAndStartNewGame keeps a
 * copy of any existing save, resets it and starts. Both paths end in StartNewGame, which resets
 * session state, saves, and loads the cutscene scene with the intro selected.
 */
using App;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Assets.Scripts.Controllers.Engine
{
    public class GameStartController
    {
        public GameStartController()
        {
        }
        private static GameStartController instance = new GameStartController();
        public static GameStartController Instance
        {
            get { return instance; }
        }
        

        /// <summary>
        /// A save with Lvl01 not yet open is treated like no save and replaced without the popup.
        /// </summary>
        public void CheckSavegameAndStartNewGame()
        {           
            if (SaveGameController.Instance.SaveGameDataExists() &&
             SaveGameController.Instance.GetSaveGameData().IsLevelOpen(LevelManager.Levels.Lvl01))
            {
                App.View.Gui.TitleScrn.rewriteSaveGamePopUp.Show();
            }
            else
            {
                SaveGameController.Instance.CreateNewSaveGameData();
                StartNewGame();
            }
        }

        public void CreateSaveGameAndStartNewGame()
        {
            // Move Current savegame into Backup and create new and load it
            if (SaveGameController.Instance.SaveGameDataExists())
            {
                // The copy is taken before the reset, so the previous progress survives in it.
                SaveGameController.Instance.CreateCopy();
                SaveGameController.Instance.GetSaveGameData().ResetSaveGameToDefault();
            }
            else
            {
                SaveGameController.Instance.CreateNewSaveGameData();
            }

            StartNewGame();
        }

        /// <summary>
        /// The level counters are zeroed before Save(false, false), so the written save begins at
        /// level 0. The Intro cutscene is selected and audio is reset before the "cutscene" scene
        /// is loaded as the last step.
        /// </summary>
        private void StartNewGame()
        {
            #region Engine Ready
            AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;

            MenuInputManager.Instance.SetMenuContext(null);
            AudioController.Instance.FadeOutChannel(AudioController.Instance.M_MAIN_MENU, false);           
            GameController.RandomizeGameSeed();
            GameController.CurrentPlayerType = Assets.Scripts.Npc.NpcStatusData.PlayerTypeE.Common;
            SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 0;
            SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 0;
            SaveGameController.Instance.Save(false, false);
            EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Intro;
            UnityEngine.Debug.Log("start game GetCutSceneFromLevel=" + SaveGameController.Instance.GetSaveGameData().PlayedLevelNum);
            AudioController.Instance.ResetController();
            Application.LoadLevel("cutscene");
            #endregion
        }

        
    }
}
