using UnityEngine;

// An NGUI button message that waits a moment, so the press shows before the screen moves on
public class UIButtonDelayedMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;
	public float delay = .2f;
	
	bool isClicked = false;
	float timeToSend = 0; // In real time, so it works while paused
	
	void OnClick() {
		if(isClicked || string.IsNullOrEmpty(functionName)) {
			return;
			}
		
		isClicked = true;
		timeToSend = Time.realtimeSinceStartup + delay;
	}
	
	void Update() {
		if(!isClicked || Time.realtimeSinceStartup < timeToSend) {
			return;
			}
		
		isClicked = false;
		
		GameObject receiver = (target != null ? target : gameObject);
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
