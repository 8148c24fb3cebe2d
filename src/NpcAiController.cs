/*
 * Turns a freshly created NpcBase into a given AI type. It records the type, attaches either a
 * CharLogic or an NpcBaseAi component to the NPC's clip, then sets the StatusData flags and status
 * effects for that type. The player type also registers the NPC as the player and moves the audio
 * listener onto it. It then equips the player for GameController.CurrentPlayerType, swapping the
 * animation library, weapon, score callback and starting items. Every NPC that passes the null
 * check is finally handed to NpcController.AddToSpecList.
 */
using Assets.Scripts.Char;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Item;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;

public class NpcAiController
{
    /// <summary>
    /// Types with no case in UpdateAiToType (Biker, SimpleGirls, BodyBilders, Bear) and those whose
    /// case is empty (Normal, Alien, GoGoGirl, Racer) keep the StatusData values the NPC already
    /// has; only the stored type and the added component change.
    /// </summary>
    public enum NpcAiTypeE
    {
        Normal = 1,
        Cop = 2,
        Static = 3,
        Player = 4,
        Security = 5,
        Creature = 6,
        Doctor = 7,
        SWAT = 8,
        Mario = 9,
        Fireman = 10,
        SpecialAgent = 11,
        PestControl = 12,
        PlayerBodyguard = 13,
        GoGoGirl = 14,
        Racer = 15,
        Civil = 16,
        DealerSwat = 17,
        Biker = 18,
        SimpleGirls = 19,
        BodyBilders = 20,
        Bear = 21,
        StaticCreature = 22,
        Butcher = 23,
        Alien = 24,
    }

