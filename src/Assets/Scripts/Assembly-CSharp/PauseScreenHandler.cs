/*
 * Runs a pause overlay that slides in when spawned, shows at most one of three panels, and passes
 * slider, checkbox and button input on to shared managers. OnSpawned opens the options panel and
 * plays the slide-in tween, and Update then watches for the plus button. Closing plays the tween
 * in reverse with a finish callback. That callback, PauseScreenReadyForDestruction, asks
 * GUIManager to despawn the screen, and OnDespawned stops Update from reacting.
 */
using UnityEngine;

public class PauseScreenHandler : MonoBehaviour {

    /* VARIABLES */
    public TweenPosition screenTween;
    public UIPanel extrasPanel;
    public UIPanel optionsPanel;
    public UIPanel languagePanel;
    public UISlider musicVolumeSlider;
    public UISlider soundsVolumeSlider;
    public UICheckbox inputButtonsVisibleCheckbox;
    public UICheckbox reverseInputsCheckbox;
    public AudioClip swoopInSound;
    public AudioClip swoopOutSound;

    /// <summary>
    /// Gates Update. It is set true in OnSpawned and false in OnDespawned, so input is read only
    /// while the screen is live.
    /// </summary>
    private bool isActive = false;

    // class variables
    enum PausePanel {
        None,
        ExtrasPanel,
        OptionsPanel,
        LanguagePanel
    };
    /// <summary>
    /// Volume callbacks check this value and act only while it is OptionsPanel.
    /// </summary>
    private PausePanel curActivePanel = PausePanel.None;
    /// <summary>
    /// Makes Update skip the first frame after each spawn, so a plus press reported in that frame
    /// cannot close the screen.
    /// </summary>
    private bool firstTick = true;


    /* FUNCTIONS */
    public void OnSpawned() {
        this.ActivatePanel(PausePanel.OptionsPanel);

        // Clears the callback that a previous close may have left set, so finishing the slide-in
        // does not trigger a despawn.
        this.screenTween.callWhenFinished = string.Empty;
        // Playing forward, resetting, then playing forward again restarts the slide-in from its
        // beginning, wherever the last close left the tween.
        this.screenTween.Play(true);
        this.screenTween.Reset();
        this.screenTween.Play(true);

        this.firstTick = true;
        this.isActive = true;

        // play sound
        if ( this.swoopInSound ) {
            AudioSourceEx.PlayClipAtPoint( this.swoopInSound, 
                                           this.gameObject.transform.position,
                                           1f, 1f );    
        }
    }


    public void OnDespawned() {
        this.isActive = false;
    }


    void Update() {
        if (!this.isActive) return;

        if (this.firstTick) {
            this.firstTick = false;
            return;
        }

        if (WiiUButtonInput.GetButtonDown(WiiUGamePadButton.BUTTON_PLUS)) {
            this.ClosePauseScreen();
        }
    }


	// my functions
    void ActivatePanel(PausePanel panelToActivate) {
        // Hides all three panels first, so at most one is visible afterwards; passing None leaves
        // every panel hidden.
        NGUITools.SetActive(this.extrasPanel.gameObject, false);
        NGUITools.SetActive(this.optionsPanel.gameObject, false);
        NGUITools.SetActive(this.languagePanel.gameObject, false);

        switch (panelToActivate) {
            case PausePanel.ExtrasPanel:
                NGUITools.SetActive(this.extrasPanel.gameObject, true);
                break;

            case PausePanel.OptionsPanel:
                // Fills the widgets from the managers before the panel is shown. curActivePanel
                // changes only at the end, so volume callbacks raised while switching here from
                // another panel are ignored by their guards.
                this.musicVolumeSlider.sliderValue =
                    MusicManager.Singleton.MusicVolume;
                this.soundsVolumeSlider.sliderValue = 
                    MusicManager.Singleton.SoundsVolume;

                // Both checkboxes are optional and null-checked. The sliders are not checked, so
                // they must be assigned.
                if (this.reverseInputsCheckbox != null) {
                    this.reverseInputsCheckbox.isChecked =
                        GUIManager.Singleton.IsInputReversed;
                }

                if (this.inputButtonsVisibleCheckbox != null) {
                        this.inputButtonsVisibleCheckbox.isChecked = 
                            GUIManager.Singleton.AreInputButtonsVisible;
                }

                NGUITools.SetActive(this.optionsPanel.gameObject, true);
                break;

            case PausePanel.LanguagePanel:
                NGUITools.SetActive(this.languagePanel.gameObject, true);
                break;
        }

        this.curActivePanel = panelToActivate;
    }


