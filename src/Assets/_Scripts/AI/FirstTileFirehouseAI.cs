using UnityEngine;

/// <summary>
/// Shows the hazard level, opens the spawned fire door instantly, then closes it with its animation
/// 0.3 seconds later.
/// </summary>
public class FirstTileFirehouseAI : MonoBehaviour
{   
    /////////////////////////////////////////////////
    // Agent settings
    public UILabel hazardLabel;
    
    /////////////////////////////////////

    public RandomSpawner fireDoor;
    
    /// <summary>
    /// Countdown in seconds. Zero or less means no close is pending.
    /// </summary>
    float timeToDoorClose = 0;

    void Start()
    {
        // Register to the OnLanguageChange event
        LanguageManager.Singleton.OnLanguageChange += new LanguageEventHandler(ChangeDisplay);
    }
    
    public void OnSpawned()
    {
        string str = Localization.instance.Get("ID_DISPLAY_HAZARDLEVEL")  + "\n" + HazardManager.Singleton.CurHazardLevel;
        hazardLabel.text = str;
        
        // because the fire door can never be moved once this thing is spawned, we can put this here
        fireDoor.SpawnedObject.SendMessage("OpenDoorInstantly");
        
        timeToDoorClose = 0.3f;
    }
    
    public void OnDespawned()
    {
    }
    
    void Update()
    {
        float deltaTime = Time.deltaTime;
        
        if (timeToDoorClose > 0)
        {
            timeToDoorClose -= deltaTime;
            
            // Fires once per spawn: after the countdown crosses zero, the outer check stops
            // further decrements.
            if (timeToDoorClose <= 0)
            {
                fireDoor.SpawnedObject.SendMessage("CloseDoor");
            }
        }
    }
    
    // CALLBACK function for change hazard display
    void ChangeDisplay (System.Object sender, System.EventArgs e)
    {   
        // Rebuilds the same text as OnSpawned so the label follows the new language.
        string str = Localization.instance.Get("ID_DISPLAY_HAZARDLEVEL")  + "\n" + HazardManager.Singleton.CurHazardLevel;
        hazardLabel.text = str;
    }
}
