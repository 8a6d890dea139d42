// Stand-in for NGUI's UICamera: marks the camera that draws the UI, found by the layer it draws.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (UICamera ui in FindObjectsOfType(typeof(UICamera)))
		{
			Camera cam = ui.GetComponent<Camera>();
			if (cam != null && (cam.cullingMask & (1 << layer)) != 0) return ui;
		}
		return null;
	}
}
