using App.View.Screens;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using App.View;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// Twitch settings over the options: the nickname and oauth fields, the vote and pause
	/// durations (TwitchEventDurationMenu) and Cancel/Save (TwitchConfigMenu).
	/// </summary>
	public class TwitchConfigPopUp : ScreenComponent
	{
		private TKText titleText;
		private TKText titleShadowText;
		private TKText messageText;

		private TwitchConfigMenu menu;
		private TwitchEventDurationMenu durationMenu;

		public TwitchConfigPopUp() : base(string.Empty, 80) { }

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

			var menuContainer = GOManager.GetChildByName(_clip, "MenuContainer");

			durationMenu = new TwitchEventDurationMenu();
			durationMenu.Init(0);
			durationMenu.SetParent(menuContainer);

			menu = new TwitchConfigMenu();
			menu.Init(0);
			menu.SetParent(menuContainer);

			var title = Lang.Transl("twitch").ToUpper();
			titleText.SetText(title);
			titleShadowText.SetText(title);
		}

		protected override void OnShow()
		{
			TwitchConfigInputField.Load();
			messageText.SetText(TwitchConfigInputField.NickName.ToUpper());
			durationMenu.Show();
			menu.Show();
			menu.SelectFirstActive();
		}

		protected override void OnHide()
		{
			durationMenu.Hide();
			menu.Hide();
		}
	}
}
