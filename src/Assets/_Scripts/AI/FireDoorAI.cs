/*
 * Moves a door's "Mesh" child between two local positions with iTween, tracks whether it is open,
 * and tells other scripts through broadcast messages. Awake finds the mesh and calls OnSpawned to
 * snap it to the start position. OpenDoor and CloseDoor tween the mesh and play a sound, while the
 * Instantly variants snap it without a sound. When the ease type is easeOutBounce, iTween calls
 * UpdateOpeningDoorBounce or UpdateClosingDoorBounce on each tween update, and these play a bounce
 * sound that gets quieter each time the mesh comes near its target.
 */
using UnityEngine;

public class FireDoorAI : MonoBehaviour
{    
    //////////////////////////////
    // Test Interface
    public bool testEnabled = false;
    public bool testVal = false;
    

    /////////////////////////////////////////////////
    // the local position of the object when up and down
    public Vector3 localDownPos;
    public Vector3 localUpPos;
    
    
    /////////////////////////////////////////////////
    // Agent settings
    public bool startOpen = true;
    public float openTime = 1;
    public float closeTime = 1;
    /// <summary>
    /// Ease names are passed straight to iTween, and only the exact string easeOutBounce also hooks
    /// up the bounce sound callbacks.
    /// </summary>
    public string openAnimEaseType = "easeOutBack";
    public string closeAnimEaseType = "easeOutBounce";
    public float bounceSoundMaxVolume = 1;
    /// <summary>
    /// Volume for the next bounce sound. Each move resets it to bounceSoundMaxVolume and each
    /// bounce multiplies it by bounceSoundDecay, so with the defaults the bounces play at 1, 0.75,
    /// 0.5625 and so on, times the global sounds volume.
    /// </summary>
    float bounceSoundCurVolume = 1;
    public float bounceSoundDecay = 0.75f;
    
    
    private GameObject doorMeshObj;
    
    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioClip bounceSound;
    
    /// <summary>
    /// Set the moment a move starts rather than when the tween ends, so it holds the target state
    /// and repeat calls in the same direction return early.
    /// </summary>
    bool isOpen;
    
    void Awake()
    {
        iTween.Init(gameObject);
        
        // get the mesh child object
        Transform go = gameObject.transform.FindChild("Mesh");
        // Without a Mesh child, Awake returns before OnSpawned and doorMeshObj is never assigned.
        if (!go)
        {
            print("Error: FireDoorAI '" + gameObject.name + "' has no 'Mesh' child object. This will break it good and hard.");
            return;
        }
        
        doorMeshObj = go.gameObject;
        
        //set the door state to its initial positoin
        OnSpawned();
    }
    
    void Update()
    {
        if (testEnabled)
        {
            if (testVal != isOpen)
            {
                if (testVal)
                {
                    OpenDoor();
                }
                else
                {
                    CloseDoor();
                }
            }
        }
    }
    
    public void OnSpawned()
    {
        if (startOpen)
        {
            // start open, so set the position to the up pos
            doorMeshObj.transform.localPosition = localUpPos;
            
            isOpen = true;
        }
        else
        {
            // start closed, so set the positoin to the down pos
            doorMeshObj.transform.localPosition = localDownPos;
            
            isOpen = false;
        }
        
        // Lets any script on the mesh or its children react to the new position, and
        // DontRequireReceiver avoids an error when nothing handles Refresh.
        doorMeshObj.BroadcastMessage("Refresh", SendMessageOptions.DontRequireReceiver);
    }
    
    public void OnDespawned()
    {
        // stop any tweening
        iTween.Stop(gameObject);
    }
    
    public void OpenDoor()
    {
        if (isOpen)
        {
            return;
        }
        
        bounceSoundCurVolume = bounceSoundMaxVolume;
        
        if (openSound != null)
        {
            AudioSource.PlayClipAtPoint(openSound, transform.position, MusicManager.Singleton.SoundsVolume);
        }
        
        if (openAnimEaseType == "easeOutBounce")
        {
            iTween.MoveTo(doorMeshObj, iTween.Hash("position", localUpPos, "time", openTime, "islocal", true, "easetype", "easeOutBounce",
                 "onupdate", "UpdateOpeningDoorBounce", "onupdatetarget", gameObject));
        }
        else
        {
            iTween.MoveTo(doorMeshObj, iTween.Hash("position", localUpPos, "time", openTime, "islocal", true, "easetype", openAnimEaseType));
        }
        
        // The broadcast follows this flag change. A component with a DoorOpening method, such as
        // IdlingDoorRidingKittyAnimation, on this object or its children receives it.
        isOpen = true;
        
        // bcast message
        gameObject.BroadcastMessage("DoorOpening", SendMessageOptions.DontRequireReceiver);
    }
    
