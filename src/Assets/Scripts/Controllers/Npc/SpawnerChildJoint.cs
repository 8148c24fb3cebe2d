/*
 * Groups child spawners under one object. Init collects the NPC spawners and object spawners found
 * under it. ActivateSpawn either fires all of them or, in OneRandom mode, one randomly chosen NPC
 * spawner and one randomly chosen object spawner. The random picks come from Unity's generator
 * reseeded with the game seed. In the editor it also draws lines from each direct child to the
 * joint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core;
using UnityEngine;


namespace Assets.Scripts.Controllers.Npc
{
    [ExecuteInEditMode]
    public class SpawnerChildJoint : MonoBehaviour
    {
        public enum SpwanTypeE
        {
            EveryChild,
            OneRandom
        }
        public bool DrawGizmos = true;

        private List<SpawnerNpc> _npcSpawnersList;
        private List<SpawnerObject> _objectSpawnersList;
        public SpwanTypeE SpawnType;
        public bool SpawnOnAwake;

        public void Init()
        {
            _npcSpawnersList = new List<SpawnerNpc>();
            // GetComponentsInChildren without the include-inactive flag skips inactive objects and
            // includes this object itself.
            _npcSpawnersList = gameObject.GetComponentsInChildren<SpawnerNpc>().ToList();

            _objectSpawnersList = new List<SpawnerObject>();
            _objectSpawnersList = gameObject.GetComponentsInChildren<SpawnerObject>().ToList();
        }

        void OnDrawGizmos()
        {
            if (DrawGizmos)
            {
                Gizmos.color = new Color(1,0,1);
                foreach (Transform child in transform)
                {

                    // Each line runs from a child at Z 0 to the joint at Z 1, in magenta.
                    Gizmos.DrawLine(new Vector3(child.position.x, child.position.y, 0), new Vector3(transform.position.x, transform.position.y, +1));
                }            
            }
        }

        public void ActivateSpawn()
        {
            // Reseeding first makes the random picks repeat for the same game seed and the same
            // spawner counts. It also resets the shared generator for every later caller.
            UnityEngine.Random.seed = GameController.Instance.GetCurrentGameSeed();
            if ((_npcSpawnersList != null) && (_npcSpawnersList.Count > 0))
            {
                if (SpawnType == SpwanTypeE.EveryChild)
                {
                    _npcSpawnersList.ForEach(e => e.ActivateSpawn());
                }
                else
                {
                    // The integer overload of Range excludes its upper bound, so with three
                    // spawners the index is 0, 1 or 2.
                    var randomChild = UnityEngine.Random.Range(0, _npcSpawnersList.Count);
                    _npcSpawnersList[randomChild].ActivateSpawn();
                }
            }
            if ((_objectSpawnersList != null) && (_objectSpawnersList.Count > 0))
            {
                if (SpawnType == SpwanTypeE.EveryChild)
                {
                    _objectSpawnersList.ForEach(e => e.ActivateSpawnCycle(string.Empty));
                }
                else
                {
                    var randomChild = UnityEngine.Random.Range(0, _objectSpawnersList.Count);
                    _objectSpawnersList[randomChild].ActivateSpawnCycle(string.Empty);
                }
            }
        }
        public void Destruct()
        {
            // Init must have run before this, since the lists are cleared before they are set to
            // null.
            _npcSpawnersList.Clear();
            _npcSpawnersList = null;
            _objectSpawnersList.Clear();
            _objectSpawnersList = null;
        }
    }
}
