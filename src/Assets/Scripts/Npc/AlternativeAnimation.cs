using UnityEngine;

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Swaps the face animator between the character's default animation library and an
    /// alternative one (set on the clip prefab).
    /// </summary>
    public class AlternativeAnimation : MonoBehaviour
    {
        public enum AnimationTypeE
        {
            Default,
            Alternative
        }

        public tk2dSpriteAnimation DefaultAnimation;
        public tk2dSpriteAnimation AlternativeLibrary;
        public bool ActiveAlternativeAnimation;

        private NpcBase _npc;

        public void Init(NpcBase npc)
        {
            _npc = npc;
            if (DefaultAnimation == null)
            {
                DefaultAnimation = _npc.GetNpcCompsData().AnimatorComp.Library;
            }
        }

        /// <summary>
        /// The library the animator has now becomes the default set.
        /// </summary>
        public void InitDefaultAnimation()
        {
            DefaultAnimation = _npc.GetNpcCompsData().AnimatorComp.Library;
            ActiveAlternativeAnimation = false;
        }

        /// <summary>
        /// Called after the animator's library was replaced (player outfits): the new library is
        /// the default from now on.
        /// </summary>
        public void UpdateAnimations()
        {
            if (!ActiveAlternativeAnimation)
            {
                DefaultAnimation = _npc.GetNpcCompsData().AnimatorComp.Library;
            }
        }

        public void SwitchAnimationToType(AnimationTypeE type)
        {
            var library = type == AnimationTypeE.Default ? DefaultAnimation : AlternativeLibrary;
            if (library == null)
            {
                return;
            }
            _npc.GetNpcCompsData().AnimatorComp.Library = library;
            ActiveAlternativeAnimation = type != AnimationTypeE.Default;
        }
    }
}
