/*
 * Plays a clip on a temporary object at a position, scaled by MusicManager's sounds volume, and
 * destroys that object once playback ends; a null clip plays nothing and returns null.
 */
using UnityEngine;

// AudioSource.PlayClipAtPoint with a pitch, and at the player's sounds volume
public static class AudioSourceEx
{
	public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float pitch)
	{
		if (clip == null)
		{
			return null;
		}
		
		GameObject oneShotObject = new GameObject("One shot audio");
		oneShotObject.transform.position = position;
		
		AudioSource source = oneShotObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume * MusicManager.Singleton.SoundsVolume;
		source.pitch = pitch;
		source.Play();
		
		// Pitch changes the duration: a 2s clip at pitch 2 lasts 1s; the 0.01 floor keeps the
		// division away from zero or negative values.
		Object.Destroy(oneShotObject, clip.length / Mathf.Max(pitch, 0.01f));
		return source;
	}
	
	public static AudioSource PlayClipAtPointModulated(AudioClip clip, Vector3 position, float volMin, float volMax, float pitchMin, float pitchMax)
	{
		return PlayClipAtPoint(clip, position, Random.Range(volMin, volMax), Random.Range(pitchMin, pitchMax));
	}
}
