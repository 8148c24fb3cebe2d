using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Npc;

namespace Assets.Scripts.Controllers.Game.SaveGame
{
	/// <summary>
	/// Progress of one board level: completion, best run time and score of the last clean win, and
	/// the characters that won it.
	/// </summary>
	[Serializable()]
	public class SaveGameLevelData
	{
		private int levelNumber;
		private bool isCompleted;
		private int time;
		private int score;
		private List<NpcStatusData.PlayerTypeE> completedWithCharacterList = new List<NpcStatusData.PlayerTypeE>();

		public SaveGameLevelData(int levelNumber)
		{
			this.levelNumber = levelNumber;
		}

		public int LevelNumber
		{
			get { return levelNumber; }
		}

		public bool IsCompleted
		{
			get { return isCompleted; }
			set { isCompleted = value; }
		}

		public int Time
		{
			get { return time; }
			set { time = value; }
		}

		public int Score
		{
			get { return score; }
			set { score = value; }
		}

		public void AddCompletedCharacter(NpcStatusData.PlayerTypeE type)
		{
			completedWithCharacterList.Add(type);
		}

		public List<NpcStatusData.PlayerTypeE> GetUniqueCompletedWithCharacterList()
		{
			return completedWithCharacterList.Distinct().ToList();
		}
	}
}
