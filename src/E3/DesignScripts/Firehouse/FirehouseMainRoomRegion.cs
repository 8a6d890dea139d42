/*
 * Drives a room as a frame-by-frame state machine once the player runs into its trigger region.
 * Update turns player entry, button presses and calls from other objects into one-frame flags, and
 * acts on them only while the room is in an idle sequence. It then lets UpdateFirehouseSequences
 * run the current sequence. Each sequence is a method that steps through numbered states on a
 * shared timer: it moves the player between stand markers, opens and closes screens and doors by
 * message, and waits for continue presses that advance the state. The mission and daily-reward
 * displays are sub-sequences that hand control back to the sequence that started them, one state
 * past the one they were entered from.
 */
using UnityEngine;

public class FirehouseMainRoomRegion : PlayerSensitiveRegion {
	/// <summary>
	/// Sequences the room can be in. Invalid matches no case in UpdateFirehouseSequences, so
	/// nothing runs; it is set when the player leaves. DownstairsIdle and UpstairsIdle are the only
	/// sequences in which Update acts on the request flags. DisplayMissions and DisplayDailyRewards
	/// are entered from other sequences and return to them.
	/// </summary>
	private enum FirehouseSequence {
		Invalid,
		DownstairsIdle,
		UpstairsIdle,
		Death,
		EndOfLevel,
		EndOfTutorialLevel,
		ShowJustMissions,
		ShowJustDailyRewards,
		ShowTutorialPrompt,
		GoUpstairs,
		GoDownstairs,
		DisplayMissions,
		DisplayDailyRewards,
	}
	
	/// <summary>
	/// Scene loaded through the choice hallway region when the tutorial is chosen; it is also
	/// reported to metrics as the level being started.
	/// </summary>
	private string TutorialSceneName = "Tutorial Zone";

	// Cached components
	private SideScrollingRunnerPlayerAI collidingPlayerAIComp;
	
	// Cached positions
	private Vector3 downstairsStandPos;
	/// <summary>
	/// The downstairs and upstairs stand positions and rotations, including the position above, are
	/// copied from named marker objects in OnSpawned. The sequences use them as teleport targets
	/// for the player.
	/// </summary>
	private Quaternion downstairsStandRot;
	private Vector3 downstairsScreenStandPos;
	private Quaternion downstairsScreenStandRot;
	private Vector3 upstairsStandPos;
	private Quaternion upstairsStandRot;
	private Vector3 upstairsScreenStandPos;
	private Quaternion upstairsScreenStandRot;
	/// <summary>
	/// Found by name in Update and retried each frame while null, so the hallway may appear in the
	/// scene later than this room. The region's sceneToLoad is set just before the player is sent
	/// there.
	/// </summary>
	private GameObject choiceHallwayObj;
	private Vector3 choiceHallwayStandPos;
	private FadeToSceneLoadRegion choiceHallwayRegionComp;

	// Required scene references
	public RandomSpawner outerFireDoor;
	/// <summary>
	/// Both doors are spawners. Update holds all setup and player entry until each has a spawned
	/// object, because the sequences message those objects directly.
	/// </summary>
	public RandomSpawner innerFireDoor;
	public FireDoorAI runButtonScreen;
	
	public MainRoomScreenHandler mainRoomScreenHandlerComp;
	public StoreScreenHandler storeScreenHandlerComp;
	public UILabel mainRoomHazardLabel;
	public UILabel storeHazardLabel;
		
	/// <summary>
	/// Receives a KittyCelebration broadcast at celebratory steps; a receiver is optional.
	/// </summary>
	public GameObject mainRoomIldingKittiesGroup;
	
	public AudioClip textPunctuationSound;
	
	/// <summary>
	/// An initial room plays Death or goes straight to DownstairsIdle on entry, and keeps its outer
	/// door closed at setup. Other rooms open the outer door instantly and play an end-of-level
	/// sequence on the first dive.
	/// </summary>
	public bool isInitialFirehouse;
	public bool isTutorialFirehouse;
	
	/// <summary>
	/// Set once both door spawners have produced objects; until then Update returns right after the
	/// hallway lookups.
	/// </summary>
	private bool handledInitialSetup;
	
	/// <summary>
	/// Makes the end-of-level sequence play only on the first entry into a non-initial room; later
	/// entries go straight to DownstairsIdle.
	/// </summary>
	private bool hasPlayerDivedIntoFirehouse;
	
	/// <summary>
	/// Requests set by button callbacks, remote callers and the idle sequences, and consumed by
	/// Update only in the matching idle sequence. A flag set elsewhere stays set until that idle
	/// sequence is reached, so a store request made during a report takes effect once the room is
	/// back downstairs.
	/// </summary>
	private bool doPlayerEntry, showJustMissions, showJustDailyRewards, showTutorialPrompt, movePlayerUpstairs, movePlayerDownstairs, movePlayerToNextLevel, movePlayerToTutorial;
			
	// Sequence vars
	private FirehouseSequence curFirehouseSequence;
	/// <summary>
	/// Seconds to wait before the current sequence starts ticking; counted down by
	/// UpdateFirehouseSequences. Every SetFirehouseSequence call in this file uses the default of
	/// zero.
	/// </summary>
	private float delayForCurrentSequence;
	
	/// <summary>
	/// Step within the current sequence. SetFirehouseSequence resets it to 0, and it is advanced by
	/// the sequence methods or by one from the continue callbacks. The number of each waiting state
	/// and the number of the step after it must therefore stay adjacent.
	/// </summary>
	private int curSequenceState;
	/// <summary>
	/// Seconds spent in the current step. Most steps set it to zero as they advance, and the next
	/// step waits until it exceeds a threshold.
	/// </summary>
	private float curSequenceTimer;
	
	// Temp fire sequence dumping ground
	public string deadlyFireType;
	public string deadlyFirePool;
	
	/// <summary>
	/// Last fire object spawned by an end-of-level sequence; it keeps its old value when the pool
	/// or prefab lookup fails.
	/// </summary>
	private GameObject deadlyFireObj;	
		
