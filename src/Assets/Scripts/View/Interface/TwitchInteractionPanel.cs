/*
 * Drives an in-level panel for Twitch viewer interaction. It has three action slots, each with a
 * title, a vote percentage and a highlight background, plus three status logos, an info line and a
 * clipped progress bar. Init finds all of these children by name and has to run before the methods
 * that touch them. The remaining public methods write slot titles and percentages, switch logos
 * and info text, highlight slots, and animate the progress bar emptying over a given number of
 * frames. Destroy tears the panel down and clears its init flags.
 */
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Holoville.HOTween;
using System;
using UnityEngine;


namespace Assets.Scripts.View.Interface
{

    public class TwitchInteractionPanel : MonoBehaviour
    {

        public GameObject Clip;
        private GameObject TwitchVoteLogo;
        private GameObject TwitchPlayLogo;
        private GameObject TwitchDisconectLogo;

        private GameObject TwitchInfoGO;
        private tk2dTextMesh TwitchInfo;

        private GameObject[] TwitchActionTitleGO;
        private tk2dTextMesh[] TwitchActionTitle;
        private tk2dTextMesh[] TwitchActionTitleShadow;

        private GameObject[] TwitchActionProgressGO;
        private tk2dTextMesh[] TwitchActionProgressTitle;
        private tk2dTextMesh[] TwitchActionProgressTitleShadow;

        /// <summary>
        /// These strings are passed through Lang.Transl as keys and upper-cased before they are
        /// displayed.
        /// </summary>
        public static string TWITCH_INFO_VOTE = "NEW EVENT, VOTE NOW!";
        public static string TWITCH_INFO_ACTIVATED = "EVENT ACTIVATED";
        public static string TWITCH_INFO_DISCONECTED = "DISCONECTED";
        public static string TWITCH_INFO_DISABLED = "DISABLED ON THIS LEVEL";

        private GameObject[] TwitchActiveBg;
        private tk2dClippedSprite ProgressBg;

        /// <summary>
        /// Slot index, 0 to 2, that ChangeTwitchAction has cycled to.
        /// </summary>
        private int displayedAction = 0;

        private Boolean IsInit = false;
        private Boolean IsEnable = false;

        private long lastFrameCount = 0;
        /// <summary>
        /// delta and progressPosition are set by AnimateProgressBar and RestoreProgressBar, and
        /// progressTime is reset by RestoreProgressBar. The visible bar movement itself comes from
        /// the HOTween tweener.
        /// </summary>
        private float delta = 0;
        private float progressPosition = 0;
        private int progressTime = 0;

        private Boolean changeTwitchAction = false;

        public void Init()
        {
            // Repeated calls return here, so the lookups and array allocation happen only once
            // until Destroy clears IsInit.
            if (IsInit) return;

            Clip = this.gameObject;
            TwitchVoteLogo = GOManager.GetChildByName(this.gameObject, "TwitchVoteLogo");
            TwitchPlayLogo = GOManager.GetChildByName(this.gameObject, "TwitchPlayLogo");
            TwitchDisconectLogo = GOManager.GetChildByName(this.gameObject, "TwitchDisconectLogo");

            // The panel starts in the vote state, with only the vote logo visible.
            TwitchVoteLogo.SetActive(true);
            TwitchPlayLogo.SetActive(false);
            TwitchDisconectLogo.SetActive(false);

            ProgressBg = GOManager.GetChildByName(this.gameObject, "ProgressBg").GetComponent<tk2dClippedSprite>();

            TwitchInfoGO = GOManager.GetChildByName(this.gameObject, "TwitchInfo");
            TwitchInfo = GOManager.GetChildByName(TwitchInfoGO, "Label").GetComponent<tk2dTextMesh>();
            
            TwitchActionTitleGO = new GameObject[3];
            TwitchActionTitle = new tk2dTextMesh[3];
            TwitchActionTitleShadow = new tk2dTextMesh[3];

            TwitchActionProgressGO = new GameObject[3];
            TwitchActionProgressTitle = new tk2dTextMesh[3];
            TwitchActionProgressTitleShadow = new tk2dTextMesh[3];

            TwitchActiveBg = new GameObject[3];

            // Children are found by index-suffixed names: TwitchActionTitle0 to 2,
            // TwitchActionProgress0 to 2 and BgActive0 to 2. Titles start visible and highlight
            // backgrounds start hidden.
            for (var i = 0; i < 3; i++)
            {
                TwitchActionTitleGO[i] = GOManager.GetChildByName(this.gameObject, "TwitchActionTitle" + (i));
                TwitchActionTitleGO[i].SetActive(true);
                TwitchActionTitle[i] = GOManager.GetChildByName(TwitchActionTitleGO[i], "Label").GetComponent<tk2dTextMesh>();
                TwitchActionTitleShadow[i] = GOManager.GetChildByName(TwitchActionTitleGO[i], "LabelShadow").GetComponent<tk2dTextMesh>();

                TwitchActionProgressGO[i] = GOManager.GetChildByName(this.gameObject, "TwitchActionProgress" + (i));
                TwitchActionProgressTitle[i] = GOManager.GetChildByName(TwitchActionProgressGO[i], "Label").GetComponent<tk2dTextMesh>();
                TwitchActionProgressTitleShadow[i] = GOManager.GetChildByName(TwitchActionProgressGO[i], "LabelShadow").GetComponent<tk2dTextMesh>();

                TwitchActiveBg[i] = GOManager.GetChildByName(this.gameObject, "BgActive" + (i));
                TwitchActiveBg[i].SetActive(false);

            }

            IsEnable = true;
            IsInit = true;
        }

