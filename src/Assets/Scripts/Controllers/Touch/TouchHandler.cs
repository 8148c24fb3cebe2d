/*
 * Turns raw Unity touches into player commands and camera moves, writing them into the static
 * flags of TouchKiller and into KillerTargetController. TouchUpdate does nothing while the news
 * paper, a win or any of the listed popups is shown, sends two-finger input to camera zoom, and
 * passes one-finger input to SwipeControll; PadUpdate does only the camera part. SwipeControll
 * drives the gesture cycle TouchStart, TouchOn, TouchFinish. These three share the _isGuiTab,
 * _isSwipeAction and _killerTabed flags and the start and current touch points, and use them to
 * tell a tap on the ground, a tap on the player and a swipe apart.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Game;
using static App.View.Gui;

namespace Assets.Scripts.Controllers.Touch
{
    public class TouchHandler : MonoBehaviour
    {
        /// <summary>
        /// Public and static: true from a non-GUI TouchStart until TouchFinish, and SwipeControll
        /// only calls TouchOn while it is set.
        /// </summary>
        public static bool HaveTouch { get; set; }

        /// <summary>
        /// Distance in normalized units within which a finger counts as touching the player;
        /// TouchOn checks it.
        /// </summary>
        private const float KILLER_TAB_TOLERANCE_NORMALIZE = 0.035f;
        /// <summary>
        /// Per-axis dead zone in scene units; movement smaller than this on an axis is treated as
        /// zero in SwipeRecognize.
        /// </summary>
        private const float TAB_SWIPE_TOLERANCE = 12f;
        /// <summary>
        /// Scene-unit distance between two successive touch starts that counts as a double tap.
        /// </summary>
        private const float DOUBLE_TAB_TOLERANCE = 12f;

        /// <summary>
        /// Static and replaced by each new instance; TouchFinish uses it to send the player to a
        /// tapped point, and TouchUpdate reads its Player.
        /// </summary>
        private static KillerTargetController _target;

        /// <summary>
        /// Set when a touch begins over the GUI; the rest of that touch is ignored until
        /// TouchFinish clears it.
        /// </summary>
        private bool _isGuiTab;
        /// <summary>
        /// True once a gesture has become a swipe or a tap on the player; it blocks the
        /// move-to-point in TouchFinish and makes SwipeRecognize only flip the player.
        /// </summary>
        private bool _isSwipeAction;
        /// <summary>
        /// Set once two fingers are down and held until every finger lifts, so a single finger left
        /// over from a pinch does not start a swipe.
        /// </summary>
        private bool _isDoubleTouch;

        /// <summary>
        /// Set by KillerTab; stops swipe recognition for the rest of the touch.
        /// </summary>
        private bool _killerTabed;

        /// <summary>
        /// Scene position of the latest touch start; it is kept after the touch ends so the next
        /// start can be checked for a double tap.
        /// </summary>
        private Vector2 _startTouch = Vector2.zero;
        private Vector2 _currTouch = Vector2.zero;

        public TouchHandler()
        {
            _target = new KillerTargetController();

            if (!TouchController.TouchMobileMode)
            {
                TouchCameraController.UnzoomCamera();
                TouchKiller.Reset();
            }
        }

        /// <summary>
        /// Runs on TouchPhase.Began. A start over the GUI clears the action flags and the target
        /// marker and marks the whole touch as a GUI tap. Otherwise Rapid is cleared, and DoubleTab
        /// sets it again if this start lies within DOUBLE_TAB_TOLERANCE of the previous one:
        /// previous (100, 50) and new (108, 55) are about 9.4 apart, so Rapid becomes true.
        /// </summary>
        private void TouchStart()
        {
            if (TouchGuiController.IsGuiSelected)
            {
                HaveTouch = false;
                _isGuiTab = true;
                TouchKiller.Reset();

                KillerTargetController.ResetPoint();

                return;
            }

            _isSwipeAction = false;

            HaveTouch = true;

            TouchKiller.Reset();
            TouchKiller.Set(null, null, null, null, null, false);

            Vector2 tab = TouchCamerasValue.TouchToScene(TouchController.GetTouch());

            if (Vector2.Distance(tab, _startTouch) < DOUBLE_TAB_TOLERANCE)
            {
                DoubleTab();
            }

            _startTouch = tab;
        }

        /// <summary>
        /// Runs on TouchPhase.Ended. A plain tap, one that neither swiped nor hit the player while
        /// no news paper is shown, sends the player to the start point with Restart and shows the
        /// marker there. Any other gesture just clears the action flags, and if the GUI became
        /// selected during the touch neither happens. Every path ends with the per-touch flags
        /// cleared.
        /// </summary>
        private void TouchFinish()
        {
            if (!HaveTouch || _isGuiTab)
            {
                TouchKiller.Reset();
                _isGuiTab = false;
                _killerTabed = false;
                _isSwipeAction = false;
                return;
            }

            HaveTouch = false;

            if (!TouchGuiController.IsGuiSelected)
            {
                KillerTargetController.ResetPoint();

                if (!_isSwipeAction && !_killerTabed && !GameController.Instance.NewsTipWindow.IsShowPaper())
                {
                    _target.MovePoint(_startTouch, KillerTargetController.KillerBehAct.Restart);
                    KillerTargetController.SetPoint(_startTouch);
                }
                else
                {
                    TouchKiller.Reset();
                }
            }

            _killerTabed = false;
            _isSwipeAction = false;
            _isGuiTab = false;
        }

        /// <summary>
        /// Only the rapid argument is given, so Rapid turns true and the other flags keep their
        /// values.
        /// </summary>
        private void DoubleTab()
        {
            TouchKiller.Set(null, null, null, null, null, true); 
        }

        /// <summary>
        /// Called for every frame of an active touch, including the Began and Ended frames. The hit
        /// test on the player compares normalized positions, not the scene-space _currTouch. A
        /// finger on the player becomes KillerTab unless a swipe has already started; anywhere else
        /// it feeds SwipeRecognize unless the player was already tapped.
        /// </summary>
        private void TouchOn()
        {
            if (_isGuiTab || GameController.Instance.NewsTipWindow.IsShowPaper() || UnityEngine.Input.touchCount == 0)
            {
                return;
            }

            _currTouch = TouchCamerasValue.TouchToScene(TouchController.GetTouch());

            if (Vector2.Distance(TouchKiller.KillerPositionNormalize(), TouchCamerasValue.CorrectClickNormilize(TouchController.GetTouch()))
                < KILLER_TAB_TOLERANCE_NORMALIZE)
            {
                if (!_isSwipeAction)
                {
                    KillerTab();
                }
            }
            else if (!_killerTabed)
            {
                SwipeRecognize();
            }
        }

        /// <summary>
        /// Marks the touch as both swiped and player-tapped, so TouchFinish issues no move and
        /// TouchOn stops recognizing swipes; the third Set argument turns Dance on.
        /// </summary>
        private void KillerTab()
        {
            _isSwipeAction = true;
            _killerTabed = true;

            KillerTargetController.ResetPoint();
            TouchKiller.Set(null, null, true, null, null, null);
        }

        /// <summary>
        /// Once a swipe is active, later frames only turn the player by the sign of the horizontal
        /// offset. Otherwise each axis offset below TAB_SWIPE_TOLERANCE is zeroed, and the larger
        /// remaining axis picks the swipe, with ties going horizontal. Example: start (200, 100)
        /// and current (190, 80) give offsets 10 and 20; 10 is zeroed, so SwipeVertical runs.
        /// </summary>
        private void SwipeRecognize()
        {
            if (_isSwipeAction)
            {
                TouchKiller.PlayerFlip(_startTouch.x - _currTouch.x > 0);
                return;
            }

            float horizontalShift = _startTouch.x - _currTouch.x;
            float verticalShift = _startTouch.y - _currTouch.y;

            if (Mathf.Abs(horizontalShift) < TAB_SWIPE_TOLERANCE)
            {
                horizontalShift = 0f;
            }

            if (Mathf.Abs(verticalShift) < TAB_SWIPE_TOLERANCE)
            {
                verticalShift = 0f;
            }

            if (horizontalShift != 0f || verticalShift != 0f)
            {
                // Clears earlier action flags and the marker before the new swipe sets its own
                // flag.
                TouchKiller.Reset();
                KillerTargetController.ResetPoint();
                _isSwipeAction = true;


                if (Mathf.Abs(horizontalShift) >= Mathf.Abs(verticalShift))
                {
                    SwipeHorizontal(horizontalShift);
                }
                else
                {
                    SwipeVertical(verticalShift);
                } 
            }
        }

        /// <summary>
        /// The offset is start minus current, so a finger moving toward lower x passes true to
        /// PlayerFlip; the single positional argument turns Attack on.
        /// </summary>
        private void SwipeHorizontal(float shift)
        {
            _isSwipeAction = true;
            TouchKiller.PlayerFlip(shift > 0);
            TouchKiller.Set(true);
        }

        /// <summary>
        /// The sign of the shift is ignored. If PickUp is already on nothing changes; otherwise the
        /// fifth Set argument turns it on.
        /// </summary>
        private void SwipeVertical(float shift)
        {
            if (TouchKiller.PickUp) return;
 
            _isSwipeAction = true;
            TouchKiller.Set(null, null, null, null, true);
        }

        /// <summary>
        /// Camera-only counterpart of TouchUpdate: it has the same popup guard and finger-count
        /// handling, but applies no status effects and runs no gesture cycle.
        /// </summary>
        public void PadUpdate()
        {
            if (GameController.Instance.NewsTipWindow.IsShowPaper()
                || GameController.Instance.IsWinGame
                || TouchGuiController.IsGuiSelected || ControlsSelectorPopUp.IsShow()
                || CloudSynchronizePopUp.IsShow() || GamePauseScrn.IsShow())
            {
                return;
            }

            // With no fingers down, the gesture flags and the camera zoom and shift flags are
            // cleared, and the checks below still run.
            if (UnityEngine.Input.touchCount == 0)
            {
                _isDoubleTouch = false;
                _isSwipeAction = false;

                TouchCameraController.HasZoom = false;
                TouchCameraController.HasShift = false;
            }

            // Three or more fingers cancel any action and do nothing else.
            if (UnityEngine.Input.touchCount > 2)
            {
                TouchKiller.Reset();
                return;
            }

            // Two fingers zoom the camera unless currentLevelNum is 7; the camera keeps following
            // the player unless HasShift is set.
            if (UnityEngine.Input.touchCount == 2 && GameController.Instance.currentLevelNum != 7)
            {
                _isDoubleTouch = true;

                TouchKiller.Reset();
                TouchCameraController.ZoomController();

                if (!TouchCameraController.HasShift)
                {
                    TouchCameraController.SetCameraTargetPos(TouchKiller.KillerPosition());
                }

                return;
            }

            // If input is off or the player is exhausted or stunned, the camera is left where it
            // is.
            if (!TouchController.TouchEnabled ||
                Npc.NpcController.GetPlayer().StatusData.IsExhausted ||
                Npc.NpcController.GetPlayer().StatusData.IsStuned)
            {
                return;
            }

            if (!_isDoubleTouch)
            {
                TouchCameraController.SetCameraTargetPos(TouchKiller.KillerPosition());
            }
        }

        /// <summary>
        /// The stun check runs even while popups are shown. The Walk status effect and touch signs
        /// follow the popup guard, then comes the same finger-count routing as PadUpdate, and with
        /// at most one finger and no pinch still held, input goes to SwipeControll.
        /// </summary>
        public void TouchUpdate()
        {
            // A stunned player that is not arrested is sent the Dead animation on every call for
            // as long as it stays stunned.
            if (Npc.NpcController.GetPlayer().StatusData.IsStuned && 
                !Npc.NpcController.GetPlayer().StatusData.IsArrested)
            {
                Npc.NpcController.GetPlayer().LaunchAnimation(Assets.Scripts.Npc.NpcBase.AnimationTypeE.Dead);
            }

            if (GameController.Instance.NewsTipWindow.IsShowPaper() || GameController.Instance.IsWinGame
                || TouchGuiController.IsGuiSelected || ControlsSelectorPopUp.IsShow() || CloudSynchronizePopUp.IsShow()
                || GamePauseScrn.IsShow())
            {
                return;
            }

            // While Walk is on, AddUnique is called on each pass with Rapid or Slowdown, depending
            // on Rapid.
            if (TouchKiller.Walk)
            {
                Npc.StatusEffectController.AddUnique(_target.Player.Npc, 
                    TouchKiller.Rapid ? 
                    Npc.StatusEffectData.EffectTidE.Rapid : Npc.StatusEffectData.EffectTidE.Slowdown);
            }

            Npc.NpcController.GetPlayer().UpdateTouchSigns();

            if (UnityEngine.Input.touchCount == 0)
            {
                _isDoubleTouch = false;
                _isSwipeAction = false;

                TouchCameraController.HasZoom = false;
                TouchCameraController.HasShift = false;
            }

            if (UnityEngine.Input.touchCount > 2)
            {
                TouchKiller.Reset();
                return;
            }

            if (UnityEngine.Input.touchCount == 2 && GameController.Instance.currentLevelNum != 7)
            {
                _isDoubleTouch = true;

                TouchKiller.Reset();
                TouchCameraController.ZoomController();

                if (!TouchCameraController.HasShift)
                {
                    TouchCameraController.SetCameraTargetPos(TouchKiller.KillerPosition());
                }

                return;
            }

            if (!TouchController.TouchEnabled ||
                Npc.NpcController.GetPlayer().StatusData.IsExhausted ||
                Npc.NpcController.GetPlayer().StatusData.IsStuned)
            {
                return;
            }

            if (!_isDoubleTouch)
            {
                TouchCameraController.SetCameraTargetPos(TouchKiller.KillerPosition());
                SwipeControll();
            }
        }

        /// <summary>
        /// Only single-finger touches are handled. TouchOn runs in the same call as Began and
        /// Ended, so a touch that begins and ends at once still gets one TouchOn before
        /// TouchFinish.
        /// </summary>
        private void SwipeControll()
        {
            if (UnityEngine.Input.touchCount == 1)
            {
                UnityEngine.Touch touch = UnityEngine.Input.touches[0];

                if (touch.phase == TouchPhase.Began)
                {
                    TouchStart();
                }

                if (HaveTouch && !TouchGuiController.IsGuiSelected)
                {
                    TouchOn();
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    TouchFinish();
                }
            }
        }
    }
}
