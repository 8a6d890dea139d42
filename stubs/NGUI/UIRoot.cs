// Stand-in for NGUI's UIRoot: the UI's scaling settings, as the scene sets them.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
}
