// Stand-in for NGUI's UIButtonMessage: a click sends functionName to target (the button's own object when none).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName = "";

	/// <summary>
	/// Only a click sends here. NGUI's UIButtonMessage can also send on other triggers and to the
	/// target's children.
	/// </summary>
	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
