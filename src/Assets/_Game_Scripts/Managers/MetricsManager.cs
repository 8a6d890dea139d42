/*
 * Keeps one persistent instance that turns game events into named analytics events, each sent
 * through Analytics.LogEvent with an optional dictionary of string parameters. Awake sets the
 * static singleton on the first instance, keeps it across scene loads and destroys any later
 * copies, so callers reach it through Singleton. Most event methods build a fresh dictionary, fill
 * it from their arguments or from other managers' singletons, and log it at once. The event
 * methods keep no state between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MetricsManager : MonoBehaviour 
{
    /// <summary>
    /// Set only in Awake, so Singleton returns null until the first instance has woken.
    /// </summary>
    private static MetricsManager singleton = null;
    public static MetricsManager Singleton { get { return singleton; } }

    private bool isRegistered = false;

    // Flurry app id here
    private string flurryAppID = "YOUR_FLURRY_APP_ID";

// Init stuff.
//////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////

    void Awake()
    {
        // The first instance claims the singleton, and DontDestroyOnLoad keeps it alive through
        // scene changes.
        if (singleton == null)
        {
            DontDestroyOnLoad(gameObject);
            singleton = this;
        }
        else
        {
            // A later instance destroys its whole GameObject, not just this component, so anything
            // else attached to that object goes with it.
            Destroy(gameObject);
        }
    }


    void OnDestroy()
    {
    }
	

	public void OnApplicationPause(bool isPausing) 
	{

	}


// These are to be called by store screen handlers and such to track events.
//////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////

    // Event Logging


    public void StartOfLevel(string levelName)
    {
        // A new dictionary is built for every call; Add throws on a duplicate key, so each key may
        // be added only once per event.
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        logOptions.Add("Level Name", levelName);
        Analytics.LogEvent("StartOfLevel", logOptions);
    }

    public void EndOfLevelEvent()
    {
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        // Values are turned into strings by concatenating with an empty string, so a count of 3 is
        // sent as "3".
        logOptions.Add("K Rescued", "" + ScoreManager.Singleton.KittiesRescuedLastZone);
        logOptions.Add("GK Rescued", "" + ScoreManager.Singleton.GoldenKittiesRescuedLastZone);
        Analytics.LogEvent("EndOfLevelEvent", logOptions);
    }

    public void PickupCollected(PowerupPickup.PowerupType type, bool wasGK = false)
    {
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        // Concatenating true gives "True"; PickupDespawned sends "False" under the same key, so
        // the two events can be told apart by this parameter.
        logOptions.Add("Collected", "" + true);
        // The GK flag overrides the pickup type, and a type other than the three checked adds no
        // Type key at all.
        if (wasGK)
            logOptions.Add("Type", "GK");
        else
        {
            if (type == PowerupPickup.PowerupType.Health)
                logOptions.Add("Type", "Health");
            else if (type == PowerupPickup.PowerupType.Invuln)
                logOptions.Add("Type", "Invuln");
            else if (type == PowerupPickup.PowerupType.KittyMagnet)
                logOptions.Add("Type", "Kitty Magnet");
        }

        Dictionary<string, string> fpsOptions = new Dictionary<string, string>();
        fpsOptions.Add("FPS", "" + Mathf.RoundToInt(PerformanceManager.Singleton.AverageFPS));
        // Tiers use the unrounded average with exclusive bounds, so 28.3 is sent as FPS "28" but
        // tier High, and exactly 28.0 is Medium.
        if (PerformanceManager.Singleton.AverageFPS > 28f)
            fpsOptions.Add("FPS Tier", "High");
        else if (PerformanceManager.Singleton.AverageFPS > 20f)
            fpsOptions.Add("FPS Tier", "Medium");
        else if (PerformanceManager.Singleton.AverageFPS > 15f)
            fpsOptions.Add("FPS Tier", "Low");
        else
            fpsOptions.Add("FPS Tier", "Horrible");
        // Each pickup logs two separate events back to back, one for the pickup and one for frame
        // rate.
        Analytics.LogEvent("PickupCollected", logOptions);
        Analytics.LogEvent("PickupCollectedFPS", fpsOptions);

    }

    public void PickupDespawned(PowerupPickup.PowerupType type, bool wasGK = false)
    {
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        logOptions.Add("Collected", "" + false);
        if (wasGK)
            logOptions.Add("Type", "GK");
        else
        {
            if (type == PowerupPickup.PowerupType.Health)
                logOptions.Add("Type", "Health");
            else if (type == PowerupPickup.PowerupType.Invuln)
                logOptions.Add("Type", "Invuln");
            else if (type == PowerupPickup.PowerupType.KittyMagnet)
                logOptions.Add("Type", "Kitty Magnet");
        }
        Analytics.LogEvent("PickupDespawned", logOptions);
    }

    public void Died()
    {
        // BI 4.1
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        // The hazard level is sent as its string form.
        logOptions.Add("Hazard", "" + HazardManager.Singleton.LastHazardLevel);
        Analytics.LogEvent("Died", logOptions);
    }

    public void Continued(bool boughtOnSpot)
    {
        // BI 4.2
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        logOptions.Add("Hazard", "" + HazardManager.Singleton.LastHazardLevel);
        // Paying on the spot is recorded as Money; otherwise the continue is recorded as paid with
        // GK.
        if (boughtOnSpot)
            logOptions.Add("Payment", "Money");
        else
            logOptions.Add("Payment", "GK");
        Analytics.LogEvent("Continued", logOptions);
    }


    public void WentToStore(bool usedWindowShortcut)
    {
        // BI 4.3
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        if (usedWindowShortcut)
            logOptions.Add("Source", "Shortcut");
        else
            logOptions.Add("Source", "Main Button");
        Analytics.LogEvent("WentToStore", logOptions);
    }

    public void BoughtGK(int amount)
    {
        // BI 4.3.1
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        // No space is inserted, so an amount of 50 is sent as "50GK".
        logOptions.Add("Amount", "" + amount + "GK");
        Analytics.LogEvent("BoughtGK", logOptions);
    }

    public void BoughtIAP(IAPManager.IAPTypes type)
    {
        // BI 4.4
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        // Enum ToString sends the member name.
        logOptions.Add("Item", type.ToString());
        Analytics.LogEvent("BoughtIAP", logOptions);
    }

    public void StoreBoughtAnything(StoreScreenHandler.StoreItemCode type)
    {
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        logOptions.Add("Item", type.ToString());
        Analytics.LogEvent("StoreBoughtAnything", logOptions);
    }

    public void StoreBoughtSomethingRealMoney(StoreScreenHandler.StoreItemCode type)
    {
        // BI 1.5
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        logOptions.Add("Item", type.ToString());
        Analytics.LogEvent("StoreBoughtSomethingRealMoney", logOptions);
    }

    public void StoreBoughtSomethingFakeMoney(StoreScreenHandler.StoreItemCode type, bool payedInGK)
    {
        // BI 1.5
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        logOptions.Add("Item", type.ToString());
        // The currency is GK when payedInGK is true and "k" otherwise.
        if (payedInGK)
            logOptions.Add("Currency", "GK");
        else
            logOptions.Add("Currency", "k");
        Analytics.LogEvent("StoreBoughtSomethingFakeMoney", logOptions);
    }

    public void StartedTutorial()
    {
        // BI 1.5
        Analytics.LogEvent("StartedTutorial");
    }

    public void FinishedTutorial()
    {
        // BI 1.5
        Analytics.LogEvent("FinishedTutorial");
    }

    public void SkippedTutorial()
    {
        // BI 1.5
        Analytics.LogEvent("SkippedTutorial");
    }

    public void SavedKitty(bool isGolden)
    {
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        if (isGolden)
            logOptions.Add("Type", "Golden");
        else
            logOptions.Add("Type", "Regular");
        Analytics.LogEvent("SavedKitty", logOptions);
    }

    public void ScoreTweet(bool wasRewarded, bool wasSkipped)
    {
        Dictionary<string, string> logOptions = new Dictionary<string, string>();
        // The two flags map to four reaction strings; for example, rewarded and skipped gives
        // "Skipped Rewarded".
        if (wasRewarded)
        {
            if (wasSkipped)
                logOptions.Add("Reaction", "Skipped Rewarded");
            else
                logOptions.Add("Reaction", "Tweeted Rewarded");
        }
        else
        {
            if (wasSkipped)
                logOptions.Add("Reaction", "Skipped");
            else
                logOptions.Add("Reaction", "Tweeted");
        }
        Analytics.LogEvent("ScoreTweet", logOptions);
    }
}
