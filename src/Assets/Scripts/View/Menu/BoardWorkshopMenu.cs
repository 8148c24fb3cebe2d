using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.View.Interface;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Engine.SteamWorkshop;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Steamworks;
using UnityEngine;
using static App.View.Gui;

namespace Assets.Scripts.View.Menu
{
	/// <summary>
	/// Desktop workshop panel of the level board. Button0 is the Play button (shown while a
	/// character is picked, it starts the board's choice through BoardItemsMenu.OnClickStart);
	/// Button1.. list the subscribed workshop levels, and picking one makes it currentItem, which
	/// BoardItemsMenu starts instead of the board level. Each slot has a "SubscribeToggle".
	/// </summary>
	public class BoardWorkshopMenu : MenuContext
	{
		public BoardWorkshopItem currentItem;

		private GameObject _playButtonGO;
		private List<BoardWorkshopItem> _items = new List<BoardWorkshopItem>();

		public override void PreInit()
		{
			SetBundlPrefab("menu", "BoardWorkshopMenu");
		}

		protected override void CreateButtons()
		{
			_playButtonGO = _menuButtonsGO[0];
			var playButton = new GestureButton(_playButtonGO, OnClickPlay);
			playButton.SetLabel(Lang.Transl("play").ToUpper());
			playButton.SetLabelColors(Color.white, Color.black);
			playButton.SetActiveLabelColors(Color.white, Color.black);
			_menuButtons.Add(playButton);

			for (int i = 1; i < _menuButtonsGO.Count; i++)
			{
				int slot = i - 1;
				var itemButton = new GestureButton(_menuButtonsGO[i], () => SelectItem(slot));
				itemButton.SetLabelColors(GuiTextGreen, GuiTextBlue);
				_menuButtons.Add(itemButton);
			}

			buttonsCreated = true;
		}

		protected override void OnShow()
		{
			FillItems();
			HidePlayBtn();
		}

		private void FillItems()
		{
			_items.Clear();
			List<WorkshopItem> list = WorkshopContentController.GetSubscribedWorkshopUGCList();
			for (int i = 1; i < _menuButtons.Count; i++)
			{
				bool used = i - 1 < list.Count;
				if (used)
				{
					GameObject toggle = GOManager.GetChildByName(_menuButtonsGO[i], "SubscribeToggle");
					_items.Add(new BoardWorkshopItem(list[i - 1], toggle != null ? toggle.GetComponent<UIToggle>() : null));
					_menuButtons[i].SetLabel(list[i - 1].title.ToUpper());
				}
				_menuButtons[i].SetVisible(used);
			}
		}

		private void SelectItem(int slot)
		{
			if (slot >= _items.Count) return;
			currentItem = _items[slot];
			ShowPlayBtn();
		}

		private void OnClickPlay()
		{
			BoardScrn.boardItemsMenu.OnClickStart();
		}

		public void ShowPlayBtn()
		{
			GOManager.SetActive(_playButtonGO, true);
		}

		public void HidePlayBtn()
		{
			GOManager.SetActive(_playButtonGO, false);
		}

		public void DeselectItem()
		{
			currentItem = null;
			for (int i = 1; i < _menuButtons.Count; i++)
			{
				_menuButtons[i].MouseOut();
			}
		}

		public void CleanBoardWorkshopMenu()
		{
			DeselectItem();
			_items.Clear();
			for (int i = 1; i < _menuButtons.Count; i++)
			{
				_menuButtons[i].SetVisible(false);
			}
		}
	}

	/// <summary>
	/// A workshop level listed on the board, with its subscribe toggle.
	/// </summary>
	public class BoardWorkshopItem
	{
		public WorkshopItem workshopItem;
		public UIToggle subscribeToggle;

		public BoardWorkshopItem(WorkshopItem item, UIToggle toggle)
		{
			workshopItem = item;
			subscribeToggle = toggle;
		}

		/// <summary>
		/// Subscribes through Steam (which downloads the item); once Steam has installed it, the
		/// item takes its state and folder (itemPath), and the level can be played.
		/// </summary>
		public void SubscribeItem(bool isCompleted, bool workshopMain)
		{
			WorkshopContentController.SubscribeItem(workshopItem.publishedFileId);
			ulong size;
			string folder;
			uint timeStamp;
			if (SteamUGC.GetItemInstallInfo(workshopItem.publishedFileId, out size, out folder, 1024, out timeStamp))
			{
				workshopItem.SetCurrentState((EItemState)SteamUGC.GetItemState(workshopItem.publishedFileId), folder);
			}
		}
	}
}
