using Steamworks;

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
			if (SteamUGC.SubscribeItem(publishedFileId))
			{
				DownloadItem(publishedFileId);
			}
		}

		public void UnsubscribeItem(PublishedFileId_t publishedFileId)
		{
			SteamUGC.UnsubscribeItem(publishedFileId);
		}

		public void DownloadItem(PublishedFileId_t publishedFileId)
		{
			SteamUGC.DownloadItem(publishedFileId, true);
		}
	}
}
