/*
 * Plays randomly chosen idle clips at random intervals, and the Kitty methods can queue an
 * expectant, celebration or sad clip. One countdown, timeToNextIdle, drives this: Update lowers it
 * each frame, and UpdateMeshAnimations picks a clip when it reaches zero. OnSpawned forces an
 * immediate pick, then RandomizeAnimationTime scatters clip times so several kitties don't move in
 * sync.
 */
using UnityEngine;

public class IdlingKittyAnimation : MonoBehaviour
{
    /// <summary>
    /// The seconds between idle picks are drawn uniformly from this range.
    /// </summary>
    protected const float TimePerIdleMin = 3.0f; //min time between idle anims
    protected const float TimePerIdleMax = 7.0f;
    protected const float IdleBlendTime = 0.2f;
    /// <summary>
    /// Event methods shorten the countdown to a random 0 to 0.2 seconds, so the event clip starts
    /// almost at once.
    /// </summary>
    protected const float TimeWindowForEventsMin = 0.0f;
    protected const float TimeWindowForEventsMax = 0.2f;
    protected const float EventBlendTime = 0.05f;
    
    public string[] idleAnimations;
    public string expectantAnimation;
    public string celebrationAnimation;
    public string sadAnimation;
    
    public Animation meshAnimComp;
    
    /// <summary>
    /// This countdown is shared, and subclasses also write to it.
    /// </summary>
    protected float timeToNextIdle = 0;
    protected bool playExpectantAnimation = false;
    protected bool playCelebrationAnimation = false;
    protected bool playSadAnimation = false;
    
    void OnSpawned()
    {
        UpdateMeshAnimations(0, true); // update it without any elapsed time just to start the anims
        RandomizeAnimationTime();
    }
    
    void Update() 
    {
        float deltaTime = Time.deltaTime;
        
        UpdateMeshAnimations(deltaTime);
    }
    
    protected virtual void UpdateMeshAnimations(float deltaTime, bool forceUpdate = false)
    {
        timeToNextIdle -= deltaTime;
        
        // forceUpdate zeroes the countdown so a clip is picked now. It also makes the picks below
        // use Play instead of CrossFade, so nothing blends in from a previous pose.
        if (forceUpdate)
        {
            timeToNextIdle = 0;
        }
        
        if (timeToNextIdle <= 0) // play a random one
        {
            // reset
            timeToNextIdle = Random.Range(TimePerIdleMin, TimePerIdleMax);
            
            // With no idle clips the method returns here, before any event clip plays and before
            // the event flags clear, so a queued event stays pending.
            if (idleAnimations.Length == 0)
            {
                return;
            }
            
            // Events are checked in order: expectant, then celebration, then sad. Only the first
            // one set plays, and all flags are cleared afterwards.
            if (playExpectantAnimation)
            {
                if (forceUpdate)
                {
                    meshAnimComp.Play(expectantAnimation);
                }
                else
                {
                    meshAnimComp.CrossFade(expectantAnimation, EventBlendTime);
                }
                // The countdown becomes the clip length, so the next pick waits for the event clip
                // to finish instead of the usual 3 to 7 seconds.
                timeToNextIdle = meshAnimComp[expectantAnimation].length;
            }
            else if (playCelebrationAnimation)
            {
                if (forceUpdate)
                {
                    meshAnimComp.Play(celebrationAnimation);
                }
                else
                {
                    meshAnimComp.CrossFade(celebrationAnimation, EventBlendTime);
                }
                timeToNextIdle = meshAnimComp[celebrationAnimation].length;
            }
            else if (playSadAnimation)
            {
                if (forceUpdate)
                {
                    meshAnimComp.Play(sadAnimation);
                }
                else
                {
                    meshAnimComp.CrossFade(sadAnimation, EventBlendTime);
                }
                timeToNextIdle = meshAnimComp[sadAnimation].length;
            }
            else
            {
                // The int overload of Random.Range excludes the upper bound, giving an index from
                // 0 to Length - 1. If the chosen clip is already playing, it keeps running
                // unchanged.
                string randomAnim = idleAnimations[Random.Range(0, idleAnimations.Length)];
                
                // only fade too it if it's not already playing
                if (!meshAnimComp.IsPlaying(randomAnim))
                {
                    if (forceUpdate)
                    {
                        meshAnimComp.Play(randomAnim);
                    }
                    else
                    {
                        meshAnimComp.CrossFade(randomAnim, IdleBlendTime);
                    }
                }
            }
            
            playExpectantAnimation = false;
            playCelebrationAnimation = false;
            playSadAnimation = false;
        }
    }
    
    // this one make sure the agents don't look in sync
    protected void RandomizeAnimationTime()
    {
        if (idleAnimations.Length == 0) // edge case guard
        {
            return;
        }
        
        // start in random spot
        string randomAnimStr = idleAnimations[Random.Range(0, idleAnimations.Length)];
        meshAnimComp.Play(randomAnimStr);
        
        // Sets every state in the component, not just the clip that was just played, to a random
        // point within its length.
        foreach (AnimationState curAnim in meshAnimComp) 
        {
           curAnim.time = Random.Range(0, curAnim.length);
        }
    }
    
    // ----------------------------------------
    
    public void KittyExpectant()
    {                    
        playExpectantAnimation = true;
        timeToNextIdle = Random.Range(TimeWindowForEventsMin, TimeWindowForEventsMax);
    }
    
    public void KittyCelebration()
    {                        
        playCelebrationAnimation = true;
        timeToNextIdle = Random.Range(TimeWindowForEventsMin, TimeWindowForEventsMax);
    }
    
    public void KittySad()
    {                        
        playSadAnimation = true;
        timeToNextIdle = Random.Range(TimeWindowForEventsMin, TimeWindowForEventsMax);
    }
}