	/// <summary>
	/// Sequence and step that were current before the last SetFirehouseSequence call; the display
	/// sub-sequences use them to resume their caller.
	/// </summary>
	private FirehouseSequence prevFirehouseSequence;
	private int prevSequenceState;
	
	
	// Unity Methods
	public override void Update() {
		base.Update();
		
		// The gamepad A button in DownstairsIdle acts as a shortcut for GoToChoiceHallway. It is
		// read before the DownstairsIdle branch below, so it takes effect in the same frame.
		if(curFirehouseSequence == FirehouseSequence.DownstairsIdle && WiiUButtonInput.GetButtonDown(WiiUGamePadButton.BUTTON_A)) {
			movePlayerToNextLevel = true;
		}
		
		if(choiceHallwayObj == null) {
			choiceHallwayObj = GameObject.Find("Choice Hallway Stand Pos");
			
			if(choiceHallwayObj != null) {
				choiceHallwayStandPos = choiceHallwayObj.transform.position;
			}
		}
			
		if(choiceHallwayRegionComp == null) {
			GameObject choiceHallwayRegion = GameObject.Find("Choice Hallway Region");
			
			if(choiceHallwayRegion != null) {
				choiceHallwayRegionComp = choiceHallwayRegion.GetComponent<FadeToSceneLoadRegion>();
			}
		}

		// Setup room contents at the end of the first frame
		if(!handledInitialSetup) {
			// The doors may be spawned after this component's first Update. Returning here also
			// leaves doPlayerEntry set, so an entry that arrives early is handled once both doors
			// exist.
			if(innerFireDoor.SpawnedObject == null || outerFireDoor.SpawnedObject == null) {
				return;
			}
			
			if(!isInitialFirehouse) {
				outerFireDoor.SpawnedObject.SendMessage("OpenDoorInstantly");
			}
						
			handledInitialSetup = true;
		}
		
		// Entry snaps the player to the downstairs marker and chooses the first sequence. Example:
		// a non-initial room entered for the first time calls PlayerDivedIntoFirehouse and plays
		// EndOfLevel, or EndOfTutorialLevel in a tutorial room; a second entry into the same room
		// goes to DownstairsIdle.
		if(doPlayerEntry) {
			collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
			
			if(isInitialFirehouse) {
								
				hasPlayerDivedIntoFirehouse = true;
				
				// In the initial room, Death plays the run-failed report when the game state asks
				// for it; otherwise the room just idles downstairs.
				if(GameStateManager.Singleton.DeathCelebrationRequired) {
					SetFirehouseSequence(FirehouseSequence.Death);
				} else {
					SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
				}
			} else if(!hasPlayerDivedIntoFirehouse) {
					
				hasPlayerDivedIntoFirehouse = true;
				GlobalManagers.Singleton.PlayerDivedIntoFirehouse();
				
				if(!isTutorialFirehouse) {
					SetFirehouseSequence(FirehouseSequence.EndOfLevel);
				} else {
					SetFirehouseSequence(FirehouseSequence.EndOfTutorialLevel);
				}
			} else {				
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		} else if(curFirehouseSequence == FirehouseSequence.UpstairsIdle) {
			// Upstairs, only the move-downstairs flag is read, and it is cleared every frame
			// whether or not it was acted on.
			if(movePlayerDownstairs) {
				SetFirehouseSequence(FirehouseSequence.GoDownstairs);
			}
			
			movePlayerDownstairs = false;
		} else if(curFirehouseSequence == FirehouseSequence.DownstairsIdle) {
			// Only the first raised request in this order is acted on: missions, daily rewards,
			// tutorial prompt, upstairs, next level, tutorial. All six flags are cleared
			// afterwards, so any others raised in the same frame are dropped.
			if(showJustMissions) {
				SetFirehouseSequence(FirehouseSequence.ShowJustMissions);
			} else if(showJustDailyRewards) {
				SetFirehouseSequence(FirehouseSequence.ShowJustDailyRewards);
			} else if(showTutorialPrompt) {
				SetFirehouseSequence(FirehouseSequence.ShowTutorialPrompt);
			} else if(movePlayerUpstairs) {
				SetFirehouseSequence(FirehouseSequence.GoUpstairs);
			} else if(movePlayerToNextLevel) {
				
				// A random zone scene at hazard 0 is reported to metrics as the level start and
				// set as the hallway region's scene. The player is then moved to the hallway
				// marker and told to run there. Both hallway lookups must have succeeded by now,
				// since the region and marker are used without checks.
				string localizedID = string.Empty;
				string choiceHallwayZoneSceneName = ZoneListManager.Singleton.GetRandomZoneSceneAtHazard(out localizedID, 0);

				
				MetricsManager.Singleton.StartOfLevel(choiceHallwayZoneSceneName);
				choiceHallwayRegionComp.sceneToLoad = choiceHallwayZoneSceneName;
				
				collidingPlayerAIComp.gameObject.transform.position = choiceHallwayStandPos;
				collidingPlayerAIComp.gameObject.SendMessage("RunFromFirehouseMainRoomToChoiceHallway");
			} else if(movePlayerToTutorial) {
				MetricsManager.Singleton.StartOfLevel(TutorialSceneName);
				
				choiceHallwayRegionComp.sceneToLoad = TutorialSceneName;
				
				collidingPlayerAIComp.gameObject.transform.position = choiceHallwayStandPos;
				collidingPlayerAIComp.gameObject.SendMessage("RunFromFirehouseMainRoomToChoiceHallway");
			}
		
			showJustMissions = false;
			showJustDailyRewards = false;
			showTutorialPrompt = false;
			movePlayerUpstairs = false;
			movePlayerToNextLevel = false;
			movePlayerToTutorial = false;
		}
				
		// Cleared here so that each OnPlayerEnter leads to one entry, once the doors exist.
		doPlayerEntry = false;
		
		UpdateFirehouseSequences();
	}
	
	/// <summary>
	/// Records the outgoing sequence and step before resetting; the display sub-sequences rely on
	/// these to resume. Step and timer restart at zero, so the new sequence's method begins at
	/// state 0 on its next tick.
	/// </summary>
	private void SetFirehouseSequence(FirehouseSequence newSequence, float delay = 0f) {
		prevFirehouseSequence = curFirehouseSequence;
		curFirehouseSequence = newSequence;
		
		prevSequenceState = curSequenceState;
		curSequenceState = 0;
		curSequenceTimer = 0f;
		delayForCurrentSequence = delay;
	}
	
	private void UpdateFirehouseSequences() {
		// The delay is counted down before the timer advances, so the timer only measures time
		// after the delay runs out. Example: a 0.5s delay with 0.2s frames returns twice (0.3,
		// then 0.1). The third frame brings the delay to -0.1, clamps it to 0 and adds 0.2 to the
		// timer.
		float dt = Time.deltaTime;
		delayForCurrentSequence -= dt;
		if(delayForCurrentSequence > 0f) {
			return;
		}
		delayForCurrentSequence = 0f;

		curSequenceTimer += dt;
		
		switch(curFirehouseSequence) {
		case FirehouseSequence.Death: {
			UpdateDeathSequence();
			} break;
		
		case FirehouseSequence.EndOfLevel: {
			UpdateEndOfLevelSequence();
			} break;
		
		case FirehouseSequence.EndOfTutorialLevel: {
			UpdateEndOfTutorialLevelSequence();
			} break;

		case FirehouseSequence.ShowJustMissions: {
			UpdateShowJustMissionsSequence();
			} break;
		
		case FirehouseSequence.ShowJustDailyRewards: {
			UpdateShowJustDailyRewardsSequence();
			} break;
		
		case FirehouseSequence.ShowTutorialPrompt: {
			UpdateShowTutorialPromptSequence();
			} break;
		
		case FirehouseSequence.DownstairsIdle: {
			// Idle downstairs rebuilds the main-room UI whenever it is not active, which is the
			// case after any sequence has spawned the empty UI. At the same time it reopens the
			// inner door and the run screen.
			if(!IsDownstairsRoomSetup()) {
				SetupDownstairsRoom();
				
				innerFireDoor.SpawnedObject.SendMessage("OpenDoor");
				runButtonScreen.SendMessage("OpenDoor");
			}
			
            // Outside the tutorial room, this raises the tutorial request, or else the
            // daily-reward request, and Update acts on it next frame.
            if(!isTutorialFirehouse) {
				if(GameStateManager.Singleton.IsTimeForTutorial) {
					showTutorialPrompt = true;
				} else if(GameStateManager.Singleton.IsTimeForDailyRewards) {
					showJustDailyRewards = true;
				}
			}
			} break;
		
		case FirehouseSequence.UpstairsIdle: {
			if(!IsUpstairsRoomSetup()) {
				SetupUpstairsRoom();
			}
			
			// In the tutorial room, reaching the store raises the next-level request. It waits in
			// the flag until the player is back in DownstairsIdle, where Update sends them to the
			// hallway.
			if(isTutorialFirehouse) {
				movePlayerToNextLevel = true;
			}
			} break;
			
		case FirehouseSequence.GoUpstairs: {
			UpdateGoUpstairs();
			} break;
		
		case FirehouseSequence.GoDownstairs: {
			UpdateGoDownstairs();
			} break;
			
		case FirehouseSequence.DisplayMissions: {
			UpdateDisplayMissionsSequence();
			} break;
			
		case FirehouseSequence.DisplayDailyRewards: {
			UpdateDisplayDailyRewardsSequence();
			} break;
		}
	}
	
	// Button callbacks
	public void GenericSequence_ContinueButtonPressed() {
		curSequenceTimer = 0f;
		curSequenceState++;
	}
	
	/// <summary>
	/// Registered as the tweet button's callback and does nothing itself. DisplayMissions only
	/// checks whether the button is still shown when it closes.
	/// </summary>
	public void GenericSequence_TweetKittiesRescuedLastRunButtonPressed() {
	}
	
	/// <summary>
	/// Same step advance as continue, plus a store request that Update acts on once the current
	/// sequence has returned to DownstairsIdle.
	/// </summary>
	public void GenericSequence_GoToGKPurchaseButtonPressed() {
		MetricsManager.Singleton.WentToStore(true);
		movePlayerUpstairs = true;
		curSequenceTimer = 0f;
		curSequenceState++;
	}
	
	/// <summary>
	/// Opens an external page in the platform's browser, then advances as a plain continue would.
	/// </summary>
	public void GenericSequence_GoToHotTinRoofButtonPressed() {
		string url = "http://www.promo-game.example";
		Application.OpenURL(url);
		
		GenericSequence_ContinueButtonPressed();
	}
	
	/// <summary>
	/// Used by the store buttons of the Death and tutorial prompt sequences. The step advance takes
	/// each of them to its screen-closing step, and the upstairs request is carried out once they
	/// return to DownstairsIdle.
	/// </summary>
	public void GenericSequence_GoToStoreButtonPressed() {
		MetricsManager.Singleton.WentToStore(true);
		movePlayerUpstairs = true;
		curSequenceTimer = 0f;
		curSequenceState++;
	}	
	
	/// <summary>
	/// Advances by three rather than one. From the tutorial prompt's waiting state 4 this lands on
	/// state 7, skipping the skip-tutorial steps 5 and 6 and going straight to closing the screen.
	/// The tutorial request is then acted on in DownstairsIdle.
	/// </summary>
	public void TutorialSequence_GoToTutorialButtonPressed() {
		MetricsManager.Singleton.StartedTutorial();
		movePlayerToTutorial = true;
		curSequenceTimer = 0f;
		curSequenceState += 3;
	}	
	
	// Firehouse sequences
	private void UpdateDeathSequence() {
		if(curSequenceState == 0) {
			GUIManager.Singleton.SpawnEmptyUI();
			
			collidingPlayerAIComp.gameObject.SendMessage("RescuedByKittiesAfterDeath");
			
			outerFireDoor.SpawnedObject.SendMessage("CloseDoorInstantly");
			outerFireDoor.SpawnedObject.SendMessage("OpenDoor");
			
			MusicManager.Singleton.PlayMusic(MusicManager.MusicTracks.None, 0.01f);
			
			curSequenceTimer = 0f;
			curSequenceState = 1;
		} else if(curSequenceState == 1) {
			// Each timed step waits until the timer passes its threshold and then restarts it, so
			// the delays add up. The outer door closes 1s after entry, and the screen opens 1.2s
			// (1.1 + 0.1) after that.
			if(curSequenceTimer > 1f) {
				outerFireDoor.SpawnedObject.SendMessage("CloseDoor");
				curSequenceTimer = 0f;
				curSequenceState = 2;
			}
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 1.1f) {
				curSequenceTimer = 0f;
				curSequenceState = 3;
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 0.1f) {
				mainRoomScreenHandlerComp.gameObject.BroadcastMessage("OpenDoor");
				
				collidingPlayerAIComp.gameObject.transform.position = downstairsScreenStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = downstairsScreenStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("JumpToLookingAtScreen");
						
				curSequenceTimer = 0f;
				curSequenceState = 4;
			}
		} else if(curSequenceState == 4) {
			if(curSequenceTimer > 0.5f) {
				string zoneCompletedText = Localization.instance.Get("ID_RUN_COMPLETED");
				
				mainRoomScreenHandlerComp.ShowEndOfLevelWindowElement(zoneCompletedText, string.Empty, 0, 0, 0);
				mainRoomIldingKittiesGroup.BroadcastMessage("KittyCelebration", SendMessageOptions.DontRequireReceiver);
				
				curSequenceTimer = 0f;
				curSequenceState = 5;
			}
		} else if(curSequenceState == 5) {
			if(curSequenceTimer > 1.7f) {
				// The description is built from localized fragments around the last hazard level
				// and the normal and golden kitty counts; the golden count is prefixed with the
				// store's font header.
				string zoneCompletedText = 
					"    " + Localization.instance.Get("ID_RUN_FAILED_DESC_01") + 
					" " + HazardManager.Singleton.LastHazardLevel + 
					", " + Localization.instance.Get("ID_RUN_FAILED_DESC_02") + 
					" " + ScoreManager.Singleton.KittiesRescuedLastZone + 
					" " + Localization.instance.Get("ID_RUN_FAILED_DESC_03") + 
					" " + StoreScreenHandler.GKFontHeader + ScoreManager.Singleton.GoldenKittiesRescuedLastZone + 
					" " + Localization.instance.Get("ID_RUN_FAILED_DESC_04");
				
				mainRoomScreenHandlerComp.SetEndOfLevelWindowElementDesc(zoneCompletedText);
				AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
				
				MusicManager.Singleton.PlayMusic(MusicManager.MusicTracks.Idyllic, 2f);

				curSequenceTimer = 0f;
				curSequenceState = 6;
			}
		} else if(curSequenceState == 6) {
			if(curSequenceTimer > 1f) {
				mainRoomScreenHandlerComp.SetEndOfLevelWindowElementScore(ScoreManager.Singleton.BonusMultForLastHazardLevel, ScoreManager.Singleton.KittyCreditEarnedLastZone, ScoreManager.Singleton.GoldenKittyCreditEarnedLastZone);
				mainRoomScreenHandlerComp.UpdateCurrency();
				AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
				
				curSequenceTimer = 0f;
				curSequenceState = 7;
			}
		} else if(curSequenceState == 7) {
			if(curSequenceTimer > 1.5f) {
				mainRoomScreenHandlerComp.ShowContinueButton(gameObject, "GenericSequence_ContinueButtonPressed");
				
				curSequenceTimer = 0f;
				curSequenceState = 8;
			}
		} else if(curSequenceState == 8) {
			// Waits for either the on-screen continue button, which calls back by name, or a plus
			// press; both advance to state 9.
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_ContinueButtonPressed();
			}
		} else if(curSequenceState == 9) {
			mainRoomScreenHandlerComp.DestroyContinueButton();
			mainRoomScreenHandlerComp.DestroyEndOfLevelWindowElement();
			
			// DisplayMissions records this sequence and state 9, and on return sets the state to
			// 10, which is why the after-action report follows.
			SetFirehouseSequence(FirehouseSequence.DisplayMissions);
		} else if(curSequenceState == 10) {
			mainRoomScreenHandlerComp.ShowAfterActionReportElement();
			AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
			
			curSequenceTimer = 0f;
			curSequenceState = 11;
		} else if(curSequenceState == 11) {
			// The store and skip buttons appear only after the report's earnings sliders have had
			// their full delay. The death celebration is marked done at the same moment.
			if(curSequenceTimer > AfterActionReportElementHandler.EarningsSlidersTotalDelay) {
				mainRoomScreenHandlerComp.ShowGoToStoreButton(gameObject, "GenericSequence_GoToStoreButtonPressed");
				mainRoomScreenHandlerComp.ShowSkipStoreButton(gameObject, "GenericSequence_ContinueButtonPressed");
				
				GameStateManager.Singleton.DeathCelebrationCompleted();
				
				curSequenceTimer = 0f;
				curSequenceState = 12;
			}
		} else if(curSequenceState == 12) {
			// Skip or plus advances to 13. The store button also advances to 13 but also raises
			// the upstairs request, which runs after state 15 returns to DownstairsIdle.
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_ContinueButtonPressed();
			}
		} else if(curSequenceState == 13) {
			mainRoomScreenHandlerComp.gameObject.BroadcastMessage("CloseDoor");
			
			collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("JumpFromLookingAtScreen");
			
			curSequenceTimer = 0f;
			curSequenceState = 14;
		} else if(curSequenceState == 14) {
			if(curSequenceTimer > 0.5f) {
				innerFireDoor.SpawnedObject.SendMessage("OpenDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 15;
			}
		} else if(curSequenceState == 15) {
			if(curSequenceTimer > 0.5f) {
				mainRoomScreenHandlerComp.DestroyGoToStoreButton();
				mainRoomScreenHandlerComp.DestroySkipStoreButton();
				mainRoomScreenHandlerComp.DestroyAfterActionReportElement();
				
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		}
	}
	
	/// <summary>
	/// Plays after the first dive into a non-initial room. The player dives in while a fire spawns
	/// behind the room and slides toward it, the outer door closes, and the hazard-completed
	/// summary and earnings are shown. DisplayMissions runs from state 9, and on resuming at 10 the
	/// player is returned to the downstairs marker before DownstairsIdle.
	/// </summary>
	private void UpdateEndOfLevelSequence() {
		if(curSequenceState == 0) {
			GUIManager.Singleton.SpawnEmptyUI();
			
			collidingPlayerAIComp.gameObject.SendMessage("DiveIntoFirehouse");
			
			MusicManager.Singleton.PlayMusic(MusicManager.MusicTracks.None, 2f);
			
			// Spawn fire!
			SpawnPool spawnPool = null;
			// The fire is optional: a missing pool or prefab skips it without affecting the rest
			// of the sequence.
			PoolManager.Pools.TryGetValue(deadlyFirePool, out spawnPool);
			
			if(spawnPool != null) {
				Transform firePrefab = null;
				
				spawnPool.prefabs.TryGetValue(deadlyFireType, out firePrefab);
				
				if(firePrefab != null) {
					// The fire spawns 30 units behind the room on z and eases out to 12 units
					// behind over 1.5 seconds. With the room at z=100, it travels from 70 to 88.
					Vector3 startPos = gameObject.transform.position;
					startPos.z -= 30f;
					
					Vector3 endPos = gameObject.transform.position;
					endPos.z -= 12f;
					
					Transform spawnedFire = spawnPool.Spawn(firePrefab, startPos, gameObject.transform.rotation);
					deadlyFireObj = spawnedFire.gameObject;
					iTween.MoveTo(deadlyFireObj, iTween.Hash("position", endPos, "time", 1.5f, "easetype", "easeOutExpo"));
				}
			}
			
			curSequenceTimer = 0f;
			curSequenceState = 1;
		} else if(curSequenceState == 1) {
			if(curSequenceTimer > 0.6f) {
				outerFireDoor.SpawnedObject.SendMessage("CloseDoor");
				curSequenceTimer = 0f;
				curSequenceState = 2;
			}
		} else if(curSequenceState == 2) {
			
			if(curSequenceTimer > 1.1f) {
				curSequenceTimer = 0f;
				curSequenceState = 3;
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 0.1f) {
				mainRoomScreenHandlerComp.gameObject.BroadcastMessage("OpenDoor");
				
				collidingPlayerAIComp.gameObject.transform.position = downstairsScreenStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = downstairsScreenStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("JumpToLookingAtScreen");
						
				curSequenceTimer = 0f;
				curSequenceState = 4;
			}
		} else if(curSequenceState == 4) {
			if(curSequenceTimer > 0.5f) {
				string zoneCompletedText = 
					Localization.instance.Get("ID_HAZARD") + " " + HazardManager.Singleton.LastHazardLevel + " " + Localization.instance.Get("ID_COMPLETED") + "\n";
				
				mainRoomScreenHandlerComp.ShowEndOfLevelWindowElement(zoneCompletedText, string.Empty, 0, 0, 0);
				mainRoomIldingKittiesGroup.BroadcastMessage("KittyCelebration", SendMessageOptions.DontRequireReceiver);
				
				curSequenceTimer = 0f;
				curSequenceState = 5;
			}
		} else if(curSequenceState == 5) {
			if(curSequenceTimer > 1.7f) {
				string zoneCompletedText = 
					"    " + Localization.instance.Get("ID_RUN_SUCCESS_DESC_01") + 
					" " + ScoreManager.Singleton.KittiesRescuedLastZone + 
					" " + Localization.instance.Get("ID_RUN_SUCCESS_DESC_02") + 
					" " + StoreScreenHandler.GKFontHeader + ScoreManager.Singleton.GoldenKittiesRescuedLastZone + 
					" " + Localization.instance.Get("ID_RUN_SUCCESS_DESC_03") + 
					"\n";
				
				mainRoomScreenHandlerComp.SetEndOfLevelWindowElementDesc(zoneCompletedText);
				AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
				
				MusicManager.Singleton.PlayMusic(MusicManager.MusicTracks.Idyllic, 2f);

				curSequenceTimer = 0f;
				curSequenceState = 6;
			}
		} else if(curSequenceState == 6) {
			if(curSequenceTimer > 1f) {
				mainRoomScreenHandlerComp.SetEndOfLevelWindowElementScore(ScoreManager.Singleton.BonusMultForLastHazardLevel, ScoreManager.Singleton.KittyCreditEarnedLastZone, ScoreManager.Singleton.GoldenKittyCreditEarnedLastZone);
				mainRoomScreenHandlerComp.UpdateCurrency();
				AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
				
				curSequenceTimer = 0f;
				curSequenceState = 7;
			}
		} else if(curSequenceState == 7) {
			if(curSequenceTimer > 1.5f) {
				mainRoomScreenHandlerComp.ShowContinueButton(gameObject, "GenericSequence_ContinueButtonPressed");
				
				curSequenceTimer = 0f;
				curSequenceState = 8;
			}
		} else if(curSequenceState == 8) {
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_ContinueButtonPressed();
			}
		} else if(curSequenceState == 9) {
			mainRoomScreenHandlerComp.DestroyContinueButton();
			mainRoomScreenHandlerComp.DestroyEndOfLevelWindowElement();
			
			SetFirehouseSequence(FirehouseSequence.DisplayMissions);
		} else if(curSequenceState == 10) {			
			// Reached on return from DisplayMissions, which entered at state 9 and resumes at 9 +
			// 1.
			mainRoomScreenHandlerComp.gameObject.BroadcastMessage("CloseDoor");
			
			collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("JumpFromLookingAtScreen");
			
			curSequenceTimer = 0f;
			curSequenceState = 11;
		} else if(curSequenceState == 11) {
			if(curSequenceTimer > 0.5f) {
				innerFireDoor.SpawnedObject.SendMessage("OpenDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 12;
			}
		} else if(curSequenceState == 12) {
			if(curSequenceTimer > 0.5f) {
				mainRoomScreenHandlerComp.DestroyContinueButton();		
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		}
	}
	
	/// <summary>
	/// Awards 150 kitty credits once at state 0, then runs the same dive, fire and door steps as
	/// EndOfLevel, but shows a tutorial-complete text window instead of scores. After the continue
	/// press it closes the screen. At state 9 it reports the finished tutorial, raises the upstairs
	/// request and idles downstairs, so Update moves the player to the store next.
	/// </summary>
	private void UpdateEndOfTutorialLevelSequence() {
		if(curSequenceState == 0) {
			ScoreManager.Singleton.AddEarnedKittyCredits(150);
		
			GUIManager.Singleton.SpawnEmptyUI();
			
			collidingPlayerAIComp.gameObject.SendMessage("DiveIntoFirehouse");
			
			// Spawn fire!
			SpawnPool spawnPool = null;
			PoolManager.Pools.TryGetValue(deadlyFirePool, out spawnPool);
			
			if(spawnPool != null) {
				Transform firePrefab = null;
				
				spawnPool.prefabs.TryGetValue(deadlyFireType, out firePrefab);
				
				if(firePrefab != null) {
					Vector3 startPos = gameObject.transform.position;
					startPos.z -= 30f;
					
					Vector3 endPos = gameObject.transform.position;
					endPos.z -= 12f;
					
					Transform spawnedFire = spawnPool.Spawn(firePrefab, startPos, gameObject.transform.rotation);
					deadlyFireObj = spawnedFire.gameObject;
					iTween.MoveTo(deadlyFireObj, iTween.Hash("position", endPos, "time", 1.5f, "easetype", "easeOutExpo"));
				}
			}
						
			curSequenceTimer = 0f;
			curSequenceState = 1;
		} else if(curSequenceState == 1) {
			if(curSequenceTimer > 0.6f) {
				outerFireDoor.SpawnedObject.SendMessage("CloseDoor");
				curSequenceTimer = 0f;
				curSequenceState = 2;
			}
		} else if(curSequenceState == 2) {
			
			if(curSequenceTimer > 1.1f) {
				curSequenceTimer = 0f;
				curSequenceState = 3;
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 0.1f) {
				mainRoomScreenHandlerComp.gameObject.BroadcastMessage("OpenDoor");
				
				collidingPlayerAIComp.gameObject.transform.position = downstairsScreenStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = downstairsScreenStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("JumpToLookingAtScreen");
						
				curSequenceTimer = 0f;
				curSequenceState = 4;
			}
		} else if(curSequenceState == 4) {
			if(curSequenceTimer > 0.5f) {
				
				string zoneCompletedText = 
					"             " + Localization.instance.Get("ID_TUTORIAL_COMPLETE_DESC_01") + " " + StoreScreenHandler.kSymbol + 
					"\n       " + Localization.instance.Get("ID_TUTORIAL_COMPLETE_DESC_02") + " " + StoreScreenHandler.GKFontHeader + Localization.instance.Get("ID_TUTORIAL_COMPLETE_DESC_03") +" " + StoreScreenHandler.GKSymbol + 
					"\n" + Localization.instance.Get("ID_TUTORIAL_COMPLETE_DESC_04") + "\n";
				
				mainRoomScreenHandlerComp.ShowTextWindowElement(zoneCompletedText);
				
				curSequenceTimer = 0f;
				curSequenceState = 5;
			}
		} else if(curSequenceState == 5) {
			if(curSequenceTimer > 0.5f) {
				mainRoomScreenHandlerComp.ShowContinueButton(gameObject, "GenericSequence_ContinueButtonPressed");
				
				curSequenceTimer = 0f;
				curSequenceState = 6;
			}
		} else if(curSequenceState == 6) {
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_ContinueButtonPressed();
			}
		} else if(curSequenceState == 7) {
			mainRoomScreenHandlerComp.DestroyTextWindowElement();
			mainRoomScreenHandlerComp.DestroyContinueButton();
			
			mainRoomScreenHandlerComp.gameObject.BroadcastMessage("CloseDoor");
			
			collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("JumpFromLookingAtScreen");
			
			curSequenceTimer = 0f;
			curSequenceState = 8;
		} else if(curSequenceState == 8) {
			if(curSequenceTimer > 0.5f) {
				innerFireDoor.SpawnedObject.SendMessage("OpenDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 9;
			}
		} else if(curSequenceState == 9) {
			if(curSequenceTimer > 0.5f) {
				MetricsManager.Singleton.FinishedTutorial();
				movePlayerUpstairs = true;
				GlobalManagers.Singleton.TutorialCompleted();
				
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		}
	}
		
	/// <summary>
	/// Closes the run screen, then the inner door 0.2s later, then 0.2s after that opens the main
	/// screen and moves the player to it. It hands off to DisplayMissions at state 3 and resumes at
	/// 4. It then closes the screen, reopens the inner door after 0.5s, and idles downstairs after
	/// 0.5s more.
	/// </summary>
	private void UpdateShowJustMissionsSequence() {
		if(curSequenceState == 0) {
			GUIManager.Singleton.SpawnEmptyUI();
						
			runButtonScreen.SendMessage("CloseDoor");
			
			curSequenceTimer = 0f;
			curSequenceState = 1;
		} else if(curSequenceState == 1) {
			if(curSequenceTimer > 0.2f) {
				innerFireDoor.SpawnedObject.SendMessage("CloseDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 2;
			}
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 0.2f) {
				mainRoomScreenHandlerComp.gameObject.BroadcastMessage("OpenDoor");
				
				collidingPlayerAIComp.gameObject.transform.position = downstairsScreenStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = downstairsScreenStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("JumpToLookingAtScreen");
				
				mainRoomScreenHandlerComp.DestroyContinueButton();
				mainRoomScreenHandlerComp.DestroyTextWindowElement();
				
				curSequenceTimer = 0f;
				curSequenceState = 3;
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 0.3f) {
				SetFirehouseSequence(FirehouseSequence.DisplayMissions);
			}
		} else if(curSequenceState == 4) {						
			mainRoomScreenHandlerComp.gameObject.BroadcastMessage("CloseDoor");
			
			collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("JumpFromLookingAtScreen");
			
			curSequenceTimer = 0f;
			curSequenceState = 5;
		} else if(curSequenceState == 5) {
			if(curSequenceTimer > 0.5f) {
				innerFireDoor.SpawnedObject.SendMessage("OpenDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 6;
			}
		} else if(curSequenceState == 6) {
			if(curSequenceTimer > 0.5f) {
				mainRoomScreenHandlerComp.DestroyContinueButton();		
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		}
	}
	
	/// <summary>
	/// Shows all three missions, then checks each in order. A mission whose update succeeds gets a
	/// 3s pause before its element is rebuilt and currency refreshed. The timer is then set to 1,
	/// so the next check fires on the next frame, while a failed check waits 1s. Example, with the
	/// first mission succeeding and the second failing: 0.5s, check first, 3s, check second at
	/// once, 1s, check third.
	/// </summary>
	public void UpdateDisplayMissionsSequence() {
		if(curSequenceState == 0) {
			// State 0 falls through to state 1 in the same call, since the block below is a
			// separate if.
			curSequenceState = 1;
		}
		
		if(curSequenceState == 1) {
			AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
			mainRoomScreenHandlerComp.ShowFirstMissionElement();
			mainRoomScreenHandlerComp.ShowSecondMissionElement();
			mainRoomScreenHandlerComp.ShowThirdMissionElement();
			mainRoomScreenHandlerComp.UpdateCurrency();
			
			curSequenceTimer = 0f;
			curSequenceState = 2;
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 0.5f) {
				bool succeeded = mainRoomScreenHandlerComp.UpdateFirstMissionElement();
				
				curSequenceState = 4;
				curSequenceTimer = 0f;
				if(succeeded) {
					curSequenceState = 3;
				}
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 3f) {
				mainRoomScreenHandlerComp.UpdateCurrency();
				AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
				mainRoomScreenHandlerComp.DestroyFirstMissionElement();
				mainRoomScreenHandlerComp.ShowFirstMissionElement();
				curSequenceState = 4;
				curSequenceTimer = 1f;
			}
		} else if(curSequenceState == 4) {
			if(curSequenceTimer > 1f) {
				bool succeeded = mainRoomScreenHandlerComp.UpdateSecondMissionElement();
				
				curSequenceState = 6;
				curSequenceTimer = 0f;
				if(succeeded) {
					curSequenceState = 5;
				}
			}
		} else if(curSequenceState == 5) {
			if(curSequenceTimer > 3f) {
				mainRoomScreenHandlerComp.UpdateCurrency();
				AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
				mainRoomScreenHandlerComp.DestroySecondMissionElement();
				mainRoomScreenHandlerComp.ShowSecondMissionElement();
				curSequenceState = 6;
				curSequenceTimer = 1f;
			}
		} else if(curSequenceState == 6) {
			if(curSequenceTimer > 1f) {
				bool succeeded = mainRoomScreenHandlerComp.UpdateThirdMissionElement();
				
				curSequenceState = 8;
				curSequenceTimer = 0f;
				if(succeeded) {
					curSequenceState = 7;
				}
			}
		} else if(curSequenceState == 7) {
			if(curSequenceTimer > 3f) {
				mainRoomScreenHandlerComp.UpdateCurrency();
				AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
				mainRoomScreenHandlerComp.DestroyThirdMissionElement();
				mainRoomScreenHandlerComp.ShowThirdMissionElement();
				curSequenceState = 8;
				curSequenceTimer = 1f;
			}
		} else if(curSequenceState == 8) {
			mainRoomScreenHandlerComp.ShowContinueButton(gameObject, "GenericSequence_ContinueButtonPressed");
			
			curSequenceTimer = 0f;
			curSequenceState = 9;
		} else if(curSequenceState == 9) {
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_ContinueButtonPressed();
			}
		} else if(curSequenceState == 10) {
			mainRoomScreenHandlerComp.DestroyFirstMissionElement();
			mainRoomScreenHandlerComp.DestroySecondMissionElement();
			mainRoomScreenHandlerComp.DestroyThirdMissionElement();
			
			// Closing the mission display clears all goal progress and saves mission data before
			// the leaderboard view. The stored best score is raised when the last score beats it.
			MissionManager.Singleton.ClearAllGoalProgress();
			MissionManager.Singleton.SaveMissionData();
			
			curSequenceTimer = 0f;
			curSequenceState = 11;

			// If were have a new leaderboard score, store it
			if(ScoreManager.Singleton.LastLeaderboardScore > ScoreManager.Singleton.HighestLeaderboardScore) {
				ScoreManager.Singleton.HighestLeaderboardScore = ScoreManager.Singleton.LastLeaderboardScore;
			}
			
			mainRoomScreenHandlerComp.DestroyContinueButton();
			mainRoomScreenHandlerComp.ShowLeaderboardElement(ScoreManager.Singleton.LastLeaderboardScore, ScoreManager.Singleton.HighestLeaderboardScore);
			mainRoomScreenHandlerComp.ShowTweetScoreButton(gameObject, "GenericSequence_TweetKittiesRescuedLastRunButtonPressed");
			mainRoomScreenHandlerComp.ShowContinueButton(gameObject, "GenericSequence_ContinueButtonPressed");
			AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
			
			curSequenceTimer = 0f;
			curSequenceState = 11;
		} else if(curSequenceState == 11) {
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_ContinueButtonPressed();
			}
		} else if(curSequenceState == 12) {
			// The tweet metric is recorded only if the tweet button is still shown as the view
			// closes.
			if(mainRoomScreenHandlerComp.IsTweetScoreButtonShown()) {
				MetricsManager.Singleton.ScoreTweet(GameStateManager.Singleton.IsTimeForRewardedTweet, true);
			}
			
			mainRoomScreenHandlerComp.DestroyTweetScoreButton();
			mainRoomScreenHandlerComp.DestroyLeaderboardElement();
			mainRoomScreenHandlerComp.DestroyContinueButton();
			
			// prevSequenceState is copied first because SetFirehouseSequence overwrites it.
			// Example: Death entered this sub-sequence at its state 9, so it resumes at 10.
			int prevState = prevSequenceState;
			SetFirehouseSequence(prevFirehouseSequence);
			curSequenceState = prevState + 1;
		}
	}
	
	/// <summary>
	/// Follows the same steps as ShowJustMissions, but hands off to DisplayDailyRewards. On return
	/// at state 4 it closes the screen, reopens the inner door and idles downstairs.
	/// </summary>
	private void UpdateShowJustDailyRewardsSequence() {
		if(curSequenceState == 0) {
			GUIManager.Singleton.SpawnEmptyUI();
			
			runButtonScreen.SendMessage("CloseDoor");
			
			curSequenceTimer = 0f;
			curSequenceState = 1;
		} else if(curSequenceState == 1) {
			if(curSequenceTimer > 0.2f) {
				innerFireDoor.SpawnedObject.SendMessage("CloseDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 2;
			}
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 0.2f) {
				mainRoomScreenHandlerComp.gameObject.BroadcastMessage("OpenDoor");
				
				collidingPlayerAIComp.gameObject.transform.position = downstairsScreenStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = downstairsScreenStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("JumpToLookingAtScreen");
				
				curSequenceTimer = 0f;
				curSequenceState = 3;
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 0.3f) {
				SetFirehouseSequence(FirehouseSequence.DisplayDailyRewards);
			}
		} else if(curSequenceState == 4) {						
			mainRoomScreenHandlerComp.gameObject.BroadcastMessage("CloseDoor");
			
			collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("JumpFromLookingAtScreen");
			
			curSequenceTimer = 0f;
			curSequenceState = 5;
		} else if(curSequenceState == 5) {
			if(curSequenceTimer > 0.5f) {
				innerFireDoor.SpawnedObject.SendMessage("OpenDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 6;
			}
		} else if(curSequenceState == 6) {
			if(curSequenceTimer > 0.5f) {
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		}
	}
	
	/// <summary>
	/// After the usual walk to the screen, shows the start text with tutorial and skip buttons and
	/// waits at state 4, where plus picks the tutorial and jumps to 7. Skip advances to 5: it
	/// completes the tutorial in game state, awards 150 credits, swaps the text and offers a store
	/// button, which (or plus) moves from 6 to 7 and requests the store. From 7 the screen closes,
	/// the inner door reopens and the screen is reset before idling downstairs.
	/// </summary>
	private void UpdateShowTutorialPromptSequence() {
		if(curSequenceState == 0) {
			GUIManager.Singleton.SpawnEmptyUI();
			
			runButtonScreen.SendMessage("CloseDoor");
			
			curSequenceTimer = 0f;
			curSequenceState = 1;
		} else if(curSequenceState == 1) {
			if(curSequenceTimer > 0.2f) {
				innerFireDoor.SpawnedObject.SendMessage("CloseDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 2;
			}
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 0.2f) {
				mainRoomScreenHandlerComp.gameObject.BroadcastMessage("OpenDoor");
				
				collidingPlayerAIComp.gameObject.transform.position = downstairsScreenStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = downstairsScreenStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("JumpToLookingAtScreen");
				
				curSequenceTimer = 0f;
				curSequenceState = 3;
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 0.3f) {
				mainRoomScreenHandlerComp.ShowTextWindowElement(Localization.instance.Get("ID_TUTORIAL_START_DESC"));
				mainRoomIldingKittiesGroup.BroadcastMessage("KittyCelebration", SendMessageOptions.DontRequireReceiver);
				
				mainRoomScreenHandlerComp.ShowTutorialButton(gameObject, "TutorialSequence_GoToTutorialButtonPressed");
				mainRoomScreenHandlerComp.ShowSkipStoreButton(gameObject, "GenericSequence_ContinueButtonPressed");
				
				curSequenceTimer = 0f;
				curSequenceState = 4;
			}
		} else if(curSequenceState == 4) {				
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				TutorialSequence_GoToTutorialButtonPressed();
			}
		} else if(curSequenceState == 5) {
			MetricsManager.Singleton.SkippedTutorial();
			GameStateManager.Singleton.TutorialCompleted();
			
			mainRoomScreenHandlerComp.DestroyTutorialButton();
			
			ScoreManager.Singleton.AddEarnedKittyCredits(150);
			
			mainRoomScreenHandlerComp.UpdateCurrency();
			mainRoomScreenHandlerComp.UpdateTextWindowElement(Localization.instance.Get("ID_TUTORIAL_SKIP_DESC"));
			AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
			
			mainRoomScreenHandlerComp.ShowGoToStoreButton(gameObject, "GenericSequence_GoToStoreButtonPressed");
			
			curSequenceTimer = 0f;
			curSequenceState = 6;
		} else if(curSequenceState == 6) {						
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_GoToStoreButtonPressed();
			}
		} else if(curSequenceState == 7) {
			mainRoomScreenHandlerComp.gameObject.BroadcastMessage("CloseDoor");
			
			collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("JumpFromLookingAtScreen");
			
			curSequenceTimer = 0f;
			curSequenceState = 8;
		} else if(curSequenceState == 8) {
			if(curSequenceTimer > 0.5f) {
				innerFireDoor.SpawnedObject.SendMessage("OpenDoor");
				
				curSequenceTimer = 0f;
				curSequenceState = 9;
			}
		} else if(curSequenceState == 9) {
			if(curSequenceTimer > 0.5f) {				
				mainRoomScreenHandlerComp.ResetScreen();
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		}
	}
	
	/// <summary>
	/// State 0 jumps straight to closing at 12 when no reward is due. Otherwise a calculating text
	/// with animated dots shows for 2s, then the reward type picks the small (5) or large (7) text.
	/// Both paths show continue and wait at 9. Continue leads through 10 to 12, which tears down
	/// the window and buttons and resumes the caller one state past where it left.
	/// </summary>
	public void UpdateDisplayDailyRewardsSequence() {
		if(curSequenceState == 0) {
			if(GameStateManager.Singleton.IsTimeForDailyRewards) {
				curSequenceState = 1;
			} else {
				curSequenceState = 12;
			}
		} else if(curSequenceState == 1) {
			string displayDailyRewardsText = Localization.instance.Get("ID_DAILYREWARD_CALCULATING");
			
			mainRoomScreenHandlerComp.ShowTextWindowElement(displayDailyRewardsText);
			AudioSourceEx.PlayClipAtPointModulated(textPunctuationSound, gameObject.transform.position, 0.9f, 1.1f, 0.9f, 1.1f);
			mainRoomScreenHandlerComp.SetTextWindowElementDotDotDot(true);
			
			curSequenceTimer = 0f;
			curSequenceState = 2;
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 2f) {
				mainRoomScreenHandlerComp.SetTextWindowElementDotDotDot(false);
				mainRoomIldingKittiesGroup.BroadcastMessage("KittyCelebration", SendMessageOptions.DontRequireReceiver);
				
				GameStateManager.DailyRewards dailyReward = GameStateManager.Singleton.CurDailyReward;
				if(dailyReward == GameStateManager.DailyRewards.SmallGKAmount) {
					curSequenceTimer = 0f;
					curSequenceState = 5;
				} else if(dailyReward == GameStateManager.DailyRewards.LargeGKAmount) {
					curSequenceTimer = 0f;
					curSequenceState = 7;
				}
				
				// Marks the reward as shown and refreshes currency in the same step that picks the
				// text.
				GameStateManager.Singleton.DailyRewardDisplayed();
				mainRoomScreenHandlerComp.UpdateCurrency();
			}
		} else if(curSequenceState == 5) {
			string dailyRewardsText = 
				Localization.instance.Get("ID_DAILYREWARD") + " " + StoreScreenHandler.GKFontHeader + GameStateManager.Singleton.SmallDailyGKRewardAmount + StoreScreenHandler.GKSymbol + "[-]\n\n" + Localization.instance.Get("ID_DAILYREWARD_DESC_SMALL");
			
			mainRoomScreenHandlerComp.UpdateTextWindowElement(dailyRewardsText);
			
			curSequenceTimer = 0f;
			curSequenceState = 6;
		} else if(curSequenceState == 6) {						
			mainRoomScreenHandlerComp.ShowContinueButton(gameObject, "GenericSequence_ContinueButtonPressed");
			
			curSequenceTimer = 0f;
			curSequenceState = 9;
		} else if(curSequenceState == 7) {
			string dailyRewardsText = Localization.instance.Get("ID_DAILYREWARD") + " " + StoreScreenHandler.GKFontHeader + GameStateManager.Singleton.LargeDailyGKRewardAmount + StoreScreenHandler.GKSymbol + "[-]\n\n" + Localization.instance.Get("ID_DAILYREWARD_DESC_LARGE");
						
			mainRoomScreenHandlerComp.UpdateTextWindowElement(dailyRewardsText);
			
			curSequenceTimer = 0f;
			curSequenceState = 8;
		} else if(curSequenceState == 8) {						
			mainRoomScreenHandlerComp.ShowContinueButton(gameObject, "GenericSequence_ContinueButtonPressed");
			
			curSequenceTimer = 0f;
			curSequenceState = 9;
		} else if(curSequenceState == 9) {
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_ContinueButtonPressed();
			}
		} else if(curSequenceState == 10) {		
			curSequenceState = 12;
		} else if(curSequenceState == 11) {	
			if(WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
				GenericSequence_GoToHotTinRoofButtonPressed();
			}
		} else if(curSequenceState == 12) {		
			mainRoomScreenHandlerComp.DestroyTextWindowElement();	
			mainRoomScreenHandlerComp.DestroyContinueButton();	
			
			mainRoomScreenHandlerComp.DestroyGoToStoreButton();
			mainRoomScreenHandlerComp.DestroySkipStoreButton();
						
			
			// Same resume as in DisplayMissions: ShowJustDailyRewards entered at state 3, so it
			// resumes at 4.
			int prevState = prevSequenceState;
			SetFirehouseSequence(prevFirehouseSequence);
			curSequenceState = prevState + 1;	
		}
	}
	
	/// <summary>
	/// Teleports the player to the upstairs marker and tells them to run up the stairs. The store
	/// screen opens after 1s. After 0.5s more the player is placed at the upstairs screen marker
	/// and the room switches to UpstairsIdle, which builds the store UI.
	/// </summary>
	private void UpdateGoUpstairs() {
		if(curSequenceState == 0) {
			GUIManager.Singleton.SpawnEmptyUI();
			
			collidingPlayerAIComp.gameObject.transform.position = upstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = upstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("RunUpFirehouseStairs");
			
			curSequenceState = 1;
			curSequenceTimer = 0f;
		} else if(curSequenceState == 1) {
			if(curSequenceTimer > 1f) {
				storeScreenHandlerComp.gameObject.BroadcastMessage("OpenDoor");
				
				curSequenceState = 2;
				curSequenceTimer = 0f;
			}
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 0.5f) {
				collidingPlayerAIComp.gameObject.transform.position = upstairsScreenStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = upstairsScreenStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("JumpToLookingAtScreen");
								
				curSequenceState = 3;
				curSequenceTimer = 0f;
				
				SetFirehouseSequence(FirehouseSequence.UpstairsIdle);
			}
		} else if(curSequenceState == 3) {
			if(curSequenceTimer > 0.5f) {
				SetFirehouseSequence(FirehouseSequence.UpstairsIdle);
			}
		}
	}
	
	/// <summary>
	/// Closes the store screen and steps the player off it. 0.2s later the player is placed at the
	/// downstairs marker sliding down the pole, and 0.5s after that the room idles downstairs,
	/// where the main-room UI is rebuilt.
	/// </summary>
	private void UpdateGoDownstairs() {
		if(curSequenceState == 0) {
			storeScreenHandlerComp.gameObject.BroadcastMessage("CloseDoor");
			
			collidingPlayerAIComp.gameObject.transform.position = upstairsStandPos;
			collidingPlayerAIComp.gameObject.transform.rotation = upstairsStandRot;
			collidingPlayerAIComp.gameObject.SendMessage("JumpFromLookingAtScreen");
			GUIManager.Singleton.SpawnEmptyUI();
			
			curSequenceState = 1;
			curSequenceTimer = 0f;
		} else if(curSequenceState == 1) {
			if(curSequenceTimer > 0.2f) {
				collidingPlayerAIComp.gameObject.transform.position = downstairsStandPos;
				collidingPlayerAIComp.gameObject.transform.rotation = downstairsStandRot;
				collidingPlayerAIComp.gameObject.SendMessage("SlideDownFirehousePole");
								
				curSequenceState = 2;
				curSequenceTimer = 0f;
			}
		} else if(curSequenceState == 2) {
			if(curSequenceTimer > 0.5f) {
				SetFirehouseSequence(FirehouseSequence.DownstairsIdle);
			}
		}
	}
		
	/// <summary>
	/// Copies the four stand markers found by name. It stops at the first missing marker after
	/// printing an error, so later markers keep their previous values and the currency display is
	/// not cleared.
	/// </summary>
	public void OnSpawned() {
		GameObject markerObj;
		
		// Setup spawn markers
		markerObj = GameObject.Find("Firehouse Main Room Downstairs Stand Pos");
		if(markerObj == null) {
			print("Error - FirehouseMainRoomRegion '" + gameObject.name + "' lacks a 'Firehouse Main Room Downstairs Stand Pos' object.");
			return;
		}
		
		downstairsStandPos = markerObj.transform.position;
		downstairsStandRot = markerObj.transform.rotation;
		
		markerObj = GameObject.Find("Firehouse Main Room Downstairs Screen Stand Pos");
		if(markerObj == null) {
			print("Error - FirehouseMainRoomRegion '" + gameObject.name + "' lacks a 'Firehouse Main Room Downstairs Screen Stand Pos' object.");
			return;
		}
		
		downstairsScreenStandPos = markerObj.transform.position;
		downstairsScreenStandRot = markerObj.transform.rotation;
		
		markerObj = GameObject.Find("Firehouse Main Room Upstairs Stand Pos");
		if(markerObj == null) {
			print("Error - FirehouseMainRoomRegion '" + gameObject.name + "' lacks a 'Firehouse Main Room Upstairs Stand Pos' object.");
			return;
		}
		
		upstairsStandPos = markerObj.transform.position;
		upstairsStandRot = markerObj.transform.rotation;
		
		markerObj = GameObject.Find("Firehouse Main Room Upstairs Screen Stand Pos");
		if(markerObj == null) {
			print("Error - FirehouseMainRoomRegion '" + gameObject.name + "' lacks a 'Firehouse Main Room Upstairs Screen Stand Pos' object.");
			return;
		}
		
		upstairsScreenStandPos = markerObj.transform.position;
		upstairsScreenStandRot = markerObj.transform.rotation;
		
		mainRoomScreenHandlerComp.ClearCurrency();
	}
	
	public void OnDespawned() {
	}
	
	/// <summary>
	/// Writes the same hazard text to the main-room and store labels; called whenever either UI is
	/// rebuilt.
	/// </summary>
	public void UpdateHazardDisplays() {
		string displayText = Localization.instance.Get("ID_DISPLAY_HAZARDLEVEL") + "\n" + HazardManager.Singleton.CurHazardLevel;
		mainRoomHazardLabel.text = displayText;
		storeHazardLabel.text = displayText;
	}
	
	// RoomContent management functions
	private bool IsDownstairsRoomSetup() {
		// An active main-room UI counts as the downstairs room being set up.
		if(GUIManager.Singleton.IsFirehouseMainRoomUIActive()) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Spawns the main-room UI and points its three buttons at this object. Each name must resolve
	/// once the UI is spawned, because the lookups are used unchecked.
	/// </summary>
	private void SetupDownstairsRoom() {
		GUIManager.Singleton.SpawnFirehouseMainRoomUI();
		UpdateHazardDisplays();
		
		foreach(string buttonName in new string[] { "UI Missions Button", "UI Store Button", "UI Run Button" }) {
			GameObject.Find(buttonName).GetComponent<UIButtonMessage>().target = gameObject;
		}
	}
	
	private bool IsUpstairsRoomSetup() {
		if(GUIManager.Singleton.IsFirehouseShopUIActive()) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Spawns the store UI and wires both pole buttons to call GoDownstairs on this object.
	/// </summary>
	private void SetupUpstairsRoom() {
		GUIManager.Singleton.SpawnFirehouseShopUI();
		UpdateHazardDisplays();
		
		GameObject buttonObj;

		buttonObj = GameObject.Find("UI Pole Button 1");
		UIButtonMessage msg = buttonObj.GetComponent<UIButtonMessage>();
		msg.target = gameObject;
		msg.functionName = "GoDownstairs";

		buttonObj = GameObject.Find("UI Pole Button 2");
		msg = buttonObj.GetComponent<UIButtonMessage>();
		msg.target = gameObject;
		msg.functionName = "GoDownstairs";
	}
	
	// Remote callers
	public void ShowJustMissions() {
		// Remote calls are ignored unless the room is idle in the matching place, so presses
		// during a sequence do nothing.
		if(curFirehouseSequence != FirehouseSequence.DownstairsIdle) {
			return;
		}
		
		showJustMissions = true;
	}
	
	public void GoUpstairs() { 
		if(curFirehouseSequence != FirehouseSequence.DownstairsIdle) {
			return;
		}
		
		MetricsManager.Singleton.WentToStore(false);
		movePlayerUpstairs = true;
	}
	
	public void GoDownstairs() { 
		if(curFirehouseSequence != FirehouseSequence.UpstairsIdle) {
			return;
		}
		
		// The player leaves only when the store is idle, showing categories or has no sequence.
		// Otherwise the press is passed to the store as BackButtonPressed and the player stays
		// upstairs.
		if(storeScreenHandlerComp.CurSequence == StoreScreenHandler.StoreScreenSequence.Invalid || storeScreenHandlerComp.CurSequence == StoreScreenHandler.StoreScreenSequence.Idle || storeScreenHandlerComp.CurSequence == StoreScreenHandler.StoreScreenSequence.ShowCategoryButtons) {
			movePlayerDownstairs = true;
		} else {
		    storeScreenHandlerComp.SendMessage("BackButtonPressed");
		}
	}
	
	public void GoToChoiceHallway() {
		if(curFirehouseSequence != FirehouseSequence.DownstairsIdle) {
			return;
		}
		
		movePlayerToNextLevel = true;
	}
	
	// Event callbacks
	public override void OnPlayerEnter(SideScrollingRunnerPlayerAI enteringPlayerAIComp) {
		// The entering player becomes the target of every sequence step. Manual input and
		// side-scrolling correction are turned off so the sequences alone position the player; the
		// entry itself is handled in Update.
		base.OnPlayerEnter(enteringPlayerAIComp);
		
		collidingPlayerAIComp = enteringPlayerAIComp;
		
		// Clamp total XY movement of the player we are colliding with
		collidingPlayerAIComp.ManualInputEnabled = false;
		collidingPlayerAIComp.SideScrollingCorrectionEnabled = false;
		
		doPlayerEntry = true;
	}
	
	public override void OnPlayerExit(SideScrollingRunnerPlayerAI exitingPlayerAIComp) {
		// Leaving drops the player reference and cancels any pending entry. It also sets Invalid,
		// so no sequence step runs against the missing player, and the empty UI replaces whatever
		// was shown.
		base.OnPlayerExit(exitingPlayerAIComp);
		
		collidingPlayerAIComp = null;
		
		doPlayerEntry = false;
		SetFirehouseSequence(FirehouseSequence.Invalid);
		
		GUIManager.Singleton.SpawnEmptyUI();
	}
}
