/*
 * Drives the runner's visuals and sounds from its RunnerSoul: each frame it picks a mesh animation
 * by priority and moves a pooled fire object nearer or farther according to remaining health.
 * Public event methods and the mesh's animation-event relay play one-shot animations and spawn
 * pooled particle effects with sounds. Awake finds the Mesh and Animated Center children and
 * registers with the relay; Start turns effect names into pool prefabs, so effects requested
 * before Start find no prefab. Sliding is the one held effect, tracked in a field so it can be
 * despawned and its looping sound ended.
 */
using UnityEngine;


public class SideScrollingRunnerAnimation : MonoBehaviour {
	private enum DeadlyFireState {
		RushingForward,
		Idling,
		RushingBackward
	}
		
	/// <summary>
	/// Pool and prefab names used to spawn and despawn the fire object.
	/// </summary>
	private const string playerSpecificPool = "Player Specific";
	private const string deadlyFireType = "Deadly Fire";
	public string impactEffectsPool;
	public string stumbleEffect;
	public string painEffect;
	public string deathEffect;
	public string footstepEffect;
	public string footstepIndoorsEffect;
	public string slidingEffect;
	public string jumpEffect;
	public string landEffect;
	public string punchThroughFireEffect;
	public AudioClip jumpSound;
	public AudioClip deathSound;
	public AudioClip landSound;
	public AudioClip footstepSound;
	public AudioClip footstepIndoorsSound;
	public AudioClip slideSound;
	public AudioClip stumbleSound;
	public AudioClip painSound;
	public AudioClip deadSound;
	public AudioClip punchThroughFireSound;
	public AudioClip fireAppearSound;
	public AudioClip fireDisappearSound;
	public AudioClip fireRushForwardSound;
	/// <summary>
	/// Added to the Animated Center's y to get foot height; with -0.5, a center at y 1.2 gives feet
	/// at 0.7.
	/// </summary>
	public float heightOffsetToFeet = -0.5f;
	public float deadlyFireOffScreenDistance = 25.0f;
	public float deadlyFireFollowDistance = 8.0f;
	public float deadlyFireRushForwardDistance = -4.0f;
	public float deadlyFireAppearTime = 1.0f;
	public float deadlyFireDisappearTime = 2.0f;
	public float deadlyFireRushForwardTime = 1.2f;
	private GameObject deadlyFireObj = null;
	private GameObject deadlyFireAnimRootObj = null;
	/// <summary>
	/// Records the last fire tween started so each transition is issued once instead of every
	/// frame.
	/// </summary>
	private DeadlyFireState deadlyFireState; 
	private RunnerSoul soulComp;
	private AudioSource audioSourceComp;
	private GameObject meshObj;
	private Animation meshAnimComp;
	private GameObject animatedCenterObj;
	/// <summary>
	/// Holds the spawned sliding effect (null when none was spawned) until StopEffect despawns and
	/// clears it.
	/// </summary>
	private Transform spawnedSlidingEffect;
	private ParticleSystem stumbleEffectPrefab;
	private ParticleSystem painEffectPrefab;
	private ParticleSystem deathEffectPrefab;
	private ParticleSystem footstepEffectPrefab;
	private ParticleSystem footstepIndoorsEffectPrefab;
	private ParticleSystem jumpEffectPrefab;
	private ParticleSystem landEffectPrefab;
	private ParticleSystem punchThroughFireEffectPrefab;
	private Transform slidingEffectPrefab;

	/// <summary>
	/// These read animatedCenterObj, which Awake sets only when it finds the Animated Center child.
	/// </summary>
	public Vector3 AnimatedPosition {
		get {
			return animatedCenterObj.transform.position;
		}
	}
	public Vector3 AnimatedFootPosition {
		get {
			Vector3 footPos = animatedCenterObj.transform.position;
			footPos.y += heightOffsetToFeet;
			return footPos;
		}
	}
	public Quaternion AnimatedRotation {
		get {
			return animatedCenterObj.transform.rotation;
		}
	}

