/*
 * Drives the on-screen combo multiplier. Init finds the "ComboMult" container under the GUI and
 * wraps its title, current-score and previous-score texts, each with a shadow copy.
 * UpdateComboMult shows the current multiplier and registers a per-frame check. That check hides
 * the display once 200 frames pass with no new update.
 */
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using App.View;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Combo
{
    public class GuiComboController : MonoBehaviour
    {
        public GameObject Clip;

        private TKText title;
        private TKText titleShadow;

        private TKText comboMult;
        private TKText comboMultShadow;

        private GameObject prevmult;
        private TKText prevComboMult;
        private TKText prevComboMultShadow;

        /// <summary>
        /// Measured in frames, compared against Time.frameCount.
        /// </summary>
        private const int HIDE_TIME = 200;
        private int lastTime;
        /// <summary>
        /// This is the highest multiplier shown in the current run; ResetCounter sets it back to 0.
        /// </summary>
        private int comboMultCount;

        public void Init()
        {
            Clip = GameController.Instance.GuiContainer.GetChildByName("ComboMult");
            Clip.SetActive(false);

            GameObject titleContainer = Clip.GetChildByName("Title");
            title = new TKText(titleContainer.GetChildByName("TitleText"), false);
            titleShadow = new TKText(titleContainer.GetChildByName("TitleShadow"), false);

            GameObject scoreContainer = Clip.GetChildByName("Score");
            comboMult = new TKText(scoreContainer.GetChildByName("ScoreText"), false);
            comboMultShadow = new TKText(scoreContainer.GetChildByName("ScoreShadow"), false);

            prevmult = Clip.GetChildByName("PrevScore");
            prevComboMult = new TKText(prevmult.GetChildByName("ScoreText"), false);
            prevComboMultShadow = new TKText(prevmult.GetChildByName("ScoreShadow"), false);
            prevmult.SetActive(false);

            UpdateTitle(Lang.Transl("COMBO").ToUpper() + ": ");
        }

        public void UpdateTitle(string text)
        {
            title.SetText(text);
            titleShadow.SetText(text);
        }

        /// <summary>
        /// A value not above the stored count is treated as a new streak. The old count moves to
        /// the previous-score plate and the shown value restarts at 1. Example: updates of 2, 3, 4,
        /// then 2 show 2X, 3X, 4X, then 1X with 4X beside it.
        /// </summary>
        public void UpdateComboMult(int mult)
        {
            FrameCreator.AddNormal(CheckHideComboMult);

            if (mult > comboMultCount)
            {
                comboMultCount = mult;
            }
            else
            {
                UpdatePrevComboMult();
                comboMultCount = mult = 1;
            }

            comboMult.SetText(mult + "X");
            comboMultShadow.SetText(mult + "X");
            Clip.SetActive(true);
            // Starts the 200-frame idle window again.
            lastTime = Time.frameCount;
        }

        public void UpdatePrevComboMult()
        {
            prevmult.SetActive(true);
            prevComboMult.SetText(comboMultCount + "X");
            prevComboMultShadow.SetText(comboMultCount + "X");
        }

        private void CheckHideComboMult()
        {
            // lastTime is moved too, so the display is hidden again only after another 200 frames.
            if (Time.frameCount - lastTime >= HIDE_TIME)
            {
                lastTime = Time.frameCount;
                Hide();
            }
        }

        public void Destruct()
        {
            GOManager.Destroy(Clip);
            title = null;
            titleShadow = null;
            comboMult = null;
            comboMultShadow = null;

            FrameCreator.RemoveNormal(CheckHideComboMult);
        }

        public void Hide()
        {
            // Guards against calls before Init has found the objects.
            if (Clip != null && prevmult != null)
            {
                Clip.SetActive(false);
                prevmult.SetActive(false);
            }
        }

        public void ResetCounter()
        {
            comboMultCount = 0;
        }
    }
}
