/*
 * Stores two on/off flags in PlayerPrefs as 1 or 0 and saves at once. Reading a flag whose key is
 * missing stores true and returns true, so both flags default to on.
 */
using UnityEngine;

public class ReplayStatusController
{
	public ReplayStatusController ()
	{
	}

	public static void SaveStatus(bool replay = true)
	{
		int rs = replay ? 1 : 0;
		PlayerPrefs.SetInt("replayStatus", rs);
		PlayerPrefs.Save();
	}
	
	public static bool GetStatus()
	{
		if(PlayerPrefs.HasKey("replayStatus"))
		{
			return PlayerPrefs.GetInt("replayStatus") == 1;
		}
		else
		{
			SaveStatus();
			return true;
		}
	}

	public static void SaveStatusMicro(bool replay = true)
	{
		int rs = replay ? 1 : 0;
		PlayerPrefs.SetInt("microStatus", rs);
		PlayerPrefs.Save();
	}
	
	public static bool GetStatusMicro()
	{
		if(PlayerPrefs.HasKey("microStatus"))
		{
			return PlayerPrefs.GetInt("microStatus") == 1;
		}
		else
		{
			SaveStatusMicro();
			return true;
		}
	}
}
