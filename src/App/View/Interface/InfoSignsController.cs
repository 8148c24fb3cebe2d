using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Interface
{
	/// <summary>
	/// Input hints of a screen ("Gui/InfoSigns"): the select, back and additional-action signs,
	/// each a child with a "UObjSign" animator playing the clip of the input device in use.
	/// The constructor chooses which of the three are shown.
	/// </summary>
	public class InfoSignsController : VisualComponent
	{
		private readonly bool _showSelect;
		private readonly bool _showBack;
		private readonly bool _showAdditional;

		private GameObject _select;
		private GameObject _back;
		private GameObject _additional;

		public InfoSignsController(bool showSelect, bool showBack, bool showAdditional)
		{
			_showSelect = showSelect;
			_showBack = showBack;
			_showAdditional = showAdditional;
		}

		public override void PreInit()
		{
			SetBundlPrefab("gui", "InfoSigns");
		}

		protected override void InitChilds()
		{
			_select = GOManager.GetChildByName(_clip, "InfoSignSelect");
			_back = GOManager.GetChildByName(_clip, "InfoSignBack");
			_additional = GOManager.GetChildByName(_clip, "InfoSignAdditional");
			GOManager.SetActive(_select, _showSelect);
			GOManager.SetActive(_back, _showBack);
			GOManager.SetActive(_additional, _showAdditional);
		}

		protected override void OnShow()
		{
			UpdatePlayAnimation();
		}

		/// <summary>
		/// Plays the signs again with the clips of the current device (keyboard or pad).
		/// </summary>
		public void UpdatePlayAnimation()
		{
			if (_showSelect) PlaySign(_select, InputButtonSignController.Instance.GetAdvanceButton());
			if (_showBack) PlaySign(_back, InputButtonSignController.Instance.GetBackButton());
			if (_showAdditional) PlaySign(_additional, InputButtonSignController.Instance.GetAdditionalActionButton());
		}

		private static void PlaySign(GameObject sign, string clip)
		{
			GameObject animated = GOManager.GetChildByName(sign, "UObjSign");
			if (animated == null) return;
			tk2dSpriteAnimator animator = animated.GetComponent<tk2dSpriteAnimator>();
			if (animator != null) animator.Play(clip);
		}
	}
}
