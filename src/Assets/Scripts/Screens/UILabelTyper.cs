/*
 * SetTextToType sets up the typing: replace the text, append to it, or backspace it away first.
 * Update, in real time, then calls TypeNextCharacter as often as the elapsed time covers; once the
 * whole text shows, the target gets the message with the text.
 */
using UnityEngine;

// Types text into this object's UILabel a character at a time, then tells a target
public class UILabelTyper : MonoBehaviour {
	public float timePerCharacter = .05f;
	
	UILabel label;
	
	string textToType = string.Empty;
	string typedPrefix = string.Empty;
	int numTyped = 0;
	
	bool isTyping = false;
	bool isErasing = false; // Backspacing the old text away before typing
	float timeToNextCharacter = 0;
	
	float lastRealTime;
	
	// Settings for track/msg events
	GameObject finishedTarget = null;
	string finishedMessage;
	
	void Update() {
		if(lastRealTime == 0) {
			lastRealTime = Time.realtimeSinceStartup;
			}
		
		float timeDiff = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		timeToNextCharacter -= timeDiff;
		// A loop, so a long frame catches up: at 0.05s per character, a 0.12s frame types two and
		// carries 0.03s.
		while(isTyping && timeToNextCharacter <= 0) {
			timeToNextCharacter += timePerCharacter;
			TypeNextCharacter();
			}
	}
	
	void TypeNextCharacter() {
		// Each tick removes one character; the tick that finds the label empty ends erasing and
		// types the first character.
		if(isErasing) {
			if(label.text.Length > 0) {
				label.text = label.text.Substring(0, label.text.Length - 1);
				return;
				}
			isErasing = false;
			}
		
		if(numTyped < textToType.Length) {
			numTyped++;
			label.text = typedPrefix + textToType.Substring(0, numTyped);
			}
		
		if(numTyped >= textToType.Length) {
			isTyping = false;
			
			if(finishedTarget != null) {
				finishedTarget.SendMessage(finishedMessage, textToType, SendMessageOptions.DontRequireReceiver);
				}
			}
	}
	
	public void SetTextToType(string text, bool appendToCurrentText, bool eraseCurrentTextFirst, GameObject target, string message) {
		label = GetComponent<UILabel>();
		
		textToType = text;
		// When erasing, the old text is never kept as a prefix.
		typedPrefix = (appendToCurrentText && !eraseCurrentTextFirst ? label.text : string.Empty);
		numTyped = 0;
		
		if(!appendToCurrentText && !eraseCurrentTextFirst) {
			label.text = string.Empty;
			}
		
		finishedTarget = target;
		finishedMessage = message;
		
		isErasing = eraseCurrentTextFirst;
		isTyping = true;
		timeToNextCharacter = timePerCharacter;
	}
}