        /// <summary>
        /// index must be 0 to 2 and Init must have run. The translated, upper-cased text is
        /// followed by a space and altCommand and written to both label and shadow; for example, a
        /// text translating to "jump" with altCommand "!1" shows "JUMP !1". After Destroy, the null
        /// check turns the call into a no-op.
        /// </summary>
        public void SetActionTitle(int index, string text, string altCommand)
        {
            if (TwitchActionTitle[index] != null)
            {
                TwitchActionTitleGO[index].SetActive(true);
                TwitchActionTitle[index].text = Lang.Transl(text).ToUpper() + " " + (altCommand);
                TwitchActionTitle[index].Commit();

                TwitchActionTitleShadow[index].text = Lang.Transl(text).ToUpper() + " " + (altCommand);
                TwitchActionTitleShadow[index].Commit();
            }
        }

        /// <summary>
        /// The share is value × 100 / totalVotes, truncated for display: 1 vote of 3 gives 33.33
        /// and shows "33%". When totalVotes is 0 or less, it shows "0%" instead of dividing.
        /// </summary>
        public void UpdateProgress(int index, int value, int totalVotes)
        {
            float progress = 0;

            if (totalVotes > 0)
            {
                progress = (value * 100f) / (totalVotes);
            }

            if (TwitchActionProgressTitle[index] != null)
            {
                TwitchActionProgressGO[index].SetActive(true);
                TwitchActionProgressTitle[index].text = ((int)progress) + "%";
                TwitchActionProgressTitle[index].Commit();

                TwitchActionProgressTitleShadow[index].text = ((int)progress) + "%";
                TwitchActionProgressTitleShadow[index].Commit();
            }
        }

        private void Update()
        {
            if (!IsEnable) return;
        }

        public void AnimateProgressBar(int frames)
        {
            Debug.Log("AnimateProgressBar frames" + frames);
            this.progressPosition = 1;
            delta = this.progressPosition / (frames);
            this.changeTwitchAction = true;

            // This is integer division: 90 frames give 1 second, and anything under 60 frames
            // gives 0. The tween's duration is therefore always whole seconds.
            int seconds = frames / 60;

            // The bar is reset to full width, then its ClipRect width is tweened linearly from 1
            // to 0, so the visible part shrinks toward its left edge.
            ProgressBg.ClipRect = new Rect(0, 0, 1, 1);
            progressBarTweener = HOTween.To(ProgressBg, seconds, new TweenParms().Prop("ClipRect", new Rect(0, 0, 0, 1), false).Ease(EaseType.Linear));
        }

        private Holoville.HOTween.Tweener progressBarTweener;

