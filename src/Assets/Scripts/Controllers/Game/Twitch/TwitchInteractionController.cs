using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using Assets.Scripts.View.Interface;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Twitch
{
	/// <summary>
	/// The audience vote of a level ("Gui/TwitchInteractionPanel" under the level GUI), shown only
	/// when Twitch is enabled in the options. Viewers vote for one of three events by writing its
	/// command ("!1".."!3") in the chat, one vote each (a new one replaces the old). When the vote
	/// duration from the options is over, the most voted event (the first on a tie; none without
	/// votes) runs for the pause duration, then the next vote starts.
	/// </summary>
	public class TwitchInteractionController
	{
		private static readonly TwitchInteractionController _instance = new TwitchInteractionController();

		private static readonly string[] EventTitles = { "speed up", "slow down", "guests speed up" };

		private TwitchInteractionPanel _panel;
		private readonly Dictionary<string, int> _votes = new Dictionary<string, int>();
		private bool _voting;
		private int _frames;
		private int _activeEvent = -1;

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
			if (!GameController.Instance.twitchIRC.IsConnected)
			{
				_panel.SetDisconectedState();
				return;
			}
			StartVote();
			FrameCreator.AddNormal(Update);
		}

		/// <summary>
		/// A chat message from a viewer; counts while a vote is open.
		/// </summary>
		public void Vote(string viewer, string message)
		{
			int index = System.Array.IndexOf(new[] { "!1", "!2", "!3" }, message.Trim());
			if (!_voting || index < 0)
			{
				return;
			}
			_votes[viewer] = index;
			for (int i = 0; i < EventTitles.Length; i++)
			{
				_panel.UpdateProgress(i, _votes.Values.Count(v => v == i), _votes.Count);
			}
		}

		private void StartVote()
		{
			_votes.Clear();
			_voting = true;
			_frames = GameOptionsController.Instance.GetTwitchVoteDurationInt() * 60;
			_panel.ShowVoteActionLogo();
			_panel.UpdateTwitchInfo(TwitchInteractionPanel.TWITCH_INFO_VOTE);
			_panel.DisableActiveBg();
			for (int i = 0; i < EventTitles.Length; i++)
			{
				_panel.SetActionTitle(i, EventTitles[i], "!" + (i + 1));
				_panel.UpdateProgress(i, 0, 0);
			}
			_panel.RestoreProgressBar();
			_panel.AnimateProgressBar(_frames);
		}

		private void Update()
		{
			if (!GameController.Instance.twitchIRC.IsConnected)
			{
				if (_activeEvent >= 0)
				{
					SetEvent(_activeEvent, false);
				}
				Stop();
				_panel.SetDisconectedState();
				return;
			}
			if (--_frames > 0)
			{
				return;
			}
			if (!_voting)
			{
				SetEvent(_activeEvent, false);
				_activeEvent = -1;
				StartVote();
				return;
			}
			_voting = false;
			if (_votes.Count == 0)
			{
				StartVote();
				return;
			}
			_activeEvent = Enumerable.Range(0, EventTitles.Length).OrderByDescending(i => _votes.Values.Count(v => v == i)).First();
			SetEvent(_activeEvent, true);
			_panel.ChangeTwitchActionTo(_activeEvent);
			_panel.ShowPlayActionLogo();
			_panel.UpdateTwitchInfo(TwitchInteractionPanel.TWITCH_INFO_ACTIVATED);
			_frames = GameOptionsController.Instance.GetTwitchPauseDurationInt() * 60;
			_panel.RestoreProgressBar();
			_panel.AnimateProgressBar(_frames);
		}

		/// <summary>
		/// Turns an event's effect on or off: the killer runs faster or slower, or the guests run faster.
		/// </summary>
		private static void SetEvent(int index, bool on)
		{
			NpcBase player = NpcController.GetPlayer();
			List<NpcBase> targets = index == 2 ? NpcController.GetNpcList().Where(n => n != player).ToList() : new List<NpcBase> { player };
			StatusEffectData.EffectTidE effect = index == 1 ? StatusEffectData.EffectTidE.TwitchSpeedDown : StatusEffectData.EffectTidE.TwitchSpeedUp;
			foreach (NpcBase npc in targets)
			{
				if (on)
				{
					StatusEffectController.AddUnique(npc, effect);
				}
				else
				{
					StatusEffectController.RemoveByTid(npc, effect);
				}
			}
		}

		private void Stop()
		{
			FrameCreator.RemoveNormal(Update);
			_activeEvent = -1;
			_voting = false;
		}

		/// <summary>
		/// No voting on this level.
		/// </summary>
		public void Disable()
		{
			if (_panel != null)
			{
				Stop();
				_panel.SetDisabledState();
			}
		}

		public void Destruct()
		{
			if (_panel != null)
			{
				Stop();
				_panel.Destroy();
			}
			_panel = null;
		}
	}
}
