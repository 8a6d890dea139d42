// Stand-in for NGUI's UIPanel: the game only parents widgets under it and switches it on and off.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
