/*
 * Moves a camera toward a position and rotation supplied through SetTargetPosition and
 * SetTargetRotation, easing each frame unless forced to jump. Each position step closes a fraction
 * of the remaining gap scaled by distance and also carries the supplied target velocity. Rotation
 * turns at a degree rate scaled by the remaining angle.
 */
using UnityEngine;

public class VelocityCamera : MonoBehaviour  
{
	// Linear movement span
	public float maxLinearSpeedDistance;
	
	// Angular movement span
	public float maxTurnSpeedAngle;
	
	// Move Speeds
	public float minLinearSpeed;
	public float maxLinearSpeed;
	
	// Turn Speeds
	public float minTurnSpeed;
	public float maxTurnSpeed;	
	
	
	Vector3 targetPos;
	Vector3 targetVel;
	Quaternion targetRot;
	
	GameObject targetLookatObj;
	
	void Update()
	{
		float deltaTime = Time.deltaTime;
		
		UpdatePosition(deltaTime);
		
		if (targetLookatObj)
		{
		}
		else
		{
			UpdateLookDirection(deltaTime);
		}
	}
	
	void UpdatePosition(float deltaTime)
	{
		Vector3 posDiff = targetPos - transform.position;
		float distToGo = posDiff.magnitude;
		
		float curMaxSpeed = maxLinearSpeed;
		if (distToGo < maxLinearSpeedDistance)
		{
			// Within maxLinearSpeedDistance the rate falls off toward minLinearSpeed. The rate is
			// a fraction of the gap per second: with a rate of 3 and 0.1 s frames, each step
			// covers 30% of the remaining gap.
			curMaxSpeed = Mathf.Lerp(minLinearSpeed, maxLinearSpeed, distToGo / maxLinearSpeedDistance);
		}
		
		Vector3 adjustedPosition;
		adjustedPosition.x = posDiff.x * deltaTime * curMaxSpeed;
		adjustedPosition.y = posDiff.y * deltaTime * curMaxSpeed;
		adjustedPosition.z = posDiff.z * deltaTime * curMaxSpeed;

		// Adding targetVel times deltaTime lets the camera keep pace with a moving target instead
		// of trailing it.
		adjustedPosition.x += targetVel.x * deltaTime;
		adjustedPosition.y += targetVel.y * deltaTime;
		adjustedPosition.z += targetVel.z * deltaTime;
		
		// Each axis is clamped separately, so the step's size on that axis never exceeds the
		// remaining gap.
		if (Mathf.Abs(adjustedPosition.x) > Mathf.Abs(posDiff.x))
		{
			adjustedPosition.x = posDiff.x;
		}
		if (Mathf.Abs(adjustedPosition.y) > Mathf.Abs(posDiff.y))
		{
			adjustedPosition.y = posDiff.y; 
		}
		if (Mathf.Abs(adjustedPosition.z) > Mathf.Abs(posDiff.z))
		{
			adjustedPosition.z = posDiff.z;
		}
		
		transform.position += adjustedPosition;
	}
	
	void UpdateLookDirection(float deltaTime)
	{
		float angleOff = Quaternion.Angle(transform.rotation, targetRot);
		float curMaxSpeed = maxTurnSpeed;
	
		if (angleOff < maxTurnSpeedAngle)
		{
			curMaxSpeed = Mathf.Lerp(minTurnSpeed, maxTurnSpeed, angleOff / maxTurnSpeedAngle);
		}
		
		transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, curMaxSpeed * deltaTime);
		// If the turn did not reduce the remaining angle, as when the interpolated speed is zero,
		// the rotation snaps straight to targetRot.
		if (angleOff <= Mathf.Abs(Quaternion.Angle(transform.rotation, targetRot)))
		{
			transform.rotation = targetRot;
		}
	}
	
	public void SetTargetPosition(Vector3 newTargetPos, Vector3 newTargetVel, bool forceToTarget = false)
	{
		targetPos = newTargetPos;
		targetVel = newTargetVel;
		
		if (forceToTarget)
		{
			transform.position = newTargetPos;
		}
	}
	
	public void SetTargetRotation(Quaternion newTargetRot, bool forceToTarget = false)
	{
		targetRot = newTargetRot;
		
		if (forceToTarget)
		{	
			transform.rotation = newTargetRot;
		}
	}
	
	public void SetTargetLookatObject(GameObject newTargetLookatObj)
	{
		targetLookatObj = newTargetLookatObj;
	}

	public void ClearTargetLookatObject()
	{
		targetLookatObj = null;
	}
}
