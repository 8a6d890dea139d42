/*
 * Manages the screen-space NGUI layer. At most one pooled UI set (empty, game, firehouse main
 * room, shop, choice hallway or pause screen) sits under the NGUI camera at a time, alongside
 * separately instantiated overlays for fades, the lives display and the continue screen. SpawnUI
 * and DespawnUI do the real work, and the public Spawn, Despawn and Is wrappers only choose a type
 * string. DespawnUI remembers the previous type, so closing the pause screen restores it. The game
 * UI also wires up health pips, the conga counter, the FPS label and touch buttons. A chain of
 * message receivers runs the death sequence from an empty UI through fades, lives and continue
 * screens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIManager : MonoBehaviour {
    #region Constants
    private const float kittyCongaCounterLabelHeightOffset = -65.0f; // Because UILabels use middle as origin, we need to move it up so the bottom of the text sits where the player set it.
    /// <summary>
    /// Floor for the label's final y. For example, newYPos 40 becomes 40 - 65 = -25 and is clamped
    /// to 0, so the counter never drops below the panel origin.
    /// </summary>
    private const float kittyCongaCounterMinHeight = 0.0f;
    /// <summary>
    /// Seconds passed to DisplayLivesReduction when at least one life remains; the zero-lives path
    /// uses the pausing variant instead and gets no duration.
    /// </summary>
    private const float livesDisplayTime = 3.0f;
    #endregion // Constants

    #region Singleton
    /// <summary>
    /// Assigned in Awake, so it reads null before any GUIManager has awoken, and the last one to
    /// awake wins.
    /// </summary>
    private static GUIManager singleton = null;
    public static GUIManager Singleton {
        get {
            return singleton;
        }
    }
    #endregion // Singleton

    #region Prefab-Configurable Variables
    /// <summary>
    /// PoolManager pool that holds every UI set. Each *UIType string must match a prefab name in
    /// that pool, because SpawnUI indexes uiPool.prefabs with it.
    /// </summary>
    public string UIPool = "UI";
    public string emptyUIType = "Empty UI";
    public string gameUIType = "Game UI";
    public string firehouseMainRoomUIType = "Firehouse Main Room UI";
    public string firehouseShopUIType = "Firehouse Shop UI";
    public string choiceHallwayUIType = "Choice Hallway UI";
    public AudioClip menuDisabledSound;
    public string pauseScreenDesktopUIType = "Pause Screen Desktop UI";
    public string pauseScreeniOSUIType = "Pause Screen iOS UI";
    public string pauseScreenGoogleAmazonUIType = "Pause Screen GoogleAmazon UI";
    public string pauseScreenAndroidUIType = "Pause Screen Android UI";
    /// <summary>
    /// Awake sets this to the desktop name. IsPauseScreenUIActive, SpawnUI and DespawnUI compare
    /// against this field, not against the four public names above.
    /// </summary>
    string pauseScreenUIType = string.Empty;

    // The above four are actually all the same thing,
    // but the pause screen is funky.

    string curSpawnedUIType = string.Empty;
    /// <summary>
    /// The type that was up before the current one. DespawnUI records it on every non-pause
    /// despawn, which lets closing the pause screen restore it and lets the Is*Active checks treat
    /// being paused over a UI as that UI being active.
    /// </summary>
    string lastSpawnedUIType = string.Empty;
    /// <summary>
    /// Pooled instance of curSpawnedUIType; DespawnUI clears both together once it has returned the
    /// instance to the pool.
    /// </summary>
    Transform curSpawnedUI = null;

    public GameObject fadeToBlackAnchorPrefab;
    /// <summary>
    /// Fades, the lives display and the continue screen are instantiated and destroyed rather than
    /// pooled. A null field means that overlay is not on screen.
    /// </summary>
    GameObject curSpawnedFadeToBlack = null;

    public GameObject fadeFromBlackAnchorPrefab;
    GameObject curSpawnedFadeFromBlack = null;

    public GameObject livesDisplayAnchorPrefab;
    GameObject curSpawnedLivesDisplay = null;

    public GameObject continueScreenAnchorSetPrefab;
    GameObject curSpawnedContinueScreenAnchorSet = null;

    public string healthBarPool = string.Empty;
    public string healthBarRedPipType = string.Empty;
    public string healthBarGrayPipType = string.Empty;
    /// <summary>
    /// Distance in panel-local units between neighbouring pips. With 3 red and 2 gray pips at 5.0,
    /// the pips land at x = 0, 5, 10 (red), then 15, 20 (gray).
    /// </summary>
    public float healthBarPipSpacing = 5.0f;

    /// <summary>
    /// Stored in PlayerPrefs as 0 or 1. The getter writes a default of 0 on first read so the key
    /// exists afterwards, and any nonzero stored value reads as true.
    /// </summary>
    public bool IsInputReversed {
        get {
            if (!PlayerPrefs.HasKey("IsInputReversed")) {
                PlayerPrefs.SetInt("IsInputReversed", 0);
            }

            if (PlayerPrefs.GetInt("IsInputReversed") == 0) {
                return false;
            } else {
                return true;
            }
        }
        set {
            if (value) {
                PlayerPrefs.SetInt("IsInputReversed", 1);
            } else {
                PlayerPrefs.SetInt("IsInputReversed", 0);
            }
        }
    }

    /// <summary>
    /// Uses the same PlayerPrefs scheme as IsInputReversed under its own key, defaulting to hidden
    /// (0).
    /// </summary>
    public bool AreInputButtonsVisible {
        get {
            if (!PlayerPrefs.HasKey("AreInputButtonsVisible")) {
                PlayerPrefs.SetInt("AreInputButtonsVisible", 0);
            }

            if (PlayerPrefs.GetInt("AreInputButtonsVisible") == 0) {
                return false;
            } else {
                return true;
            }
        }
        set {
            if (value) {
                PlayerPrefs.SetInt("AreInputButtonsVisible", 1);
            } else {
                PlayerPrefs.SetInt("AreInputButtonsVisible", 0);
            }
        }
    }
    #endregion // Prefab-Configurable Variables

    #region Private Variables
    // These are used to track kitty congas;
    // while other GUI has to check in on its parent every
    // frame to see if it's died or something, we don't have
    // a parent, so we track our own stuff.
    UILabel UIKittyCongaCounterLabel = null;
    /// <summary>
    /// Holds -1 until a spawned UI finds a UIRoot. It becomes 0 when the UIRoot scales
    /// automatically, or the root's manual height otherwise; only a positive value makes
    /// SetCurKittyCongaCount rescale pixel positions.
    /// </summary>
    int NGUIManualHeight = -1;

    // This is used to control the timing of the pause screen appearing during
    // game resumption; I don't like Invoke().
    bool pauseIfInGameUI = false;
    #endregion // Private Variables

    #region Health Bar Variables
    /// <summary>
    /// Last health shown on the bar. Unlike the pip lists these survive DespawnUI, so SpawnUI can
    /// rebuild the bar with the same numbers when the game UI comes back.
    /// </summary>
    int lastCurHealth = 0;
    int lastMaxHealth = 0;
    SpawnPool UIHealthBarPool = null;
    GameObject UIHealthBarPanel = null;
    /// <summary>
    /// Pips currently spawned. Entries destroyed elsewhere turn into Unity-null references, which
    /// SetCurHealth prunes before counting.
    /// </summary>
    System.Collections.Generic.List<GameObject> redHealthPips = new System.Collections.Generic.List<GameObject>();
    System.Collections.Generic.List<GameObject> grayHealthPips = new System.Collections.Generic.List<GameObject>();
    UILabel UIFPSLabel = null;
    #endregion // Health Bar Variables

    #region MonoBehaviour Methods
    /// <summary>
    /// Registers the singleton and chooses the pause prefab here, before any Start runs, so other
    /// scripts can reach both from their own Start.
    /// </summary>
    void Awake() {
        singleton = this;
        pauseScreenUIType = pauseScreenDesktopUIType;
    }

    void Start() {
        // Each scene begins with a fade from black with no callback; nothing appears if the NGUI
        // camera is not present yet.
        SpawnFadeFromBlack();
    }
    
    void Update() {
        if (UIFPSLabel != null) {
            // Only non-null while the game UI is up and ExecutionGlobals.ShowFPS was set when it
            // spawned.
            UIFPSLabel.text = string.Empty + (int) PerformanceManager.Singleton.AverageFPS + " FPS";
        }

        // Handle Pause Screen stuff
        if (curSpawnedUIType == string.Empty) {
            // Whenever no UI is spawned, for example after a Despawn* call that nothing followed
            // with a spawn, the game UI is spawned as the fallback.
            SpawnGameUI();
        }
        // Runs when the Wii U GamePad plus button is released.
        if (WiiUButtonInput.GetButtonUp(WiiUGamePadButton.BUTTON_PLUS)) {
            // Pausing needs three things: no pause already open, no fade to black in place, and
            // either the game or firehouse main room UI active. Otherwise the disabled sound
            // plays, except while paused or in the shop.
            if (!IsPauseScreenUIActive() && !IsFadeToBlackActive() &&
                    (IsGameUIActive() || IsFirehouseMainRoomUIActive())) {
                SpawnPauseScreenUI();
            } else if (!IsPauseScreenUIActive() &&
                    menuDisabledSound != null &&
                    !IsFirehouseShopUIActive()) {
                AudioSource.PlayClipAtPoint(menuDisabledSound, Vector3.zero);
            }
        }
        // Request set by ReturnedFromSuspend. It is cleared unconditionally just below, so it
        // lasts one frame and is dropped if the game UI is not active in that frame.
        if (pauseIfInGameUI &&
            IsGameUIActive()) {
            SpawnPauseScreenUI();
        }

        pauseIfInGameUI = false;
    }
    #endregion // MonoBehaviour methods

    #region Main UI functions
    /// <summary>
    /// Returns the current UI set to its pool and updates the type bookkeeping. It does nothing if
    /// nothing is spawned or the pool is not found.
    /// </summary>
    void DespawnUI() {
        if (curSpawnedUI != null) {
            SpawnPool uiPool = null;
            PoolManager.Pools.TryGetValue(UIPool, out uiPool);
            if (uiPool != null) {
                if (curSpawnedUIType == gameUIType) {
                    // The game UI's counter, pips and label references live inside the prefab
                    // going back to the pool, so they are cleared first.
                    SetCurKittyCongaCount(0, 0.0f);
                    // SetCurHealth(0, 0) despawns every pip but also overwrites lastCurHealth and
                    // lastMaxHealth. Saving and restoring them around the call keeps the health
                    // for the next game UI.
                    int tempLastCurHealth = lastCurHealth;
                    int tempLastMaxHealth = lastMaxHealth;
                    SetCurHealth(0, 0);
                    lastCurHealth = tempLastCurHealth;
                    lastMaxHealth = tempLastMaxHealth;
                    // With these null, SetCurHealth and SetCurKittyCongaCount become no-ops until
                    // SpawnUI finds the new game UI's objects.
                    UIHealthBarPool = null;
                    UIHealthBarPanel = null;
                    UIKittyCongaCounterLabel = null;
                    UIFPSLabel = null;
                }

                // The instance is parented to the UI camera, so it is moved back under the pool
                // before despawning.
                curSpawnedUI.parent = uiPool.transform;
                uiPool.Despawn(curSpawnedUI);
                // Closing the pause screen restores time and respawns the type that was up before
                // pausing. lastSpawnedUIType is deliberately left unchanged on this branch.
                if (curSpawnedUIType == pauseScreenUIType) {
                    curSpawnedUI = null;
                    curSpawnedUIType = string.Empty;
                    Time.timeScale = 1.0f;

                    // Upon unpausing, we've probably done the thing that caused
                    // us to pause, so we should go back to the UI I set before
                    // we paused.
                    SpawnUI(lastSpawnedUIType);
                } else {
                    // Any other type becomes the "previous" one for the next pause.
                    lastSpawnedUIType = curSpawnedUIType;
                    curSpawnedUI = null;
                    curSpawnedUIType = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the current UI with a pooled instance of UIType, centred at the NGUI camera's
    /// origin, then applies per-type setup. It does nothing without an NGUI camera, the pool or the
    /// prefab.
    /// </summary>
    void SpawnUI(string UIType) {
        UICamera UICam = UICamera.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
        if (UICam == null) {
            return;
        }

        // Because there are some crafty overlaps between switching between
        // e.g. empty UI to empty UI, or game playing to game playing when
        // I'm moving into a new room, I need to despawn-if-existing.
        DespawnUI();
        // This second call matters when the first one closed the pause screen, because that
        // respawned the previous UI. For example, PlayerDying while paused over the game UI: the
        // first call closes the pause and respawns the game UI, this call despawns it again, and
        // the empty UI is spawned below.
        if (curSpawnedUIType != UIType) DespawnUI();

        // Spawning only happens once the slot has actually been cleared.
        if (curSpawnedUI == null) {
            SpawnPool uiPool = null;
            PoolManager.Pools.TryGetValue(UIPool, out uiPool);
            if (uiPool != null) {
                Transform uiPrefab = uiPool.prefabs[UIType];
                if (uiPrefab != null) {
                    curSpawnedUI = uiPool.Spawn(uiPrefab);
                    curSpawnedUIType = UIType;
                    curSpawnedUI.parent = UICam.transform;
                    curSpawnedUI.transform.localScale = Vector3.one;
                    curSpawnedUI.transform.localPosition = Vector3.zero;
                    curSpawnedUI.transform.localRotation = Quaternion.identity;
                    // Every non-pause spawn resumes normal time; the pause screen overrides this
                    // just below.
                    Time.timeScale = 1.0f;

                    if (curSpawnedUIType == gameUIType) {
                        // We need these two populated so that while I'm moving between parts of
                        // the Firehouse, the health carries over.
                        PoolManager.Pools.TryGetValue(healthBarPool, out UIHealthBarPool);
                        UIHealthBarPanel = GameObjectEx.FindGameObjectWithTagOfName("Screen-Space UI", "UI Health Bar Panel");

                        // The counter label is looked up only for the game UI, so
                        // SetCurKittyCongaCount does nothing in other states.
                        UIKittyCongaCounterLabel = GameObjectEx.FindObjectWithTagOfName<UILabel>("Screen-Space UI", "UI Kitty Conga Counter Label");

                        // The FPS label is only fetched when ShowFPS is on; otherwise it stays
                        // null and Update skips refreshing it.
                        if (ExecutionGlobals.ShowFPS) {
                            UIFPSLabel = GameObjectEx.FindObjectWithTagOfName<UILabel>("Screen-Space UI", "UI FPS Label");
                            UIFPSLabel.text = string.Empty + (int) PerformanceManager.Singleton.AverageFPS + " FPS";
                        } else {
                            UIFPSLabel = null;
                        }

                        // The touch jump and slide buttons send their messages to the player
                        // object found here. A button missing from the prefab is skipped by the
                        // Unity object checks below.
                        GameObject playerCharacter = GameObjectEx.FindGameObjectWithTagOfName("Player", "Player");

                        // It's fine to look these up pretty crudely because we shouldn't be using them
                        // while any other UI is up.
                        UIButtonMessage buttonMessage;
                        GameObject buttonObject = GameObjectEx.FindGameObjectWithTagOfName("Screen-Space UI", "UI Jump Button");
                        if (buttonObject) {
                            buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
                            buttonMessage.target = playerCharacter;
                        }
                        buttonObject = GameObjectEx.FindGameObjectWithTagOfName("Screen-Space UI", "UI Slide Button");
                        if (buttonObject) {
                            buttonMessage = buttonObject.GetComponent<UIButtonMessage>();
                            buttonMessage.target = playerCharacter;
                        }

                        // Rebuilds the bar from the cached values. DespawnUI emptied the pip
                        // lists, so every pip is spawned fresh under the new panel.
                        SetCurHealth(lastCurHealth, lastMaxHealth);
                    } else if (curSpawnedUIType == pauseScreenUIType) {
                        // Freezing timeScale stops scaled-time gameplay while paused; DespawnUI
                        // sets it back to 1 when the pause screen closes.
                        Time.timeScale = 0.0f;
                    }

                    // Records how the UIRoot scales, for the conga counter's pixel-to-NGUI
                    // conversion. If no UIRoot is found, the previous value is kept.
                    UIRoot uiRoot =
                        GameObjectEx.FindObjectOfTypeWithTag<UIRoot>("Screen-Space UI");
                    if (uiRoot != null) {
                        if (uiRoot.automatic) {
                            NGUIManualHeight = 0;
                        } else {
                            NGUIManualHeight = uiRoot.manualHeight;
                        }
                    }
                }
            }
        }
    }
    #endregion // Main UI Functions

    #region Empty UI Functions
    public bool IsEmptyUIActive() {
        if (curSpawnedUIType == emptyUIType) {
            return true;
        }
        return false;
    }

    public void SpawnEmptyUI() {
        SpawnUI(emptyUIType);
    }

    public void DespawnEmptyUI() {
        // Basically, if I moved between Empty UI states, I want
        // them to share a UI rather than constantly reset to none and then
        // back to this one.
        if (curSpawnedUIType == emptyUIType) {
            DespawnUI();
        }
    }
    #endregion // Empty UI Functions

    #region Game UI Functions
    // This is called in a few places just to make sure the UI is properly set
    // up while contending with other parts of the UI trying to set it up
    // too.
    public bool IsGameUIActive() {
        // Also true while the pause screen covers the game UI, so pause-over-game counts as game
        // for callers and for the resume check in Update.
        if (curSpawnedUIType == gameUIType ||
                (lastSpawnedUIType == gameUIType && IsPauseScreenUIActive())) {
            return true;
        }
        return false;
    }

    public void SpawnGameUI() {
        SpawnUI(gameUIType);
    }

    public void DespawnGameUI() {
        // Basically, if I moved between Game UI states, I want
        // them to share a UI rather than constantly reset to none and then
        // back to this one.
        if (curSpawnedUIType == gameUIType) {
            DespawnUI();
        }
    }
    #endregion // Game UI Functions

    #region Firehouse Main Room UI Functions
    public bool IsFirehouseMainRoomUIActive() {
        // Because && binds tighter than ||, this reads: the main room UI is current, or it was the
        // previous UI and the pause screen now covers it.
        if ((curSpawnedUIType == firehouseMainRoomUIType) ||
                (lastSpawnedUIType == firehouseMainRoomUIType) && IsPauseScreenUIActive()) {
            return true;
        } else {
            return false;
        }
    }

    public void SpawnFirehouseMainRoomUI() {
        SpawnUI(firehouseMainRoomUIType);
    }

    public void DespawnFirehouseMainRoomUI() {
        if (curSpawnedUIType == firehouseMainRoomUIType) {
            DespawnUI();
        }
    }
    #endregion // Firehouse Main Room UI Functions

    #region Firehouse Shop UI Functions
    public bool IsFirehouseShopUIActive() {
        // Same rule as the main room check: current, or paused over it.
        if ((curSpawnedUIType == firehouseShopUIType) ||
                (lastSpawnedUIType == firehouseShopUIType) && IsPauseScreenUIActive()) {
            return true;
        } else {
            return false;
        }
    }

    public void SpawnFirehouseShopUI() {
        SpawnUI(firehouseShopUIType);
    }

    public void DespawnFirehouseShopUI() {
        if (curSpawnedUIType == firehouseShopUIType) {
            DespawnUI();
        }
    }
    #endregion // Firehouse Shop UI Functions

    #region Firehouse Choice Hallway UI Functions
    public bool IsFirehouseChoiceHallwayUIActive() {
        // Same rule: current, or paused over the choice hallway.
        if ((curSpawnedUIType == choiceHallwayUIType) ||
                (lastSpawnedUIType == choiceHallwayUIType) && IsPauseScreenUIActive()) {
            return true;
        } else {
            return false;
        }
    }

    public void SpawnChoiceHallwayUI() {
        SpawnUI(choiceHallwayUIType);
    }

    public void DespawnChoiceHallwayUI() {
        if (curSpawnedUIType == choiceHallwayUIType) {
            DespawnUI();
        }
    }
    #endregion // Firehouse Choice Hallway UI Functions

    #region Pause Screen UI Functions
    /// <summary>
    /// Compares only the current type, unlike the other checks, which also count being paused over
    /// their UI.
    /// </summary>
    public bool IsPauseScreenUIActive() {
        if (curSpawnedUIType == pauseScreenUIType) {
            return true;
        }
        return false;
    }

    public void SpawnPauseScreenUI() {
        SpawnUI(pauseScreenUIType);
    }

    public void DespawnPauseScreenUI() {
        if (curSpawnedUIType == pauseScreenUIType) {
            DespawnUI();
        }
    }
    #endregion // Pause Screen UI Functions

    #region Fade From/To Black Overlay Functions
    // This is a method to set the fade to black based on what spawned it.
    // In many cases, you'll want it coupled with the pause screen.
    public void SpawnFadeToBlack(GameObject postFadeTarget = null, string postFadeMessage = "") {
        // Without an NGUI camera this returns before creating anything, so the requested callback
        // message is never sent.
        UICamera UICam = UICamera.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
        if (UICam == null) {
            return;
        }

        // Keeps at most one fade to black; a new call replaces the old overlay along with its
        // callback.
        DespawnFadeToBlack();
        if (fadeToBlackAnchorPrefab != null) {
            curSpawnedFadeToBlack = Instantiate(fadeToBlackAnchorPrefab) as GameObject;
            curSpawnedFadeToBlack.transform.parent = UICam.transform;
            curSpawnedFadeToBlack.transform.localScale = Vector3.one;
            curSpawnedFadeToBlack.transform.localPosition = Vector3.zero;
            curSpawnedFadeToBlack.transform.localRotation = Quaternion.identity;
            FadeScreenHandler fadeHandler =
                curSpawnedFadeToBlack.GetComponent<FadeScreenHandler>();
            // When a target is given, the handler's colour tween sends postFadeMessage to it on
            // finishing. PlayerDying uses this to continue with PlayerDyingFadeFinished.
            if ((curSpawnedFadeToBlack != null) &&
                (postFadeTarget != null)) {
                fadeHandler.colorTween.eventReceiver = postFadeTarget;
                fadeHandler.colorTween.callWhenFinished = postFadeMessage;
            }
        }
    }

    /// <summary>
    /// Within this class the overlay is only destroyed when SpawnFadeToBlack replaces it. While
    /// this returns true, the plus button cannot open the pause screen.
    /// </summary>
    public bool IsFadeToBlackActive() {
        if (curSpawnedFadeToBlack != null) {
            return true;
        }
        return false;
    }

    void DespawnFadeToBlack() {
        if (curSpawnedFadeToBlack != null) {
            Destroy(curSpawnedFadeToBlack);
            curSpawnedFadeToBlack = null;
        }
    }

    // This is a method to set the fade from black based on what spawned it.
    // In many cases, you'll want it coupled with the pause screen.
    public void SpawnFadeFromBlack(GameObject postFadeTarget = null, string postFadeMessage = "") {
        // Mirrors SpawnFadeToBlack with the fade-from-black prefab; Start calls it with no
        // callback.
        UICamera UICam = UICamera.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
        if (UICam == null) {
            return;
        }

        DespawnFadeFromBlack();
        if (fadeFromBlackAnchorPrefab != null) {
            curSpawnedFadeFromBlack = Instantiate(fadeFromBlackAnchorPrefab) as GameObject;
            curSpawnedFadeFromBlack.transform.parent = UICam.transform;
            curSpawnedFadeFromBlack.transform.localScale = Vector3.one;
            curSpawnedFadeFromBlack.transform.localPosition = Vector3.zero;
            curSpawnedFadeFromBlack.transform.localRotation = Quaternion.identity;
            FadeScreenHandler fadeHandler =
                curSpawnedFadeFromBlack.GetComponent<FadeScreenHandler>();
            if ((curSpawnedFadeFromBlack != null) &&
                (postFadeTarget != null)) {
                fadeHandler.colorTween.eventReceiver = postFadeTarget;
                fadeHandler.colorTween.callWhenFinished = postFadeMessage;
            }
        }
    }

    void DespawnFadeFromBlack() {
        if (curSpawnedFadeFromBlack != null) {
            Destroy(curSpawnedFadeFromBlack);
            curSpawnedFadeFromBlack = null;
        }
    }
    #endregion // Fade From/To Black Overlay Functions

    #region Lives Display Functions
    /// <summary>
    /// Shows the lives count dropping from NumLives + 1 to NumLives. With lives left the display
    /// runs for livesDisplayTime and then messages the caller's target; at zero it pauses and sends
    /// SpawnContinueDisplay to this object instead.
    /// </summary>
    public void SpawnLivesDisplay(GameObject postLivesDisplayTarget = null, string postLivesDisplayMessage = "") {
        UICamera UICam = UICamera.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
        if (UICam == null) {
            return;
        }

        DespawnLivesDisplay();
        if (livesDisplayAnchorPrefab != null) {
            curSpawnedLivesDisplay = Instantiate(livesDisplayAnchorPrefab) as GameObject;
            curSpawnedLivesDisplay.transform.parent = UICam.transform;
            curSpawnedLivesDisplay.transform.localScale = Vector3.one;
            curSpawnedLivesDisplay.transform.localPosition = Vector3.zero;
            curSpawnedLivesDisplay.transform.localRotation = Quaternion.identity;
            LivesDisplayHandler livesHandler = curSpawnedLivesDisplay.GetComponent<LivesDisplayHandler>();
            if (livesHandler != null) {
                // For example, NumLives 2 animates 3 to 2 and then calls the target. NumLives 0
                // animates 1 to 0 and waits for the continue screen.
                if (GameStateManager.Singleton.NumLives >= 1) {
                    livesHandler.DisplayLivesReduction(GameStateManager.Singleton.NumLives + 1, GameStateManager.Singleton.NumLives,
                                                       livesDisplayTime,
                                                       null, string.Empty, postLivesDisplayTarget, postLivesDisplayMessage);
                } else {
                    livesHandler.DisplayLivesReductionWithPause(GameStateManager.Singleton.NumLives + 1, GameStateManager.Singleton.NumLives,
                                                                this.gameObject, "SpawnContinueDisplay");
                }
            }
        }
    }

    void DespawnLivesDisplay() {
        if (curSpawnedLivesDisplay != null) {
            Destroy(curSpawnedLivesDisplay);
            curSpawnedLivesDisplay = null;
        }
    }
    #endregion // Lives Display Functions

    #region Continue Screen Functions
    /// <summary>
    /// Shows the continue screen over the lives display. When it finishes, ContinueScreenHandler is
    /// given this object and "ContinueFinished" to call back.
    /// </summary>
    public void SpawnContinueDisplay() {
        UICamera UICam = UICamera.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
        if (UICam == null) {
            return;
        }

        DespawnContinueDisplay();
        if (continueScreenAnchorSetPrefab != null) {
            curSpawnedContinueScreenAnchorSet = Instantiate(continueScreenAnchorSetPrefab) as GameObject;
            curSpawnedContinueScreenAnchorSet.transform.parent = UICam.transform;
            curSpawnedContinueScreenAnchorSet.transform.localScale = Vector3.one;
            curSpawnedContinueScreenAnchorSet.transform.localPosition = Vector3.zero;
            curSpawnedContinueScreenAnchorSet.transform.localRotation = Quaternion.identity;
            ContinueScreenHandler continueHandler = curSpawnedContinueScreenAnchorSet.GetComponent<ContinueScreenHandler>();
            if (continueHandler != null) {
                continueHandler.continueFinishedTarget = this.gameObject;
                continueHandler.continueFinishedMessage = "ContinueFinished";
            }
        }
    }

    void DespawnContinueDisplay() {
        if (curSpawnedContinueScreenAnchorSet != null) {
            Destroy(curSpawnedContinueScreenAnchorSet);
            curSpawnedContinueScreenAnchorSet = null;
        }
    }
    #endregion // Continue Screen Functions

    #region Kitty Conga Counter
    /// <summary>
    /// newYPos arrives in screen pixels. With a manual UIRoot height of 720, a screen height of
    /// 1080 and newYPos 300, the label gets 300 × 720 / 1080 = 200, then 200 - 65 = 135.
    /// </summary>
    public void SetCurKittyCongaCount(int newCount, float newYPos) {
        // Still in main menu or whichever other arbitrary state.
        if (UIKittyCongaCounterLabel == null) {
            return;
        }

        // A count of zero only blanks the text and leaves the label where it was.
        if (newCount == 0) {
            UIKittyCongaCounterLabel.text = string.Empty;
        } else {
            UIKittyCongaCounterLabel.text = "+" + newCount + " kitties";
            Vector3 counterLabelPos = UIKittyCongaCounterLabel.transform.localPosition;
            counterLabelPos.y = newYPos;

            if (NGUIManualHeight > 0) {
                counterLabelPos.y *= ((float)NGUIManualHeight / (float)Screen.height);
            }

            counterLabelPos.y += kittyCongaCounterLabelHeightOffset;
            if (counterLabelPos.y < kittyCongaCounterMinHeight) {
                counterLabelPos.y = kittyCongaCounterMinHeight;
            }
            UIKittyCongaCounterLabel.transform.localPosition = counterLabelPos;
        }
    }
    #endregion // Kitty Conga Counter

    #region Health Bar Functions
    /// <summary>
    /// Reconciles the pip lists to curHealth red pips followed by maxHealth - curHealth gray pips,
    /// reusing existing pips where it can. Returns false only when the game UI's panel or pool is
    /// missing.
    /// </summary>
    public bool SetCurHealth(int curHealth, int maxHealth) {
        if ((UIHealthBarPanel == null) ||
            (UIHealthBarPool == null)) {
            return false;
        }

        // Negative inputs are clamped to 0. If curHealth exceeds maxHealth, the gray target goes
        // negative, so every gray pip is removed and none are added.
        if (curHealth < 0) { curHealth = 0; }
        if (maxHealth < 0) { maxHealth = 0; }

        // Stepping i back after RemoveAt re-checks the element that shifted into the freed slot.
        for (int i = 0; i < redHealthPips.Count; i++) {
            if (redHealthPips[i] == null) {
                redHealthPips.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < grayHealthPips.Count; i++) {
            if (grayHealthPips[i] == null) {
                grayHealthPips.RemoveAt(i);
                i--;
            }
        }

        // When the counts already match, this returns without touching the cache or the layout.
        if ((redHealthPips.Count == curHealth) &&
            (grayHealthPips.Count == (maxHealth - curHealth))) {
            return true;
        }

        // The cache is updated before rebuilding, so a later respawn of the game UI reproduces
        // these values.
        lastCurHealth = curHealth;
        lastMaxHealth = maxHealth;

        GameObject pip = null;
        // Surplus pips come off the end of each list and go back under the pool before despawning.
        while (redHealthPips.Count > curHealth) {
            pip = redHealthPips[redHealthPips.Count - 1];
            if (pip != null) {
                pip.transform.parent = UIHealthBarPool.transform;
                UIHealthBarPool.Despawn(pip.transform);
            }
            redHealthPips.RemoveAt(redHealthPips.Count - 1);
        }

        while (redHealthPips.Count < curHealth) {
            Transform pipPrefab = UIHealthBarPool.prefabs[healthBarRedPipType];
            if (pipPrefab != null) {
                pip = UIHealthBarPool.Spawn(pipPrefab).gameObject;
                redHealthPips.Add(pip);
            }
        }

        while (grayHealthPips.Count > (maxHealth - curHealth)) {
            pip = grayHealthPips[grayHealthPips.Count - 1];
            if (pip != null) {
                pip.transform.parent = UIHealthBarPool.transform;
                UIHealthBarPool.Despawn(pip.transform);
            }
            grayHealthPips.RemoveAt(grayHealthPips.Count - 1);
        }

        while (grayHealthPips.Count < (maxHealth - curHealth)) {
            Transform pipPrefab = UIHealthBarPool.prefabs[healthBarGrayPipType];
            if (pipPrefab != null) {
                pip = UIHealthBarPool.Spawn(pipPrefab).gameObject;
                grayHealthPips.Add(pip);
            }
        }

        // Red pips are laid out first and gray pips continue from the same xPos, so the bar reads
        // as filled health followed by lost health.
        float xPos = 0.0f;
        for (int i = 0; i < redHealthPips.Count; i++) {
            pip = redHealthPips[i];
            pip.transform.parent = UIHealthBarPanel.transform;
            pip.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            pip.transform.localRotation = Quaternion.identity;
            pip.transform.localPosition = new Vector3(xPos, 0.0f, 0.0f);
            xPos += healthBarPipSpacing;
        }

        for (int i = 0; i < grayHealthPips.Count; i++) {
            pip = grayHealthPips[i];
            pip.transform.parent = UIHealthBarPanel.transform;
            pip.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            pip.transform.localRotation = Quaternion.identity;
            pip.transform.localPosition = new Vector3(xPos, 0.0f, 0.0f);
            xPos += healthBarPipSpacing;
        }

        return true;
    }
    #endregion // Health Bar Functions

    #region Message Receivers
    /// <summary>
    /// Sets the request flag only; the next Update opens the pause screen if the game UI is active
    /// then.
    /// </summary>
    public void ReturnedFromSuspend() {
        pauseIfInGameUI = true;
    }

    public void PlayerDivedIntoFirehouse() {
    }

    public void PlayerDying() {
        // We set this now so that when the player dies in the middle of the pause screen,
        // we don't have to worry about finag-ling our death sequence with it.
        SpawnUI(emptyUIType);
        // This starts the death chain: fade to black, then PlayerDyingFadeFinished, the lives
        // display, and either PlayerDyingLivesDisplayFinished directly or the continue screen
        // first.
        SpawnFadeToBlack(this.gameObject, "PlayerDyingFadeFinished");
    }

    public void PlayerDyingFadeFinished() {
        // Lives display completion reports back here as PlayerDyingLivesDisplayFinished, unless no
        // lives remain, in which case the continue screen comes first.
        SpawnLivesDisplay(this.gameObject, "PlayerDyingLivesDisplayFinished");
    }
    
    /// <summary>
    /// Reached from the continue screen. The lives display spawned in PlayerDyingFadeFinished is
    /// still up; it is updated to the current NumLives and hidden, and then finishes with the same
    /// message as the path with lives left.
    /// </summary>
    public void ContinueFinished() {
        DespawnContinueDisplay();

        LivesDisplayHandler livesDisplayHandler = curSpawnedLivesDisplay.gameObject.GetComponent<LivesDisplayHandler>();
        livesDisplayHandler.SetDisplayedLives(GameStateManager.Singleton.NumLives);
        livesDisplayHandler.HideLives(this.gameObject, "PlayerDyingLivesDisplayFinished");
    }

    public void PlayerDyingLivesDisplayFinished() {
        // The final step of the death sequence, common to both paths, hands off to GlobalManagers.
        GlobalManagers.Singleton.PlayerDied();
    }
    #endregion // Message Receivers
}
