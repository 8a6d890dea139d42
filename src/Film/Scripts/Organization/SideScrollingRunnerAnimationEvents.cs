using UnityEngine;

/// <summary>
/// Lives on the Mesh object, receives its animation events and forwards effect requests to the
/// runner.
/// </summary>
public class SideScrollingRunnerAnimationEvents : MonoBehaviour {
	public SideScrollingRunnerAnimation echoEventsTarget;
	
	// Just here so the AnimationState stops complaining about not having a function to call at the end of the animation.
	public void LandEnded() {}
	public void JumpEnded() {}
	public void PainReboundEnded() {}
	public void SlideIntroEnded() {}
	public void SlideOutroEnded() {}

	public void FootstepEffect() {
		// Null until SideScrollingRunnerAnimation.Awake assigns it. Events before that are
		// dropped.
		if(echoEventsTarget == null) {
			return;
		}
		
		echoEventsTarget.PlayEffect("Footstep");
	}
	public void FootstepIndoorsEffect() {
		if(echoEventsTarget == null) {
			return;
		}
		
		echoEventsTarget.PlayEffect("Footstep Indoors");
	}
	public void StumbleEffect() {
		if(echoEventsTarget == null) {
			return;
		}
		
		echoEventsTarget.PlayEffect("Stumble");
	}
}
