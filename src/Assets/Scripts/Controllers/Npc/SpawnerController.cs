/*
 * Singleton that gathers every spawner placed under AssetRoot/Level/Spawners and launches them.
 * Init finds that container and fills the NPC, object, vehicle and joint lists. The launch methods
 * then run the spawners flagged for awake, all vehicle spawners, or those whose GameObject name
 * matches a label. Destruct tears the spawners down and empties the lists, so later launches do
 * nothing until the lists are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core;
using Assets.Scripts.Npc;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.Controllers.Npc
{
    public class SpawnerController
    {
        private List<SpawnerNpc> _npcSpawnersNpcList = new List<SpawnerNpc>();
        private List<SpawnerObject> _npcSpawnersObjectsList = new List<SpawnerObject>();
        private List<SpawnerTarget> _npcSpawnersTargetsList = new List<SpawnerTarget>();
        private List<SpawnerChildJoint> _npcSpawnJointList = new List<SpawnerChildJoint>();
        private List<SpawnerNpcVehicle> _npcVehicleSpawnerList = new List<SpawnerNpcVehicle>();

        /// <summary>
        /// Set only by Init. Both refresh methods dereference it, so Init must run first.
        /// </summary>
        private GameObject _spawnerContainer;

        private static readonly SpawnerController _instance = new SpawnerController();
        public static SpawnerController Instance
        {
            get { return _instance; }
        }

        public static void Init()
        {
            // GameObject.Find returns only active objects, so AssetRoot must be active when Init
            // runs.
            GameObject assetRootContainer = GameObject.Find("AssetRoot");
            GameObject lvlContainer = GameObjectManager.GOManager.GetChildByName(assetRootContainer, "Level");
            _instance._spawnerContainer = GameObjectManager.GOManager.GetChildByName(lvlContainer, "Spawners");
            RefreshSpawnList();
            RefreshSpawnJointList();
        }

        /// <summary>
        /// Matches by GameObject name, so every spawner of any kind that shares the label fires. If
        /// nothing matches, nothing happens.
        /// </summary>
        public void LaunchCustomSpawner(string label)
        {
            foreach (var npcSpawner in _instance._npcSpawnersNpcList)
            {
                if (npcSpawner.name == label)
                {
                    npcSpawner.ActivateSpawn();
                }
            }
            foreach (var objSpawner in _instance._npcSpawnersObjectsList)
            {
                if (objSpawner.name == label)
                {
                    // Custom launches pass an empty label, while the awake launch below passes the
                    // spawner's own name.
                    objSpawner.ActivateSpawnCycle(string.Empty);
                }
            }
            foreach (var npcVehSpawner in _instance._npcVehicleSpawnerList)
            {
                if (npcVehSpawner.name == label)
                {
                    npcVehSpawner.CreateNpcVehicle();
                }
            }
        }

        public static void RefreshSpawnList()
        {
            // Each refresh replaces the lists with the spawners found under the container at that
            // moment.
            _instance._npcSpawnersNpcList = _instance._spawnerContainer.GetComponentsInChildren<SpawnerNpc>().ToList();
            _instance._npcSpawnersObjectsList = _instance._spawnerContainer.GetComponentsInChildren<SpawnerObject>().ToList();
            _instance._npcVehicleSpawnerList = _instance._spawnerContainer.GetComponentsInChildren<SpawnerNpcVehicle>().ToList();
        }
        public static void RefreshSpawnJointList()
        {
            // Each joint is initialised right after collection so that it caches its own child
            // spawners before any joint launch.
            _instance._npcSpawnJointList = _instance._spawnerContainer.GetComponentsInChildren<SpawnerChildJoint>().ToList();
            _instance._npcSpawnJointList.ForEach(e => e.Init());
        }        

        public void LaunchAllAutoSpawn()
        {
            // The launch order is objects, then NPCs, then joints, then vehicles.
            LauncObjectSpawners();
            LaunchNpcSpawners();
            LaunchJointSpawners();
            LaunchVechilesSpawners();
        }       

        public static void LauncObjectSpawners()
        {
            if ((_instance._npcSpawnersObjectsList != null) && (_instance._npcSpawnersObjectsList.Count() > 0))
            {
                foreach (var spawner in _instance._npcSpawnersObjectsList)
                {
                    if (spawner.RespawnOnAwake)
                    {
                        spawner.ActivateSpawnCycle(spawner.name);
                    }
                }
            }
        }

        public static void LaunchNpcSpawners()
        {
            if ((_instance._npcSpawnersNpcList != null) && (_instance._npcSpawnersNpcList.Count() > 0))
            {
                foreach (var spawner in _instance._npcSpawnersNpcList)
                {
                    if (spawner.RespawnOnAwake)
                    {
                        spawner.ActivateSpawn();
                    }
                }
            }
        }

        public static void LaunchJointSpawners()
        {
            if ((_instance._npcSpawnJointList != null) && (_instance._npcSpawnJointList.Count() > 0))
            {
                foreach (var spawner in _instance._npcSpawnJointList)
                {
                    if (spawner.SpawnOnAwake)
                    {
                        spawner.ActivateSpawn();
                    }
                }
            }
        }

        public static void LaunchVechilesSpawners()
        {
            // There is no awake flag check here: every collected vehicle spawner creates a
            // vehicle.
            if ((_instance._npcVehicleSpawnerList != null) && (_instance._npcVehicleSpawnerList.Count() > 0))
            {
                foreach (var spawner in _instance._npcVehicleSpawnerList)
                {
                    spawner.CreateNpcVehicle();
                }
            }
        }

        public static void Destruct()
        {
            // Object, joint and vehicle spawners get Destruct before the lists are emptied. NPC
            // spawners are only removed from their list.
            _instance._npcSpawnersObjectsList.ForEach(e => e.Destruct());
            _instance._npcSpawnJointList.ForEach(e => e.Destruct());
            _instance._npcVehicleSpawnerList.ForEach(e => e.Destruct());

            _instance._npcSpawnersNpcList.Clear();
            _instance._npcVehicleSpawnerList.Clear();
            _instance._npcSpawnJointList.Clear();
            _instance._npcSpawnersObjectsList.Clear();
        }
    }
}
