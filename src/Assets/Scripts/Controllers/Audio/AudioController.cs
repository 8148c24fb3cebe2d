/*
 * Keeps one lazily created AudioSource per distinct variant list, under a container object that
 * persists across scene loads, and plays, stops, fades and positions it by that list. PlayAudio
 * goes through GetSound, which creates the source and records its channel; the other calls go
 * through FindSound and do nothing for a list that has not been played yet. Channel volumes are
 * stored per channel and copied onto each source when it plays and whenever the options change. A
 * saved flag suppresses the Music channel, and ResetController destroys all sources so the next
 * play rebuilds them.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Holoville.HOTween;
using UnityEngine;

namespace Assets.Scripts.Controllers.Audio
{
	/// <summary>
	/// Plays the game's sounds, one AudioSource per sound id, on channels whose volumes come from
	/// the game options. A sound id is a list of clip variants (resource paths); one is picked at
	/// random on each play and empty names are silent.
	/// </summary>
	public class AudioController
	{
		/// <summary>
		/// Music has its own option volume and is the one channel the saved flag silences; the
		/// other three share the sound volume.
		/// </summary>
		public enum ChannelTypeE
		{
			Effects,
			Music,
			Ambients,
			Weapons
		}

		/// <summary>
		/// PlayerPrefs key holding the flag as 1 or 0.
		/// </summary>
		private const string DRM_FREE_KEY = "drmFree";

		public static AudioController _instance;

		/// <summary>
		/// Created on first access, which also loads the game options and applies their volumes.
		/// </summary>
		public static AudioController Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AudioController();
				}
				return _instance;
			}
		}

		#region Sounds

		/// <summary>
		/// Each sound id lists clip variants as Resources paths; these ids each have a single
		/// variant, so PlayAudio always picks it.
		/// </summary>
		public string[] M_MAIN_MENU = { "Sounds/Music/main_menu" };
		public string[] M_PSYCHO = { "Sounds/Music/psycho" };

		public string[] A_TORNADO = { "Sounds/Ambients/tornado" };

		public string[] S_GUI_CLICK = { "Sounds/Gui/click" };
		public string[] S_POLICERADIO = { "Sounds/Effects/police_radio" };
		public string[] S_PHONE = { "Sounds/Effects/phone" };
		public string[] S_NPCHIT = { "Sounds/Effects/npc_hit" };
		public string[] S_PUT_BODY = { "Sounds/Effects/put_body" };
		public string[] S_TAKE_BODY = { "Sounds/Effects/take_body" };
		public string[] S_RUSTLE_FABRIC = { "Sounds/Effects/rustle_fabric" };
		public string[] S_WALK_WATER = { "Sounds/Effects/walk_water" };

		public string[] S_KNIFE1 = { "Sounds/Weapons/knife1" };
		public string[] S_KNIFE_KILL = { "Sounds/Weapons/knife_kill" };
		public string[] S_KNIFE_ROPE = { "Sounds/Weapons/knife_rope" };
		public string[] S_BATON_HIT = { "Sounds/Weapons/baton_hit" };
		public string[] S_SWORD_HIT = { "Sounds/Weapons/sword_hit" };
		public string[] S_CHAINSAW = { "Sounds/Weapons/chainsaw" };
		public string[] S_CHAINSAW_KILL = { "Sounds/Weapons/chainsaw_kill" };
		public string[] S_BROKEN_GLASS = { "Sounds/Weapons/broken_glass" };
		public string[] S_CABINET_BODY = { "Sounds/Weapons/cabinet_body" };
		public string[] S_TANK_FIRE = { "Sounds/Weapons/tank_fire" };

		public string[] S_FIRE = { "Sounds/Traps/fire" };
		public string[] S_GAS = { "Sounds/Traps/gas" };
		public string[] S_EXPLOSION_GAS = { "Sounds/Traps/explosion_gas" };
		public string[] S_EXTINGUISHER = { "Sounds/Traps/extinguisher" };
		public string[] S_ELECTRICITY = { "Sounds/Traps/electricity" };
		public string[] S_BOMB_BEEP = { "Sounds/Traps/bomb_beep" };
		public string[] S_BAR_BROKEN = { "Sounds/Traps/bar_broken" };
		public string[] S_ROOF_FAN = { "Sounds/Traps/roof_fan" };
		public string[] S_TOILET_FALL = { "Sounds/Traps/toilet_fall" };
		public string[] S_LOGS_FALL = { "Sounds/Traps/logs_fall" };
		public string[] S_POISONED_BEER = { "Sounds/Traps/poisoned_beer" };
		public string[] S_SHARK_ATTACK = { "Sounds/Traps/shark_attack" };
		public string[] S_TENTACLE = { "Sounds/Traps/tentacle" };
		public string[] S_PANDA = { "Sounds/Traps/panda" };
		public string[] S_BULL_SCREAM = { "Sounds/Traps/bull_scream" };
		public string[] S_BULL_STEP = { "Sounds/Traps/bull_step" };
		public string[] S_MOTORCYCLE = { "Sounds/Traps/motorcycle" };
		public string[] S_OLD_CAR_START = { "Sounds/Traps/old_car_start" };
		public string[] S_TRACTOR = { "Sounds/Traps/tractor" };

		public string[] S_MAN_SCREAM_2 = { "Sounds/Voices/man_scream_2" };
		public string[] S_MAN_SCREAM_11 = { "Sounds/Voices/man_scream_11" };
		public string[] S_MAN_SCREAM_15 = { "Sounds/Voices/man_scream_15" };
		public string[] S_WOMAN_SCREAM_1 = { "Sounds/Voices/woman_scream_1" };
		public string[] S_WOMAN_SCREAM_3 = { "Sounds/Voices/woman_scream_3" };
		public string[] S_WOMAN_SCREAM_5 = { "Sounds/Voices/woman_scream_5" };
		public string[] S_BURNING_MAN = { "Sounds/Voices/burning_man" };
		public string[] S_BURNING_WOMAN = { "Sounds/Voices/burning_woman" };
		public string[] S_MAN_FALL = { "Sounds/Voices/man_fall" };
		public string[] S_WOMAN_FALL = { "Sounds/Voices/woman_fall" };

		#endregion

		/// <summary>
		/// Pairs a source with the channel it was last played on; that channel decides which volume
		/// updates and music stops reach it.
		/// </summary>
		private class Sound
		{
			public AudioSource Source;
			public ChannelTypeE Channel;
		}

		/// <summary>
		/// Keyed by GetKey, so two arrays with the same paths share one source: a fresh array from
		/// GetMusicAcordingLevel(2) reuses the source of any earlier "Sounds/Music/level_2" play.
		/// </summary>
		private readonly Dictionary<string, Sound> _sounds = new Dictionary<string, Sound>();
		/// <summary>
		/// Last volume set per channel, 0..1; read when a sound starts playing.
		/// </summary>
		private readonly Dictionary<ChannelTypeE, float> _channelVolume = new Dictionary<ChannelTypeE, float>();
		private GameObject _container;
		private GameObject _listener;
		private bool _drmFree;

		public AudioController()
		{
			// An unset key reads as 0, so the flag starts off.
			_drmFree = PlayerPrefs.GetInt(DRM_FREE_KEY, 0) == 1;
			// Options must be loaded before ChangeAudioVolume reads their volumes.
			GameOptionsController.Instance.LoadGameOptions();
			ChangeAudioVolume();
		}

		/// <summary>
		/// Restarts the sound unless restart is false and it is already playing. Music is silent in
		/// drm-free mode.
		/// </summary>
		public void PlayAudio(string[] sound, ChannelTypeE channel = ChannelTypeE.Effects, bool loop = false, bool restart = true)
		{
			if (channel == ChannelTypeE.Music && _drmFree)
			{
				return;
			}
			// Creates the source on first play and reassigns its channel.
			Sound s = GetSound(sound, channel);
			// With restart false, a call while the source is playing leaves the running clip
			// alone; a null or empty list also returns here.
			if (s == null || (!restart && s.Source.isPlaying))
			{
				return;
			}
			// Random.Range with int bounds excludes the upper one, so a three-variant list gives
			// index 0, 1 or 2.
			string clipName = sound[Random.Range(0, sound.Length)];
			if (string.IsNullOrEmpty(clipName))
			{
				return;
			}
			// Kills a running fade so it cannot keep lowering the volume set below.
			HOTween.Kill(s.Source);
			s.Source.clip = Resources.Load<AudioClip>(clipName);
			s.Source.loop = loop;
			// Restores the channel volume, which a finished fade left at 0.
			s.Source.volume = GetChannelVolume(channel);
			s.Source.Play();
		}

		public void StopAudio(string[] sound)
		{
			// Acts only on a sound that has been played and whose source still exists.
			Sound s = FindSound(sound);
			if (s != null)
			{
				HOTween.Kill(s.Source);
				s.Source.Stop();
			}
		}

		/// <summary>
		/// Fades the sound out over a second and stops it; without smooth it stops at once.
		/// </summary>
		public void FadeOutChannel(string[] sound, bool smooth = true)
		{
			Sound s = FindSound(sound);
			if (s == null)
			{
				return;
			}
			if (!smooth)
			{
				StopAudio(sound);
				return;
			}
			// Captured in a local so the completion callback stops this source.
			AudioSource source = s.Source;
			HOTween.Kill(source);
			// The volume stays at 0 after the fade; the next PlayAudio or channel volume change
			// restores it.
			HOTween.To(source, 1f, new TweenParms().Prop("volume", 0f).Ease(EaseType.Linear).OnComplete(() => source.Stop()));
		}

		/// <summary>
		/// Places the sound at position, heard fully within minDistance and fading out to
		/// maxDistance; with a parent it follows that object.
		/// </summary>
		public void SetSoundProps(string[] sound, Vector3 position, float maxDistance = 100f, float minDistance = 50f, GameObject parent = null)
		{
			// Works only after the sound has been played at least once; a found sound means
			// GetSound has already made _container.
			Sound s = FindSound(sound);
			if (s == null)
			{
				return;
			}
			// If the given parent is later destroyed, the source goes with it, and FindSound
			// reports the sound as missing until it is played again.
			s.Source.transform.parent = parent != null ? parent.transform : _container.transform;
			s.Source.transform.position = position;
			s.Source.minDistance = minDistance;
			s.Source.maxDistance = maxDistance;
		}

		/// <summary>
		/// The listener follows the player.
		/// </summary>
		public void SetFixedListenerParent(GameObject parent)
		{
			// Made once and reused; Unity's null check also makes a new one if the listener was
			// destroyed along with its old parent.
			if (_listener == null)
			{
				_listener = new GameObject("AudioListener");
				_listener.AddComponent<AudioListener>();
			}
			_listener.transform.parent = parent.transform;
			// Puts the listener at the parent's origin.
			_listener.transform.localPosition = Vector3.zero;
		}

		public void SetAudioVolumeAll(ChannelTypeE channel, float volume)
		{
			// Stored so sounds first played later also get this volume.
			_channelVolume[channel] = volume;
			foreach (Sound s in _sounds.Values)
			{
				// Source can be null when its object was destroyed with a parent given to
				// SetSoundProps.
				if (s.Channel == channel && s.Source != null)
				{
					s.Source.volume = volume;
				}
			}
		}

		/// <summary>
		/// Applies the option volumes (0-100): music to the music channel, sound to the others.
		/// </summary>
		public void ChangeAudioVolume()
		{
			// An option of 75 gives 0.75.
			float sound = GameOptionsController.Instance.GetSoundVolume() / 100f;
			SetAudioVolumeAll(ChannelTypeE.Music, GameOptionsController.Instance.GetMusicVolume() / 100f);
			SetAudioVolumeAll(ChannelTypeE.Effects, sound);
			SetAudioVolumeAll(ChannelTypeE.Ambients, sound);
			SetAudioVolumeAll(ChannelTypeE.Weapons, sound);
		}

		private float GetChannelVolume(ChannelTypeE channel)
		{
			float volume;
			// A channel that was never set plays at full volume 1.
			return _channelVolume.TryGetValue(channel, out volume) ? volume : 1f;
		}

		public string[] GetMusicAcordingLevel(int playedLevel)
		{
			// playedLevel 3 gives "Sounds/Music/level_3".
			return new[] { "Sounds/Music/level_" + playedLevel };
		}

		public string[] GetAmbientAcordingLevel()
		{
			return new[] { "Sounds/Ambients/" + LevelManager.Level };
		}

		public bool GetDrmFree()
		{
			return _drmFree;
		}

		public void SetDrmFree(bool drmFree)
		{
			_drmFree = drmFree;
			// Saved at once so the choice holds on the next launch.
			PlayerPrefs.SetInt(DRM_FREE_KEY, drmFree ? 1 : 0);
			PlayerPrefs.Save();
			// Turning the flag off does not restart music; it plays again on the next PlayAudio.
			if (drmFree)
			{
				foreach (Sound s in _sounds.Values)
				{
					if (s.Channel == ChannelTypeE.Music && s.Source != null)
					{
						s.Source.Stop();
					}
				}
			}
		}

		public void StopAllAudio()
		{
			foreach (Sound s in _sounds.Values)
			{
				if (s.Source != null)
				{
					HOTween.Kill(s.Source);
					s.Source.Stop();
				}
			}
		}

		/// <summary>
		/// Stops and forgets every sound, before a scene change.
		/// </summary>
		public void ResetController()
		{
			// Fades are killed and sources stopped first, so no fade completion callback touches a
			// destroyed source.
			StopAllAudio();
			foreach (Sound s in _sounds.Values)
			{
				if (s.Source != null)
				{
					// Destroys each sound object; the container itself stays.
					Object.Destroy(s.Source.gameObject);
				}
			}
			// The next PlayAudio of any id builds a fresh source.
			_sounds.Clear();
		}

		private static string GetKey(string[] sound)
		{
			// {"a", "b"} gives "a|b", so the order of variants is part of the identity.
			return sound == null ? null : string.Join("|", sound);
		}

		private Sound FindSound(string[] sound)
		{
			string key = GetKey(sound);
			Sound s;
			// A key whose source was destroyed counts as missing; GetSound then replaces the stale
			// entry.
			if (key == null || !_sounds.TryGetValue(key, out s) || s.Source == null)
			{
				return null;
			}
			return s;
		}

		private Sound GetSound(string[] sound, ChannelTypeE channel)
		{
			// An empty list would make the random pick in PlayAudio index past the end.
			if (sound == null || sound.Length == 0)
			{
				return null;
			}
			if (_container == null)
			{
				_container = new GameObject("AudioController");
				Object.DontDestroyOnLoad(_container);
			}
			Sound s = FindSound(sound);
			if (s == null)
			{
				// Named after the first variant's file, so "Sounds/Gui/click" gives "click".
				GameObject go = new GameObject(System.IO.Path.GetFileName(sound[0]));
				go.transform.parent = _container.transform;
				s = new Sound { Source = go.AddComponent<AudioSource>() };
				_sounds[GetKey(sound)] = s;
			}
			// The channel follows the latest PlayAudio call, so one id played on two channels
			// moves between their volumes.
			s.Channel = channel;
			return s;
		}
	}
}
