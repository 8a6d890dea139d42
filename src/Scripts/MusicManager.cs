/*
 * Plays one looping music track at a time through a single AudioSource and keeps music and sound
 * volumes in PlayerPrefs. PlayMusic starts the very first track at once. Later requests only set
 * blendingTo, and Update then fades the source out, swaps the clip at silence and fades back in to
 * MusicVolume. StartInvulnMusic saves the track it replaces in preInvulnMusicTrack so
 * StopInvulnMusic can blend back to it.
 */
using UnityEngine;

// Keeps track of music and sound volumes
// Keeps track of what music is playing, and allows music to be blended over
public class MusicManager : MonoBehaviour
{
	// Singleton instance
	private static MusicManager singleton = null;
	public static MusicManager Singleton
	{
		get { return singleton; }
	}
	
	public AudioClip 		readyFireGoMusic;
	public AudioClip 		idyllicMusic;
	public AudioClip 		kittiesOnBurningRooftopsMusic;
	public AudioClip 		kittiesUndergroundMusic;
	public AudioClip 		jonesInvulnerableMusic;
	
	public bool				defaultMusicOverride = false;
	
	private float			musicVolume = 1.0f;
	/// <summary>
	/// The setter also writes the live AudioSource volume, so audioSourceComp must already be
	/// assigned when Awake runs.
	/// </summary>
	public float MusicVolume
	{
		get { return musicVolume; }
		set
		{
			musicVolume = value;
			audioSourceComp.volume = value;
			PlayerPrefs.SetFloat("MusicVolume", value);
		}
	}
	
	private float			soundsVolume = 1.0f;
	public float SoundsVolume
	{
		get { return soundsVolume; }
		set
		{
			soundsVolume = value;
			PlayerPrefs.SetFloat("SoundsVolume", value);
		}
	}
	
	// The tracks that we currently transition between
	public enum MusicTracks
	{
		/// <summary>
		/// Means nothing: no track started in curMusicPlaying, no blend pending in blendingTo,
		/// nothing to restore in preInvulnMusicTrack; PlayMusic ignores it.
		/// </summary>
		Invalid,
		/// <summary>
		/// Has no clip, so blending to None fades out and leaves the source stopped.
		/// </summary>
		None,
		ReadyFireGo,
		KittiesOnBurningRooftops,
		KittiesUnderground,
		JonesInvulnerable,
		Idyllic
	}
	
	private MusicTracks	curMusicPlaying = MusicTracks.Invalid;
	
	private MusicTracks	blendingTo = MusicTracks.Invalid;
	
	private MusicTracks preInvulnMusicTrack = MusicTracks.Invalid;
	
	public MusicTracks defaultMusic = MusicTracks.None;
	
	public AudioSource	audioSourceComp;
	
	private float		blendingTime = 1.0f;
	private const float DefaultMusicBlendTime = 1.0f;
	
	// Private functions
	
	private void Awake()
	{
		singleton = this;
		
		// Missing keys are seeded with the field defaults of 1.0 so the reads below always find a
		// value; those reads go through the setters, which also push the music volume onto the
		// source.
		if(!PlayerPrefs.HasKey("MusicVolume"))
		{
			PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
		}
		
		if(!PlayerPrefs.HasKey("SoundsVolume"))
		{
			PlayerPrefs.SetFloat("SoundsVolume", SoundsVolume);
		}
		
		MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		SoundsVolume = PlayerPrefs.GetFloat("SoundsVolume");
	}
	
	private void Start()
	{
		MusicTracks startMusic = MusicTracks.Invalid;
		
		if(defaultMusicOverride && !GameStateManager.Singleton.IsGameLevel)
		{
			startMusic = defaultMusic;
		}
		else
		{
			// Example: hazard level 8 and up picks KittiesOnBurningRooftops, 4 to 7 picks
			// KittiesUnderground, and 3 or below picks ReadyFireGo.
			if(HazardManager.Singleton.CurHazardLevel > 7)
			{
				startMusic = MusicTracks.KittiesOnBurningRooftops;
			}
			else if(HazardManager.Singleton.CurHazardLevel > 3)
			{
				startMusic = MusicTracks.KittiesUnderground;
			}
			else
			{
				startMusic = MusicTracks.ReadyFireGo;
			}
		}
		
		// If invulnerability music was started before Start ran, it is not interrupted; the chosen
		// track is stored so StopInvulnMusic returns to it.
		if(curMusicPlaying == MusicTracks.JonesInvulnerable)
		{
			preInvulnMusicTrack = startMusic;
		}
		else
		{
			PlayMusic(startMusic);
		}
	}
	
	private void Update()
	{
		UpdateMusic(Time.deltaTime);
	}
	
