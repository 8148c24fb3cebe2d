using Holoville.HOTween;

namespace Assets.Scripts.Controllers.TargetTween
{
	public class TargetTweenController
	{
		private static readonly TargetTweenController _instance = new TargetTweenController();

		public static TargetTweenController Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Stops every running tween when the level is torn down.
		/// </summary>
		public void ResetTargetTweenController()
		{
			HOTween.Kill();
		}
	}
}
