using System;
using App.View;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Score on the level HUD ("GuiScore": children ScoreText and ScoreShadow), plus the number of
	/// NPCs the level had, counted from the start of the level until ResetCounter.
	/// </summary>
	public class ScoreGui : MonoBehaviour
	{
		private static int _totalNpcCount;
		private TKText _scoreText;
		private TKText _scoreShadow;

		public void Init()
		{
			_scoreText = new TKText(GOManager.GetChildByName(gameObject, "ScoreText"));
			_scoreShadow = new TKText(GOManager.GetChildByName(gameObject, "ScoreShadow"));
			UpdateScore();
		}

		public void UpdateScore()
		{
			string score = GameController.Instance.GetScore().ToString();
			_scoreText.SetText(score);
			_scoreShadow.SetText(score);
		}

		/// <summary>
		/// The most NPCs (without the player) seen alive or dead in this level.
		/// </summary>
		public static int GetTotalNpcCount()
		{
			int count = 0;
			foreach (var npc in NpcController.GetNpcList())
			{
				if (!npc.StatusData.IsPlayer)
				{
					count++;
				}
			}
			_totalNpcCount = Math.Max(_totalNpcCount, count);
			return _totalNpcCount;
		}

		public static void ResetCounter()
		{
			_totalNpcCount = 0;
		}
	}
}
