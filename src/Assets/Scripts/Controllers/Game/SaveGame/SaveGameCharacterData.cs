/*
 * Serializable record of one playable character type and whether it is unlocked. open starts
 * false, only OpenCharacter sets it, and nothing sets it back.
 */
using System;
using Assets.Scripts.Npc;
using UnityEngine;


namespace Assets.Scripts.Controllers.Game.SaveGame
{
	[Serializable()]
	public class SaveGameCharacterData
	{
		private NpcStatusData.PlayerTypeE characterType;
		private bool open = false;

		public SaveGameCharacterData(NpcStatusData.PlayerTypeE type)
		{
			this.characterType = type;
			open = false;
		}

		public void OpenCharacter()
		{
			Debug.Log("OpenCharacter=" + characterType);
			open = true;
		}

		public NpcStatusData.PlayerTypeE CharacterType
		{ 
			get { return characterType; }
		}

		public bool IsOpen
		{ 
			get { return open; }
		}
	}
}