    public void OpenDoorInstantly()
    {
        if (isOpen)
        {
            return;
        }
        
        // Snaps the mesh with no sound or tween but still broadcasts DoorOpening, so listeners
        // stay in step.
        doorMeshObj.transform.localPosition = localUpPos;
        isOpen = true;
        
        // bcast message
        gameObject.BroadcastMessage("DoorOpening", SendMessageOptions.DontRequireReceiver);
    }
    
    public void CloseDoor()
    {
        if (!isOpen)
        {
            return;
        }
        
        bounceSoundCurVolume = bounceSoundMaxVolume;
        // Clears the zone flag so that the first arrival near the closed position counts as a
        // bounce.
        inBounceDeadzone = false;
        
        if (closeSound != null)
        {
            AudioSource.PlayClipAtPoint(closeSound, transform.position, MusicManager.Singleton.SoundsVolume);
        }
        
        if (closeAnimEaseType == "easeOutBounce")
        {
            iTween.MoveTo(doorMeshObj, iTween.Hash("position", localDownPos, "time", closeTime, "islocal", true, "easetype", "easeOutBounce",
                 "onupdate", "UpdateClosingDoorBounce", "onupdatetarget", gameObject));
        }
        else
        {
            iTween.MoveTo(doorMeshObj, iTween.Hash("position", localDownPos, "time", closeTime, "islocal", true, "easetype", closeAnimEaseType));
        }
        
        isOpen = false;
        
        // bcast message
        gameObject.BroadcastMessage("DoorClosing", SendMessageOptions.DontRequireReceiver);
    }
    
    public void CloseDoorInstantly()
    {
        if (!isOpen)
        {
            return;
        }
        
        doorMeshObj.transform.localPosition = localDownPos;
        isOpen = false;
        
        // bcast message
        gameObject.BroadcastMessage("DoorClosing", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// This is a squared distance, so the bounce zone radius is about 0.224 local units, the square
    /// root of 0.05. Comparing squared values avoids a square root on every update.
    /// </summary>
    const float bounceDeadZoneDistSqrd = 0.05f;
    bool inBounceDeadzone = false;
    /// <summary>
    /// A bounce counts each time the mesh enters the zone around localDownPos. The flag stays true
    /// while the mesh is inside and clears once it moves out, so one bounce plays one sound instead
    /// of one per frame.
    /// </summary>
    public void UpdateClosingDoorBounce()
    {
        bool hit = false;
        Vector3 dist = doorMeshObj.transform.localPosition - localDownPos;
        float distSqrd = dist.sqrMagnitude;
        
        if (distSqrd <= bounceDeadZoneDistSqrd)
        {
            if (!inBounceDeadzone)
            {
                inBounceDeadzone = true;
                hit = true;
            }
        }
        else
        {
            inBounceDeadzone = false;
        }
        
        // play bounce sound
        if (hit)
        {
            if (bounceSound != null)
            {
                AudioSource.PlayClipAtPoint(bounceSound, transform.position, bounceSoundCurVolume * MusicManager.Singleton.SoundsVolume);
            }
            
            // The decay applies even when bounceSound is null, so the volume keeps following the
            // bounce count.
            bounceSoundCurVolume *= bounceSoundDecay;
        }
    }
    
    /// <summary>
    /// Uses the same entry detection as the closing callback, measured against localUpPos, and
    /// shares the inBounceDeadzone flag with it.
    /// </summary>
    public void UpdateOpeningDoorBounce()
    {
        bool hit = false;
        Vector3 dist = doorMeshObj.transform.localPosition - localUpPos;
        float distSqrd = dist.sqrMagnitude;
            
        if (distSqrd <= bounceDeadZoneDistSqrd)
        {
            if (!inBounceDeadzone)
            {
                inBounceDeadzone = true;
                hit = true;
            }
        }
        else
        {
            inBounceDeadzone = false;
        }
        
        // play bounce sound
        if (hit)
        {
            if (bounceSound != null)
            {
                AudioSource.PlayClipAtPoint(bounceSound, transform.position, bounceSoundCurVolume * MusicManager.Singleton.SoundsVolume);
            }
            
            bounceSoundCurVolume *= bounceSoundDecay;
        }
    }
}
