/*
 * Adds a designer-set run direction value, default 1, to a side-scrolling region.
 */
using UnityEngine;

public class SideScrollingRunnerRegion : SideScrollingRegion
{
	public float desiredRunDirection = 1.0f;
}
