/*
 * Queues score labels so that only one starts rising at a time. AddPointsToLine creates and fills
 * a PlayerPoints copy and wires its halfway callback to ShowNext and its completion to
 * DestroyShownPoints. It then appends the copy and calls Show, which pops the head only while
 * canShowNext is true.
 */
using System;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Game
{
    public class PlayerPointsController : MonoBehaviour
    {
        private GameObject Clip;
        private List<PlayerPoints> playerPointsList = new List<PlayerPoints>();

        private int counter = 0;
        /// <summary>
        /// Cleared when a label starts and set again by that label's onShow. For example, adding A
        /// then B shows A at once, and B waits until A's first rise ends.
        /// </summary>
        private bool canShowNext = true;

        public void Init(GameObject face)
        {
            Clip = new GameObject();
            Clip.SetActive(true);
            face.SetParent(Clip);
            Clip.SetZ(-15f);
            Clip.SetY(55f);
        }

        public void AddPointsToLine(int score, string text, PlayerPoints.PointsTypeE pointsType = PlayerPoints.PointsTypeE.regular)
        {
            var playerPointsObject = UnityEngine.Object.Instantiate(NpcCompsFarm.Instance.PlayerPoints);
            playerPointsObject.Init();
            if (pointsType.Equals(PlayerPoints.PointsTypeE.regular))
            {
                playerPointsObject.SetRegularPointsToShow(score, text);
            }
            else if (pointsType.Equals(PlayerPoints.PointsTypeE.combo))
            {
                playerPointsObject.SetComboPointsToShow(score, text);
            }
            playerPointsObject.SetOnShow(ShowNext);
            playerPointsObject.SetOnComplete(DestroyShownPoints);

            playerPointsList.Add(playerPointsObject);
            Clip.gameObject.SetParent(playerPointsObject.gameObject);
            playerPointsObject.transform.localScale = Vector3.one;
            Show();
        }

        public void ShowNext()
        {
            canShowNext = true;
            Show();
        }

        public void Show()
        {
            if (canShowNext && playerPointsList.Count > 0)
            {
                canShowNext = false;
                playerPointsList[0].ShowPoints();
                // Removing the label when it is shown leaves only unstarted labels in the list;
                // shown ones are cleaned up by their completion callback.
                playerPointsList.RemoveAt(0);
            }
        }

        public void DestroyShownPoints(PlayerPoints playerpoints)
        {
            if (playerpoints != null)
            {
                playerpoints.Destruct();
                if (playerpoints.gameObject != null)
                    playerpoints.gameObject.Destroy();
            }
        }

        public void Destruct()
        {
            // Only labels that have not started are destroyed here.
            foreach (PlayerPoints playerpoints in playerPointsList)
            {
                if (playerpoints != null)
                    DestroyShownPoints(playerpoints);
            }
            Clip.Destroy();
        }
    }
}
