/*
 * Static entry points for Steam Workshop content, backed by a private singleton that owns a
 * WorkshopItemLoader, a WorkshopItemCreator and a TaskExecutor. Download, subscribe and
 * unsubscribe requests pass through to the loader. The list queries shown here return new empty
 * lists, and the membership checks return false.
 */
using UnityEngine;

using Steamworks;
using System.Collections.Generic;

using Assets.Scripts.Controllers.Engine.SteamWorkshop;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.Controllers.Game;
using Random = UnityEngine.Random;
using Assets.Scripts.Models.Engine.SteamWorkshop;

namespace Assets.Scripts.Controllers.Engine
{
    public class WorkshopContentController
    {
        WorkshopItemLoader workshopItemLoader = new WorkshopItemLoader();
        WorkshopItemCreator workshopItemCreator = new WorkshopItemCreator();
        TaskExecutor taskManager = new TaskExecutor();


        public WorkshopContentController()
        {

        }

        private static WorkshopContentController instance = new WorkshopContentController();

        public static WorkshopContentController Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Switches to the scene named "Workshop".
        /// </summary>
        public static void EditWorkshopLevel()
        {
            Application.LoadLevel("Workshop");
        }

        public static void LoadWorkshopUGC()
        {
            
        }

        public static bool CheckLoadWorkshopUGC()
        {
            return false;
        }

        /// <summary>
        /// Each call returns a new list, so changes a caller makes to it do not affect later
        /// results.
        /// </summary>
        public static List<WorkshopItem> GetWorkshopUGCList()
        {
            return new List<WorkshopItem>();
        }

        public static List<WorkshopItem> GetSubscribedWorkshopUGCList()
        {
            return new List<WorkshopItem>();
        }

        public static List<WorkshopItem> GetLatestWorkshopUGCList()
        {
            return new List<WorkshopItem>();
        }

        public static bool GetIfSubscribedItem(WorkshopItem item)
        {
            return false;
        }

        public static bool GetIfLatestItem(WorkshopItem item)
        {
            return false;
        }

        public static bool GetIfTopItem(WorkshopItem item)
        {
            return false;
        }

        #region Steam

        /// <summary>
        /// Goes through the singleton's loader. WorkshopItem.SetCurrentState calls this when an
        /// installed item needs an update.
        /// </summary>
        public static void DownloadItem(PublishedFileId_t publishedFileId)
        {
            instance.workshopItemLoader.DownloadItem(publishedFileId);
        }

        public static void ShowLegalAgreement(PublishedFileId_t publishedFileId)
        {
            // Opens Steam's Workshop legal agreement page in the in-game overlay, passing this
            // game's app id and the item id as query parameters.
            string webPage = "http://steamcommunity.com/workshop/workshoplegalagreement/?appid=" + SteamUtils.GetAppID() + "&originpublishedfileid=" + publishedFileId;
            SteamFriends.ActivateGameOverlayToWebPage(webPage);
        }

        public static void OnDownloadItem(PublishedFileId_t publishedFileId)
        {
        }

        public static void SubscribeItem(PublishedFileId_t publishedFileId)
        {
            instance.workshopItemLoader.SubscribeItem(publishedFileId);
        }

        /// <summary>
        /// WorkshopItem.SetCurrentState also calls this to drop installed items that lack their
        /// level file.
        /// </summary>
        public static void UnsubscribeItem(PublishedFileId_t publishedFileId)
        {
            instance.workshopItemLoader.UnsubscribeItem(publishedFileId);
        }

        public static void UpVoteItem(PublishedFileId_t publishedFileId, bool isCompleted = false, bool workshopMain = true)
        {
           
        }

        public static void DownVoteItem(PublishedFileId_t publishedFileId, bool isCompleted = false, bool workshopMain = true)
        {
            
        }

        public static void RemoveLevelFromLatest(PublishedFileId_t publishedFileId)
        {
        }
        #endregion


    }
}
