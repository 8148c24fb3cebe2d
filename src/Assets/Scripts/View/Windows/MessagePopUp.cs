/*
 * Builds a popup from the PopUpWindow prefab of the windows bundle. PreInit picks the prefab, and
 * InitChilds finds the title, shadow and message labels under MessageContainer. Subclasses then
 * fill them through SetTitle and messageText and add menus with AddMenu. All of these need
 * InitChilds to have run first, or the label fields are still null.
 */
using App.View;
using App.View.Interface;
using App.View.Screens;
using Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// A popup on the "PopUpWindow" prefab: a title (with its shadow), a message and the menus in its
	/// MenuContainer.
	/// </summary>
	public abstract class MessagePopUp : ScreenComponent
	{
		private TKText titleText;
		private TKText titleShadowText;
		protected TKText messageText;

		protected MessagePopUp() : base(string.Empty, 80) { }

		public override void PreInit()
		{
			SetBundlPrefab("windows", "PopUpWindow");
		}

		protected override void InitChilds()
		{
			var mesageC = GOManager.GetChildByName(_clip, "MessageContainer");

			var mTitle = GOManager.GetChildByName(mesageC, "MessageTitleText");
			titleText = new TKText(GOManager.GetChildByName(mTitle, "Label"), false);
			titleShadowText = new TKText(GOManager.GetChildByName(mTitle, "LabelShadow"), false);

			var mMessage = GOManager.GetChildByName(mesageC, "MessageText");
			messageText = new TKText(GOManager.GetChildByName(mMessage, "Label"), false);
		}

		protected void SetTitle(string title)
		{
			titleText.SetText(title);
			titleShadowText.SetText(title);
		}

		/// <summary>
		/// Every call builds, inits and attaches a new T under MenuContainer, so calling it twice
		/// gives two menus.
		/// </summary>
		protected T AddMenu<T>() where T : MenuContext, new()
		{
			var menu = new T();
			menu.Init(0);
			menu.SetParent(GOManager.GetChildByName(_clip, "MenuContainer"));
			return menu;
		}
	}
}
