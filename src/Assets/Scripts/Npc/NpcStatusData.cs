/*
 * Stores one character's status flags, counters and related characters behind properties that all
 * write through Set, so any write raises NeedUpdate. The constructor decides IsPlayer from
 * NpcController at creation time, and every other flag starts at its field default. Behaviour code
 * changes the flags, and NpcStatusDataController reads combinations of them to decide things such
 * as whether a character can be killed or found as a body.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Npc;

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Status flags of one character. Every setter raises NeedUpdate, so SignController redraws the
    /// signs on the next update.
    /// </summary>
    public class NpcStatusData
    {
        /// <summary>
        /// A plain public field, so changing the player type does not raise NeedUpdate.
        /// </summary>
        public enum PlayerTypeE
        {
            Common,
            Policeman,
            Ninja,
            Girl,
            Woodman
        }

        /// <summary>
        /// Also a plain field like PlayerType, so a gender change does not raise NeedUpdate.
        /// </summary>
        public enum GenderE
        {
            Male,
            Female,
            Creature
        }

        // Clip-name prefixes that make a character female or a creature.
        public readonly List<string> FemaleList = new List<string> { "PlayerPink", "Girl", "Woman", "Lady" };
        public readonly List<string> Creature = new List<string> { "Zombie", "Bear", "Alien", "Creature" };

        /// <summary>
        /// Plain public lists: adding or removing entries does not raise NeedUpdate.
        /// </summary>
        public List<NpcBase> SpotedBodyList = new List<NpcBase>();
        public List<int> SpotedBloodInstancesList = new List<int>();
        public NpcAiController.NpcAiTypeE NpcAiType = NpcAiController.NpcAiTypeE.Normal;
        public PlayerTypeE PlayerType = PlayerTypeE.Common;
        public GenderE Gender = GenderE.Male;
        /// <summary>
        /// A plain counter outside Set, so changing it does not raise NeedUpdate.
        /// </summary>
        public int StunTimer;
        /// <summary>
        /// Starts true so the first update after creation draws the signs; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool NeedUpdate = true;

        /// <summary>
        /// Every flag starts false except IsKillable, IsStunable, CanSearchBodies, CanReactToDance,
        /// CanCarryBody, CanUseTraps and CanModifySusp, which start true.
        /// </summary>
        private bool _isPlayer, _isDead, _isStuned, _isDrunkSleep, _isArrested, _isHandcuffs, _isAlerted, _isCallingCops;
        private bool _isReportedToCops, _isCovered, _isCop, _isSWAT, _isDoctor, _isMario, _isSpecial, _isSpecialDead, _isBodyguard;
        private bool _isCreature, _isStatic, _isKillable = true, _isStunable = true, _isDisintigratable, _isFlipped, _isExhausted;
        private bool _isSprinting, _isMassacreMode, _isBlinded, _isPoisoned, _isDrowing, _inLove, _invisible, _nearWall;
        private bool _underInvestigation, _underSurveillance, _killedWithAccident, _canSearchBodies = true, _canReactToDance = true;
        private bool _canCarryBody = true, _canCarryBodyUndetected, _canUseTraps = true, _canModifySusp = true, _playerInRange;
        private bool _isWitnessSign, _isTarget, _showPickSign, _showSuspSign;
        /// <summary>
        /// Null means no such character. In NpcStatusDataController, a non-null CarryingNpc counts
        /// as being carried, and a non-null CarriedBody blocks picking up another body.
        /// </summary>
        private NpcBase _carriedBody, _carryingNpc, _spotedKiller;
        private int _suspVal, _massacreTimeVal;

        /// <summary>
        /// The spawner registers the player with NpcController before NpcBase.Init, so the player is
        /// known here, before Init reads IsPlayer.
        /// </summary>
        public NpcStatusData(NpcBase npc)
        {
            // A null character, or any character other than the registered player, starts as
            // non-player; the IsPlayer setter can still change this later.
            _isPlayer = npc != null && NpcController.GetPlayer() == npc;
        }

        /// <summary>
        /// Raises NeedUpdate on every write, even when the new value equals the old one, so setting
        /// a flag to its current value each frame keeps triggering redraws.
        /// </summary>
        private void Set<T>(ref T field, T value)
        {
            field = value;
            NeedUpdate = true;
        }

        public bool IsPlayer { get { return _isPlayer; } set { Set(ref _isPlayer, value); } }
        /// <summary>
        /// Together with IsStuned and IsDrunkSleep, this makes NpcStatusDataController count the
        /// character as down.
        /// </summary>
        public bool IsDead { get { return _isDead; } set { Set(ref _isDead, value); } }
        public bool IsStuned { get { return _isStuned; } set { Set(ref _isStuned, value); } }
        public bool IsDrunkSleep { get { return _isDrunkSleep; } set { Set(ref _isDrunkSleep, value); } }
        /// <summary>
        /// NpcStatusDataController counts arrest as not awake, though not as down.
        /// </summary>
        public bool IsArrested { get { return _isArrested; } set { Set(ref _isArrested, value); } }
        public bool IsHandcuffs { get { return _isHandcuffs; } set { Set(ref _isHandcuffs, value); } }
        public bool IsAlerted { get { return _isAlerted; } set { Set(ref _isAlerted, value); } }
        public bool IsCallingCops { get { return _isCallingCops; } set { Set(ref _isCallingCops, value); } }
        public bool IsReportedToCops { get { return _isReportedToCops; } set { Set(ref _isReportedToCops, value); } }
        /// <summary>
        /// Once set, the character no longer counts as a body to find, investigate or pick up in
        /// NpcStatusDataController.
        /// </summary>
        public bool IsCovered { get { return _isCovered; } set { Set(ref _isCovered, value); } }
        public bool IsCop { get { return _isCop; } set { Set(ref _isCop, value); } }
        public bool IsSWAT { get { return _isSWAT; } set { Set(ref _isSWAT, value); } }
        public bool IsDoctor { get { return _isDoctor; } set { Set(ref _isDoctor, value); } }
        public bool IsMario { get { return _isMario; } set { Set(ref _isMario, value); } }
        public bool IsSpecial { get { return _isSpecial; } set { Set(ref _isSpecial, value); } }
        public bool IsSpecialDead { get { return _isSpecialDead; } set { Set(ref _isSpecialDead, value); } }
        public bool IsBodyguard { get { return _isBodyguard; } set { Set(ref _isBodyguard, value); } }
        public bool IsCreature { get { return _isCreature; } set { Set(ref _isCreature, value); } }
        public bool IsStatic { get { return _isStatic; } set { Set(ref _isStatic, value); } }
        public bool IsKillable { get { return _isKillable; } set { Set(ref _isKillable, value); } }
        public bool IsStunable { get { return _isStunable; } set { Set(ref _isStunable, value); } }
        public bool IsDisintigratable { get { return _isDisintigratable; } set { Set(ref _isDisintigratable, value); } }
        public bool IsFlipped { get { return _isFlipped; } set { Set(ref _isFlipped, value); } }
        public bool IsExhausted { get { return _isExhausted; } set { Set(ref _isExhausted, value); } }
        public bool IsSprinting { get { return _isSprinting; } set { Set(ref _isSprinting, value); } }
        /// <summary>
        /// NpcInventory switches massacre mode on through CharLogic only while this is false.
        /// </summary>
        public bool IsMassacreMode { get { return _isMassacreMode; } set { Set(ref _isMassacreMode, value); } }
        public bool IsBlinded { get { return _isBlinded; } set { Set(ref _isBlinded, value); } }
        public bool IsPoisoned { get { return _isPoisoned; } set { Set(ref _isPoisoned, value); } }
        public bool IsDrowing { get { return _isDrowing; } set { Set(ref _isDrowing, value); } }
        public bool InLove { get { return _inLove; } set { Set(ref _inLove, value); } }
        public bool Invisible { get { return _invisible; } set { Set(ref _invisible, value); } }
        public bool NearWall { get { return _nearWall; } set { Set(ref _nearWall, value); } }
        public bool UnderInvestigation { get { return _underInvestigation; } set { Set(ref _underInvestigation, value); } }
        public bool UnderSurveillance { get { return _underSurveillance; } set { Set(ref _underSurveillance, value); } }
        public bool KilledWithAccident { get { return _killedWithAccident; } set { Set(ref _killedWithAccident, value); } }
        /// <summary>
        /// Read by the CanSearchBodies status check; CallCopsBeh turns it off.
        /// </summary>
        public bool CanSearchBodies { get { return _canSearchBodies; } set { Set(ref _canSearchBodies, value); } }
        /// <summary>
        /// DanceWatcherBeh turns it off, which makes CanBeSummonedByDance false.
        /// </summary>
        public bool CanReactToDance { get { return _canReactToDance; } set { Set(ref _canReactToDance, value); } }
        public bool CanCarryBody { get { return _canCarryBody; } set { Set(ref _canCarryBody, value); } }
        public bool CanCarryBodyUndetected { get { return _canCarryBodyUndetected; } set { Set(ref _canCarryBodyUndetected, value); } }
        public bool CanUseTraps { get { return _canUseTraps; } set { Set(ref _canUseTraps, value); } }
        /// <summary>
        /// False makes the CanShowSuspicion check fail.
        /// </summary>
        public bool CanModifySusp { get { return _canModifySusp; } set { Set(ref _canModifySusp, value); } }
        public bool PlayerInRange { get { return _playerInRange; } set { Set(ref _playerInRange, value); } }
        public bool IsWitnessSign { get { return _isWitnessSign; } set { Set(ref _isWitnessSign, value); } }
        public bool IsTarget { get { return _isTarget; } set { Set(ref _isTarget, value); } }
        public bool ShowPickSign { get { return _showPickSign; } set { Set(ref _showPickSign, value); } }
        public bool ShowSuspSign { get { return _showSuspSign; } set { Set(ref _showSuspSign, value); } }
        public NpcBase CarriedBody { get { return _carriedBody; } set { Set(ref _carriedBody, value); } }
        /// <summary>
        /// The character carrying this one; IsCarriedByPlayer tests this carrier's IsPlayer.
        /// </summary>
        public NpcBase CarryingNpc { get { return _carryingNpc; } set { Set(ref _carryingNpc, value); } }
        public NpcBase SpotedKiller { get { return _spotedKiller; } set { Set(ref _spotedKiller, value); } }
        /// <summary>
        /// No clamping: any int is stored as given and still raises NeedUpdate.
        /// </summary>
        public int SuspVal { get { return _suspVal; } set { Set(ref _suspVal, value); } }
        public int MassacreTimeVal { get { return _massacreTimeVal; } set { Set(ref _massacreTimeVal, value); } }
    }
}
