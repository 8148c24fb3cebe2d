/*
 * Holds the single in-memory SaveGameData and persists it with BinaryFormatter under
 * Application.persistentDataPath. Load fills saveGame from the file and Save writes it back.
 * SetTempSaveGameData and ApplyTempGameData stage replacement data and later swap it in.
 * GetSaveGameData creates empty data when needed.
 */
using System;
using UnityEngine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Npc;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Random=UnityEngine.Random;


namespace Assets.Scripts.Controllers.Game.SaveGame
{
	public class SaveGameController
	{
		private SaveGameData saveGame;
		private SaveGameData tempSave;
		/// <summary>
		/// Created by the static initializer, so Instance is never null.
		/// </summary>
		private static SaveGameController instance = new SaveGameController();

		public static SaveGameController Instance
		{
			get
			{
				return instance;
			}
		}

		public void CreateNewSaveGameData()
		{
			saveGame = new SaveGameData();
			// Writes locally only, with no reload and no cloud upload.
			Save(false, false);
		}

		public SaveGameData GetSaveGameData()
		{
			if (saveGame == null)
				saveGame = new SaveGameData();
			return saveGame;
		}

		public void SetTempSaveGameData(SaveGameData data)
		{
			tempSave = data;
		}

		public void ApplyTempGameData()
		{
			if (tempSave != null)
				saveGame = tempSave;
		}

		public bool SaveGameDataExists()
		{
			return saveGame != null;
		}

		/// <summary>
		/// Saves current saveGame object to stored file.
		/// </summary>
		public void Save(bool withReload = false, bool withCloud = true)
		{
			if (saveGame == null)
			{
				return;
			}
			// The cloud upload is requested before the local write and regardless of whether that
			// write succeeds.
			if (withCloud) GPG_CloudSaveSystem.Instance.SaveToCloud();

			bool saveSucceeded = false;
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				//Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
				string file = Application.persistentDataPath + "/savedGames.gd.tmp";
				using FileStream fs = File.Create(file);
				// The data goes to a .tmp file first, and the real file is replaced only after
				// serialization finished, so an exception leaves the previous save intact.
				bf.Serialize(fs, saveGame);
				fs.Close();
				saveSucceeded = true;
			}
			catch (Exception ex)
			{
				Debug.Log("Save game exception" + ex);
			}
			finally
			{
				if (saveSucceeded == true)
				{
					// File.Delete does not throw for a missing file, so the first save works too;
					// the temp file then takes the real name.
					File.Delete(Application.persistentDataPath + "/savedGames.gd");
					File.Move(Application.persistentDataPath + "/savedGames.gd.tmp",
									Application.persistentDataPath + "/savedGames.gd");
					if (withReload)
					{
						AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen;
						Application.LoadLevel("MainMenu");
					}
				}
			}
		}


		//debug function
		public void CreateCopy()
		{
			// Moves rather than copies, to a random suffix from 0 to 99, so afterwards Load finds
			// no savedGames.gd.
			System.IO.File.Move(Application.persistentDataPath + "/savedGames.gd", Application.persistentDataPath + "/savedGames.gd.tmp." + UnityEngine.Random.Range(0,100), true);
		}

		/// <summary>
		/// Loading the game from internal file
		/// Fills saveGame object
		/// </summary>
		public void Load()
		{
			try
			{
				// With no file, saveGame stays as it was, possibly null.
				if (File.Exists(Application.persistentDataPath + "/savedGames.gd"))
				{
					BinaryFormatter bf = new BinaryFormatter();
					//Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
					using FileStream file = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open);
					saveGame = (SaveGameData) bf.Deserialize(file);
					file.Close();

					// Data flagged for rewrite is replaced with fresh data, and CheckForUpdates
					// runs on whichever object is kept.
					if (saveGame.NeedRewriteSavegameAndLoosAllProgress() == true)
					{
						saveGame = new SaveGameData();
					}


					saveGame.CheckForUpdates();
				}
			}
			catch (Exception ex)
			{
				Debug.Log("Load save game exception" + ex);
				// Any read or cast failure also falls back to fresh data.
				saveGame = new SaveGameData();
			}
		}

		/// <summary>
		/// Check if conditions are met to open any new characters.
		/// </summary>
		public void CheckOpenAfterPartyLevels()
		{
			if (saveGame == null)
				return;
			foreach (var lvl in saveGame.GetLevelPool())
			{
				// Completing level 12 also completes levels 13 and 14 and saves, including the
				// cloud upload.
				if (lvl.LevelNumber == 12 && lvl.IsCompleted)
				{
					saveGame.CompleteLevel(13);
					saveGame.CompleteLevel(14);
					Save(false);
				}
			}
		}

	}
}
