/*
 * Runs the firehouse choice hallway. On player entry it turns off manual input and side-scrolling
 * correction, moves the player to a stand position and spawns the choice UI. The UI buttons send
 * their messages to this object. It also picks three random zone scenes once. The return button's
 * GoBackToMainRoom moves the player to a main-room position that Update looks up by name. Exit
 * clears the stored player and despawns the UI. OnSpawned must run before entry to cache the
 * hallway stand position.
 */
using UnityEngine;

public class FirehouseChoiceHallwayRegion : PlayerSensitiveRegion
{
	BoxCollider regionBox;
	SideScrollingRunnerPlayerAI collidingPlayerAIComp;
	
	Vector3 choiceHallwayStandPos;
	
	GameObject firehouseMainRoomObj;
	Vector3 firehouseMainRoomStandPos;
	
	string Door1Zone = "";
	string Door2Zone = "";
	string Door3Zone = "";
	
	public override void Update()
	{
		base.Update();
		
		// Searched by name every frame until found. The position is cached once and is not
		// refreshed if that object later moves.
		if(!firehouseMainRoomObj)
		{
			firehouseMainRoomObj = GameObject.Find("Firehouse Main Room Downstairs Stand Pos");
			if(firehouseMainRoomObj != null)
			{
				firehouseMainRoomStandPos = firehouseMainRoomObj.transform.position;
			}
		}
	}
	
	public void OnSpawned()
    {
		regionBox = gameObject.GetComponent<BoxCollider>();
		if(regionBox == null)
		{
			print("Error - FirehouseChoiceHallwayRegion '"+gameObject.name+"' attached to an object with no BoxCollider. This is bad.");
		}
		
		GameObject standPosObj = GameObject.Find("Choice Hallway Stand Pos");
		if(standPosObj == null)
		{
			print("Error - FirehouseChoiceHallwayRegion '"+gameObject.name+"' lacks a 'Choice Hallway Stand Pos' object.");
			return;
		}
		// If the stand object is missing, the position keeps its earlier value, the zero vector on
		// a fresh instance, and OnPlayerEnter still moves the player there.
		choiceHallwayStandPos = standPosObj.transform.position;
	}
	
	public void OnDespawned()
	{

    }
	
	void SetupChoiceHallway()
	{
		GUIManager.Singleton.SpawnChoiceHallwayUI();
		
		// GameObject.Find sees only active objects, so these lookups rely on SpawnChoiceHallwayUI
		// having just created the buttons. A missing button throws here.
		GameObject returnBtn = GameObject.Find("UI Return To Main Room Button");
		UIButtonMessage buttonMessageComp = returnBtn.GetComponent<UIButtonMessage>();
		buttonMessageComp.target = gameObject;
		
		GameObject door1Btn = GameObject.Find("UI Door 1 Button");
		buttonMessageComp = door1Btn.GetComponent<UIButtonMessage>();
		buttonMessageComp.target = gameObject;
		
		GameObject door2Btn = GameObject.Find("UI Door 2 Button");
		buttonMessageComp = door2Btn.GetComponent<UIButtonMessage>();
		buttonMessageComp.target = gameObject;
		
		GameObject door3Btn = GameObject.Find("UI Door 3 Button");
		buttonMessageComp = door3Btn.GetComponent<UIButtonMessage>();
		buttonMessageComp.target = gameObject;
	}
	
	public void GoBackToMainRoom()
	{
		// Valid only between OnPlayerEnter and OnPlayerExit, because exit nulls
		// collidingPlayerAIComp. If Update has not yet found the main room object, the player goes
		// to the zero vector.
		collidingPlayerAIComp.gameObject.transform.position = firehouseMainRoomStandPos;
		
		collidingPlayerAIComp.gameObject.SendMessage("RunFromChoiceHallwayToFirehouseMainRoom");
	}
	
	public void GoToDoor1()
	{
	}
	
	public void GoToDoor2()
	{
	}
	
	public void GoToDoor3()
	{
	}
	public override void OnPlayerEnter(SideScrollingRunnerPlayerAI enteringPlayerAIComp) 
	{ 
		base.OnPlayerEnter(enteringPlayerAIComp);
		collidingPlayerAIComp = enteringPlayerAIComp;
		collidingPlayerAIComp.ManualInputEnabled = false;
		collidingPlayerAIComp.SideScrollingCorrectionEnabled = false;
		
		SetupChoiceHallway();
		
		collidingPlayerAIComp.gameObject.transform.position = choiceHallwayStandPos;
		
		// Zones are rolled once per instance. An empty result for any door re-rolls all three on
		// the next entry. The zone name returned through out is discarded.
		if(Door1Zone == "" || Door2Zone == "" || Door3Zone == "")
		{
			string chosenZoneName = "";
			
			Door1Zone = ZoneListManager.Singleton.GetRandomZoneSceneAtHazard(out chosenZoneName, 0);
			Door2Zone = ZoneListManager.Singleton.GetRandomZoneSceneAtHazard(out chosenZoneName, 0);
			Door3Zone = ZoneListManager.Singleton.GetRandomZoneSceneAtHazard(out chosenZoneName, 0);
		}
	}
	
	public override void OnPlayerExit(SideScrollingRunnerPlayerAI exitingPlayerAIComp) 
	{ 
		base.OnPlayerExit(exitingPlayerAIComp);
		collidingPlayerAIComp = null;
		
		GUIManager.Singleton.DespawnChoiceHallwayUI();
	}
}
