// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: no sound, only the playback clock.
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		int samples, frequency;
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		AudioClip current;
		bool playing;
		float position, level = 1f;
		public float volume { get => level; set => level = Mathf.Clamp01(value); }
		public bool loop;
		public bool playOnAwake = true;
		public float spatialBlend;

		public AudioClip clip
		{
			get => current;
			set
			{
				// Changing the clip stops what was playing.
				if (value == current) return;
				current = value;
				playing = false;
				position = 0f;
			}
		}
		public bool isPlaying => playing && isActiveAndEnabled;
		public float time
		{
			get => position;
			set => position = current == null ? 0f : Mathf.Clamp(value, 0f, current.length);
		}

		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (current == null) return;
			if (playing) position = 0f;
			playing = true;
		}
		public void Stop()
		{
			playing = false;
			position = 0f;
		}

		// Switching on starts the clip when playOnAwake is set; switching off stops it.
		internal override void switched(bool on)
		{
			if (!on) Stop();
			else if (playOnAwake) Play();
		}

		/// <summary>
		/// Only the clock moves and no sound is made. Every source stops advancing under
		/// AudioListener.pause, as if none had set Unity's ignoreListenerPause.
		/// </summary>
		internal static void advance(float dt)
		{
			foreach (AudioSource s in EngineHost.All<AudioSource>().ToArray())
			{
				if (!s.playing || AudioListener.pause) continue;
				if (s.current == null) { s.Stop(); continue; }
				s.position += dt;
				float length = s.current.length;
				if (s.position < length) continue;
				if (s.loop && length > 0f) s.position %= length;
				else s.Stop();
			}
		}
	}
}
