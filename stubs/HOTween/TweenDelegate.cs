// Stands in for HOTween (Holoville.HOTween.Core): TweenDelegate, holding the callback type of OnUpdate/OnComplete.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
