/*
 * Holds one Steam Workshop level as the game sees it: its id, title, description, owner, paths,
 * local flag, vote and download state. One constructor builds it from Steam UGC query details and
 * the other from user-made content on disk. SetCurrentState turns Steam's EItemState flags into a
 * WorkshopItemStateE. Along the way it may ask WorkshopContentController to download or
 * unsubscribe the item, and the readiness checks and vote helpers then read that state.
 */
using UnityEngine;

using Assets.Scripts.Controllers.Audio;

using Steamworks;
using System.IO;

namespace Assets.Scripts.Controllers.Engine.SteamWorkshop
{
    public class WorkshopItem
    {
        /// <summary>
        /// Every instance starts as Undefined, and SetCurrentState only acts while the state is
        /// still Undefined.
        /// </summary>
        public enum WorkshopItemStateE
        {
            Undefined = 1,
            NeedDownload = 2,
            Downloaded = 3,
            Error = 4,
        }

        public PublishedFileId_t publishedFileId;
        public string itemPath = string.Empty;
        public string itemPrewiewPath = string.Empty;
        public WorkshopItemStateE currentState;
        public bool canEdit;
        public bool isLocal;
        public bool isSubscribed;
        public string title = string.Empty;
        public string description = string.Empty;
        public string localPath;
        public ulong owner;
        public int userVote;

        //workshop
        public WorkshopItem(SteamUGCDetails_t details, string itemPrewiewPath)
        {
            publishedFileId = details.m_nPublishedFileId;
            this.itemPrewiewPath = itemPrewiewPath;
            title = details.m_rgchTitle;
            description = details.m_rgchDescription;
            owner = details.m_ulSteamIDOwner;
            localPath = string.Empty;
            currentState = WorkshopItemStateE.Undefined;
        }

        //user content
        public WorkshopItem(PublishedFileId_t publishedFileId, string title, string description, string itemPrewiewPath,
            ulong owner, string localPath)
        {
            this.publishedFileId = publishedFileId;
            this.itemPrewiewPath = itemPrewiewPath;
            this.title = title;
            this.description = description;
            this.owner = owner;
            isLocal = true;
            this.localPath = localPath;
            currentState = WorkshopItemStateE.Undefined;
        }

        /// <summary>
        /// Marks the item ready without consulting any Steam flags.
        /// </summary>
        public void SetLocalTemplate()
        {
            currentState = WorkshopItemStateE.Downloaded;
        }

        /// <summary>
        /// A null path keeps the previous itemPath. Content counts as ready only when a file named
        /// "level" exists in itemPath.
        /// </summary>
        public void SetCurrentState(EItemState state, string path)
        {
            if (path != null)
            {
                itemPath = path;
            }

            bool isContentReady = File.Exists(Path.Combine(itemPath, "level"));

            // item needs update
            if (currentState.Equals(WorkshopItemStateE.Undefined) && (state & EItemState.k_EItemStateNeedsUpdate) == EItemState.k_EItemStateNeedsUpdate && isContentReady)
            {
                currentState = WorkshopItemStateE.NeedDownload;
                WorkshopContentController.DownloadItem(publishedFileId);
            }

            // item downloaded
            if (currentState.Equals(WorkshopItemStateE.Undefined) && (state & EItemState.k_EItemStateInstalled) == EItemState.k_EItemStateInstalled && isContentReady)
            {
                currentState = WorkshopItemStateE.Downloaded;
            }

            // item downloaded without content - ban this item
            if (currentState.Equals(WorkshopItemStateE.Undefined) && (state & EItemState.k_EItemStateInstalled) == EItemState.k_EItemStateInstalled && isContentReady == false)
            {
                currentState = WorkshopItemStateE.Error;

                WorkshopContentController.UnsubscribeItem(publishedFileId);                
            }

         
            // item registered but not downloaded
            if (currentState.Equals(WorkshopItemStateE.Undefined))
            {
                currentState = WorkshopItemStateE.NeedDownload;
            }
        }

        /// <summary>
        /// Compares the current Steam user with owner; the canEdit field is not updated here.
        /// </summary>
        public bool CheckCanEdit()
        {
            return SteamUser.GetSteamID() == (CSteamID)owner;
        }

        public bool IsLocal()
        {
            return isLocal;
        }

        /// <summary>
        /// Local items count as usable whatever their download state.
        /// </summary>
        public bool IsReadyToUse()
        {
            bool result = currentState.Equals(WorkshopItemStateE.Downloaded) || isLocal;
            return result;
        }

        public bool IsValid()
        {
            return !currentState.Equals(WorkshopItemStateE.Error);
        }

        public void SetDownloadedState()
        {
            Debug.Log("SetDownloadedState" + publishedFileId);
            currentState = WorkshopItemStateE.Downloaded;
        }

        public void UpVote()
        {
            userVote = 1;
        }

        public bool IsUpVote()
        {
            return userVote == 1;
        }

        public bool IsDownVote()
        {
            return userVote == -1;
        }

        public void DownVote()
        {
            userVote = -1;
        }

        /// <summary>
        /// Only the sign counts: 5 up-votes, -2 down-votes, and 0 keeps the previous vote.
        /// </summary>
        public void Vote(int vote)
        {
            if (vote > 0)
            {
                UpVote();
            }
            else if (vote < 0)
            {
                DownVote();
            }
        }
    }
}
