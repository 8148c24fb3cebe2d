/*
 * Tower that damages every NPC within radius 40 when the player uses it (animated) or when
 * DestroyBridgeMessage is called (no animation). Both paths swap the InstObj sprite to its broken
 * frame, show the Used object, lock blocked nodes and request a pathfinding rescan. The message
 * path differs: it keeps the Used renderer hidden and waits a delay value of 20 before finishing.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons; 
using Assets.Scripts.Core.GameObjectManager; 

namespace Assets.Scripts.SceneObjects
{
	public class UObjTowerAi : UObjectBase
	{
		private tk2dSpriteAnimator _towerActiveComp;
		private tk2dSprite _instObjSprite;
		private const int WEAPON_RADIUS = 40;

		public UObjTowerAi() : base()
		{

		}

		public override void Init(GameObject clip)
		{
			base.Init (clip);
			_instObjSprite = GOManager.GetChildByName (gameObject, "InstObj").GetComponent<tk2dSprite>();
			_towerActiveComp = GOManager.GetChildByName (gameObject, "Active").GetComponent<tk2dSpriteAnimator>();

			Weapon = new Weapon(Weapon.WeaponTypeE.KillAndHideBody, new Vector2());
			Weapon.Radius = WEAPON_RADIUS;

			// Not single-target, so one strike can hit every NPC in the radius.
			Weapon.SingleTarget = false;
			SearchMask = 6656;
			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
			SetScoreOnKill(23);
			StatusBarText = Lang.Transl("Undermine tower"); 
		}

		public void DestroyBridgeMessage()
		{
			InflictDamage ();
			_instObjSprite.spriteId = _instObjSprite.GetSpriteIdByName ("wharf_1-broken");
			AddTimer (20, ActivateUsed);
		}

		private void ActivateUsed()
		{
			TargetController.NeedRescanAstar ();
			Used.SetActive (true); 
			// On this path the Used object is activated for its node blocking but stays invisible,
			// unlike on the animated path.
			Used.GetComponent<tk2dSprite> ().GetComponent<Renderer> ().enabled = false;
			LockBlockedNodes ();
		}

		public override void Use()
		{
			base.Use();
			HighLight.SetActive (false);
			Active.SetActive (true);
			Normal.SetActive (false);
			_towerActiveComp.AnimationEventTriggered = delegate 
			{
				InflictDamage ();
				_instObjSprite.spriteId = _instObjSprite.GetSpriteIdByName ("wharf_1-broken");
			};
			_towerActiveComp.AnimationCompleted = delegate 
			{
				Used.SetActive (true); 
				// The renderer is forced on here because the message path may have turned it off.
				Used.GetComponent<tk2dSprite> ().GetComponent<Renderer> ().enabled = true;
				LockBlockedNodes ();
				_towerActiveComp.Stop (); 
				Active.SetActive (false);
				TargetController.NeedRescanAstar ();
			};
		}
		//----------------------------------------------

		private void InflictDamage()
		{
			DamageController.PlayDamageInPosition (GetRaycastPosition(), Weapon);
		}

		void OnDestroy()
		{
			Destruct ();
		}
	}
}
