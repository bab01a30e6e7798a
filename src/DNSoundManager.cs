using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds through AudioPool while the sound option is on.
/// </summary>
public class DNSoundManager
{
	private static DNSoundManager g_instance;

	private Dictionary<string, AudioSource> lastSources = new Dictionary<string, AudioSource>();

	public static DNSoundManager GetInstance()
	{
		if (g_instance == null)
			g_instance = new DNSoundManager();
		return g_instance;
	}

	public void PlaySound(string name, float volume = 1f)
	{
		if (!GameData.GetInstance().IsSoundOn())
			return;
		AudioSource source = AudioPool.Spawn(name);
		if (source == null)
			return;
		source.volume = volume;
		lastSources[name] = source;
	}

	/// <summary>
	/// Like PlaySound, but not while the last one of that name is still playing.
	/// </summary>
	public void PlaySoundOnce(string name, float volume = 1f)
	{
		AudioSource last;
		if (lastSources.TryGetValue(name, out last) && last && last.gameObject.activeInHierarchy && last.isPlaying)
			return;
		PlaySound(name, volume);
	}
}
