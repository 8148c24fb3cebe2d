// Stands in for the Unity engine: audio. Sounds are blank, so nothing is heard; a clip has a length (0 s for a
// blank one) and an AudioSource plays it for that long, or keeps playing while loop is set.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		private bool _playing;
		private float _startTime;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		public bool isPlaying
		{
			get { return _playing && clip != null && (loop || Time.time - _startTime < clip.length); }
		}

		public void Play()
		{
			_playing = true;
			_startTime = Time.time;
		}

		public void Stop()
		{
			_playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
