/*
 * Each method only writes its own name to the Unity log, so calling any of them has no effect
 * beyond logging.
 */
using UnityEngine;

public class ReplayKitController
{
	public static void Init()
	{
		Debug.Log("Init");
	}

	public static void StartRecording ()
	{
		Debug.Log("StartRecording");
	}

	public static void StopRecord ()
	{
		Debug.Log("StopRecording");
	}

	private static void ShareDialog()
	{
		Debug.Log("ShareRecording");
	}

	static void HandleActionRecordDiscard() {
		Debug.Log("Record Discarded");
	}

	private static void DiscardRecording()
	{
		Debug.Log("Discard Recording");
	}

	public static void Destruct()
	{
		Debug.Log("Destruct Recording");
	}
}
