/*
 * Tracks active objects carrying an ObstructionDamager that overlap this trigger, ignoring its
 * parent. Callers can ask whether any are near or get the live list. Update drops entries that
 * were destroyed or deactivated.
 */
using UnityEngine;
using System.Collections;

public class SmashableProximityMonitor : MonoBehaviour
{
	ArrayList curSmashablesInProximity = new ArrayList();
	
	public bool HasSmashablesInProximity()
	{
		if ( curSmashablesInProximity.Count > 0 )
		{
			return true;
		}
		
		return false;
	}
	
	public ArrayList GetSmashablesInProximity()
	{
		return curSmashablesInProximity;
	}
	
	void Update()
	{
		// Filter out anything that got destroyed.
		for ( int rigidI = 0; rigidI < curSmashablesInProximity.Count; rigidI++ )
		{
			GameObject curRigid = curSmashablesInProximity[rigidI] as GameObject;
			// Deactivated objects must be pruned here, since OnTriggerExit ignores inactive
			// objects and would never remove them.
			if ( curRigid == null || curRigid.activeInHierarchy == false )
			{
				curSmashablesInProximity.RemoveAt(rigidI);
				// Restarting at index 0 after a removal keeps shifted entries from being skipped.
				rigidI = -1;
			}
		}
	}

    void OnTriggerEnter( Collider other )
	{
		if ( !other.gameObject.activeInHierarchy || gameObject.transform.parent == other.transform )
		{
			return;
		}
		
		ObstructionDamager otherToDamageType = other.gameObject.GetComponent<ObstructionDamager>();
		if ( otherToDamageType != null )
		{			
			// Each object is listed once.
			if ( !curSmashablesInProximity.Contains(other.gameObject))
			{
				curSmashablesInProximity.Add(other.gameObject);
			}
			
			return;
		}
	}
	
    void OnTriggerExit( Collider other )
	{
		if ( !other.gameObject.activeInHierarchy || gameObject.transform.parent == other.transform )
		{
			return;
		}
		
		ObstructionDamager otherToDamageType = other.gameObject.GetComponent<ObstructionDamager>();
		if ( otherToDamageType != null )
		{
			curSmashablesInProximity.Remove(other.gameObject);
			
			return;
		}
	}
}
