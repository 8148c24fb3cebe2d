/*
 * Cloud save variant whose load and save do nothing, so no cloud sync happens through it.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    public class IOS_CloudSaveSystem : GPG_CloudSaveSystem
    {
        public IOS_CloudSaveSystem()
        {

        }

        public override void LoadFromCloud()
        {

        }

        public override void SaveToCloud()
        {
        }
    }
}
