/*
 * Eases a camera into a side-on view of a runner that carries SideScrollingRunnerMovement, using
 * the first side-scrolling region the runner is currently in. Each frame, Update moves a stored
 * world-space offset from the runner toward the configured offset turned to face along the
 * region's right. The speed is interpolated from the remaining distance. Optional min/max world-Y
 * limits are then applied through a separately eased vertical correction. Rotation turns the same
 * way toward a view built from the region's normal. Callers set the offset, rotation and Y limits,
 * then call SetTargetObject, and when the runner is in no region nothing moves.
 */
using System.Collections;
using UnityEngine;

public class SideScrollingCamera : MonoBehaviour  
{
	public float minMoveSpeedDistance;
	public float maxMoveSpeedDistance;
	public float minTurnSpeedAngle;
	public float maxTurnSpeedAngle;
	
	public float minMoveSpeed;
	public float maxMoveSpeed;
	public float minTurnSpeed;
	public float maxTurnSpeed;	

	
	bool minYEnabled;
	float minY;
	
	bool maxYEnabled;
	float maxY;
	
	GameObject targetObject;
	SideScrollingRunnerMovement targetSideScrollingComp;
	Vector3 targetRelativeOffset;
	Quaternion targetRelativeRotation;
	/// <summary>
	/// World-space offset from the runner's position, not rotated with the runner; eased toward the
	/// region-aligned targetRelativeOffset.
	/// </summary>
	Vector3 lastRelativeOffset;
	Vector3 lastRelativeOffsetNormal;
	
	/// <summary>
	/// Vertical correction added on top of the offset: positive while lifting the camera up to
	/// minY, negative while pushing it down to maxY, eased at maxMoveSpeed per second.
	/// </summary>
	float lastRelativeMinMaxAdjust;
	
	/// <summary>
	/// Set by SetTargetObject and consumed by the first update whose gap exceeds the minimum
	/// distance or angle, so a flag can stay pending while the camera is already close.
	/// </summary>
	bool snapToRelativeOffset;
	bool snapToRelativeRotation;
	
	
	
	// Use this for initialization
	public void SetTargetObject(GameObject newObject, bool forceToTarget = true)
	{    
		targetObject = newObject;
		
		targetSideScrollingComp = targetObject.GetComponent<SideScrollingRunnerMovement>();
		if (!targetSideScrollingComp) {
			targetSideScrollingComp = null;
			print("Error - SideScrollingCamera '" + gameObject.name + "' was targetted at object '" +
			      targetObject.name + "', which has no SideScrollingRunnerMovement component. Call failed.");
			// Clearing the target makes Update return early until a valid runner is supplied.
			targetObject = null;
					
			return;
		}
		
		if (forceToTarget)
		{
			snapToRelativeOffset = true;
			snapToRelativeRotation = true;
		}
		else
		{
			// Without forcing, the easing starts from wherever the camera currently sits relative
			// to the new runner.
			lastRelativeOffset = transform.position - targetObject.transform.position;
		}
	}
		
	public GameObject GetTargetObject()
	{
		return targetObject;
	}



	public void SetTargetRelativeOffset(Vector3 newOffset)
	{
		targetRelativeOffset = newOffset;
	}
	public void SetTargetRelativeRotation(Quaternion newRotation)
	{
		targetRelativeRotation = newRotation;
	}

	public void SetMinY(float newMinY)
	{
		minYEnabled = true;
		minY = newMinY;
	}	
	public void ClearMinY()
	{
		minYEnabled = false;
	}
	public void SetMaxY(float newMaxY)
	{
		maxYEnabled = true;
		maxY = newMaxY;
	}
	public void ClearMaxY()
	{
		maxYEnabled = false;
	}
	
	
	void Update()
	{
		if (!targetObject) {
			return;
		}
		
		float deltaTime = Time.deltaTime;
		UpdateRelativePosition(deltaTime);
		UpdateRelativeRotation(deltaTime);
	}
	
