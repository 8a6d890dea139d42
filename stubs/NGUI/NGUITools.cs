// Stand-in for NGUI's NGUITools: the one helper the game calls.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
