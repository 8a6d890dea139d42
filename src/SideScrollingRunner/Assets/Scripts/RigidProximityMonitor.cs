/*
 * Tracks solid colliders overlapping this trigger, ignoring its parent, character controllers and
 * other triggers. Callers can ask whether any are near or get the list itself, not a copy. Update
 * drops entries whose objects were destroyed.
 */
using UnityEngine;
using System.Collections;

public class RigidProximityMonitor : MonoBehaviour
{
	ArrayList curRigidsInProximity = new ArrayList();
	
	public bool HasRigidsInProximity()
	{
		if ( curRigidsInProximity.Count > 0 )
		{
			return true;
		}
		
		return false;
	}
	
	public ArrayList GetRigidsInProximity()
	{
		return curRigidsInProximity;
	}
	
	void Update()
	{
		// Filter out anything that got destroyed.
		for ( int rigidI = 0; rigidI < curRigidsInProximity.Count; rigidI++ )
		{
			GameObject curRigid = curRigidsInProximity[rigidI] as GameObject;
			if ( curRigid == null )
			{
				curRigidsInProximity.RemoveAt(rigidI);
				// Restarts the scan from index 0 after each removal so that shifted entries are
				// not skipped.
				rigidI = -1;
			}
		}
	}

    void OnTriggerEnter( Collider other )
	{
		if ( gameObject.transform.parent == other.transform )
		{
			return;
		}
		
		CharacterController otherToPlayerController = other as CharacterController;
		if ( otherToPlayerController != null )
		{
			return;
		}
		
		if ( ! other.collider.isTrigger )
		{			
			// Keeps each object listed once, and the first exit of any of its colliders removes
			// it.
			if ( !curRigidsInProximity.Contains(other.gameObject))
			{
				curRigidsInProximity.Add(other.gameObject);
			}
			
			return;
		}
	}
	
    void OnTriggerExit( Collider other )
	{
		if ( gameObject.transform.parent == other.transform )
		{
			return;
		}
		
		CharacterController otherToPlayerController = other as CharacterController;
		if ( otherToPlayerController != null )
		{
			return;
		}
		
		if ( ! other.collider.isTrigger )
		{
			curRigidsInProximity.Remove(other.gameObject);
			
			return;
		}
	}
}