    public static void UpdateAiToType(NpcBase npcBase, NpcAiTypeE typeE)
    {
        if (npcBase == null) return;

        npcBase.StatusData.NpcAiType = typeE;
        // Only Player gets CharLogic and every other type gets NpcBaseAi, both added to the clip
        // GameObject. BehaviourController later looks up the BehaviorTree on that component's
        // GameObject.
        if (typeE == NpcAiTypeE.Player)
            npcBase.BaseAiComp = npcBase.GetNpcCompsData().Clip.AddComponent<CharLogic>();
        else npcBase.BaseAiComp = npcBase.GetNpcCompsData().Clip.AddComponent<NpcBaseAi>();

        switch (typeE)
        {
            case NpcAiTypeE.Normal:
                break;
            // Cop is killable but not stunnable and is immune to melee weapons. SpecialAgent,
            // Fireman, PestControl, SWAT and DealerSwat follow the same pattern with their own
            // flag or an extra immunity.
            case NpcAiTypeE.Cop:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsCop = true;
                npcBase.StatusData.IsSpecial = true;
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
                break;
            case NpcAiTypeE.SpecialAgent:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsCop = false;
                npcBase.StatusData.IsSpecial = true;
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
                break;
            case NpcAiTypeE.Fireman:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsCop = false;
                npcBase.StatusData.IsSpecial = true;
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.FireImmune);
                break;
            case NpcAiTypeE.PestControl:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsCop = false;
                npcBase.StatusData.IsSpecial = true;
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.AcidTrapSmokeImmune);
                break;
            // PlayerBodyguard differs from the other guard-like types in being stunnable, and
            // IsBodyguard marks it.
            case NpcAiTypeE.PlayerBodyguard:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = true;
                npcBase.StatusData.IsCop = false;
                npcBase.StatusData.IsBodyguard = true;
                npcBase.StatusData.IsSpecial = true;
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
                break;
            // Butcher ignores dancing and does not search bodies; its other flags stay as they
            // are.
            case NpcAiTypeE.Butcher:
                npcBase.StatusData.CanReactToDance = false;
                npcBase.StatusData.CanSearchBodies = false;
                break;
            case NpcAiTypeE.Alien:
                break;
            case NpcAiTypeE.GoGoGirl:
                break;
            case NpcAiTypeE.Racer:
                break;
            case NpcAiTypeE.Civil:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = true;
                npcBase.StatusData.IsCop = false;
                npcBase.StatusData.IsSpecial = false;
                break;
            // Doctor and Mario are the only types set to not killable here.
            case NpcAiTypeE.Doctor:
                npcBase.StatusData.IsKillable = false;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsDoctor = true;
                npcBase.StatusData.IsSpecial = true;
                // They come for the bodies, so they do not react to them as witnesses.
                npcBase.StatusData.CanSearchBodies = false;
                break;
            // Static and StaticCreature only mark the NPC static and unstunnable; StaticCreature
            // also gets the creature flag and skips bodies, matching Creature.
            case NpcAiTypeE.Static:
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsStatic = true;
                break;
            case NpcAiTypeE.StaticCreature:
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsStatic = true;
                npcBase.StatusData.CanSearchBodies = false;
                npcBase.StatusData.IsCreature = true;
                break;
            // Both SetPlayer calls come before UpdatePlayerToType, which reaches this NPC again
            // through NpcController.GetPlayer to swap its animation library.
            case NpcAiTypeE.Player:
                NpcController.SetPlayer(npcBase);
                npcBase.SetPlayer();
                AudioController.Instance.SetFixedListenerParent(npcBase.GetNpcCompsData().Clip.gameObject);
                UpdatePlayerToType(npcBase);
                // On level number 0 the player cannot carry bodies; with no save data, or on any
                // other level, CanCarryBody is left unchanged.
                if (SaveGameController.Instance.GetSaveGameData() != null &&
                    SaveGameController.Instance.GetSaveGameData().CurrentLevelNum == 0)
                {
                    npcBase.StatusData.CanCarryBody = false;
                }
                break;
            case NpcAiTypeE.Security:
                // Security cannot change suspicion but keeps its existing killable and stunnable
                // values.
                npcBase.StatusData.CanModifySusp = false;
                npcBase.StatusData.IsSpecial = true;
                break;
            case NpcAiTypeE.Creature:
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.CanSearchBodies = false;
                npcBase.StatusData.IsCreature = true;
                break;
            case NpcAiTypeE.SWAT:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsSWAT = true;
                npcBase.StatusData.IsSpecial = true;
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
                break;
            // DealerSwat gets exactly the SWAT settings, including IsSWAT.
            case NpcAiTypeE.DealerSwat:
                npcBase.StatusData.IsKillable = true;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsSWAT = true;
                npcBase.StatusData.IsSpecial = true;
                StatusEffectController.AddUnique(npcBase, StatusEffectData.EffectTidE.MeleeWeaponsImmune);
                break;
            case NpcAiTypeE.Mario:
                npcBase.StatusData.IsKillable = false;
                npcBase.StatusData.IsStunable = false;
                npcBase.StatusData.IsSpecial = true;
                npcBase.StatusData.IsMario = true;
                break;
        }
        // Runs for every type, the player included.
        NpcController.AddToSpecList(npcBase);
    }

    /// <summary>
    /// Equips the player for GameController.CurrentPlayerType. Each case stores the type, adds its
    /// own flags, effects and items, and creates a weapon whose kill callback adds score. Every
    /// case except Common also loads an animation bundle and installs its tk2dSpriteAnimation as
    /// the player's library.
    /// </summary>
    private static void UpdatePlayerToType(NpcBase npc)
    {
        var pType = GameController.CurrentPlayerType;
        var bundlePath = string.Empty;
        // The labels are translated once here and captured by the kill callbacks, so every kill
        // reuses the same text.
        var quickStabString = Lang.Transl("quick stab");
        var slashString = Lang.Transl("slash");
        var butcheredString = Lang.Transl("butchered");
        switch (pType)
        {
            // Common keeps the animation library it already has and gets a knife whose kills score
            // 40 under the quick stab label.
            case NpcStatusData.PlayerTypeE.Common:
                npc.StatusData.PlayerType = NpcStatusData.PlayerTypeE.Common;

                npc.CurrWeapon = new Weapon(Weapon.WeaponTypeE.Knife, Vector2.zero);
                npc.CurrWeapon.OnKillList.Add(() => GameController.Instance.AddScore(40, quickStabString));
                // The player's own clip instance id goes into the weapon's MaskId list; every case
                // does this for its weapon.
                npc.CurrWeapon.MaskId.Add(npc.GetNpcCompsData().Clip.GetInstanceID());
                break;
            case NpcStatusData.PlayerTypeE.Policeman:
                npc.StatusData.PlayerType = NpcStatusData.PlayerTypeE.Policeman;

                npc.StatusData.CanUseTraps = false;
                npc.StatusData.CanCarryBodyUndetected = true;
                npc.GetInventory().AddItemAndShow(ItemTemplate.ItemTidE.CopPlayerHandCuffs);

                bundlePath = "Animations/saCopKiller";
                // The library comes from the tk2dSpriteAnimation component on the object loaded
                // from bundlePath and is set on the player's animator.
                var bundleCop = GOManager.Load(bundlePath);
                var bundleLibCop = bundleCop.GetComponent<tk2dSpriteAnimation>();
                NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.Library = bundleLibCop;
                npc.CurrWeapon = new Weapon(Weapon.WeaponTypeE.Knife, Vector2.zero);
                npc.CurrWeapon.OnKillList.Add(() => GameController.Instance.AddScore(40, quickStabString));
                npc.CurrWeapon.MaskId.Add(npc.GetNpcCompsData().Clip.GetInstanceID());
                break;
            case NpcStatusData.PlayerTypeE.Girl:
                npc.StatusData.PlayerType = NpcStatusData.PlayerTypeE.Girl;

                bundlePath = "Animations/saModelKiller";
                var bundleGirl = GOManager.Load(bundlePath);
                var bundleLibGirl = bundleGirl.GetComponent<tk2dSpriteAnimation>();
                NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.Library = bundleLibGirl;
                npc.CurrWeapon = new Weapon(Weapon.WeaponTypeE.Knife, Vector2.zero);
                npc.CurrWeapon.OnKillList.Add(() => GameController.Instance.AddScore(40, quickStabString));
                npc.CurrWeapon.MaskId.Add(npc.GetNpcCompsData().Clip.GetInstanceID());
                break;
            case NpcStatusData.PlayerTypeE.Ninja:
                npc.StatusData.PlayerType = NpcStatusData.PlayerTypeE.Ninja;

                // Ninja gets the ContantSpeedUp effect, a NinjaSmokeGranade item and a sword whose
                // kills score 50 under the slash label.
                StatusEffectController.AddUnique(npc, StatusEffectData.EffectTidE.ContantSpeedUp);
                npc.GetInventory().AddItemAndShow(ItemTemplate.ItemTidE.NinjaSmokeGranade);

                bundlePath = "Animations/saNinja2";
                var bundleNinja = GOManager.Load(bundlePath);
                var bundleLibNinja = bundleNinja.GetComponent<tk2dSpriteAnimation>();
                NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.Library = bundleLibNinja;
                npc.CurrWeapon = new Weapon(Weapon.WeaponTypeE.Sword, Vector2.zero);
                npc.CurrWeapon.OnKillList.Add(() => GameController.Instance.AddScore(50, slashString));
                npc.CurrWeapon.MaskId.Add(npc.GetNpcCompsData().Clip.GetInstanceID());
                break;
            case NpcStatusData.PlayerTypeE.Woodman:
                npc.StatusData.PlayerType = NpcStatusData.PlayerTypeE.Woodman;

                // Woodman gets the ContantSpeedDown effect and a WoodmanSaw item; saw kills score
                // 20, the lowest of the cases (40 for knives, 50 for the sword).
                StatusEffectController.AddUnique(npc, StatusEffectData.EffectTidE.ContantSpeedDown);
                npc.GetInventory().AddItemAndShow(ItemTemplate.ItemTidE.WoodmanSaw);

                bundlePath = "Animations/saSawMan";
                var bundleSawMan = GOManager.Load(bundlePath);
                var bundleLibSawMan = bundleSawMan.GetComponent<tk2dSpriteAnimation>();
                NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.Library = bundleLibSawMan;
                npc.CurrWeapon = new Weapon(Weapon.WeaponTypeE.Saw, Vector2.zero);
                npc.CurrWeapon.OnKillList.Add(() => GameController.Instance.AddScore(20, butcheredString));
                npc.CurrWeapon.MaskId.Add(npc.GetNpcCompsData().Clip.GetInstanceID());
                break;
        }
        // Runs for every player type after the switch, including a type with no case, which gets
        // no weapon or library.
        NpcController.GetPlayer().GetNpcBaseAlternativeAnimation().UpdateAnimations();
    }
}
