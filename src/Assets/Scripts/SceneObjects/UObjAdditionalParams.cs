/*
 * Inspector-set extra settings that scene objects read from their clip;
 * UObjAnimatedObjectRandomTime reads AnimTimePlayRandomRange.
 */
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    public class UObjAdditionalParams : MonoBehaviour
    {
        public string statusBarText = string.Empty;
        public int weaponRadius;
        public int DelayWeapon;
        public string weaponSound = string.Empty;
        public string useActiveSound = string.Empty;
        /// <summary>
        /// Range for the random delay between animation plays; the default (0, 0) gives a zero
        /// delay.
        /// </summary>
        public Vector2 AnimTimePlayRandomRange = new Vector2(0, 0);
    }
    
}
