/*
 * Toilet trap that kills nearby NPCs and hides their bodies. Use goes ahead only when a victim is
 * in range; it then swaps Normal for the Active animation and deals damage at the animation's
 * event frame. On completion only the Used state remains visible and a pathfinding rescan is
 * requested. The weapon carries the toilet fall sound and a radius of 25.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons; 

namespace Assets.Scripts.SceneObjects
{
	public class UObjToiletAi : UObjectBase
	{
		private tk2dSpriteAnimator _toiletActiveComp;
		private const int WEAPON_RADIUS = 25;

		public UObjToiletAi() : base()
		{

		}

		public override void Init(GameObject clip)
		{
			base.Init (clip);
			_toiletActiveComp = GOManager.GetChildByName (gameObject, "Active").GetComponent<tk2dSpriteAnimator>();

			Weapon = new Weapon(Weapon.WeaponTypeE.KillAndHideBody, new Vector2());
			Weapon.Radius = WEAPON_RADIUS;
			Weapon.SoundString = AudioController.Instance.S_TOILET_FALL;
			SearchMask = 6656;


			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
			SetScoreOnKill (23);
			StatusBarText = Lang.Transl("use");
		}

		public override void Use()
		{
			base.Use();
			HighLight.SetActive (false);
			bool isAvailableFlag = IsAvailableVictim();
			//If its not victum near dont use toilet
			if (!isAvailableFlag) return;
			Active.SetActive(true);
			Normal.SetActive (false);
			PlayUseActiveSound ();
			// Damage is tied to the clip's event frame rather than to Use, so the kill lines up
			// with the animation.
			_toiletActiveComp.AnimationEventTriggered = delegate 
			{
				InflictDamage ();
			};
			_toiletActiveComp.AnimationCompleted = delegate 
			{
				Used.SetActive (true); 
				_toiletActiveComp.Stop (); 
				Active.SetActive (false);
				Normal.SetActive (false);
				// The object's visible state has changed, so the A* grid is asked to rescan.
				TargetController.NeedRescanAstar ();
			};
		}
		//----------------------------------------------

		private void InflictDamage()
		{
			// The player id is added to MaskId on each strike, before the damage call reads the
			// weapon.
			Weapon.MaskId.Add(NpcController.GetPlayerId ());
			DamageController.PlayDamageInPosition (GetRaycastPosition(), Weapon);
		}

		void OnDestroy()
		{
			Destruct ();
		}
	}
}
