// Stands in for Steamworks.NET (namespace Steamworks), the Steam client API. Steam is a service that is not
// rebuilt: SteamAPI says Steam is not running, no user is signed in (SteamUser.GetSteamID is the nil id), the app
// id is 0, there are no subscribed or published items, SteamUGC requests fail and no overlay opens.
using System;

namespace Steamworks
{
	public readonly record struct PublishedFileId_t(ulong m_PublishedFileId)
	{
		public static explicit operator PublishedFileId_t(ulong value)
		{
			return new PublishedFileId_t(value);
		}

		public static explicit operator ulong(PublishedFileId_t id)
		{
			return id.m_PublishedFileId;
		}

		public override string ToString()
		{
			return m_PublishedFileId.ToString();
		}
	}

	public readonly record struct CSteamID(ulong m_SteamID)
	{
		public static explicit operator CSteamID(ulong value)
		{
			return new CSteamID(value);
		}

		public override string ToString()
		{
			return m_SteamID.ToString();
		}
	}

	public readonly record struct AppId_t(uint m_AppId)
	{
		public override string ToString()
		{
			return m_AppId.ToString();
		}
	}

	[Flags]
	public enum EItemState
	{
		k_EItemStateNone = 0,
		k_EItemStateSubscribed = 1,
		k_EItemStateInstalled = 4,
		k_EItemStateNeedsUpdate = 8
	}

	public struct SteamUGCDetails_t
	{
		public PublishedFileId_t m_nPublishedFileId;
		public string m_rgchTitle;
		public string m_rgchDescription;
		public ulong m_ulSteamIDOwner;
	}

	public static class SteamAPI
	{
		public static bool IsSteamRunning()
		{
			return false;
		}
	}

	public static class SteamUserStats
	{
		public static bool SetAchievement(string pchName)
		{
			return false;
		}

		public static bool StoreStats()
		{
			return false;
		}
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			return new CSteamID(0);
		}
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(0);
		}
	}

	public static class SteamFriends
	{
		// The overlay belongs to the Steam client, which is not running: nothing opens.
		public static void ActivateGameOverlayToWebPage(string url)
		{
		}
	}

	public static class SteamUGC
	{
		public static bool SubscribeItem(PublishedFileId_t id)
		{
			return false;
		}

		public static bool UnsubscribeItem(PublishedFileId_t id)
		{
			return false;
		}

		public static bool DownloadItem(PublishedFileId_t id, bool bHighPriority)
		{
			return false;
		}

		public static uint GetItemState(PublishedFileId_t id)
		{
			return 0;
		}

		public static bool GetItemInstallInfo(PublishedFileId_t id, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
		{
			punSizeOnDisk = 0;
			punTimeStamp = 0;
			pchFolder = null;
			return false;
		}
	}
}
