using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// Twitch settings over the options: the nickname and oauth fields, the vote and pause
	/// durations (TwitchEventDurationMenu) and Cancel/Save (TwitchConfigMenu).
	/// </summary>
	public class TwitchConfigPopUp : MessagePopUp
	{
		private TwitchConfigMenu menu;
		private TwitchEventDurationMenu durationMenu;

		protected override void InitChilds()
		{
			base.InitChilds();
			durationMenu = AddMenu<TwitchEventDurationMenu>();
			menu = AddMenu<TwitchConfigMenu>();
			SetTitle(Lang.Transl("twitch").ToUpper());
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
