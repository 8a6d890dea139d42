// Stand-in for NGUI's UISlider: a value (kept as set, not clamped) that tells eventReceiver when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "";
	float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			if (rawValue == value) return;
			rawValue = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
