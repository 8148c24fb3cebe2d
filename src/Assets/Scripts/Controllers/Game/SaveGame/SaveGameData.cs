using System;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Game.SaveGame
{
	/// <summary>
	/// The player's progress, written with BinaryFormatter by SaveGameController. Level numbers are
	/// board slots: 0 is the tutorial, 1-20 the board levels (13 the credits level), anything else a
	/// workshop item id. A level is open once the level before it is completed; the tutorial is
	/// always open.
	/// </summary>
	[Serializable()]
	public class SaveGameData
	{
		private const int SAVE_VERSION = 1;
		private const int LAST_LEVEL_NUM = 20;

		private static readonly Dictionary<int, LevelManager.Levels> levelTable = new Dictionary<int, LevelManager.Levels>
		{
			{ 0, LevelManager.Levels.DevLv08Tutorial },
			{ 1, LevelManager.Levels.Lvl01 },
			{ 2, LevelManager.Levels.Lvl03Rancho },
			{ 3, LevelManager.Levels.Lvl05Vegas },
			{ 4, LevelManager.Levels.Lvl02Neon },
			{ 5, LevelManager.Levels.DevLvl06Yacht },
			{ 6, LevelManager.Levels.DevLvl07Miami },
			{ 7, LevelManager.Levels.DevLv010Bus },
			{ 8, LevelManager.Levels.Lvl04SawmillP },
			{ 9, LevelManager.Levels.Lvl02Roof },
			{ 10, LevelManager.Levels.DevLv09Halloween },
			{ 11, LevelManager.Levels.DevLv011Campus },
			{ 12, LevelManager.Levels.DevLv012Metro },
			{ 13, LevelManager.Levels.DevLvl01Dirt },
			{ 14, LevelManager.Levels.DevLv012MetroBonus },
			{ 15, LevelManager.Levels.Lvl02NeonBonus },
			{ 16, LevelManager.Levels.Lvl04SawmillBonus },
			{ 17, LevelManager.Levels.Lvl05VegasBonus },
			{ 18, LevelManager.Levels.DevLvl06YachtBonus },
			{ 19, LevelManager.Levels.Lvl01Bonus },
			{ 20, LevelManager.Levels.DevLv09HalloweenBonus },
		};

		private int saveVersion = SAVE_VERSION;
		private int currentLevelNum;
		private int playedLevelNum;
		private List<SaveGameLevelData> levelPool = new List<SaveGameLevelData>();

		public SaveGameData()
		{
			ResetSaveGameToDefault();
		}

		/// <summary>
		/// The level selected on the board; a win moves it on to the next level.
		/// </summary>
		public int CurrentLevelNum
		{
			get { return currentLevelNum; }
			set { currentLevelNum = value; }
		}

		/// <summary>
		/// The level being played.
		/// </summary>
		public int PlayedLevelNum
		{
			get { return playedLevelNum; }
			set { playedLevelNum = value; }
		}

		public void ResetSaveGameToDefault()
		{
			saveVersion = SAVE_VERSION;
			currentLevelNum = 0;
			playedLevelNum = 0;
			levelPool = new List<SaveGameLevelData>();
			CheckForUpdates();
		}

		/// <summary>
		/// A save written by another format version cannot be migrated.
		/// </summary>
		public bool NeedRewriteSavegameAndLoosAllProgress()
		{
			return saveVersion != SAVE_VERSION || levelPool == null;
		}

		/// <summary>
		/// Adds a record for every level the save does not have yet.
		/// </summary>
		public void CheckForUpdates()
		{
			for (int i = 0; i <= LAST_LEVEL_NUM; i++)
			{
				if (FindLevelData(i) == null)
				{
					levelPool.Add(new SaveGameLevelData(i));
				}
			}
		}

		public List<SaveGameLevelData> GetLevelPool()
		{
			return levelPool;
		}

		public SaveGameLevelData FindLevelData(int levelNumber)
		{
			return levelPool.Find(e => e.LevelNumber == levelNumber);
		}

		/// <summary>
		/// Null for a workshop level.
		/// </summary>
		public SaveGameLevelData GetCurrentLevelData()
		{
			return FindLevelData(playedLevelNum);
		}

		public void CompleteLevel(int levelNumber)
		{
			SaveGameLevelData levelData = FindLevelData(levelNumber);
			if (levelData != null)
			{
				levelData.IsCompleted = true;
			}
		}

		/// <summary>
		/// Completes the played level, which opens the next one, and selects that next level on the
		/// board. PlayedLevelNum stays, since the end-of-level code still reads it.
		/// </summary>
		public void NextLevel()
		{
			if (GetCurrentLevelData() == null)
			{
				return;
			}
			CompleteLevel(playedLevelNum);
			if (FindLevelData(playedLevelNum + 1) != null)
			{
				currentLevelNum = playedLevelNum + 1;
			}
		}

		public bool IsLevelOpen(int levelNumber)
		{
			if (levelNumber == 0)
			{
				return true;
			}
			SaveGameLevelData previous = FindLevelData(levelNumber - 1);
			return previous != null && previous.IsCompleted;
		}

		public bool IsLevelOpen(LevelManager.Levels level)
		{
			foreach (var pair in levelTable)
			{
				if (pair.Value == level)
				{
					return IsLevelOpen(pair.Key);
				}
			}
			return false;
		}

		/// <summary>
		/// The level prefab of CurrentLevelNum; a workshop item id gives CustomLevel.
		/// </summary>
		public LevelManager.Levels GetLevel()
		{
			LevelManager.Levels level;
			if (levelTable.TryGetValue(currentLevelNum, out level))
			{
				return level;
			}
			return LevelManager.Levels.CustomLevel;
		}
	}
}
