using UnityEngine;

namespace Assets.Scripts.Controllers.Objects.NeonDancefloor
{
    /// <summary>
    /// The level's neon dance floor, scene object "NeonDancefloor": TurnOff(true) switches its
    /// lights off, TurnOff(false) on again.
    /// </summary>
    public static class NeonDfController
    {
        private static GameObject _floor;

        public static void TurnOff(bool state)
        {
            if (_floor == null)
            {
                _floor = GameObject.Find("NeonDancefloor");
            }
            if (_floor != null)
            {
                _floor.SetActive(!state);
            }
        }
    }
}
