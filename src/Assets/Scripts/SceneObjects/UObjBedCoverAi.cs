/*
 * Bed cover that turns bloody once a dead body is found within 25 units. A repeating search
 * registered in Init calls SetBlooded, which stops the search, swaps Normal for Used and awards 37
 * trap points.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBedCoverAi : UObjectBase
    {

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            SetLocked(true);

            ActivationRadius = 25f;
            OnDeadNearbyList.Add(SetBlooded);
            AddTimer(RefreshRateSearch, SearchAnyDeadInRange, false);


            Normal.SetActive(true);
            Used.SetActive(false);

            // The mask is set after the search timer is added; it only needs to be set before the
            // first search tick runs.
            SearchMask = (1<<9) + (1<<11);
        }

        public void SetBlooded()
        {
            // Clearing the timers stops the search, so the score is awarded only once.
            DeleteTimers();
            Normal.SetActive(false);
            Used.SetActive(true);
            GameController.Instance.AddScoreTraps(37, Lang.Transl("blood cover"));
        }

        private void OnDestroy()
        {
            Destruct();
        }

    }

}
