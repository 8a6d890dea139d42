/*
 * Handles what the player touches. A kitty pickup is scored, told it was rescued, counted toward
 * missions, converted and appended to the conga line. A powerup pickup has its type forwarded as a
 * message to the conga line's object and is then told it was collected. KittyMagnetActive sets
 * whether kitty collections also count toward the magnet mission.
 */
using UnityEngine;

public class PickupListener : MonoBehaviour
{
	public KittyCongaLineAI congaLineComp;
	bool magnetEnabled = false;

	void OnTriggerEnter( Collider other )
	{
		KittyPickup otherKittyPickup = other.gameObject.GetComponent<KittyPickup>();
		if ( otherKittyPickup != null && otherKittyPickup.enabled == true )
		{
			ScoreManager.Singleton.AddToKittiesRescued(otherKittyPickup.kittyPointValue);
			ScoreManager.Singleton.AddToGoldenKittiesRescued(otherKittyPickup.goldenKittyPointValue);
			
			other.gameObject.SendMessage("Rescued");
			if ( otherKittyPickup.kittyPointValue > 0 )
			{
				MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.CollectKitties,otherKittyPickup.kittyPointValue);
			}
			if ( otherKittyPickup.goldenKittyPointValue > 0 )
			{
				MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.CollectGoldenKitties,otherKittyPickup.goldenKittyPointValue);
			}
			// Counts both values: a kitty worth 1 with 0 golden adds 1 here as well as 1 to
			// CollectKitties.
			if ( magnetEnabled )
			{
				MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.CollectKittiesViaMagnet,otherKittyPickup.kittyPointValue+otherKittyPickup.goldenKittyPointValue);
			}
			KittyManager.Singleton.ConvertToKitty(otherKittyPickup);
			congaLineComp.AddKitty(otherKittyPickup);
			
			// An object with both components is handled only as a kitty.
			return;
		}
		
		PowerupPickup otherPowerupPickup = other.gameObject.GetComponent<PowerupPickup>();
		if ( otherPowerupPickup != null && otherPowerupPickup.enabled == true )
		{
			if ( otherPowerupPickup.type == PowerupPickup.PowerupType.Health )
			{
				congaLineComp.gameObject.SendMessage("HealthPickedUp");
			}
			else if ( otherPowerupPickup.type == PowerupPickup.PowerupType.Invuln )
			{
				congaLineComp.gameObject.SendMessage("InvulnPickedUp");
			}
			else if ( otherPowerupPickup.type == PowerupPickup.PowerupType.KittyMagnet )
			{
				congaLineComp.gameObject.SendMessage("KittyMagnetPickedUp");
			}

			other.gameObject.SendMessage("Collected");
		}
	}
	
	public void KittyMagnetActive( bool isEnabled )
	{
		magnetEnabled = isEnabled;
	}
}
