// Stand-in for Unity's AudioSource and AudioClip: no sound is made, only what plays and until when.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	// sound runs on real time, as Unity's audio is not slowed by timeScale
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool playing;
		float playStart, oneShotsEnd;

		static float Now { get { return Time.realtimeSinceStartup; } }
		static float Duration(AudioClip c, float pitch) { return c.length / Math.Max(Math.Abs(pitch), 0.01f); }

		public bool isPlaying
		{
			get
			{
				bool main = playing && clip != null && (loop || Now - playStart < Duration(clip, pitch));
				return main || Now < oneShotsEnd;
			}
		}

		public void Play()
		{
			playing = true;
			playStart = Now;
		}

		public void Stop() { playing = false; oneShotsEnd = 0; }

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null) oneShotsEnd = Math.Max(oneShotsEnd, Now + Duration(oneShot, pitch));
		}

		// a temporary object holding the sound, gone once the clip has played
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length * Math.Max(Time.timeScale, 0.01f));
		}
	}
}