        public void RestoreProgressBar()
        {
            // Puts the bar back to full width and resets the counters.
            ProgressBg.ClipRect = new Rect(0, 0, 1, 1);
            this.progressTime = 0;
            delta = 0;
            progressPosition = 1;
        }

        private void ChangeTwitchAction()
        {
            // Advances displayedAction and wraps after 2 (0, 1, 2, 0), then shows only that slot's
            // title and highlight and hides the other two.
            displayedAction++;

            if (displayedAction > 2)
            {
                displayedAction = 0;
            }

            for (var i = 0; i < 3; i++)
            {
                if (i == displayedAction)
                {
                    TwitchActionTitleGO[i].SetActive(true);
                }
                else
                {
                    TwitchActionTitleGO[i].SetActive(false);
                }

                if (i == displayedAction)
                {
                    TwitchActiveBg[i].SetActive(true);
                }
                else
                {
                    TwitchActiveBg[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Only switches the chosen slot's highlight on and leaves the others as they are;
        /// DisableActiveBg turns all of them off. An index outside 0 to 2 changes nothing.
        /// </summary>
        public void ChangeTwitchActionTo(int index)
        {
            Debug.Log("ChangeTwitchActionTo=" + index);
            for (var i = 0; i < 3; i++)
            {
                if (i == index)
                {
                    TwitchActiveBg[i].SetActive(true);
                }
            }
        }

        public void Destroy()
        {
            // There is nothing to tear down before Init. After it, the root object and each cached
            // child are destroyed, the text references dropped and both flags cleared.
            if (!IsInit) return;

            GOManager.Destroy(this.gameObject);
            GOManager.Destroy(TwitchDisconectLogo);
            GOManager.Destroy(TwitchVoteLogo);
            GOManager.Destroy(TwitchPlayLogo);

            GOManager.Destroy(TwitchInfoGO);

            for (var i = 0; i < 3; i++)
            {
                GOManager.Destroy(TwitchActionTitleGO[i]);
                GOManager.Destroy(TwitchActionProgressGO[i]);
                GOManager.Destroy(TwitchActiveBg[i]);

                TwitchActionTitle[i] = null;
                TwitchActionTitleShadow[i] = null;
                TwitchActionProgressTitle[i] = null;
                TwitchActionProgressTitleShadow[i] = null;
            }

            TwitchInfo = null;

            ProgressBg = null;

            IsInit = false;
            IsEnable = false;
        }

        public void UpdateTwitchInfo(String message)
        {
            TwitchInfo.text = Lang.Transl(message).ToUpper();
            TwitchInfo.Commit();
        }

        /// <summary>
        /// Each of the three logo methods leaves exactly one logo active.
        /// </summary>
        public void ShowTwitchDisconected()
        {
            TwitchPlayLogo.SetActive(false);
            TwitchVoteLogo.SetActive(false);
            TwitchDisconectLogo.SetActive(true);
        }

        public void ShowPlayActionLogo()
        {
            TwitchVoteLogo.SetActive(false);
            TwitchDisconectLogo.SetActive(false);
            TwitchPlayLogo.SetActive(true);
        }

        public void ShowVoteActionLogo()
        {
            TwitchDisconectLogo.SetActive(false);
            TwitchPlayLogo.SetActive(false);
            TwitchVoteLogo.SetActive(true);
        }

        public void DisableActiveBg()
        {
            for (var i = 0; i < 3; i++)
            {
                TwitchActiveBg[i].SetActive(false);
            }
        }

        public void SetDisconectedState()
        {
            ShowTwitchDisconected();
            UpdateTwitchInfo(TWITCH_INFO_DISCONECTED);
        }

        public void SetDisabledState()
        {
            // Unlike SetDisconectedState, this returns early before Init and also hides the
            // titles, percentages and highlights of all three slots.
            if (!IsInit) return;
            ShowTwitchDisconected();
            UpdateTwitchInfo(TWITCH_INFO_DISABLED);
            for (var i = 0; i < 3; i++)
            {
                TwitchActionTitleGO[i].SetActive(false);
                TwitchActionProgressGO[i].SetActive(false);
                TwitchActiveBg[i].SetActive(false);
            }


        }
    }
    
}
