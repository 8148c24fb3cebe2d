/*
 * Holds the player action flags and a swipe direction as static state that touch handling writes
 * and other code reads. It also has helpers that locate or turn the player through NpcController.
 */
using UnityEngine;
using Assets.Scripts.Char;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;

namespace Assets.Scripts.Controllers.Touch
{
	public class TouchKiller : MonoBehaviour 
	{
        public static bool Use { get; private set; }
        public static bool Attack { get; private set; }
        public static bool Dance { get; private set; }
        public static bool Rapid { get; internal set; }
        public static bool UseItem { get; private set; }
        public static bool PickUp { get; private set; }
        public static bool Walk { get; internal set; }

        public static Vector2 Shift { get; private set; } 

        /// <summary>
        /// Each null argument leaves its flag unchanged, so callers pass only what they mean to
        /// change; Set(true) alone turns Attack on.
        /// </summary>
        public static void Set(bool? attack = null, bool? use = null, bool? dance = null, bool? useItem = null, 
            bool? pickUp = null, bool? rapid = null)
        {
            if (attack != null) Attack = (bool) attack;
            if (use != null) Use = (bool) use;
            if (dance != null) Dance = (bool) dance;
            if (useItem != null) UseItem = (bool) useItem;
            if (pickUp != null) PickUp = (bool) pickUp;
            if (rapid != null) Rapid = (bool) rapid;
        }

        /// <summary>
        /// Stores the direction only; Unity's normalized gives a zero vector for one that is too
        /// short.
        /// </summary>
        public static void SetShift(Vector2 shift)
        {
            Shift = shift.normalized;
        }

        /// <summary>
        /// Clears Attack, Dance, PickUp and Shift, but leaves Use, UseItem, Rapid and Walk as they
        /// are.
        /// </summary>
        public static void Reset()
        {
            Attack = false;
            Dance = false;
            PickUp = false;
            Shift = new Vector2(0f, 0f);
        }

        public static Vector2 KillerPosition()
	    {
            CharLogic player = NpcController.GetPlayerLogic();
            // Falls back to the fixed point (320, 180) when no player logic is returned.
            return player != null ? new Vector2(player.transform.position.x, player.transform.position.y) : new Vector2(320, 180);
	    }

        public static Vector2 KillerPositionNormalize()
        {
            return TouchCamerasValue.GetGameObjNormalizePos(NpcController.GetPlayerLogic().transform.position);
        }

        public static void PlayerFlip(bool flip)
        {
            NpcController.GetPlayerLogic().Npc.Flipped(flip);
        }
    }
}
