/*
 * Holds the item templates one character has picked up and turns them into actions. AddItemAndShow
 * brings items in and also shows them on the screen inventory. UseWeaponItem builds a temporary
 * weapon from what is held and strikes at the character's raycast position. UseUserItem spends a
 * smoke grenade, and switches on massacre mode when a chainsaw is held.
 */
using System.Collections.Generic;
using Assets.Scripts.Char;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Item;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Items a character carries. Weapon items (baton, sword, handcuffs) strike the victim in
    /// reach; user items act at once: the smoke grenade is thrown and used up, the chainsaw
    /// starts the massacre mode.
    /// </summary>
    public class NpcInventory
    {
        private readonly NpcBase _npc;
        /// <summary>
        /// Duplicates are allowed; each pickup adds its own entry.
        /// </summary>
        private readonly List<ItemTemplate> _items = new List<ItemTemplate>();

        public NpcInventory(NpcBase npc)
        {
            _npc = npc;
        }

        public void AddItemAndShow(ItemTemplate.ItemTidE tid)
        {
            var item = ItemTemplateList.Instance.GetItemByTid(tid);
            // A tid without a template is dropped without touching the screen inventory.
            if (item == null)
            {
                return;
            }
            _items.Add(item);
            GameController.Instance.GetScreenInventory().ShowItem(tid);
        }

        public bool AvailableItem(ItemTemplate.ItemTidE tid)
        {
            return _items.Exists(e => e.Tid == tid);
        }

        public bool HaveAnyAvaibleItem()
        {
            return _items.Count > 0;
        }

        public List<ItemTemplate> GetInventoryList()
        {
            // Returns the live list itself, so callers that change it change the inventory.
            return _items;
        }

        public void UseWeaponItem()
        {
            Weapon weapon = null;
            // A sword wins over the baton and handcuffs; those two both give the same stun baton.
            if (AvailableItem(ItemTemplate.ItemTidE.Sword))
            {
                weapon = new Weapon(Weapon.WeaponTypeE.Sword, Vector2.zero);
            }
            else if (AvailableItem(ItemTemplate.ItemTidE.Baton) || AvailableItem(ItemTemplate.ItemTidE.CopPlayerHandCuffs))
            {
                weapon = new Weapon(Weapon.WeaponTypeE.StunBaton, Vector2.zero);
            }
            if (weapon == null)
            {
                return;
            }
            weapon.MaskId.Add(_npc.GetinstId());
            DamageController.PlayDamageInPosition(_npc.GetReyCastPosition(), weapon, _npc);
        }

        public void UseUserItem()
        {
            // Only one grenade is spent per call, even when several are held.
            var grenade = _items.Find(e => e.Tid == ItemTemplate.ItemTidE.NinjaSmokeGranade);
            if (grenade != null)
            {
                _items.Remove(grenade);
                UObjectsController.CreateUObj(_npc.GetReyCastPosition(), "NinjaSmokeGrenade", UObjectBase.ObjectAiTypeE.NinjaSmokeGrenade,
                    ItemTemplate.ItemTidE.no, ItemTemplate.ItemTidE.no, false, 0f, null, "NinjaSmokeGrenade");
            }
            var logic = _npc.BaseAiComp as CharLogic;
            // The chainsaw is never removed, and the grenade and the chainsaw can both act in the
            // same call.
            if (AvailableItem(ItemTemplate.ItemTidE.WoodmanSaw) && logic != null && !_npc.StatusData.IsMassacreMode)
            {
                logic.EnableMassacreMode();
            }
        }

        public void Clear()
        {
            _items.Clear();
        }
    }
}
