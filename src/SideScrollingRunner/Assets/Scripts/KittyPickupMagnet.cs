/*
 * Pulls kitty pickups that have entered this object's trigger toward it each frame while
 * KittyMagnetActive has switched the magnet on. Pickups join a list in OnTriggerEnter and leave it
 * only when destroyed or disabled. The pull speed follows the level's run speed, so pickups keep
 * up with the runner.
 */
using UnityEngine;
using System.Collections.Generic;

public class KittyPickupMagnet : MonoBehaviour
{
	bool magnetEnabled = false;
	
	LinkedList<KittyPickup> nearbyKittyPickups = new LinkedList<KittyPickup>();
	
	void Update()
	{
		float magnetMoveDt = Time.deltaTime;
					
		LinkedListNode<KittyPickup> curKittyNode = nearbyKittyPickups.First;		
		LinkedListNode<KittyPickup> nextKittyNode = null;
		for ( ; curKittyNode != null; curKittyNode = nextKittyNode )
		{
			// Next is read before Remove, because a removed node's Next becomes null and would end
			// the loop early.
			nextKittyNode = curKittyNode.Next;
			if ( curKittyNode.Value == null ||  curKittyNode.Value.enabled == false )
			{
				nearbyKittyPickups.Remove(curKittyNode);
			}	
		}
		
		if ( magnetEnabled )
		{
			curKittyNode = nearbyKittyPickups.First;		
			for ( ; curKittyNode != null; curKittyNode = curKittyNode.Next )
			{
				if ( curKittyNode.Value != null )
				{				
					Vector3 offsetToKitty = gameObject.transform.position - curKittyNode.Value.gameObject.transform.position;
					float distToKitty = offsetToKitty.magnitude;
					offsetToKitty.Normalize();
	
	
					// Eases level progress out as 1-(1-p)^2, so p=0.5 gives 0.75 and the speed
					// nears the end speed early.
					float timePercent = Mathf.Clamp01(GameStateManager.Singleton.CurLevelTime/HazardManager.Singleton.CurLevelLength);
					
					timePercent = 1-timePercent;
					timePercent *= timePercent;	
					timePercent = 1-timePercent;
					
					float runSpeedMag = Mathf.Lerp(HazardManager.Singleton.CurStartSpeed,HazardManager.Singleton.CurEndSpeed,timePercent);
					
					// Make the magnet, power up kitties even when running fast.
					runSpeedMag *= 1.5f;
	
					runSpeedMag *=  magnetMoveDt;
					
					// If the magnet runs faster for one frame than it would normally take to traverse the distance.
					if ( (runSpeedMag) > distToKitty )
					{
						// Example: a run speed of 10 becomes 15 per second, or 0.3 units at dt
						// 0.02. A kitty 0.2 away therefore snaps onto the magnet instead of
						// overshooting.
						curKittyNode.Value.gameObject.transform.position = gameObject.transform.position;
					}
					else
					{
						offsetToKitty *= runSpeedMag;
						Vector3 newPosition = curKittyNode.Value.gameObject.transform.position;
						newPosition += offsetToKitty;				
						curKittyNode.Value.gameObject.transform.position = newPosition;
					}
				}
			}
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		KittyPickup otherKittyPickup = other.gameObject.GetComponent<KittyPickup>();
		if ( otherKittyPickup != null && otherKittyPickup.enabled == true )
		{
			nearbyKittyPickups.AddLast(otherKittyPickup);
		}
	}
	
	public void KittyMagnetActive( bool isEnabled )
	{
		magnetEnabled = isEnabled;
	}
}
