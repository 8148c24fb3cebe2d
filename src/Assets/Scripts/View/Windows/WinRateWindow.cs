using App.View;
using App.View.Screens;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.View.Menu;
using Steamworks;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// After a won workshop level: dislike (back sign) or like (advance sign) the level just
	/// played, whose published file id is the played level number; then the "play next" window
	/// follows.
	/// </summary>
	public class WinRateWindow : ScreenComponent
	{
		private WinRateWindowMenu menu = new WinRateWindowMenu();

		public WinRateWindow() : base(string.Empty, 50)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("screen", "WinRateWindow");
		}

		protected override void InitChilds()
		{
			menu.Init(0);
			menu.SetParent(_clip);
			menu.onClickButton0 = OnClickDislike;
			menu.onClickButton1 = OnClickLike;
		}

		protected override void OnShow()
		{
			menu.Show();
		}

		protected override void OnHide()
		{
			menu.Hide();
		}

		private PublishedFileId_t PlayedItem()
		{
			return (PublishedFileId_t)(ulong)SaveGameController.Instance.GetSaveGameData().PlayedLevelNum;
		}

		private void OnClickDislike()
		{
			WorkshopContentController.DownVoteItem(PlayedItem(), true, false);
			Hide();
			Gui.WinPlayNextWindow.ShowWindow();
		}

		private void OnClickLike()
		{
			WorkshopContentController.UpVoteItem(PlayedItem(), true, false);
			Hide();
			Gui.WinPlayNextWindow.ShowWindow();
		}
	}
}
