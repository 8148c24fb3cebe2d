/*
 * Syncs the game's save data with a Play Games saved-game slot. A lazily created single instance
 * opens one fixed slot name for both loading and saving, and Play Games resolves conflicts by
 * keeping the version with the longest playtime. The open callback sets m_saving to tell
 * SavedGameOpened which way to go. Saving serializes SaveGameController's data with
 * BinaryFormatter and commits it. Loading reads the bytes back, stages the decoded data with
 * SaveGameController and shows the cloud sync popup.
 */
using Assets.Scripts.Controllers.Game.SaveGame;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    public class GPG_CloudSaveSystem
    {
        private static GPG_CloudSaveSystem _instance;
        private bool m_saving;
        /// <summary>
        /// Every load and save goes through this one slot.
        /// </summary>
        private static string m_saveName = "party_hard_go";

        /// <summary>
        /// Always creates the base GPG_CloudSaveSystem, never a subclass.
        /// </summary>
        public static GPG_CloudSaveSystem Instance
        {
            get {
                if (_instance == null)
                {
                    _instance = new GPG_CloudSaveSystem();
                }

                return _instance;
            }
        }
        private bool Authenticated {
            get {
                return Social.Active.localUser.authenticated;
            }
        }

        /// <summary>
        /// Does nothing when not signed in; m_saving is set inside the callback right before
        /// SavedGameOpened reads it, so the branch follows the request whose open just answered.
        /// </summary>
        public virtual void LoadFromCloud()
        {
            if (Authenticated)
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName,
                    DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => { m_saving = false; SavedGameOpened(status, game); });
            }
        }

        public virtual void SaveToCloud()
        {
            if (Authenticated)
            {
                Debug.Log(("Saving progress to the cloud... filename: " + m_saveName));
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName,
                    DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => { m_saving = true; SavedGameOpened(status, game); });
            }
            else
            {
                Debug.Log("Not authenticated!");
            }
        }

        /// <summary>
        /// A failed open only logs the status; nothing is read or written.
        /// </summary>
        private void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                if (m_saving)
                {
                    var data = ObjectToByteArray(SaveGameController.Instance.GetSaveGameData());
                    // The metadata update is built with no fields set, so only the data bytes are
                    // committed.
                    var updatedMetadataBuilder = new SavedGameMetadataUpdate.Builder();
                    var updatedMetadata = updatedMetadataBuilder.Build();
                    ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, data, SavedGameWritten);
                }
                else
                {
                    ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
                }
            }
            else
            {
                Debug.Log("Error opening game: " + status);
            }
        }

        private void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                // A slot opened for the first time holds no save yet.
                if (data.Length == 0)
                    return;
                // Stages the loaded data with SaveGameController rather than replacing the current
                // save here.
                SaveGameController.Instance.SetTempSaveGameData(ByteArrayToObject(data));
                App.View.Gui.CloudSynchronizePopUp.Show();
            }
            else
            {
                Debug.Log("Error loading game: " + status);
            }
        }

        private void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                Debug.Log("Game " + game.Description + " written");
            }
            else
            {
                Debug.Log("Error saving game: " + status);
            }
        }
        /// <summary>
        /// Serializes the whole SaveGameData graph; a type in it that is not serializable makes
        /// Serialize throw.
        /// </summary>
        public static byte[] ObjectToByteArray(SaveGameData obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                return ms.ToArray();
            }

        }

        // Convert a byte array to an Object
        public static SaveGameData ByteArrayToObject(byte[] arrBytes)
        {
            using (var memStream = new MemoryStream())
            {
                var binForm = new BinaryFormatter();
                memStream.Write(arrBytes, 0, arrBytes.Length);
                // Rewinds after writing, since Deserialize reads from the current position, which
                // would otherwise be the end of the stream.
                memStream.Seek(0, SeekOrigin.Begin);
                // The cast throws InvalidCastException if the bytes hold another type.
                var obj = (SaveGameData)binForm.Deserialize(memStream);
                return obj;
            }
        }


    }
}
