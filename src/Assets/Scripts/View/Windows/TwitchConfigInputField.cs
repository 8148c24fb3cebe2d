using Assets.Scripts.Controllers.Engine;

namespace Assets.Scripts.View.Windows
{
	/// <summary>
	/// The Twitch nickname and oauth fields of TwitchConfigPopUp: Load fills them from the game
	/// options, Save writes them back.
	/// </summary>
	public static class TwitchConfigInputField
	{
		public static string NickName = string.Empty;
		public static string Oauth = string.Empty;

		public static void Load()
		{
			NickName = GameOptionsController.Instance.TwitchNickName;
			Oauth = GameOptionsController.Instance.TwitchOauth;
		}

		public static void Save()
		{
			GameOptionsController.Instance.TwitchNickName = NickName;
			GameOptionsController.Instance.TwitchOauth = Oauth;
			GameOptionsController.Instance.UpdateGameOptions();
		}
	}
}
