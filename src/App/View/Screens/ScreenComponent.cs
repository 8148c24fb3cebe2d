namespace App.View.Screens
{
	/// <summary>
	/// Base of every screen, menu and popup: a VisualComponent whose clip is placed under
	/// Gui.ScreenContainer() at its z-index, with the hooks Gui uses while switching screens.
	/// </summary>
	public class ScreenComponent : VisualComponent
	{
		// Z-index used when Init is called without one.
		private int _defaultZIndex;

		public bool OnlyHide { get; set; }

		public ScreenComponent(string pathPrefab, int zIndex) : base(pathPrefab)
		{
			_defaultZIndex = zIndex;
		}

		public override void Init(int zIndex = 0)
		{
			bool wasInit = _isInit;
			if (zIndex == 0) zIndex = _defaultZIndex;

			base.Init(zIndex);

			if (wasInit || !_isInit) return;

			// Parenting moves the clip onto the container's origin, so the z-index is set again.
			SetParent(Gui.ScreenContainer());
			SetZIndex(zIndex);
		}

		public virtual void Show(object data)
		{
			Show();
		}

		/// <summary>
		/// Runs once the screen swap and its fade have finished.
		/// </summary>
		public virtual void OnCompleteShow()
		{
		}

		/// <summary>
		/// Tells the fade to wait (with its title shown) until IsCompleteLoadContent is true.
		/// </summary>
		public virtual bool NeedLoadContent(object data)
		{
			return false;
		}

		public bool NeedLoadContent()
		{
			return NeedLoadContent(null);
		}

		public virtual bool IsCompleteLoadContent()
		{
			return true;
		}
	}
}
