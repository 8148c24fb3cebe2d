using Steamworks;
using UnityEngine;

namespace Assets.Scripts.Models.Engine.SteamWorkshop
{
	/// <summary>
	/// Subscribes to, unsubscribes from and downloads workshop items through Steam UGC; a
	/// subscribed item is downloaded at once.
	/// </summary>
	public class WorkshopItemLoader
	{
		public void SubscribeItem(PublishedFileId_t publishedFileId)
		{
			if (!SteamUGC.SubscribeItem(publishedFileId))
			{
				Debug.Log("WorkshopItemLoader: cannot subscribe " + publishedFileId);
				return;
			}
			DownloadItem(publishedFileId);
		}

		public void UnsubscribeItem(PublishedFileId_t publishedFileId)
		{
			if (!SteamUGC.UnsubscribeItem(publishedFileId))
			{
				Debug.Log("WorkshopItemLoader: cannot unsubscribe " + publishedFileId);
			}
		}

		public void DownloadItem(PublishedFileId_t publishedFileId)
		{
			if (!SteamUGC.DownloadItem(publishedFileId, true))
			{
				Debug.Log("WorkshopItemLoader: cannot download " + publishedFileId);
			}
		}
	}
}
