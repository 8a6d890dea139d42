using UnityEngine;

/// <summary>
/// Example of iTween's rotate functionality. Only rotates on the x axis. Try adding "y":.5 and "z":1 to the iTween.Hash below to get truly odd spinning behavior.
/// PingPong loop type demonstrated below. Using "loopType" you can set it to "pingPong" to have the tweened object reverse back and forth like a pendulum.
/// iTween is very flexible. Most tweens have four different signatures. Using hash tables, variable properties and arguments are supplied to customize the action. Comments for each sample will give a brief description of each technique used for each iTween action as demonstrated at the end of this sample. More details about the possible iTween arguments can be found in the itween/README.html file and at this site: http://itween.pixelplacement.com
/// </summary>
public class RotateSample : MonoBehaviour
{
	void Start ()
	{
		//custom easing (use "easeType" to setup built-in animation easing)
		iTween.RotateBy(gameObject, iTween.Hash("x",.25,"easeType","easeInOutBack","loopType","pingPong","delay",0.4));
	}
}
