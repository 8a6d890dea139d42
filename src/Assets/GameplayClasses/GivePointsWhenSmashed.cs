/*
 * Holds a point value for a smashed object, but its Smashed handler does nothing.
 */
using UnityEngine;

public class GivePointsWhenSmashed : MonoBehaviour 
{
	public int smashPointValue = 1;

	public void Smashed()
	{

	}
}
