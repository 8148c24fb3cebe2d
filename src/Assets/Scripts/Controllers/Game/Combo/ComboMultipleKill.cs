/*
 * A streak that starts with a long 2000 countdown, shortens it by 20 per kill and pays 50 points
 * per kill.
 */
namespace Assets.Scripts.Controllers.Game.Combo
{
    public class ComboMultipleKill : ComboBase
    {
        private const int TIMER_DURATION = 2000;
        private const int TIMER_DURATION_MOD = 20;
        private const int POINTS = 50;

        /// <summary>
        /// The values are set after base.Init because base.Init copies the base defaults over them.
        /// </summary>
        public override void Init(ComboTypeE type, string subtype = "")
        {
            base.Init(type, subtype);
            timerDuration = comboAddTime = TIMER_DURATION;
            timerMod = TIMER_DURATION_MOD;
            points = POINTS;
        }
    }
}
