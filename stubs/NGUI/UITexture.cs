// Stand-in for NGUI's UITexture: the texture and tint it shows.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public Color color = Color.white;
}