	/// <summary>
	/// Maps an effect name to a prefab, an anchor (root, feet or attached) and a sound, spawns the
	/// prefab from the impact pool, then plays the sound. Names not in the switch select nothing,
	/// so they do nothing.
	/// </summary>
	public void PlayEffect(string effectName) {
		ParticleSystem effectToSpawn = null;
		Transform transformToSpawn = null;
		bool effectIsAttachedToPlayer = false;
		bool effectIsOnFeet = false;
		Vector3 effectOffset = new Vector3(0.0f, 0.0f, 0.0f);
		AudioClip effectSound = null;
		bool effectSoundLooping = false;
		switch(effectName) {
		case "Stumble":
			effectToSpawn = stumbleEffectPrefab;
			effectSound = stumbleSound;
			break;
		case "Pain":
			effectToSpawn = painEffectPrefab;
			effectSound = painSound;
			break;
		case "Death":
			effectToSpawn = deathEffectPrefab;
			effectSound = deathSound;
			break;
		case "Footstep":
			effectIsOnFeet = true;
			effectToSpawn = footstepEffectPrefab;
			effectSound = footstepSound;
			break;
		case "Footstep Indoors":
			effectIsOnFeet = true;
			effectToSpawn = footstepIndoorsEffectPrefab;
			effectSound = footstepIndoorsSound;
			break;
		case "Jump":
			effectIsOnFeet = true;
			effectToSpawn = jumpEffectPrefab;
			effectSound = jumpSound;
			break;
		case "Land":
			effectIsOnFeet = true;
			effectToSpawn = landEffectPrefab;
			effectSound = landSound;
			break;
		case "Sliding":
			// Don't play again if we're already playing the sliding animation.
			if(spawnedSlidingEffect != null) {
				return;
			}
			
			// The slide effect sits at foot height and is parented to the runner so it travels
			// with it; its sound loops on the shared AudioSource until StopEffect clears looping.
			effectOffset.y = heightOffsetToFeet;
			effectIsAttachedToPlayer = true;
			transformToSpawn = slidingEffectPrefab;
			effectSound = slideSound;
			effectSoundLooping = true;
			break;
		case "Punch Through Fire":
			effectToSpawn = punchThroughFireEffectPrefab;
			effectSound = punchThroughFireSound;
			break;
		}
		
		ParticleSystem spawnedParticles = null;
		Transform spawnedTransform = null;
		// In performance-saver mode no particles spawn but sounds still play; for Sliding the held
		// field then stays null, so a later Sliding call is not blocked.
		if(!GameStateManager.Singleton.PerfSaverMode) {
			SpawnPool pool;
			PoolManager.Pools.TryGetValue(impactEffectsPool, out pool);
			
			if(pool != null) {
				Vector3 spawnPos;
				if(effectIsOnFeet) {
					spawnPos = AnimatedFootPosition;
				} else {
					spawnPos = transform.position;
				}
				
				spawnPos += effectOffset;
				Quaternion spawnRot = transform.rotation;
				
				// A particle prefab is checked first; only Sliding uses the transform path.
				if(effectToSpawn != null) {
					spawnedParticles = pool.Spawn(effectToSpawn, spawnPos, spawnRot);
					if(effectIsAttachedToPlayer) {
						spawnedParticles.transform.parent = transform;
					}
				} else if (transformToSpawn != null) {
					spawnedTransform = pool.Spawn(transformToSpawn, spawnPos, spawnRot);
					if(effectIsAttachedToPlayer) {
						spawnedTransform.parent = transform;
					}
				}
			}
		}
		
		if(effectSound != null) {
			// Volume is read from the music manager at each play, so a setting change applies from
			// the next effect on.
			audioSourceComp.volume = MusicManager.Singleton.SoundsVolume;
			if(effectSoundLooping) {
				audioSourceComp.loop = true;
				audioSourceComp.clip = effectSound;
				audioSourceComp.Play();
			} else {
				audioSourceComp.PlayOneShot(effectSound, 1.0f);
			}
		}
		
		// Stored last, after spawning, so the guard above only trips once an effect actually
		// exists.
		switch(effectName) {
		case "Sliding":
			spawnedSlidingEffect = spawnedTransform;
			break;
		}
	}
	/// <summary>
	/// Only Sliding can be stopped: it despawns the held effect if there is one and turns off
	/// looping so the slide sound ends after its current cycle.
	/// </summary>
	public void StopEffect(string effectName) {
		switch(effectName) {
		case "Sliding":
			if(spawnedSlidingEffect != null) {
				SpawnPool pool;
				PoolManager.Pools.TryGetValue(impactEffectsPool, out pool);
				
				if(pool != null) {
					pool.Despawn(spawnedSlidingEffect);
				}
				
				audioSourceComp.loop = false;
				spawnedSlidingEffect = null;
			}
			else {
				audioSourceComp.loop = false;
			}
			break;
		default:
			break;
		}
	}
		
