using System;
using App.View.Screens;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using App.View;
using UnityEngine;

namespace Assets.Scripts.View.Screens
{
	/// <summary>
	/// Shown after a won level: "level complete" and "press any key"; the first key, click or tap
	/// hides it and runs OnContinue, which GameController sets to leave the level.
	/// </summary>
	public class WinScreen : ScreenComponent
	{
		public Action OnContinue;

		private TKText _title;
		private TKText _continueText;

		public WinScreen() : base(string.Empty, 50)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("screen", "WinScreen");
		}

		protected override void InitChilds()
		{
			_title = new TKText(GOManager.GetChildByName(_clip, "Title"));
			_continueText = new TKText(GOManager.GetChildByName(_clip, "ContinueText"));
		}

		protected override void OnShow()
		{
			_title.SetText(Lang.Transl("level complete").ToUpper());
			_continueText.SetText(Lang.Transl("press any key to continue").ToUpper());
			// GUI callbacks run while the level is no longer playable, as after a win.
			FrameCreator.AddGUI(CheckContinue);
		}

		protected override void OnHide()
		{
			FrameCreator.RemoveGUI(CheckContinue);
		}

		private void CheckContinue()
		{
			if (!Input.anyKeyDown || Gui.Shadow.IsShow())
				return;

			Hide();
			if (OnContinue != null)
				OnContinue();
		}
	}
}
