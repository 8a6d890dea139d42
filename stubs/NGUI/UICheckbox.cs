// Stand-in for NGUI's UICheckbox: a checked state that a click toggles and that tells eventReceiver when it changes.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "";
	bool check;

	public bool isChecked
	{
		get { return check; }
		set
		{
			if (check == value) return;
			check = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }
}
