using UnityEngine;

namespace Assets.Scripts.Core.RayCaster
{
    public static class RaycastHelper
    {
        /// <summary>
        /// Colour in which the editor draws the next rays (no drawing outside the editor).
        /// </summary>
        public static Color RaycastColor = Color.yellow;

        /// <summary>
        /// True when the first collider on the mask that the line from "from" to "to" hits belongs
        /// to target (or one of its children).
        /// </summary>
        public static bool RaycastPingOneObject(Vector3 from, Vector3 to, Transform target, int mask)
        {
            RaycastHit hit;
            if (!Physics.Linecast(from, to, out hit, mask))
            {
                return false;
            }
            for (var t = hit.transform; t != null; t = t.parent)
            {
                if (t == target)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