	private void UpdateMusic(float deltaTime)
	{
		if(blendingTo != MusicTracks.Invalid && curMusicPlaying != blendingTo)
		{
			// Volume falls by 2 × deltaTime / blendingTime, so from full volume the fade out takes
			// half of blendingTime (0.5 s for the default 1.0 s), and the fade in below takes the
			// other half.
			audioSourceComp.volume -= ((deltaTime / blendingTime) * 2.0f);
			if(audioSourceComp.volume <= 0.0f)
			{
				audioSourceComp.volume = 0.0f;
				audioSourceComp.Stop();
				
				audioSourceComp.clip = GetClipForMusic(blendingTo);
				if(audioSourceComp.clip != null)
				{
					audioSourceComp.loop = true;
					audioSourceComp.Play();
				}
				
				curMusicPlaying = blendingTo;
				blendingTo = MusicTracks.Invalid;
			}
		}
		else if(audioSourceComp.volume < MusicVolume)
		{
			// This also runs when blendingTo is set back to the current track mid-fade: the first
			// branch is skipped and the volume climbs back up, which clears the request.
			audioSourceComp.volume += ((deltaTime / blendingTime) * 2.0f);
			if(audioSourceComp.volume >= MusicVolume)
			{
				audioSourceComp.volume = MusicVolume;
				blendingTo = MusicTracks.Invalid;
			}
		}
	}
	
	private AudioClip GetClipForMusic(MusicTracks musicTrack)
	{
		if(musicTrack == MusicTracks.ReadyFireGo)
		{
			return readyFireGoMusic;
		}
		else if(musicTrack == MusicTracks.KittiesOnBurningRooftops)
		{
			return kittiesOnBurningRooftopsMusic;
		}
		else if(musicTrack == MusicTracks.KittiesUnderground)
		{
			return kittiesUndergroundMusic;
		}
		else if(musicTrack == MusicTracks.JonesInvulnerable)
		{
			return jonesInvulnerableMusic;
		}
		else if(musicTrack == MusicTracks.Idyllic)
		{
			return idyllicMusic;
		}
		
		return null;
	}
	
	private MusicTracks GetMusicTrackForClip(AudioClip clip)
	{
		if(clip == readyFireGoMusic)
		{
			return MusicTracks.ReadyFireGo;
		}
		else if(clip == kittiesOnBurningRooftopsMusic)
		{
			return MusicTracks.KittiesOnBurningRooftops;
		}
		else if(clip == kittiesUndergroundMusic)
		{
			return MusicTracks.KittiesUnderground;
		}
		else if(clip == jonesInvulnerableMusic)
		{
			return MusicTracks.JonesInvulnerable;
		}
		else if(clip == idyllicMusic)
		{
			return MusicTracks.Idyllic;
		}
		
		return MusicTracks.None;
	}
	
	// Public functions
	public void PlayMusic(MusicTracks musicTrack)
	{
		if(musicTrack == MusicTracks.Invalid)
		{
			return;
		}
		
		// Every request resets the blend time. Only a first-ever request, while curMusicPlaying is
		// still Invalid, starts at full volume with no fade.
		blendingTime = DefaultMusicBlendTime;
		
		if(curMusicPlaying == MusicTracks.Invalid)
		{
			audioSourceComp.clip = GetClipForMusic(musicTrack);
			audioSourceComp.loop = true;
			audioSourceComp.volume = MusicVolume;
			audioSourceComp.Play();
			curMusicPlaying = musicTrack;
			blendingTo = MusicTracks.Invalid;
		}
		else
		{
			blendingTo = musicTrack;
		}
	}
	
	public void PlayMusic(MusicTracks musicTrack, float newBlendingTime)
	{
		PlayMusic(musicTrack);
		
		// This must follow the call above, which would otherwise reset the time to the default.
		blendingTime = newBlendingTime;
		
		// A request for any other track forgets the saved track, so a later StopInvulnMusic does
		// nothing.
		if(musicTrack != MusicTracks.JonesInvulnerable)
		{
			preInvulnMusicTrack = MusicTracks.Invalid;
		}
	}
	
	public void StartInvulnMusic()
	{
		// This reads the clip loaded on the source, not curMusicPlaying; a clip matching no field
		// maps to None, and None is what gets restored.
		if(GetMusicTrackForClip(audioSourceComp.clip) != MusicTracks.JonesInvulnerable)
		{
			preInvulnMusicTrack = GetMusicTrackForClip(audioSourceComp.clip);
			
			PlayMusic(MusicTracks.JonesInvulnerable, 0.2f);
		}
	}
	
	public void StopInvulnMusic()
	{
		if(preInvulnMusicTrack == MusicTracks.Invalid)
		{
			return;
		}
		
		// PlayMusic clears preInvulnMusicTrack here, so a second call returns early.
		PlayMusic(preInvulnMusicTrack, 0.5f);
	}
	
	public void PlayerDivedIntoFirehouse()
	{
	}
	
	public void PlayerDying()
	{
		// At full volume the sound fades out in about 1 s, and after that no clip plays.
		PlayMusic(MusicTracks.None, 2.0f);
	}
}
