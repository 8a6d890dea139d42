/*
 * On Awake, checks the scene for each of seven manager types with FindObjectOfType and
 * instantiates the assigned prefab only for types not already present. A scene containing this
 * component thus gets every manager without duplicating ones that exist. It logs an error line on
 * every Awake.
 */
using UnityEngine;

public class DebugOnlySingletonManager : MonoBehaviour  
{
    public GameStateManager gameStateManagerPrefab;
    public GUIManager GUIManagerPrefab;
    public HazardManager hazardManagerPrefab;
    public KittyManager kittyManagerPrefab;
    public ScoreManager scoreManagerPrefab;
    public ZoneListManager zoneListManagerPrefab;
    public PerformanceManager performanceManagerPrefab;
    
    void Awake()
    {
        print("ERROR - THIS COMPONENT SHOULD NEVER EXIST IN A PRODUCTION MAP! REMOVE IMMEDIATELY / DO NOT SHIP WITH THIS IN PLACE");
        
        // FindObjectOfType finds only active loaded objects, so a manager on an inactive object is
        // not seen and a second one is created.
        GameStateManager findGameState = FindObjectOfType(typeof(GameStateManager)) as GameStateManager;
        if (findGameState == null)
        {
            // An unassigned prefab field makes Instantiate throw, which stops the remaining checks
            // in this Awake.
            Instantiate(gameStateManagerPrefab);
        }
        
        GUIManager findGUI = FindObjectOfType(typeof(GUIManager)) as GUIManager;
        if (findGUI == null)
        {
            Instantiate(GUIManagerPrefab);
        }
        
        HazardManager findHazardManager = FindObjectOfType(typeof(HazardManager)) as HazardManager;
        if (findHazardManager == null)
        {
            Instantiate(hazardManagerPrefab);
        }
        
        KittyManager findKittyManager = FindObjectOfType(typeof(KittyManager)) as KittyManager;
        if (findKittyManager == null)
        {
            Instantiate(kittyManagerPrefab);
        }
        
        ScoreManager findScoreManager = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
        if (findScoreManager == null)
        {
            Instantiate(scoreManagerPrefab);
        }
        
        ZoneListManager findZoneListManager = FindObjectOfType(typeof(ZoneListManager)) as ZoneListManager;
        if (findZoneListManager == null)
        {
            Instantiate(zoneListManagerPrefab);
        }
        
        PerformanceManager findPerfmanceManager = FindObjectOfType(typeof(PerformanceManager)) as PerformanceManager;
        if (findPerfmanceManager == null)
        {
            Instantiate(performanceManagerPrefab);
        }
    }
}
