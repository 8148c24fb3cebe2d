using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.Item
{
	/// <summary>
	/// An item a character can find or carry. The tid names are also the item prefabs under
	/// Resources "Items/".
	/// </summary>
	public class ItemTemplate
	{
		public enum ItemTidE
		{
			no,
			Baton,
			Sword,
			WoodmanSaw,
			NinjaSmokeGranade,
			CopPlayerHandCuffs
		}

		public ItemTidE Tid;
		private string _title;
		private bool _showInStatusBar;

		/// <summary>
		/// showInStatusBar: an item used with the use-item button, hinted on the status bar while
		/// carried.
		/// </summary>
		public ItemTemplate(ItemTidE tid, string title, bool showInStatusBar)
		{
			Tid = tid;
			_title = title;
			_showInStatusBar = showInStatusBar;
		}

		public string GetItemTitle()
		{
			return Lang.Transl(_title);
		}

		public bool ShowInStatusBar()
		{
			return _showInStatusBar;
		}

		public string GetStatusBarText()
		{
			return GetItemTitle();
		}
	}
}
