/*
 * Keeps two indicator arrows, a yellow one for an NPC who is calling the police and a blue one for
 * the police NPC, at the edge of the visible camera area, pointing toward a target outside it.
 * Init must run first, because it creates both arrows from the same prefab and caches the sprite
 * and animator components that every other method uses. Each Show call first hides its arrow and
 * returns early when the target is in view or the camera mode rules it out. Otherwise it uses
 * GetArrowDirection to pick the animation clip and to clamp the arrow's position inside the area.
 */
using System;
using Assets.Scripts.Npc;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Controllers.Touch

{
    public class BorderSignController:MonoBehaviour
    {
        public enum ArrowType
        {
            No=-1, Left=1, Right=2, Top=3, Bottom=0
        }
        private static NpcBase _npc = null;
        public const int SHIFT_AREA_BORDER = 4;
        /// <summary>
        /// Scratch buffer that GetArrowDirection reuses on every call: the signed distances from
        /// the position to min.x, min.y, max.x and max.y, in that order.
        /// </summary>
        private static float[] _shifts = new float[4];

        private static tk2dSprite _spritePhone;
        private static tk2dSpriteAnimator _animPhone;
        private static GameObject _arrowPhone;

        private static tk2dSprite _spriteCop;
        private static tk2dSpriteAnimator _animCop;
        private static int _count = 0;
        private static GameObject _arrowCop;

        public static void Init()
        {
            _arrowPhone = Instantiate(Resources.Load("Gui/SignArrow")) as GameObject;
            _arrowCop = Instantiate(Resources.Load("Gui/SignArrow")) as GameObject;
            _spritePhone = _arrowPhone.GetComponent<tk2dSprite>();
            _spriteCop = _arrowCop.GetComponent<tk2dSprite>();
            _animPhone = _arrowPhone.GetComponent<tk2dSpriteAnimator>();
            _animCop = _arrowCop.GetComponent<tk2dSpriteAnimator>();
            _spritePhone.color = Color.yellow;
            _spriteCop.color = Color.blue;
            _arrowPhone.SetActive(false);
            _arrowCop.SetActive(false);
        }


        /// <summary>
        /// Returns the highest index whose shift is zero or negative, cast to ArrowType, so index 0
        /// gives Bottom, 1 Left, 2 Right and 3 Top; it stays No when no shift qualifies. It then
        /// clamps pos, passed by ref, to SHIFT_AREA_BORDER inside any bound it crosses. Example:
        /// pos (50, 10), min (0, 20) and max (100, 80) give shifts -50, 10, 50, 70, so only index 0
        /// qualifies, Bottom is returned and pos.y becomes 24.
        /// </summary>
        private static ArrowType GetArrowDirection(ref Vector2 pos,Vector2 min,Vector2 max)
        {
            var arrowType = ArrowType.No;

            _shifts[0] = min.x - pos.x;
            _shifts[1] = min.y - pos.y;

            _shifts[2] = max.x - pos.x;
            _shifts[3] = max.y - pos.y;

            float absShift = 0;
            for (int i = 0; i < _shifts.Length; i++)
            {
                // absShift stays 0, so this test checks only the sign, and later indices overwrite
                // earlier ones.
                if (_shifts[i] * (-1) >= absShift)
                {
                    arrowType = (ArrowType)i;
                }
            }
            if (pos.y > max.y)
            {
                pos.y = max.y - SHIFT_AREA_BORDER;
            }

            if (pos.y < min.y)
            {
                pos.y = min.y + SHIFT_AREA_BORDER;
            }

            if (pos.x < min.x)
            {
                pos.x = min.x + SHIFT_AREA_BORDER;
            }

            if (pos.x > max.x)
            {
                pos.x = max.x - SHIFT_AREA_BORDER;
            }
            return arrowType;
        }


        public static void SetSignOwner(NpcBase npc)
        {
            _npc = npc;
        }

        public static void ShowPhoneArrow(GameObject sign)
        {
            _arrowPhone.SetActive(false);
            // When there is no owner, or the owner is no longer calling the police, the owner is
            // cleared, so later calls stop here until SetSignOwner runs again.
            if (_npc == null || !_npc.StatusData.IsCallingCops)
            {
                _npc = null;
                return;
            }

            // In non-mobile mode with no zoom the arrow stays hidden.
            if (!TouchController.TouchMobileMode &&
            TouchCameraController.NoZoom)
            {
                return;
            }
            Vector2 signPos = sign.transform.position;
            Vector2 min, max;
            
            // A target inside the visible zone needs no arrow; the call also fills in the min and
            // max used for clamping.
            if (TouchCamerasValue.PointInVisibleZone(signPos, SHIFT_AREA_BORDER, out min, out max))
            {
                return;
            }
            
            var arrowType = GetArrowDirection(ref signPos, min, max);
            if (arrowType != ArrowType.No)
            {
                // The enum name is used as the clip name, such as Left or Top; with No, no clip is
                // started.
                _animPhone.Play(arrowType.ToString());
            }
            _arrowPhone.transform.position = signPos;
            _arrowPhone.SetActive(true);
        }

        public static void ShowCopArrow(NpcBase npc)
        {
            _arrowCop.SetActive(false);
            if (npc == null)
            {
                return;
            }
            if (!TouchController.TouchMobileMode &&
            TouchCameraController.NoZoom)
            {
                return;
            }
            Vector2 signPos = npc.Face.gameObject.transform.position;
            Vector2 min, max;
            if (TouchCamerasValue.PointInVisibleZone(signPos, SHIFT_AREA_BORDER, out min, out max))
            {
                HideCopArrow();
                return;
            }
            var arrowType = GetArrowDirection(ref signPos, min, max);
            
            if (arrowType != ArrowType.No)
            {
                ChangeCopArrowColor();
                _animCop.Play(arrowType.ToString());
            }
            _arrowCop.transform.position = signPos;
            _arrowCop.SetActive(true);
        }

        /// <summary>
        /// Counts calls from 0 to 17 and swaps blue and red on the call that finds the counter at
        /// 17, so the colour changes on every 18th call that found a direction.
        /// </summary>
        private static void ChangeCopArrowColor()
        {
            if (_count == 17)
            {
                _count = 0;
                _spriteCop.color = _spriteCop.color == Color.blue?Color.red:Color.blue;
            }
            else
            {
                _count++;
            }
        }

        public static void HideCopArrow()
        {
            _arrowCop.SetActive(false);
        }
    }
}