	void UpdateRelativePosition(float deltaTime)
	{
		// Check if we're supposed to be a sidescroller
		ArrayList sideScrollingRegions = targetSideScrollingComp.GetCurSideScrollingRegions();
		if (sideScrollingRegions.Count == 0) {
			return;
		}
		
		// We simply deploy the camera as if it's "in front" of the character, making it the *back* wall of the
		// side-scroller. This is not how it works on octopath, but its fine
		SideScrollingRegion targetRegion = sideScrollingRegions[0] as SideScrollingRegion;
		Vector3 targetRight = targetRegion.GetSideScrollingRight();
		// Flattened to the horizontal plane, so LookRotation aligns the offset's +Z with the
		// region's right; e.g. offset (0, 2, -5) ends up 2 units up and 5 units opposite the
		// region's right.
		targetRight.y = 0.0f;
		targetRight.Normalize();
		
		Quaternion targetBaseRot = Quaternion.LookRotation(targetRight);
		Vector3 targetRelativeOffsetPlane = targetBaseRot * targetRelativeOffset;
		
		Vector3 diffVector = (targetRelativeOffsetPlane - lastRelativeOffset);
		float diffVectorMagnitude = diffVector.magnitude;
		if (diffVectorMagnitude > minMoveSpeedDistance)
		{
			// Mathf.Lerp clamps progress to 0..1, so beyond maxMoveSpeedDistance the speed stays
			// at maxMoveSpeed. Example: distances 0.1 to 2.1, speeds 1 to 5, and a gap of 1.1 give
			// progress 0.5 and 3 units per second.
			float lerpProgress = (diffVectorMagnitude - minMoveSpeedDistance) / (maxMoveSpeedDistance - minMoveSpeedDistance);
			float speedToLerp = Mathf.Lerp(minMoveSpeed, maxMoveSpeed, lerpProgress) * deltaTime;
			
			// Reign in overspeeding
			if (speedToLerp > diffVectorMagnitude)
			{
				speedToLerp = diffVectorMagnitude;
			}
			
			// Snap optionally
			if (snapToRelativeOffset)
			{
				speedToLerp = diffVectorMagnitude;
				snapToRelativeOffset = false;
			}
			
			lastRelativeOffset += (speedToLerp * diffVector.normalized);
		}
		
		// Lastly, we have min/max Y clamps, which are a can of worms
		// First translate to worldspace, check distance
		Vector3 newPosition = lastRelativeOffset + targetObject.transform.position;
		if (minYEnabled && (newPosition.y < minY)) {
			// Example: minY 5 with the camera at y 3 needs 2. With maxMoveSpeed 10 and 0.05 s
			// frames, the correction grows by 0.5 per frame and reaches 2 after four frames, while
			// a smaller need is adopted at once.
			float necessaryAdjust = minY - newPosition.y;
			
			if (lastRelativeMinMaxAdjust >= necessaryAdjust) {
				lastRelativeMinMaxAdjust = necessaryAdjust;
			}
			else {
				lastRelativeMinMaxAdjust += (maxMoveSpeed * deltaTime);
				if (lastRelativeMinMaxAdjust > necessaryAdjust) {
					lastRelativeMinMaxAdjust = necessaryAdjust;
				}
			}
		}
		else if (lastRelativeMinMaxAdjust > 0.0f) {
			lastRelativeMinMaxAdjust = 0.0f;
		}
		
		if (maxYEnabled && (newPosition.y > maxY)) {
			// Mirror of the minimum case with negative values: the correction is lowered toward
			// the negative need and never past it.
			float necessaryAdjust = maxY - newPosition.y;
			
			if (lastRelativeMinMaxAdjust <= necessaryAdjust) {
				lastRelativeMinMaxAdjust = necessaryAdjust;
			}
			else {
				lastRelativeMinMaxAdjust -= (maxMoveSpeed * deltaTime);
				if (lastRelativeMinMaxAdjust < necessaryAdjust) {
					lastRelativeMinMaxAdjust = necessaryAdjust;
				}
			}
		}
		else if (lastRelativeMinMaxAdjust < 0.0f) {
			lastRelativeMinMaxAdjust = 0.0f;
		}
		
		
		// Needs are measured against the uncorrected height, so a steady correction of 2 holds the
		// camera exactly at minY while the offset stays 2 below it.
		newPosition.y += lastRelativeMinMaxAdjust;
		transform.position = newPosition;
	}
	
	void UpdateRelativeRotation(float deltaTime)
	{
		// Check if we're supposed to be a sidescroller
		ArrayList sideScrollingRegions = targetSideScrollingComp.GetCurSideScrollingRegions();
		if (sideScrollingRegions.Count == 0) {
			return;
		}
		
		// We simply deploy the camera as if it's "in front" of the character, making it the *back* wall of the
		// side-scroller. This is not how it works on octopath, but its fine
		SideScrollingRegion targetRegion = sideScrollingRegions[0] as SideScrollingRegion;
		// The negated region normal, flattened, becomes the base facing; targetRelativeRotation is
		// multiplied on the left, so it rotates about world axes after that facing.
		Vector3 targetBackwards = -targetRegion.GetSideScrollingNormal();
		targetBackwards.y = 0.0f;
		targetBackwards.Normalize();
		
		Quaternion targetForwardsRot = Quaternion.LookRotation(targetBackwards);
		Quaternion adjustedRotation = targetRelativeRotation * targetForwardsRot;
		
		float angleOff = Quaternion.Angle(transform.rotation, adjustedRotation);
		if (angleOff > minTurnSpeedAngle)
		{
			// Same clamped interpolation as movement, but in degrees per second, the step unit of
			// Quaternion.RotateTowards.
			float lerpProgress = (angleOff - minTurnSpeedAngle) / (maxTurnSpeedAngle - minTurnSpeedAngle);
			float speedToLerp = Mathf.Lerp(minTurnSpeed, maxTurnSpeed, lerpProgress) * deltaTime;
			
			// Reign in overspeeding
			if (speedToLerp > angleOff)
			{
				speedToLerp = angleOff;
			}
			
			// Snap optionally
			if (snapToRelativeRotation)
			{
				speedToLerp = angleOff;
				snapToRelativeRotation = false;
			}
			
			transform.rotation = Quaternion.RotateTowards(transform.rotation, adjustedRotation, speedToLerp);
		}
	}
}
