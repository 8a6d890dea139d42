/*
 * Destroys this GameObject when FadeInFinished is called. colorTween is only held as a field.
 */
using UnityEngine;

public class FadeScreenHandler : MonoBehaviour {
	public TweenColor colorTween;
	
	public void FadeInFinished() {
		Destroy(gameObject);
	}
}
