/*
 * Holds one shared set of effect, sprite and sign prototypes loaded from resources, which NpcComps
 * clones for each NPC. The single instance is created when the type initializes, but its fields
 * are filled only on the first read of Instance, which runs Init. Later reads return the same
 * loaded prototypes without loading again.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Core.GameObjectManager;
    using UnityEngine;

    public class NpcCompsFarm
    {
        #region Singltone

        /// <summary>
        /// Created eagerly but empty; Init fills its fields.
        /// </summary>
        private static readonly NpcCompsFarm _instance = new NpcCompsFarm();
        private static bool _isInit = false;


        public static NpcCompsFarm Instance
        {
            get
            {
                // The flag is set only at the end of Init, so if a load step throws, the next read
                // runs the whole load again.
                if (!_isInit)
                {
                    Init();
                }
                return _instance;
            }
        }
        #endregion

        public ParticleSystem BloodSpillEm;
        public ParticleSystem BloodSmashEm;
        public ParticleSystem SawSmokeEm;
        public ParticleSystem SawFlaresEm;
        public ParticleSystem BloodSpotEm;
        public SpawnerObject BloodSpawner;

        public tk2dBaseSprite BoodtraceHorizontal;
        public tk2dBaseSprite BoodtraceVertical;

        public tk2dBaseSprite NpcSpot;
        public tk2dTiledSprite RayToDeadBody;
        public tk2dSprite SwimmingPoolWater;
        public PlayerPoints PlayerPoints;

        /// <summary>
        /// Loads each prototype by resource path and keeps the component callers need; if a step
        /// throws, fields loaded before it stay set while _isInit stays false.
        /// </summary>
        static void Init()
        {
            _instance.BloodSpillEm = GOManager.Load("UnityEmmiters\\psBloodSpillEm").GetComponent<ParticleSystem>();
            _instance.BloodSmashEm = GOManager.Load("UnityEmmiters\\psBloodSmashEm").GetComponent<ParticleSystem>();
            _instance.SawSmokeEm = GOManager.Load("UnityEmmiters\\psSawSmokeEm").GetComponent<ParticleSystem>();
            _instance.SawFlaresEm = GOManager.Load("UnityEmmiters\\psSawFlaresEm").GetComponent<ParticleSystem>();
            _instance.BloodSpotEm = GOManager.Load("UnityEmmiters\\psBloodSpotEm").GetComponent<ParticleSystem>();
            _instance.BloodSpawner = GOManager.Load("Spawners/BloodSpawner").GetComponent<SpawnerObject>();

            _instance.BoodtraceVertical = GOManager.Load("Stuff/BoodtraceVertical").GetComponent<tk2dBaseSprite>();
            _instance.BoodtraceHorizontal = GOManager.Load("Stuff/BoodtraceHorizontal").GetComponent<tk2dBaseSprite>();
            _instance.PlayerPoints = GOManager.Load("Gui/PlayerPointsSign").GetComponent<PlayerPoints>();
            _instance.NpcSpot = GOManager.Load("Stuff/NpcSpot").GetComponent<tk2dBaseSprite>();
            _instance.RayToDeadBody = GOManager.Load("Stuff/RayToDeadBody").GetComponent<tk2dTiledSprite>();
            _instance.SwimmingPoolWater = GOManager.Load("Particles/SwimmingPoolWater").GetComponent<tk2dSprite>();
            _isInit = true;
        }
    }
}
