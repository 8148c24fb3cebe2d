/*
 * While the application lacks focus and the level is playable, this sets
 * KillerTouchGui.MenuPressed again on every frame until focus returns.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    public class PauseLockController : MonoBehaviour
    {
        private bool _focused = true;

        void Update()
        {
            if (!_focused)
            {
                if (GameController.Instance.LevelIsPlayable)
                {
                    KillerTouchGui.MenuPressed = true;
                }
            }
        }
        void OnApplicationFocus(bool focusStatus)
        {
            _focused = focusStatus;
        }
    }
}
