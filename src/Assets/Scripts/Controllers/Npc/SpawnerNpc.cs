namespace Assets.Scripts.Controllers.Npc
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Npc;
    using Assets.Scripts.Workshop;
    using BehaviorDesigner.Runtime;
    using UnityEngine;

    /// <summary>
    /// Spawns characters from the prefabs in Pathes, SpawnCycles at a time, at random places in
    /// SpawnArea around the spawner, with their AI type and trees.
    /// </summary>
    public class SpawnerNpc : MonoBehaviour
    {
        public int SpawnCycles = 1;
        public Vector2 SpawnArea = Vector2.one * 10;
        public string[] Pathes = new string[1];
        public bool ObjFixedAngle = true;
        public int ObjFixedAngleVal;
        /// <summary>
        /// Most characters of this spawner alive at once; 0 means no limit.
        /// </summary>
        public int MaxNpcCount;
        public NpcAiController.NpcAiTypeE NpcAiType = NpcAiController.NpcAiTypeE.Normal;
        public List<int> TrackIdList = new List<int>();
        public WorkshopEditItemData.OnCompleteTracksE OnCompleteTracks = WorkshopEditItemData.OnCompleteTracksE.Default;
        public ExternalBehavior StartBehaviour;
        public ExternalBehavior DefaultBehaviour;
        public bool RespawnOnAwake = true;

        private readonly List<NpcBase> _spawned = new List<NpcBase>();

        public void ActivateSpawn()
        {
            var pathes = Pathes.Where(e => !string.IsNullOrEmpty(e)).ToArray();
            if (pathes.Length == 0)
            {
                return;
            }
            _spawned.RemoveAll(e => e.GetNpcCompsData().Clip == null);
            for (var i = 0; i < SpawnCycles; i++)
            {
                if (MaxNpcCount > 0 && _spawned.Count >= MaxNpcCount)
                {
                    return;
                }
                var prefab = GOManager.Load(pathes[Random.Range(0, pathes.Length)]);
                var position = transform.position + new Vector3(Random.Range(-SpawnArea.x, SpawnArea.x) / 2f,
                                   Random.Range(-SpawnArea.y, SpawnArea.y) / 2f, 0);
                var npc = SpawnNpc(prefab, position, NpcAiType, StartBehaviour, DefaultBehaviour, gameObject, i);
                if (npc == null)
                {
                    continue;
                }
                npc.SetNpcFixedAngle(ObjFixedAngleVal, ObjFixedAngle);
                npc.TrackIdList = new List<int>(TrackIdList);
                npc.OnCompleteTracks = OnCompleteTracks;
                _spawned.Add(npc);
            }
        }

        /// <summary>
        /// Builds one character: clip, AI type, AI component and trees. A counted character (one
        /// the player has to get rid of: killable, not special, not the player) raises the NPC
        /// counter. The player is registered before NpcBase.Init so its status knows it.
        /// </summary>
        public static NpcBase SpawnNpc(GameObject prefab, Vector3 position, NpcAiController.NpcAiTypeE type,
            ExternalBehavior startBeh, ExternalBehavior defaultBeh, GameObject source, int index)
        {
            var npc = new NpcBase();
            if (type == NpcAiController.NpcAiTypeE.Player)
            {
                NpcController.SetPlayer(npc);
            }
            npc.Init(prefab);
            if (!npc.IsInit())
            {
                return null;
            }
            npc.SetName(npc.NameCache + index);
            var clip = npc.GetNpcCompsData().Clip;
            GOManager.SetParent(GameController.Instance.NpcContainer, clip, false);
            npc.SetPostion(new Vector3(position.x, position.y, clip.transform.position.z));
            npc.SpawnedSource = source;

            NpcAiController.UpdateAiToType(npc, type);
            npc.BaseAiComp.Init(npc);
            npc.BaseAiComp.SetupBehaviours(startBeh, defaultBeh);

            if (!npc.StatusData.IsPlayer && npc.StatusData.IsKillable && !npc.StatusData.IsSpecial)
            {
                npc.ParamsData.SetAffectedOnCounter(true);
                NpcController.ChangeNpcCounter(1);
            }
            return npc;
        }
    }
}
