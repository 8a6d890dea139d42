using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records this object's recent positions and rotations every frame and places each following kitty
/// on an older sample. The newest kitty is nearest.
/// </summary>
public class KittyCongaLineAI : MonoBehaviour
{    
    /////////////////////////////////////////////////
    // Agent settings
    public int maxCongaHistory = 60; // the number of recorded positions/rotations
    public int maxCongaLength = 10; // the maximum number of kitties following
    public float congaSpacing = 1; // the distance the kitties are spaced out behind
    
    /////////////////////////////////////
    
    LinkedList<Vector3> congaPositions = new LinkedList<Vector3>();
    /// <summary>
    /// The first entry is the newest sample. Once filled, both histories hold exactly
    /// maxCongaHistory entries.
    /// </summary>
    LinkedList<Quaternion> congaRotations = new LinkedList<Quaternion>();
    /// <summary>
    /// Newest kitty first, kept in step with congaObjectSlotGaps. Each gap counts history samples
    /// past the kitty ahead of it.
    /// </summary>
    LinkedList<GameObject> congaObjects = new LinkedList<GameObject>();
    
    // how far apart kitties are from each other in the conga line
    LinkedList<int> congaObjectSlotGaps = new LinkedList<int>();
    
    /// <summary>
    /// Number of samples taken off the front kitty's gap per update while reeling in.
    /// </summary>
    const int kittyReelRate = 6;
    
    void LateUpdate()
    {
        // Kitties are placed before the history shifts, so they use last frame's samples.
        UpdateKittyPositions();
        
        // only update history when time exists
        if (Time.deltaTime > 0.00001f)
        {
            // Drops the oldest sample, then pads at the front with the current transform. On the
            // first frame this fills every slot with the start pose.
            if (congaPositions.Count > 0) congaPositions.RemoveLast();
            while (congaPositions.Count < maxCongaHistory)
            {
                congaPositions.AddFirst(gameObject.transform.position);
            }
            
            if (congaRotations.Count > 0) congaRotations.RemoveLast();
            while (congaRotations.Count < maxCongaHistory)
            {
                congaRotations.AddFirst(gameObject.transform.rotation);
            }

        }        

        UpdateKittyCounter();
    }
    
    void OnDestroy()
    {
        ClearKitties();
    }
    
    public void AddKitty(KittyPickup kittyPickupComp)
    {
        // first add it to our kitty list
        congaObjects.AddFirst(kittyPickupComp.gameObject);
        // Kitties beyond maxCongaLength are despawned from the tail, oldest first.
        while (congaObjects.Count > maxCongaLength)
        {
            GameObject kittyToRemove = congaObjects.Last.Value;
            congaObjects.RemoveLast();
                
            // despawn the kitty(we are removing it from conga line)
            // do it async
            KittyManager.Singleton.DespawnKitty(kittyToRemove);
        }
        
        // set the gap (how many position indexes to skip) according to the cur speed
        float recordPosDist = HazardManager.Singleton.CurStartSpeed / PerformanceManager.Singleton.AverageFPS;
        
        // Smallest gap whose distance covers congaSpacing, e.g. speed 9 at 60 fps gives 0.15 per
        // sample and spacing 1 gives gap 7. A speed of zero or below never ends this loop.
        int curGap = 1;
        while (congaSpacing > recordPosDist * curGap)
        {
            curGap++;
        }
        congaObjectSlotGaps.AddFirst(curGap);
        // Trimmed to the same length as congaObjects.
        while (congaObjectSlotGaps.Count > maxCongaLength)
        {
            congaObjectSlotGaps.RemoveLast();
        }
        
        UpdateKittyPositions();
    }
    
    public void ClearKitties()
    {
        while (congaObjects.Count > 0)
        {
            GameObject tempKitty = congaObjects.Last.Value; //store it before removing in case we have to despawm (if still not null)
            congaObjects.RemoveLast();
            
            // if the kitty still exists, despawn it
            if (tempKitty != null)
            {
                // do it async
                KittyManager.Singleton.DespawnKitty(tempKitty);
            }
        }
    }
    
    bool reelKittiesIn = false;
    
