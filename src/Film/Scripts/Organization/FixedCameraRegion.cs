/*
 * Extends CameraRegion so that switching to a camera with a FixedCamera component glides it from
 * the previous main camera's pose to its own placed pose instead of cutting. It caches the
 * FixedCamera component next to the base's object reference and clears the reference when the
 * component is missing.
 */
using UnityEngine;


public class FixedCameraRegion : CameraRegion {
	private FixedCamera targetCameraComp;

	/// <summary>
	/// Base Awake runs first, so the Camera check and optional disabling happen before the
	/// FixedCamera lookup.
	/// </summary>
	public override void Awake() {
		base.Awake();
		
		// Initialize our camera if we have one
		if(targetCamera != null) {
			targetCameraComp = targetCamera.GetComponent<FixedCamera>();
			if(targetCameraComp == null) {
				targetCamera = null;
				print ("Error - FixedCameraRegion '" + gameObject.name + "' targetted at object with no FixedCamera component. Clearing reference, results will be inconsistent.");
			}
		}
	}

	public override void SetTargetCamera(GameObject newCameraObj) {
		base.SetTargetCamera(newCameraObj);
		
        // Set our component reference while leaving the base's for the camera object
        if(newCameraObj != null) {
            targetCameraComp = targetCamera.GetComponent<FixedCamera>();
            if(targetCameraComp == null) {
                targetCamera = null;
				print ("Error - FixedCameraRegion '" + gameObject.name + "' targetted at object with no FixedCamera component. Clearing reference, results will be inconsistent.");
            }
        }
    }

	public override void ActivateCamera (GameObject source) {
		if(targetCamera == null) {
			return;
		}
		
		// The target's placed pose is read before anything else, because the steps below overwrite
		// it with the old camera's pose.
		Vector3 targetPos = targetCamera.gameObject.transform.position;
		Quaternion targetRot =  targetCamera.gameObject.transform.rotation;
		
		Vector3 oldPos = targetPos;
		Quaternion oldRot = targetRot;
		
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		
		// With no other main camera the old pose equals the placed pose, so the tween starts at
		// its own end and nothing visibly moves.
		if(mainCamera && mainCamera != targetCamera) {
			oldPos = mainCamera.transform.position;
			oldRot = mainCamera.transform.rotation;	
		}
		
		// Must follow the pose capture: base activation untags and disables the old camera, after
		// which it can no longer be found by tag.
		base.ActivateCamera (source);
		
		FixedCamera fixedCamera = targetCamera.GetComponent<FixedCamera>();
		if(fixedCamera == null) {
			print(
				"Error - FixedCameraRegion '" + gameObject.name +
				"' was somehow still pointed at an object with no FixedCamera component at activation. " +
				"Results will be very inconsistent.");
			return;
		}
		// Set our camera to the old camera's position and then tell it to transition
		targetCamera.gameObject.transform.position = oldPos;
		targetCamera.gameObject.transform.rotation = oldRot;
		
		if(targetCameraComp) {
			targetCameraComp.MoveToOrientation(targetPos, targetRot);
		} else {
			targetCamera.gameObject.transform.position = targetPos;
			targetCamera.gameObject.transform.rotation = targetRot;
		}
	}
}
