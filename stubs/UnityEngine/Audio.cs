// Stand-in for the Unity engine: clips, sources and the listener. The sound device is a log line
// for each play, naming the clip, the volume heard and the delay.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Length in seconds; the placeholder clips are empty.
		/// </summary>
		public float length;

		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		float playingUntil = -1f;

		public bool isPlaying
		{
			get { return Time.time < playingUntil; }
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			playingUntil = Time.time + delay + (clip == null ? 0f : clip.length);
			Sound(clip, volume, delay);
		}

		public void Stop()
		{
			playingUntil = -1f;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Sound(clip, volume, 0f);
		}

		static void Sound(AudioClip clip, float volume, float delay)
		{
			Host.Log("sound: " + (clip == null ? "none" : clip.name) + " volume " + (volume * AudioListener.volume).ToString("0.##") + " delay " + delay.ToString("0.###"));
		}
	}
}
