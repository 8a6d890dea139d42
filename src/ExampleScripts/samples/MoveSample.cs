using UnityEngine;

/// <summary>
/// Example of iTween's move functionality. This is a fairly flexible action so there are many variations for the method available. In this case the starting position is used and the move simply loops back and forth from its current location to a location two units to the right on the x axis.
/// iTween is very flexible. Most tweens have four different signatures. Using hash tables, variable properties and arguments are supplied to customize the action. Comments for each sample will give a brief description of each technique used for each iTween action as demonstrated at the end of this sample. More details about the possible iTween arguments can be found in the itween/README.html file and at this site: http://itween.pixelplacement.com
/// </summary>
public class MoveSample : MonoBehaviour
{
	void Start ()
	{
		// MoveBy is relative, so the object travels 2 units along x from wherever it starts.
		// pingPong then swings it back and forth, starting after a 0.1 second delay.
		iTween.MoveBy(gameObject,iTween.Hash("x",2,"easeType","easeInOutExpo","loopType","pingPong","delay",.1));
	}	
}
