/*
 * Turns raw trigger events for a SideScrollingRunnerPlayerAI into at most one enter or exit
 * callback per frame. The trigger handlers only record the player, and Update dispatches the
 * virtual OnPlayerEnter and OnPlayerExit hooks that subclasses override. Subclasses that override
 * Update must call base.Update. One player is tracked at a time.
 */
using UnityEngine;

public class PlayerSensitiveRegion : MonoBehaviour
{
	SideScrollingRunnerPlayerAI playerEntering = null;
	SideScrollingRunnerPlayerAI playerExiting = null;
	SideScrollingRunnerPlayerAI playerInRegion = null;
		
	virtual public void Update()
	{
		// If something tried to enter and exit simulatenously, it's not really an exit.
		// This can happen sometimes when the player fails and respawns.
		if ( playerEntering == playerExiting )
		{
			playerEntering = null;
			playerExiting = null;
		}
		
		// If we're in a region and we're exiting, do the exit callback.
		if ( playerExiting )
		{
			// An exit takes priority; a different player's pending enter stays set and is
			// dispatched the next frame.
			OnPlayerExit( playerExiting );
		
			playerInRegion = null;
			playerExiting = null;
		}
		else if ( playerEntering )
		{
			OnPlayerEnter( playerEntering );
		
			playerInRegion = playerEntering;
			playerEntering = null;
		}
	}
	
	virtual public void OnPlayerEnter( SideScrollingRunnerPlayerAI enteringPlayerAIComp )
	{
	}
	
	virtual public void OnPlayerExit( SideScrollingRunnerPlayerAI exitingPlayerAIComp )
	{
	}
	
	public void OnTriggerEnter( Collider other )
	{
		// Colliders on this region's own children are ignored.
		if ( !gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy || other.gameObject.transform.parent == transform )
		{
			return;
		}
			
		// Ignored if this player is already inside or already pending entry.
		if ( other.gameObject.GetComponent<SideScrollingRunnerPlayerAI>() != null && other.gameObject.GetComponent<SideScrollingRunnerPlayerAI>() != playerInRegion && other.gameObject.GetComponent<SideScrollingRunnerPlayerAI>() != playerEntering)
		{
			playerEntering = other.gameObject.GetComponent<SideScrollingRunnerPlayerAI>();
		}
	}
	
	public void OnTriggerExit( Collider other )
	{
		if ( !gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy || other.gameObject.transform.parent == transform )
		{
			return;
		}
		
        if (other.gameObject.GetComponent<SideScrollingRunnerPlayerAI>() != null)
        {
            playerExiting = other.gameObject.GetComponent<SideScrollingRunnerPlayerAI>();
        }
	}
}