	/// <summary>
	/// Looks up components and children in order; a missing Mesh or Animated Center returns early,
	/// leaving the later fields null.
	/// </summary>
	void Awake() {
		soulComp = gameObject.GetComponent<RunnerSoul>();
		if(soulComp == null) {
			print ("Error - SideScrollingRunnerAnimation '" + gameObject.name + "' requires a RunnerSoul.");
		}
		audioSourceComp = gameObject.GetComponent<AudioSource>();
		if(audioSourceComp == null) {
			print ("Error - SideScrollingRunnerAnimation '" + gameObject.name + "' requires a AudioSource.");
		}
		
		Transform myMeshTransform = gameObject.transform.FindChild("Mesh");
		if(myMeshTransform == null) {
			print ("Error: SideScrollingRunnerAnimation '" + gameObject.name + "' has no Mesh child object.");
			return;
		}
		meshObj = myMeshTransform.gameObject;

		meshAnimComp = meshObj.GetComponent<Animation>();
		if(meshAnimComp == null) {
			print("Error: SideScrollingRunnerAnimation '" + gameObject.name + "' has a Mesh child object with no Animation component.");
		}
		
		Transform animatedCenterTransform = meshObj.transform.FindChild("Animated Center");
		if(animatedCenterTransform == null) {
			print("Error: SideScrollingRunnerAnimation '" + gameObject.name + "' has no Animated Center childed to its Mesh object.");
			return;
		}
		animatedCenterObj = animatedCenterTransform.gameObject;
		
		// Lets the mesh's animation events reach PlayEffect through the relay.
		SideScrollingRunnerAnimationEvents meshEvents = meshObj.GetComponent<SideScrollingRunnerAnimationEvents>();
		if(meshEvents != null) {
			meshEvents.echoEventsTarget = this;
		}
		
		// Play on a body clip stops only animations in its own layer, so putting the hand clip on
		// layer 2 keeps it running alongside them.
		meshAnimComp["Running Hands"].layer = 2;
	}
	/// <summary>
	/// Resolves each configured effect name into its pool prefab, skipping empty names; particle
	/// prefabs keep only their ParticleSystem, so a prefab without one leaves the field null.
	/// </summary>
	void Start() {
		SpawnPool pool = null;
		PoolManager.Pools.TryGetValue(impactEffectsPool, out pool);
		
		if(pool != null) {
			Transform prefabTransform = null;
			if(stumbleEffect != string.Empty) {
				prefabTransform = pool.prefabs[stumbleEffect];
				if(prefabTransform != null) {
					stumbleEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(painEffect != string.Empty) {
				prefabTransform = pool.prefabs[painEffect];
				if(prefabTransform != null) {
					painEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(deathEffect != string.Empty) {
				prefabTransform = pool.prefabs[deathEffect];
				if(prefabTransform != null) {
					deathEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(footstepEffect != string.Empty) {
				prefabTransform = pool.prefabs[footstepEffect];
				if(prefabTransform != null) {
					footstepEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(footstepIndoorsEffect != string.Empty) {
				prefabTransform = pool.prefabs[footstepIndoorsEffect];
				if(prefabTransform != null) {
					footstepIndoorsEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(jumpEffect != string.Empty) {
				prefabTransform = pool.prefabs[jumpEffect];
				if(prefabTransform != null) {
					jumpEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(landEffect != string.Empty) {
				prefabTransform = pool.prefabs[landEffect];
				if(prefabTransform != null) {
					landEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(punchThroughFireEffect != string.Empty) {
				prefabTransform = pool.prefabs[punchThroughFireEffect];
				if(prefabTransform != null) {
					punchThroughFireEffectPrefab = prefabTransform.gameObject.GetComponent<ParticleSystem>();
				}
			}
			if(slidingEffect != string.Empty) {
				slidingEffectPrefab = pool.prefabs[slidingEffect];
			}
		}
		meshAnimComp.Play("Running Hands");
	}
	void Update() {
		UpdateMeshAnimations();
		UpdateDeadlyFireAnimations();
	}
	/// <summary>
	/// Returns the held slide effect and the fire to their pools before the runner goes away.
	/// </summary>
	void OnDestroy() {
		StopEffect("Sliding");
		
		DestroyDeadlyFire();
	}
	
	/// <summary>
	/// Chooses one body animation by priority: scripted firehouse clips and zero health block all
	/// changes, then come sliding, an unfinished jump, slide outro or pain rebound, falling,
	/// landing, and last running or idling.
	/// </summary>
	void UpdateMeshAnimations() {
		// Special anim states the rest of ours defer to if they're playing.
		if(meshAnimComp.IsPlaying("Dive Into Firehouse") ||
			meshAnimComp.IsPlaying("Run Up Firehouse Stairs") ||
			meshAnimComp.IsPlaying("Slide Down Firehouse Pole") ||
			meshAnimComp.IsPlaying("Run From Firehouse Main Room To Choice Hallway") ||
			meshAnimComp.IsPlaying("Run From Choice Hallway To Firehouse Main Room") ||
			meshAnimComp.IsPlaying("Rescued By Kitties After Death") ||
			meshAnimComp.IsPlaying("Jump To Looking At Screen") ||
			meshAnimComp.IsPlaying("Jump From Looking At Screen")) {
			return;
		}
		
		if(soulComp.CurHealth == 0) {
			return;
		}
		
		// Sliding overrides other states
		if(soulComp.IsSliding) {
			// The intro is left to finish, and a later frame starts the loop.
			if(meshAnimComp.IsPlaying("Sliding Intro")) {
				return;
			} else if(!meshAnimComp.IsPlaying("Sliding Loop")) {
				meshAnimComp.Play("Sliding Loop");
			}
			return;
		}
		
		// Don't interrupt jump with any later from being true
		if(soulComp.IsJumping) {
			if(meshAnimComp.IsPlaying("Jump")) {
				return;
			}
		}
		
		if(meshAnimComp.IsPlaying("Sliding Outro") ||
			meshAnimComp.IsPlaying("Pained Rebound")) {
			return;
		}
		
		// The 0.1 s airborne threshold keeps brief losses of ground contact from switching to
		// falling.
		if(!soulComp.IsGrounded && soulComp.AirbornTime > 0.1f) {
			if(!meshAnimComp.IsPlaying("Falling")) {
				meshAnimComp.Play("Falling");
			}
			return;
		}
		if(meshAnimComp.IsPlaying("Land")) {
			return;
		}
		
		if(soulComp.IsRunning) {
			if(!meshAnimComp.IsPlaying("Running")) {
				meshAnimComp.Play("Running");
			}
		} else {
			if(!meshAnimComp.IsPlaying("Idling")) {
				meshAnimComp.Play("Idling");
			}
		}
	}
	
	/// <summary>
	/// Keeps the fire object on the runner and moves its Root child by health: above 1 it retreats
	/// off screen and despawns when done, at 1 it comes in and waits at the follow distance, at 0
	/// or below it rushes onto the runner. Each branch starts its tween only when the state
	/// changes.
	/// </summary>
	void UpdateDeadlyFireAnimations() {
		if(deadlyFireObj) {
			deadlyFireObj.transform.position = gameObject.transform.position;
			deadlyFireObj.transform.rotation = gameObject.transform.rotation;
		}
		
		if(soulComp.CurHealth > 1) {
			if(deadlyFireObj != null && deadlyFireState != DeadlyFireState.RushingBackward) {
				// With the default 25, the Root heads 25 units back along the fire's forward axis.
				Vector3 animatedPos = deadlyFireObj.transform.forward * -deadlyFireOffScreenDistance;
				// On completion iTween calls DestroyDeadlyFire on this object, which despawns the
				// fire and clears the reference.
				iTween.MoveTo(deadlyFireAnimRootObj,
					iTween.Hash(
						"position",
						animatedPos,
						"time",
						deadlyFireDisappearTime,
						"islocal",
						true,
						"oncomplete",
						"DestroyDeadlyFire",
						"oncompletetarget",
						gameObject));
				
				AudioSource.PlayClipAtPoint(fireDisappearSound, gameObject.transform.position, MusicManager.Singleton.SoundsVolume);
				
				deadlyFireState = DeadlyFireState.RushingBackward;
			}
		} else if(soulComp.CurHealth == 1) {
			// Only need to spawn the fire if it isn't already there.
			if(deadlyFireObj == null) {
				SpawnPool playerSpecificPool = null;
				PoolManager.Pools.TryGetValue(SideScrollingRunnerAnimation.playerSpecificPool, out playerSpecificPool);
				if(playerSpecificPool != null) {
					Transform deadlyFirePrefab = playerSpecificPool.prefabs[SideScrollingRunnerAnimation.deadlyFireType];
					if(deadlyFirePrefab != null) {
						// A fresh fire at 1 health starts off screen, so the follow tween below
						// brings it in.
						deadlyFireObj = playerSpecificPool.Spawn(deadlyFirePrefab, gameObject.transform.position, gameObject.transform.rotation).gameObject;
						deadlyFireAnimRootObj = deadlyFireObj.transform.FindChild("Root").gameObject;
						
						Vector3 animatedPos = deadlyFireAnimRootObj.transform.forward * -deadlyFireOffScreenDistance;
						deadlyFireAnimRootObj.transform.localPosition = animatedPos;
					}
				}
			}
			
			if(deadlyFireObj != null && deadlyFireState != DeadlyFireState.Idling) {
				Vector3 animatedPos = deadlyFireAnimRootObj.transform.forward * -deadlyFireFollowDistance;
				iTween.MoveTo(deadlyFireAnimRootObj,
					iTween.Hash(
						"position",
						animatedPos,
						"time",
						deadlyFireAppearTime,
						"islocal",
						true,
						"easetype",
						"easeOutBack"));
				
				AudioSource.PlayClipAtPoint(fireAppearSound, gameObject.transform.position, MusicManager.Singleton.SoundsVolume);
				
				deadlyFireState = DeadlyFireState.Idling;
			}
		} else {
			// Only need to spawn the fire if it isn't already there.
			if(deadlyFireObj == null) {
				SpawnPool playerSpecificPool = null;
				PoolManager.Pools.TryGetValue(SideScrollingRunnerAnimation.playerSpecificPool, out playerSpecificPool);
				if(playerSpecificPool != null) {
					Transform deadlyFirePrefab = playerSpecificPool.prefabs[SideScrollingRunnerAnimation.deadlyFireType];
					if(deadlyFirePrefab != null) {
						// A fresh fire at zero health starts at the follow distance, so with the
						// defaults the rush covers 8 units in 1.2 s.
						deadlyFireObj = playerSpecificPool.Spawn(deadlyFirePrefab, gameObject.transform.position, gameObject.transform.rotation).gameObject;
						deadlyFireAnimRootObj = deadlyFireObj.transform.FindChild("Root").gameObject;
						
						Vector3 animatedPos = deadlyFireAnimRootObj.transform.forward * -deadlyFireFollowDistance;
						deadlyFireAnimRootObj.transform.localPosition = animatedPos;
					}
				}
			}
			
			if(deadlyFireObj != null && deadlyFireState != DeadlyFireState.RushingForward) {
				iTween.MoveTo(deadlyFireAnimRootObj,
					iTween.Hash(
						"position",
						new Vector3(0.0f, 0.0f, 0.0f),			// Ignore follow dist, we want it right on the character
						"time",
						deadlyFireRushForwardTime,
						"islocal",
						true,
						"easetype",
						"easeInQuart"));
				
				AudioSource.PlayClipAtPoint(fireRushForwardSound, gameObject.transform.position, MusicManager.Singleton.SoundsVolume);
				
				deadlyFireState = DeadlyFireState.RushingForward;
			}
		}
	}
	
	/// <summary>
	/// A slide begun on the ground (airborne under 0.05 s) spawns the attached effect with its
	/// looping sound; one begun in the air only plays the slide sound once.
	/// </summary>
	public void Sliding() {
		meshAnimComp.Play("Sliding Intro");
		if(soulComp.AirbornTime < 0.05f) {
			PlayEffect("Sliding");
		} else {
			audioSourceComp.volume = MusicManager.Singleton.SoundsVolume;
			audioSourceComp.PlayOneShot(slideSound, MusicManager.Singleton.SoundsVolume);
		}
	}
	/// <summary>
	/// Plays the outro and removes the held effect; SlideCancelled only removes it and leaves the
	/// current animation.
	/// </summary>
	public void SlideEnded() {
		meshAnimComp.Play("Sliding Outro");
		StopEffect("Sliding");
	}
	public void SlideCancelled() {
		StopEffect("Sliding");
	}
	
	public void Jumping() {
		meshAnimComp.Play("Jump");
		PlayEffect("Jump");
	}
	
	public void JumpLanded() {
		meshAnimComp.Play("Land");
		PlayEffect("Land");
	}
	
	/// <summary>
	/// Pained Rebound holds off other body animations in UpdateMeshAnimations until it ends.
	/// </summary>
	public void Rebound() {
		meshAnimComp.Play("Pained Rebound");
		PlayEffect("Pain");
	}
	
	public void Died() {
		meshAnimComp.Play("Dead");
		PlayEffect("Death");
	}
	
	/// <summary>
	/// These scripted clips override UpdateMeshAnimations while playing, since it returns early on
	/// each of them.
	/// </summary>
	public void DiveIntoFirehouse() {
		meshAnimComp.Play("Dive Into Firehouse");
	}
	
	public void RescuedByKittiesAfterDeath() {
		meshAnimComp.Play("Rescued By Kitties After Death");
	}
	
	public void RunUpFirehouseStairs() {
		meshAnimComp.Play("Run Up Firehouse Stairs");
	}
	
	public void SlideDownFirehousePole() {
		meshAnimComp.Play("Slide Down Firehouse Pole");
	}
	
	public void RunFromFirehouseMainRoomToChoiceHallway() {
		meshAnimComp.Play("Run From Firehouse Main Room To Choice Hallway");
	}
	
	public void RunFromChoiceHallwayToFirehouseMainRoom() {
		meshAnimComp.Play("Run From Choice Hallway To Firehouse Main Room");
	}
	
	public void JumpToLookingAtScreen() {
		meshAnimComp.Play("Jump To Looking At Screen");
	}
	
	public void JumpFromLookingAtScreen() {
		meshAnimComp.Play("Jump From Looking At Screen");
	}
	
	/// <summary>
	/// Called when the fire's retreat finishes and on destroy; clears the reference even when the
	/// pool is not found.
	/// </summary>
	public void DestroyDeadlyFire() {
		if(deadlyFireObj != null) {
			SpawnPool playerSpecificPool = null;
			PoolManager.Pools.TryGetValue(SideScrollingRunnerAnimation.playerSpecificPool, out playerSpecificPool);
			if(playerSpecificPool != null) {
				playerSpecificPool.Despawn(deadlyFireObj.transform);
			}
		}
		
		deadlyFireObj = null;
	}
	
	/// <summary>
	/// Only obstructions whose damage type is exactly the string Fire produce an effect.
	/// </summary>
	public void SmashedObstruction(ObstructionDamager obstruction) {
		if(obstruction.damageType == "Fire") {
			PlayEffect("Punch Through Fire");
		}
	}
}
