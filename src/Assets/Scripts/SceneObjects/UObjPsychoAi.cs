/*
 * Plays the psycho music track while the player is within range of this object and fades it out
 * once the player leaves. Init sets a radius of 40, starts a repeating player search and registers
 * the two handlers that the search calls on finding and on losing the player.
 */
using Assets.Scripts.Controllers.Audio;

namespace Assets.Scripts.SceneObjects
{
    public class UObjPsychoAi : UObjectBase
    {
        public UObjPsychoAi()
        {
        }

        public override void Init(UnityEngine.GameObject clip)
        {
            base.Init(clip);

            ActivationRadius = 40;
            SearchMask = 6656;
            AddTimer(RefreshRateSearch, SearchPlayerInRange);

            OnFoundPlayerList.Add(() =>
            {
                AudioController.Instance.PlayAudio(AudioController.Instance.M_PSYCHO,
                    AudioController.ChannelTypeE.Music, false);
                AudioController.Instance.SetSoundProps(AudioController.Instance.M_PSYCHO, Clip.transform.position, 100,
                    50, null);
            });
            OnNoPlayerList.Add(() =>
            {
                AudioController.Instance.FadeOutChannel(AudioController.Instance.M_PSYCHO);
            });

            IsTrigger = true;
        }

        private void OnDestroy()
        {
            Destruct();
        }
    }
}
