/*
 * On each OnSpawned call, shows or hides the button visual from GUIManager's visibility flag. It
 * then picks the message function name and label text: the reversed pair when input is reversed,
 * else the normal pair, e.g. TriggerSlide with SLIDE.
 */
using UnityEngine;

public class JumpSlideButtonHandler : MonoBehaviour {
	public UIButtonMessage buttonMessageComp;
	public UILabel buttonLabelComp;
	public GameObject buttonVisualObj;
	
	public string normalInputMessage = "TriggerJump";
	public string reversedInputMessage = "TriggerSlide";
	public string normalInputLabel = "JUMP";
	public string reversedInputLabel = "SLIDE";

	public void OnSpawned() {
		if(GUIManager.Singleton.AreInputButtonsVisible) {
			NGUITools.SetActive(buttonVisualObj,true);
			}
		else {
			NGUITools.SetActive(buttonVisualObj,false);
			}
		
		if(GUIManager.Singleton.IsInputReversed) {
			buttonMessageComp.functionName = reversedInputMessage;
			buttonLabelComp.text = reversedInputLabel;
			}
		else {
			buttonMessageComp.functionName = normalInputMessage;
			buttonLabelComp.text = normalInputLabel;
			}
	}
	
}
