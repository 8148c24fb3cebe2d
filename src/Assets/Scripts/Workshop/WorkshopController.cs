/*
 * One shared holder for the editor's scene roots and containers, a node cache and private
 * counters. Nothing here assigns the GameObject fields, so each starts null.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Workshop
{
    public class WorkshopController
    {
        /// <summary>
        /// The instance is created once, when the type is first used, so every read of Instance
        /// returns the same object.
        /// </summary>
        private static readonly WorkshopController _instance = new WorkshopController();

        public static WorkshopController Instance
        {
            get
            {
                return _instance;
            }
        }
        public GameObject AssetRoot;
        public GameObject LevelContainer;
        public GameObject AstarContainer;
        public GameObject RoomNodesContainer;
        public GameObject ObjectsContainer;
        public GameObject DynamicObjectsContainer;

        public GameObject UObjectsContainer;
        public GameObject UObjectsDynamicContainer;
        public GameObject GuiContainer;
        public GameObject NpcContainer;
        public GameObject WallsContainer;
        public GameObject AudioTriggerContainers;

        public Dictionary<string, int> NodeCacheDict = new Dictionary<string, int>();

        public GameObject LogoBg;
        public GameObject WorkshopRoot;
        public GameObject NodesRoot;
        public GameObject ObjectRoot;
        public GameObject NpcRoot;
        private GameObject _objectCache;
        public UIPanel UiRoot;

        /// <summary>
        /// These counters start at 0, and nothing here changes them.
        /// </summary>
        private int _playersCount = 0;
        private int _peopleCount = 0;
        private int _targetsCount = 0;
        private int _telephoneCount = 0;
    }
}
