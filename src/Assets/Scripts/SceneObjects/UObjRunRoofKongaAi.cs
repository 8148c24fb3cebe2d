/*
 * Starts a conga line with up to ten ordinary NPCs. Init shows the Normal sprite and starts a
 * repeating player search. Use filters the NPC list to NPCs that are alive, not the player, not
 * static, not special and not calling the cops. It trims that list to ten and hands it the
 * DanceLineBeh behaviour tree.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjRunRoofKongaAi : UObjectBase
	{
		private GameObject itemContainer;

		public UObjRunRoofKongaAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);

			Normal.SetActive (true);
			HighLight.SetActive (false);
			
            AddTimer(RefreshRateSearch, SearchPlayerInRange);

			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
			StatusBarText = Lang.Transl ("start konga");
		}

		public override void Use ()
		{
			base.Use ();

			Normal.SetActive (false);
			HighLight.SetActive (false);

			List<NpcBase> npcList = NpcController.GetNpcList ()
				.Where (npc => !npc.StatusData.IsPlayer && !npc.StatusData.IsCallingCops && !npc.StatusData.IsStatic &&
				!npc.StatusData.IsDead && !npc.StatusData.IsSpecial).ToList ();

			// RemoveAt(0) drops entries from the front, so the last ten in list order stay: with
			// 14 candidates, entries 0 to 3 are removed and 4 to 13 join the line.
			if (npcList.Count > 10) {
				while (npcList.Count > 10) {
					npcList.RemoveAt (0);
				}
			}
			LaunchNewBeheviourToNpcList (BehaviourController.TreeBehE.DanceLineBeh, 0, npcList);
		}
        
        private void OnDestroy()
        {
            Destruct();
        }

		private void MoveTo ()
		{
			itemContainer = new GameObject ();
			itemContainer.SetActive (true);
			GOManager.SetParent (GameController.Instance.GuiContainer, itemContainer);

			GOManager.SetPosition (itemContainer, new Vector2 (Clip.transform.position.x, Clip.transform.position.y + 7));

			// The three item copies are laid out diagonally at offsets (0,0), (1,-1) and (2,-2).
			// Their Z values are 0.0001, 0.0002 and 0.0003, so they stack in a fixed order.
			float zPos = 0.0001f;
			int m = 0;
			int n = 0;
			for (int i = 0; i < 3; i++) {
				GameObject item = GOManager.LoadFromResources ("Items/" + spawnedItem);
				tk2dBaseSprite sprite = GOManager.GetChildByName (item, "Normal").GetComponent <tk2dBaseSprite> ();
				sprite.scale = new Vector3 (0.5f, 0.5f, 1);
				sprite.color = new Color32 (255, 255, 255, 255);
				GOManager.SetParent (itemContainer, item);
				GOManager.SetPosition (item, new Vector3 (m, n, zPos), true);
				zPos += 0.0001f;
                m++;
				n--;
			}

			// The container is placed 7 above the clip and flies to the inventory position of
			// spawnedItem over 1.5 seconds. ShowItemInventory then shows the item and hides the
			// container.
			HOTween.To (itemContainer.transform, 1.5f, 
				new TweenParms ().
				Prop ("position", GameController.Instance.GetScreenInventory().getGlobalPosition(spawnedItem)).Ease (EaseType.EaseInExpo)
				.OnComplete (ShowItemInventory)
			);
		}

		private void ShowItemInventory ()
		{
			GameController.Instance.GetScreenInventory().ShowItem (spawnedItem);
			itemContainer.SetActive (false);
		}
	}
}
