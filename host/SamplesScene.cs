// "iTween Samples": the three sample scripts of the iTween package.
using UnityEngine;

public static partial class Scenes
{
	static void BuildITweenSamples()
	{
		Make("Move Cube").AddComponent<MoveSample>();
		Make("Rotate Cube").AddComponent<RotateSample>().transform.position = new Vector3(0, 2, 0);
		Make("Sample Info").AddComponent<SampleInfo>();
	}
}
