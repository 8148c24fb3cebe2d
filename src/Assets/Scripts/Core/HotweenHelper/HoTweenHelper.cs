/*
 * Kills HOTween tweens targeting a Transform, or the tk2dSprite on it, across a whole hierarchy.
 * StopChildsTweens handles the root, then for each child handles that child and recurses into it.
 */
using Holoville.HOTween;
using UnityEngine;

namespace Assets.Scripts.Core.HotweenHelper
{
    public static class HoTweenHelper
    {
        public static void StopChildsTweens(GameObject parent)
        {
            StopObjectTweem(parent.transform);
            foreach (Transform trs in parent.transform)
            {
                StopObjectTweem(trs);
                StopChildsTweens(trs.gameObject);
            }
        }

        public static void StopObjectTweem(Transform target)
        {
            // Kill removes the tweens whose target is this Transform; sprite tweens target the
            // tk2dSprite, so they are killed separately.
            HOTween.Kill(target.transform);
            var spriteRenderer = target.GetComponent<tk2dSprite>();
            if (spriteRenderer != null)
            {
                HOTween.Kill(spriteRenderer);
            }
        }
    }
}
