/*
 * Checks the sample scene's timing: one cube moves out along x and back, another turns 90 degrees
 * and back. Clicking the link object must then log that its URL is opened.
 */
using UnityEngine;
using Xunit;

public class SampleTests
{
	[Fact]
	public void CubesMoveAndRotateBackAndForthAndTheLinkOpens()
	{
		Play.Start("iTween Samples");
		Transform mover = GameObject.Find("Move Cube").transform, rotator = GameObject.Find("Rotate Cube").transform;
		// Times add up: at 0.6 s the cube is mid-move, at 1.1 s it is at x 2, at 1.4 s the other
		// cube has turned 90°, at 2.1 s the first is back at 0, and at 2.4 s the second is
		// unturned.
		Play.Run(0.6f);
		Assert.InRange(mover.position.x, 0.1f, 1.9f);
		Play.Run(0.5f);
		Assert.Equal(2f, mover.position.x, 1);
		Play.Run(0.3f);
		Assert.Equal(90f, Quaternion.Angle(rotator.rotation, Quaternion.identity), 0);
		Play.Run(0.7f);
		Assert.Equal(0f, mover.position.x, 1);
		Play.Run(0.3f);
		Assert.Equal(0f, Quaternion.Angle(rotator.rotation, Quaternion.identity), 0);

		Play.Do("click http://itween.pixelplacement.com");
		Assert.Contains("Opening URL http://itween.pixelplacement.com", Play.Log);
	}
}
