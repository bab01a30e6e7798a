// Stand-in for UnityEngine's AudioClip and AudioSource: no speaker, playing is only recorded.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second unless the stub sets it, while in Unity the length comes
		/// from the clip's audio data.
		/// </summary>
		public float length { get; internal set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float playEnd;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public AudioClip lastPlayed { get; private set; }

		public bool isPlaying => playing && (loop || Time.time < playEnd);

		public void Play()
		{
			if (clip == null) return;
			Begin(clip);
		}

		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			if (shot != null) Begin(shot);
		}

		public void Stop() { playing = false; }

		void Begin(AudioClip c)
		{
			lastPlayed = c;
			playEnd = isPlaying ? Math.Max(playEnd, Time.time + c.length) : Time.time + c.length;
			playing = true;
		}

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			var s = (AudioSource)source;
			clip = s.clip;
			volume = s.volume;
			loop = s.loop;
		}
	}
}
