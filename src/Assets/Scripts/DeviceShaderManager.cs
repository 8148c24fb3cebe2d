using UnityEngine;

namespace Assets.Scripts
{
	/// <summary>
	/// The phone's graphics level (low or high), kept in PlayerPrefs.
	/// </summary>
	public class DeviceShaderManager
	{
		private const string GRAPHICS_LOW_KEY = "graphics_low";

		public bool GetGraphicsLow()
		{
			return PlayerPrefs.GetInt(GRAPHICS_LOW_KEY, 0) == 1;
		}

		public void SetGraphicsLevel(bool low)
		{
			PlayerPrefs.SetInt(GRAPHICS_LOW_KEY, low ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
