/*
 * Loads one template ExternalBehavior per TreeBehE value from Resources on Init, then hands out
 * clones of those templates. Init also fills BehaviourPool, which clones through GetNew, so the
 * dictionary is filled before that call.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Assets.Scripts.Npc
{
    public class BehaviourFarm
    {
        public BehaviourFarm()
        {
        }

        private static readonly BehaviourFarm _instance = new BehaviourFarm(); // singleton
        private static bool _isInit = false;

        public static BehaviourFarm Instance
        {
            get
            {
                if (!_isInit)
                    Init();
                return _instance;
            }
        }

        private static Dictionary<BehaviourController.TreeBehE, ExternalBehavior> _behaviourFarmDict =
            new Dictionary<BehaviourController.TreeBehE, ExternalBehavior>();

        public static void Init()
        {
            _isInit = true;
            foreach (BehaviourController.TreeBehE val in Enum.GetValues(typeof (BehaviourController.TreeBehE)))
            {
                // Values already loaded are skipped, and a missing asset is stored as null, which
                // makes GetNew return null.
                if (!_behaviourFarmDict.ContainsKey(val))
                    _behaviourFarmDict.Add(val,
                        (ExternalBehavior) Resources.Load("BehaviorScripts/" + val));
            }
            BehaviourPool.Fill();
        }

        /// <summary>
        /// GetNew does not call Init itself; until Init has run the dictionary is empty and every
        /// call returns null.
        /// </summary>
        public static ExternalBehavior GetNew(BehaviourController.TreeBehE val)
        {
            ExternalBehavior externalBeh = null;
            _behaviourFarmDict.TryGetValue(val, out externalBeh);
            if (externalBeh == null) return null;

            externalBeh = UnityEngine.Object.Instantiate(externalBeh);
            // Renaming drops the "(Clone)" suffix from Instantiate so that pool keys and enum
            // parsing match.
            if (externalBeh != null) externalBeh.name = val.ToString();

            return externalBeh;
        }
    }
}
