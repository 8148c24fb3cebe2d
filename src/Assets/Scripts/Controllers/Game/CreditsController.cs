/*
 * Runs the end credits. On Start it shows the background and text, then scrolls the text up by
 * 1400 units over 55 seconds at constant speed. After that it hides the text and fades the
 * background out. When the fade ends, the level is quit back to the main menu's board screen.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.GameObjectManager;
using Holoville.HOTween;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    public class CreditsController : MonoBehaviour
    {
        private GameObject _text;
        private GameObject _background;

        private Vector3 _startPos;

        void Start()
        {
            _background = gameObject.GetChildByName("Background");
            _text = _background.GetChildByName("Text");
            StartCredits();
        }

        private void StartCredits()
        {
            Show();
            // The true flag makes the target relative, so the text moves by (0, 1400, 0) from
            // where it is rather than to that point.
            HOTween.To(_text.transform, 55, new TweenParms().Prop("localPosition", new Vector3(0, 1400, 0), true).Ease(EaseType.Linear).OnComplete(CompleteTween));
        }

        private void CompleteTween()
        {
            Hide();
        }

        private void Show()
        {
            _background.SetActive(true);
            _text.SetActive(true);
        }

        private void Hide()
        {
            FadeOut(_background);
            _text.SetActive(false);
        }

        private void FadeOut(GameObject go)
        {
            // The fade starts from half opacity instead of full.
            Alpha alpha = new Alpha(go);
            alpha.SetAlpha(0.5);
            alpha.OnFadeOut = () =>
            {
                go.SetActive(false);
                GameController.Instance.QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, "MainMenu");
            };
            alpha.FadeOut();
        }
    }
}
