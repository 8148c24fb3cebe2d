/*
 * Keeps one shared, fixed catalogue of item templates and looks them up by tid.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Item
{
	public class ItemTemplateList
	{
		private static readonly ItemTemplateList _instance = new ItemTemplateList();

		/// <summary>
		/// Built once, together with the static instance; a tid not listed here can never be found.
		/// </summary>
		private readonly List<ItemTemplate> _items = new List<ItemTemplate>
		{
			new ItemTemplate(ItemTemplate.ItemTidE.Baton, "baton", false),
			new ItemTemplate(ItemTemplate.ItemTidE.Sword, "sword", false),
			new ItemTemplate(ItemTemplate.ItemTidE.WoodmanSaw, "chainsaw", false),
			new ItemTemplate(ItemTemplate.ItemTidE.NinjaSmokeGranade, "smoke grenade", true),
			new ItemTemplate(ItemTemplate.ItemTidE.CopPlayerHandCuffs, "handcuffs", true),
		};

		public static ItemTemplateList Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Null for a tid with no item (no).
		/// </summary>
		public ItemTemplate GetItemByTid(ItemTemplate.ItemTidE tid)
		{
			// Linear search that returns the first template with that tid.
			return _items.Find(e => e.Tid == tid);
		}
	}
}
