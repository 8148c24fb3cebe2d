using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Interface;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Twitch
{
	/// <summary>
	/// The audience vote panel of a level ("Gui/TwitchInteractionPanel" under the level GUI),
	/// shown only when Twitch is enabled in the options.
	/// </summary>
	public class TwitchInteractionController
	{
		private static readonly TwitchInteractionController _instance = new TwitchInteractionController();

		private TwitchInteractionPanel _panel;

		public static TwitchInteractionController Instance
		{
			get { return _instance; }
		}

		public void Init()
		{
			if (_panel != null || !GameOptionsController.Instance.IsTwitchEnable())
			{
				return;
			}
			GameObject clip = GOManager.LoadFromResources("Gui/TwitchInteractionPanel");
			GOManager.SetParent(GameController.Instance.GuiContainer, clip);
			_panel = clip.GetComponent<TwitchInteractionPanel>();
			_panel.Init();
			if (GameController.Instance.twitchIRC == null || !GameController.Instance.twitchIRC.IsConnected)
			{
				_panel.SetDisconectedState();
			}
			else
			{
				_panel.ShowVoteActionLogo();
			}
		}

		/// <summary>
		/// No voting on this level.
		/// </summary>
		public void Disable()
		{
			if (_panel != null)
			{
				_panel.SetDisabledState();
			}
		}

		public void Destruct()
		{
			if (_panel != null)
			{
				_panel.Destroy();
			}
			_panel = null;
		}
	}
}