    void UpdateKittyPositions()
    {
        // Gaps add up along the line. Once their sum passes the history length, the remaining
        // kitties are left where they are.
        LinkedList<GameObject>.Enumerator congaObjectsEnumerator = congaObjects.GetEnumerator();
        
        bool validAgentPos = congaObjectsEnumerator.MoveNext(); // don't continue if it doesn't
        
        LinkedList<int>.Enumerator congaObjectSlotGapsEnumerator = congaObjectSlotGaps.GetEnumerator();
        validAgentPos = validAgentPos && congaObjectSlotGapsEnumerator.MoveNext(); // don't continue if it doesn't
        
        if (validAgentPos) // only process this if we actually have kitties following
        {
            // Each update shrinks the front kitty's gap by kittyReelRate. At zero or below that
            // kitty is despawned and removed, so the line drains from the front.
            if (reelKittiesIn) // remove the first kitty
            {
                //subtract that index by the number being reeled in
                int firstAgentGap = congaObjectSlotGapsEnumerator.Current;
                firstAgentGap -= kittyReelRate;
                if (firstAgentGap <= 0)
                {                
                    GameObject kittyToDespawn = congaObjectsEnumerator.Current;
                    if (kittyToDespawn != null)
                    {
                        KittyManager.Singleton.DespawnKitty(kittyToDespawn);
                    }
                    
                    // Enumerators are invalid once a list changes, so they are recreated below.
                    congaObjects.RemoveFirst();
                    congaObjectSlotGaps.RemoveFirst();
                    
                    // re-assign enumerators
                    congaObjectsEnumerator = congaObjects.GetEnumerator();
                    validAgentPos = congaObjectsEnumerator.MoveNext(); // don't continue if it doesn't
                       
                    congaObjectSlotGapsEnumerator = congaObjectSlotGaps.GetEnumerator();
                    validAgentPos = validAgentPos && congaObjectSlotGapsEnumerator.MoveNext(); // don't continue if it doesn't
                }
                else // update the index gap
                {
                    congaObjectSlotGaps.RemoveFirst();
                    congaObjectSlotGaps.AddFirst(firstAgentGap);
                    
                    // re-assign enumerators
                    congaObjectSlotGapsEnumerator = congaObjectSlotGaps.GetEnumerator();
                    validAgentPos = validAgentPos && congaObjectSlotGapsEnumerator.MoveNext(); // don't continue if it doesn't
                }
            }
        }
        
        if (!validAgentPos)
        {
            return;
        }
        
        // start these at the agent above
        LinkedList<Vector3>.Enumerator positionsEnumerator = congaPositions.GetEnumerator();
        LinkedList<Quaternion>.Enumerator rotationsEnumerator = congaRotations.GetEnumerator();
        
        // MoveNext until it's where we want it
        for (int i = 0; i < congaObjectSlotGapsEnumerator.Current; ++i)
        {
            validAgentPos = validAgentPos && positionsEnumerator.MoveNext();
            validAgentPos = validAgentPos && rotationsEnumerator.MoveNext();
        }
                
        while(validAgentPos) // only process this if we actually have kitties following
        {
            // update the loc/rot of this agent
            congaObjectsEnumerator.Current.transform.position = positionsEnumerator.Current;
            congaObjectsEnumerator.Current.transform.rotation = rotationsEnumerator.Current;
            // Scale is forced back to 1 on every placement.
            congaObjectsEnumerator.Current.transform.localScale = new Vector3(1, 1, 1);
            
            validAgentPos = congaObjectsEnumerator.MoveNext();
            validAgentPos = validAgentPos && congaObjectSlotGapsEnumerator.MoveNext();
            
            if (validAgentPos) // it should be after the MoveNext statements, bah
            {

                // MoveNext until it's where we want it
                for (int i = 0; i < congaObjectSlotGapsEnumerator.Current; ++i)
                {
                    validAgentPos = validAgentPos && positionsEnumerator.MoveNext();
                    validAgentPos = validAgentPos && rotationsEnumerator.MoveNext();
                }
            }
        }
    }
    
    /// <summary>
    /// Places the count label at the first off-screen kitty that directly follows a visible one.
    /// </summary>
    void UpdateKittyCounter()
    {
        //don't bother if there is no point of view
        if (Camera.main == null)
        {
            return;
        }
        
        GameObject obj = null;
        LinkedList<GameObject>.Enumerator congaObjectsEnumerator = congaObjects.GetEnumerator();
        GameObject prevObj = null;
        bool prevObjVisible = false;
        
        // only find the last obj that is visible
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        
        // sometimes even a visible kitty get the counter to switch to another kitty - making it go back and forth. So after finding
        // the first non visible kitty, checking that the previous on is visible due to sets of kitties not flashing between the two
        
        // first find the first non visible kitty
        while (congaObjectsEnumerator.MoveNext())
        {
            // Every kitty needs a collider for this bounds test.
            bool curObjVisible = GeometryUtility.TestPlanesAABB(planes, congaObjectsEnumerator.Current.collider.bounds);
            
            // If the line is entirely visible or entirely off screen, nothing matches and the
            // count shows 0.
            if (prevObj != null && !curObjVisible && prevObjVisible)
            {
                obj = congaObjectsEnumerator.Current;
                break;
            }
            
            prevObj = congaObjectsEnumerator.Current;
            prevObjVisible = curObjVisible;
        }
        
        if (obj == null)
        {
            GUIManager.Singleton.SetCurKittyCongaCount(0, 0);
            return;
        }
        
        // position the number label
        Vector3 screenPos = Camera.main.WorldToScreenPoint(obj.gameObject.transform.position);
            
        GUIManager.Singleton.SetCurKittyCongaCount(ScoreManager.Singleton.CurKittiesRescued, screenPos.y);
    }
    
    public void EnteringFirehouse()
    {
        // Nothing here sets this back to false.
        reelKittiesIn = true;
    }
}