    public void ClosePauseScreen() {
        // The tween calls this named method when the reverse play finishes, so the despawn waits
        // until the screen has slid out.
        this.screenTween.callWhenFinished = "PauseScreenReadyForDestruction";
        this.screenTween.Play(false);

        // play sound
        if ( this.swoopOutSound ) {
            AudioSourceEx.PlayClipAtPoint( this.swoopOutSound, 
                                           this.gameObject.transform.position, 
                                           1f, 1f );              
        }
    }


    public void PauseScreenReadyForDestruction() {
        GUIManager.Singleton.DespawnPauseScreenUI();
    }


    public void ShowExtrasPanel() {
        this.ActivatePanel(PausePanel.ExtrasPanel);
    }


    public void ShowOptionsPanel() {
        this.ActivatePanel(PausePanel.OptionsPanel);
    }


    public void ShowLanguagePanel() {
        this.ActivatePanel(PausePanel.LanguagePanel);
    }


    public void OnMusicVolumeChanged(float val) {
        // Ignores slider events while another panel is current. This keeps filling the options
        // panel from writing the volume straight back to MusicManager.
        if (this.curActivePanel != PausePanel.OptionsPanel) return;

        MusicManager.Singleton.MusicVolume = val;
    }


    public void OnSoundsVolumeChanged(float val) {
        if (this.curActivePanel != PausePanel.OptionsPanel) return;

        MusicManager.Singleton.SoundsVolume = val;
    }


    public void OnInputButtonsVisibleChanged(bool val) {
        // The setting is written only when it differs from the current value, so a checkbox set to
        // match the manager causes no write.
        if (val != GUIManager.Singleton.AreInputButtonsVisible) {
            GUIManager.Singleton.AreInputButtonsVisible = val;
        }
    }


    public void OnReverseInputsChanged(bool val) {
        if (val != GUIManager.Singleton.IsInputReversed) {
            GUIManager.Singleton.IsInputReversed = val;
        }
    }


    public void OnEnglishButtonPressed() {
        LanguageManager.Singleton.SetLanguage(LanguageManager.Language.English);
    }


    public void OnGermanButtonPressed() {
        LanguageManager.Singleton.SetLanguage(LanguageManager.Language.German);
    }


    public void OnFrenchButtonPressed() {
        LanguageManager.Singleton.SetLanguage(LanguageManager.Language.French);
    }


    public void OnEmailButtonPressed() {
        Application.OpenURL("mailto:support@gamestudio.example?subject=[Jones%20On%20Fire%20Support%20Email]");
    }

    
    public void OnFacebookButtonPressed() {
        Application.OpenURL("http://www.facebook.com/examplestudio?fref=JonesOnFire");
    }

    
    public void OnTwitterButtonPressed() {
        Application.OpenURL("http://twitter.com/ExampleStudio");
    }

    
    public void OnLeaderboardsButtonPressed() {
        UnityEngine.Social.ShowLeaderboardUI();
    }


    public void OnRestorePurchasesButtonPressed() {
        IAPManager.Singleton.RestorePurchases();
    }

    
    public void OnRateButtonPressed() {
    }


    public void OnQuitButtonPressed() {
        Application.Quit();
    }

    
    /// <summary>
    /// Starts the slide-out, then forces the death of the RunnerSoul tagged "Player". The screen
    /// despawns only when the tween finishes.
    /// </summary>
    public void ResetHazardLevel() {
        this.ClosePauseScreen();

        RunnerSoul runner = GameObjectEx.FindObjectOfTypeWithTag<RunnerSoul>("Player");
        runner.ForceDeath();
    }

    public void ResetPlayerProgress() {
        this.ClosePauseScreen();

        // Player progress is reset before the runner is killed, so the death is handled after the
        // reset.
        GlobalManagers.Singleton.ResetPlayerProgress();
        
        RunnerSoul runner = GameObjectEx.FindObjectOfTypeWithTag<RunnerSoul>("Player");
        runner.ForceDeath();
    }
}
