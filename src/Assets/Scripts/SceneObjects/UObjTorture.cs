/*
 * Torture device that damages a single NPC within radius 8 of its raycast point and marks that NPC
 * as specially dead. Use arms the weapon and registers SetSpecialDead as a kill callback before
 * striking. InflictDamage then resets the device when no one or only the player was hit. Otherwise
 * it switches to the Used state, deletes timers and requests a pathfinding rescan.
 */
using UnityEngine;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons; 

namespace Assets.Scripts.SceneObjects
{
	public class UObjTorture : UObjectBase
	{
		Weapon _weapon;

		public UObjTorture() : base()
		{

		}

		public override void Init(GameObject clip)
		{
			base.Init (clip);

			_weapon = new Weapon(Weapon.WeaponTypeE.InflictDamage, new Vector2());
			_weapon.Radius = 8;
			_weapon.SingleTarget = true;
			SearchMask = 6656;
			// Kills score 23 with the translated label tortured.
			SetScoreOnKill(23, Lang.Transl("tortured"));

			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
			StatusBarText = Lang.Transl("start torture");
		}

		public override void Use()
		{
			base.Use ();
			HighLight.SetActive (false);
			Active.SetActive (true);
			_weapon.MaskId.Add(NpcController.GetPlayerId ());

			// Without a victim Use returns with Active already shown and the callback not
			// registered.
			if (!IsAvailableVictim()) return;

			_weapon.OnKillList.Add(SetSpecialDead);
			InflictDamage ();
		}

		public void InflictDamage()
		{
			DamageController.PlayDamageInPosition(GetRaycastPosition(), _weapon);

			//If self - then just reset.
			if (_weapon.LastVictim == null || _weapon.LastVictim.GetinstId() == NpcController.GetPlayerId())
			{
				Reset ();
				return;
			}

			Used.SetActive (true);
			Normal.SetActive (false);
			Active.SetActive (false);
			DeleteTimers ();
			TargetController.NeedRescanAstar();
		}

		void OnDestroy()
		{
			Destruct ();
		}

		private void SetSpecialDead()
		{
			if (_weapon.LastVictim != null)
			{
				// Logs the flag's previous value before setting it.
				Debug.Log("_weapon.LastVictim" + _weapon.LastVictim.StatusData.IsSpecialDead);
				_weapon.LastVictim.StatusData.IsSpecialDead = true;
			}
				

		}
	}
}
