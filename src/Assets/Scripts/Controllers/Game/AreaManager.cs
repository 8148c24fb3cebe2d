/*
 * Finds the level's area colliders once, caches them, and maps a position to an Areas value by the
 * name of the first collider whose bounds contain it. AreaAction relies on that mapping through
 * each character's GetArea to send characters out of an area. Destruct clears the cache so the
 * next level looks its colliders up again.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The level's named areas: the colliders under "AssetRoot/Level/Areas", each named after an
    /// Areas value. Tells which area a point is in and runs area actions.
    /// </summary>
    public static class AreaManager
    {
        public enum Areas
        {
            none,
            floor1,
            water
        }

        public enum AreaActions
        {
            CastOut
        }

        private static List<Collider> _areas;

        public static Areas GetObjectArea(Vector3 position)
        {
            foreach (Collider area in GetAreas())
            {
                Bounds bounds = area.bounds;
                // Only x and y are tested, so depth is ignored, and overlapping areas resolve to
                // the first collider in the list.
                if (position.x >= bounds.min.x && position.x <= bounds.max.x &&
                    position.y >= bounds.min.y && position.y <= bounds.max.y)
                {
                    // The collider's object name must match an Areas value exactly, or Enum.Parse
                    // throws.
                    return (Areas)System.Enum.Parse(typeof(Areas), area.gameObject.name);
                }
            }
            return Areas.none;
        }

        public static bool IsWater(Areas area)
        {
            return area == Areas.water;
        }

        /// <summary>
        /// CastOut sends every live npc but the player out of the area.
        /// </summary>
        public static void AreaAction(AreaActions action, Areas area)
        {
            if (action != AreaActions.CastOut)
            {
                return;
            }
            // Iterates a copy of the registry, so ComeOut may change it during the loop.
            foreach (NpcBase npc in NpcController.GetNpcList().ToList())
            {
                if (!npc.StatusData.IsPlayer && !npc.StatusData.IsDead && npc.GetArea() == area)
                {
                    npc.BaseAiComp.ComeOut();
                }
            }
        }

        public static void Destruct()
        {
            _areas = null;
        }

        private static List<Collider> GetAreas()
        {
            if (_areas == null)
            {
                GameObject container = GameObject.Find("AssetRoot/Level/Areas");
                // A missing container caches an empty list, so every position reads as none until
                // Destruct.
                _areas = container == null
                    ? new List<Collider>()
                    : container.GetComponentsInChildren<Collider>().ToList();
            }
            return _areas;
        }
    }
}
