// Stands in for the Unity engine: ParticleSystem. The particles are art and are not simulated; the system keeps
// its playing state from Play until Stop (with its child systems when withChildren is set, as in Unity).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool _playing;

		public bool isPlaying
		{
			get { return _playing; }
		}

		public bool isStopped
		{
			get { return !_playing; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (var system in Systems(withChildren))
			{
				system._playing = true;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (var system in Systems(withChildren))
			{
				system._playing = false;
			}
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}
}
