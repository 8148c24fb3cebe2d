/*
 * Builds and lays out the per-NPC set of components and effect objects around an NPC's Clip game
 * object. Callers assign Clip and then call Init, which gathers components already on Clip and its
 * Face child, clones shared effect prototypes from NpcCompsFarm, and parents each clone under the
 * face or its SignAncor child with fixed offsets. InitSaw is a separate later step that adds the
 * saw effects under the same anchor, so Init must have run first. Destruct drops the held
 * references without destroying any object.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Npc;
    using Assets.Scripts.Utilites.Debug;
    using UnityEngine;

    public class NpcComps
    {
        /// <summary>
        /// Owning NPC; setup reads its Face and ParamsData and assigns its NpcLogger.
        /// </summary>
        private NpcBase _npc;

        //comps
        public Seeker SeekerScript;
        public AIPath AiPathScript;
        public ParticleSystem BloodSpillEm;
        public ParticleSystem BloodSmashEm;
        public ParticleSystem SawSmokeEm;
        public ParticleSystem SawFlaresEm;
        public ParticleSystem BloodSpotEm;
        public tk2dSprite SwimmingPoolWater;
        public tk2dBaseSprite NpcSpot;
        public tk2dTiledSprite RayToDeadBody;
        public SpawnerObject BloodSpawner;
        public GameObject SignAncor;
        public CharacterController CharController;
        public BoxCollider BoxColliders;
        public tk2dSprite Face;
        public tk2dBaseSprite StunStars;
        public GameObject WinStar;
        public GameObject Highlight;
        public GameObject Clip;

        /// <summary>
        /// Instance id of Clip, captured when Init runs.
        /// </summary>
        public int InstId;

        public tk2dSpriteAnimator AnimatorComp;
        public tk2dSpriteAnimation SpecialAnimation;

        /// <summary>
        /// Clip must be assigned before this call, since every lookup in the setup starts from it.
        /// </summary>
        public void Init(NpcBase npc)
        {
            _npc = npc;
            AddComponents();
        }

        private void AddComponents()
        {
            InstId = Clip.GetInstanceID();
            // A new logger component is added to Clip on each setup and handed to the NPC rather
            // than kept in this class.
            _npc.NpcLogger = Clip.AddComponent<ObjectLogger>();
            SeekerScript = Clip.GetComponent<Seeker>();
            AiPathScript = Clip.GetComponent<AIPath>();
            // Face comes from Clip's child named "Face", while the animator, anchor and star
            // lookups below go through the NPC's own Face reference.
            Face = GOManager.GetChildByName(Clip, "Face").GetComponent<tk2dSprite>();
            AnimatorComp = _npc.Face.gameObject.GetComponent<tk2dSpriteAnimator>();
            CharController = Clip.GetComponent<CharacterController>();
            BoxColliders = Clip.gameObject.GetComponent<BoxCollider>();
            // Movement starts at the NPC's normal speed taken from its parameter data.
            AiPathScript.Speed = _npc.ParamsData.GetNormalSpeed();

            SignAncor = GOManager.GetChildByName(_npc.Face.gameObject, "SignAncor");
            // Each effect is a fresh clone of the shared prototype, so NPCs never share these
            // particle systems or sprites.
            BloodSpillEm = Object.Instantiate(NpcCompsFarm.Instance.BloodSpillEm);
            BloodSmashEm = Object.Instantiate(NpcCompsFarm.Instance.BloodSmashEm);
            BloodSpotEm = Object.Instantiate(NpcCompsFarm.Instance.BloodSpotEm);
            NpcSpot = Object.Instantiate(NpcCompsFarm.Instance.NpcSpot);
            RayToDeadBody = Object.Instantiate(NpcCompsFarm.Instance.RayToDeadBody);
            SwimmingPoolWater = Object.Instantiate(NpcCompsFarm.Instance.SwimmingPoolWater);

            WinStar = GOManager.GetChildByName(_npc.Face.gameObject, "WinStar");
            GOManager.SetZ(WinStar, -15f, false);
            Highlight = GOManager.GetChildByName(_npc.Face.gameObject, "HighLight");
            // Positioning uses SignAncor and the clones made above, so it has to stay the last
            // step.
            Positioning();
        }

        /// <summary>
        /// Depends on SignAncor from Init; every call clones a new smoke and flare pair.
        /// </summary>
        public void InitSaw()
        {
            SawSmokeEm = Object.Instantiate(NpcCompsFarm.Instance.SawSmokeEm);
            SawFlaresEm = Object.Instantiate(NpcCompsFarm.Instance.SawFlaresEm);

            var bufObj = SawSmokeEm.gameObject;
            bufObj.SetActive(true);
            GOManager.SetParent(SignAncor.gameObject, bufObj, true);
            // Depth follows the face's current world z instead of a fixed value, sitting 0.001 off
            // it.
            GOManager.SetZ(bufObj, _npc.Face.transform.position.z - 0.001f, false);
            // The offset is applied after parenting, so it is measured from SignAncor; the z just
            // set is kept.
            bufObj.transform.localPosition = new Vector3(0, -13, bufObj.transform.localPosition.z);

            bufObj = SawFlaresEm.gameObject;
            bufObj.SetActive(true);
            GOManager.SetParent(SignAncor.gameObject, bufObj, true);
            GOManager.SetZ(bufObj, _npc.Face.transform.position.z - 0.001f, false);
            bufObj.transform.localPosition = new Vector3(-20, -32, 0);
        }

        /// <summary>
        /// Blood spill and smash are activated, the NPC spot, ray and pool water are hidden, and
        /// the blood spot keeps the active state it was cloned with.
        /// </summary>
        private void Positioning()
        {
            var bufObj = BloodSpillEm.gameObject;
            bufObj.SetActive(true);
            GOManager.SetParent(_npc.Face.gameObject, bufObj, true);
            GOManager.SetZ(bufObj, -0.001f, true);
            bufObj.transform.localPosition = new Vector3(-6.5f, 13, -0.1f);

            bufObj = BloodSmashEm.gameObject;
            bufObj.SetActive(true);
            GOManager.SetParent(SignAncor.gameObject, bufObj, true);
            // Offset is taken from the face's local position minus (2, 12), even though the
            // emitter sits under SignAncor.
            bufObj.transform.localPosition = _npc.Face.transform.localPosition - new Vector3(2, 12, 0);
            GOManager.SetZ(bufObj, -0.001f, true);

            bufObj = BloodSpotEm.gameObject;
            GOManager.SetParent(SignAncor, bufObj, true);
            bufObj.transform.localPosition = new Vector3(5, 3.0005f, -32);
            GOManager.SetZ(bufObj, 4, true);
            GOManager.SetY(bufObj, -32, true);

            // The spot is tinted opaque red before it is hidden.
            NpcSpot.color = new Color32(255, 0, 0, 255);
            NpcSpot.gameObject.SetActive(false);
            GOManager.SetParent(SignAncor, NpcSpot.gameObject, true);
            GOManager.SetZ(NpcSpot.gameObject, _npc.Face.transform.position.z - 0.001f, false);
            GOManager.SetY(NpcSpot.gameObject, -32, true);

            RayToDeadBody.gameObject.SetActive(false);
            GOManager.SetParent(SignAncor, RayToDeadBody.gameObject, true);
            GOManager.SetZ(RayToDeadBody.gameObject, 0.001f, true);
            GOManager.SetY(RayToDeadBody.gameObject, -5, true);

            SwimmingPoolWater.gameObject.SetActive(false);
            GOManager.SetParent(SignAncor, SwimmingPoolWater.gameObject, true);
            GOManager.SetZ(SwimmingPoolWater.gameObject, 2.9999f, true);
            GOManager.SetY(SwimmingPoolWater.gameObject, -17, true);
        }

        /// <summary>
        /// Releases references so the NPC and its scene objects are no longer held here; nothing is
        /// destroyed, and the particle systems, Face and InstId keep their values.
        /// </summary>
        public void Destruct()
        {
            _npc = null;
            SeekerScript = null;
            SwimmingPoolWater = null;
            NpcSpot = null;
            RayToDeadBody = null;
            BloodSpawner = null;
            WinStar = null;
            Highlight = null;
            Clip = null;
            AnimatorComp = null;
            SpecialAnimation = null;
            SignAncor = null;
            CharController = null;
            BoxColliders = null;
        }
    }
}
