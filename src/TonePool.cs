using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the song's tones on audio sources of its own, adding one when all are busy.
/// </summary>
public class TonePool : MonoBehaviour
{
	public static TonePool instance;

	private List<AudioSource> sources = new List<AudioSource>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The tone wraps once into GameController's clips in either direction, as LoadSound does.
	/// </summary>
	public void PlaySound(int tone, float volume, float delay = 0, GameObject wave = null)
	{
		AudioClip[] sounds = GameController.instance.sounds;
		if (tone < 0)
			tone += sounds.Length;
		if (tone > sounds.Length - 1)
			tone -= sounds.Length;

		AudioSource source = sources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			sources.Add(source);
		}
		source.clip = sounds[tone];
		source.volume = volume;
		if (delay > 0)
			source.PlayDelayed(delay);
		else
			source.Play();

		if (wave != null)
			wave.SetActive(true);
	}
}
