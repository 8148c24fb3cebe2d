using System.Collections.Generic;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Item;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Row of found item icons on the scene object "ScreenInventory" (touch GUI); a level without
	/// it shows none.
	/// </summary>
	public class ScreenInventory
	{
		private const float ITEM_STEP = 40f;

		private GameObject _clip;
		private readonly List<GameObject> _items = new List<GameObject>();

		public void Init()
		{
			_clip = GameObject.Find("ScreenInventory");
		}

		/// <summary>
		/// World position the next item icon takes.
		/// </summary>
		public Vector3 getGlobalPosition(ItemTemplate.ItemTidE tid)
		{
			if (_clip == null)
			{
				return Vector3.zero;
			}
			return _clip.transform.position + new Vector3(_items.Count * ITEM_STEP, 0, 0);
		}

		public void ShowItem(ItemTemplate.ItemTidE tid)
		{
			if (_clip == null)
			{
				return;
			}
			Vector3 position = getGlobalPosition(tid);
			GameObject item = GOManager.LoadFromResources("Items/" + tid);
			GOManager.SetParent(_clip, item);
			item.transform.position = position;
			_items.Add(item);
		}

		public void Destruct()
		{
			_items.ForEach(e => GOManager.Destroy(e));
			_items.Clear();
		}
	}
}
