/*
 * Keeps a camera rigidly attached to a target object. SetTargetObject captures the offset
 * targetRelativePosition and a view direction built from targetRelativeEulers in the target's
 * local space. Every frame these are mapped through the target's localToWorldMatrix, so the camera
 * follows the target's position, rotation and scale. Optional min/max Y limits clamp the resulting
 * world height. Update does nothing until SetTargetObject has supplied a target.
 */
using UnityEngine;

public class RelativeOffsetCamera : MonoBehaviour  
{
	public float minMoveSpeedDistance;
	public float maxMoveSpeedDistance;
	public float minTurnSpeedAngle;
	public float maxTurnSpeedAngle;
	
	public float minMoveSpeed;
	public float maxMoveSpeed;
	public float minTurnSpeed;
	public float maxTurnSpeed;
	
	public Vector3 targetRelativePosition;
	public Vector3 targetRelativeEulers;
	
	
	GameObject targetObject;
	
	bool minYEnabled;
	float minY;
	
	bool maxYEnabled;
	float maxY;
	
	
	Vector3 lastRelativePosition;
	Vector3 lastRelativeOrientation;
	
	// Use this for initialization
	public void SetTargetObject(GameObject newObject)
	{    
		targetObject = newObject;
		
		// The inspector values are copied here, so later edits to targetRelativePosition or
		// targetRelativeEulers take effect only on the next SetTargetObject call.
		lastRelativePosition = targetRelativePosition;
		Quaternion targetRotation = Quaternion.Euler(targetRelativeEulers);
		
		// We assume the camera points DOWN THE Z!
		lastRelativeOrientation = new Vector3(0.0f, 0.0f, 1.0f);
		// Example: eulers (0, 90, 0) turn local +Z into +X, so the camera looks along the target's
		// local right.
		lastRelativeOrientation = targetRotation * lastRelativeOrientation;
		
		UpdateRelativePosition();
		UpdateRelativeOrientation();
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
		
		UpdateRelativePosition();
		UpdateRelativeOrientation();
	}
	
	void UpdateRelativePosition()
	{
		Vector3 newPosition = targetObject.transform.localToWorldMatrix.MultiplyPoint(lastRelativePosition);
		
		if (minYEnabled && (newPosition.y < minY)) {
			newPosition.y = minY;
		}
		if (maxYEnabled && (newPosition.y > maxY)) {
			newPosition.y = maxY;
		}
		transform.position = newPosition;
	}
	
	void UpdateRelativeOrientation()
	{
		Vector3 newTargetOrientation = targetObject.transform.localToWorldMatrix.MultiplyVector(lastRelativeOrientation);
		transform.rotation = Quaternion.LookRotation(newTargetOrientation);
	}
}
