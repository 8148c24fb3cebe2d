using UnityEngine;

namespace Assets.Scripts.Core.DisplayManager
{
	/// <summary>
	/// Display class by screen height: SD below 1080 lines, FullHd below 1440, Retina above.
	/// </summary>
	public class DisplayController
	{
		public enum DisplayType
		{
			SD,
			FullHd,
			Retina
		}

		public static int Width
		{
			get { return Screen.width; }
		}

		public static int Height
		{
			get { return Screen.height; }
		}

		public static DisplayType CurrentDisplayType
		{
			get
			{
				if (Screen.height >= 1440)
				{
					return DisplayType.Retina;
				}
				return Screen.height >= 1080 ? DisplayType.FullHd : DisplayType.SD;
			}
		}
	}
}
