/*
 * Shows and hides hint signs found by name among the children of its own object, and sets each
 * sign's "Label" text. Text wrappers are created on the first show and cached per sign name, so
 * later shows only set the text. A missing sign makes both show and hide do nothing.
 */
using System.Collections.Generic;
using App.View;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Hint line of the level HUD ("StatusBarContainer"). Each sign is a child object with a
	/// "Label" text: IteractionSign, IteractionBodySign, ItemSign and ReloadLevelSign.
	/// </summary>
	public class StatusBarController : MonoBehaviour
	{
		/// <summary>
		/// Maps a sign name to the wrapper of that sign's "Label" child.
		/// </summary>
		private readonly Dictionary<string, TKText> _labels = new Dictionary<string, TKText>();

		public void ShowIteractionSign(string text)
		{
			ShowSign("IteractionSign", text);
		}

		public void HideIteractionSign()
		{
			HideSign("IteractionSign");
		}

		public void ShowIteractionBodySign(string text)
		{
			ShowSign("IteractionBodySign", text);
		}

		public void HideIteractionBodySign()
		{
			HideSign("IteractionBodySign");
		}

		public void ShowItemSign(string text)
		{
			ShowSign("ItemSign", text);
		}

		public void HideItemSign()
		{
			HideSign("ItemSign");
		}

		public void ShowReloadLevelSign(string text)
		{
			ShowSign("ReloadLevelSign", text);
		}

		private void ShowSign(string signName, string text)
		{
			GameObject sign = GOManager.GetChildByName(gameObject, signName);
			if (sign == null)
			{
				return;
			}
			sign.SetActive(true);
			TKText label;
			// Cached after the first show; hiding a sign keeps its wrapper for the next show.
			if (!_labels.TryGetValue(signName, out label))
			{
				label = new TKText(GOManager.GetChildByName(sign, "Label"));
				_labels[signName] = label;
			}
			label.SetText(text);
		}

		private void HideSign(string signName)
		{
			GameObject sign = GOManager.GetChildByName(gameObject, signName);
			if (sign != null)
			{
				sign.SetActive(false);
			}
		}
	}
}
