/*
 * Camera region that drives a SideScrollingCamera. It drops any target camera that lacks that
 * component, both on Awake and on SetTargetCamera. On activation it hands the camera its Y limits,
 * offset and rotation, and finally the source object to follow.
 */
using UnityEngine;

public class SideScrollingCameraRegion : CameraRegion  
{
	
	public bool minYEnabled;
	public float minRelativeY;
	
	public bool maxYEnabled;
	public float maxRelativeY;
	
	
	
	public Vector3 relativeCameraOffset = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 relativeCameraEulers = new Vector3(0.0f, 0.0f, 0.0f);
	
	
	
	// Use this for initialization
	public override void Awake()
	{    
		base.Awake();
		if (targetCamera != null) {
			SideScrollingCamera sidescrollerComp = targetCamera.GetComponent<SideScrollingCamera>();
			if (sidescrollerComp == null) {
				targetCamera = null;
				print("Error - SideScrollingCameraRegion '" + gameObject.name +
				      "' targetted at object with no SideScrollingCamera component. Clearing reference, results will be inconsistent.");
			}
		}
	}
	
	public override void SetTargetCamera(GameObject newCameraObj)
	{
		base.SetTargetCamera(newCameraObj);
		if (newCameraObj != null) {
			SideScrollingCamera sidescrollerComp = targetCamera.GetComponent<SideScrollingCamera>();
			if (sidescrollerComp == null) {
				targetCamera = null;
				print("Error - SideScrollingCameraRegion '" + gameObject.name +
				      "' targetted at object with no SideScrollingCamera component. Clearing reference, results will be inconsistent.");
			}
		}
	}
	
	public override void ActivateCamera(GameObject source)
	{
		bool forceToTarget = false;
		
		// Read before the base call; forceToTarget ends up true only when the main-tagged camera
		// is already this region's camera and that camera already follows something.
		GameObject oldCamera = GameObject.FindGameObjectWithTag("MainCamera");
		if (oldCamera == targetCamera) {
			forceToTarget = true;
		}
		
		base.ActivateCamera(source);
		
		SideScrollingCamera sidescrollerComp = targetCamera ? targetCamera.GetComponent<SideScrollingCamera>() : null;
		if (sidescrollerComp == null) {
			print("Error - SideScrollingCameraRegion '" + gameObject.name +
			      "' was somehow still pointed at an object with no SideScrollingCamera component at activation. Results will be very inconsistent.");
			return;
		}
		if (sidescrollerComp.GetTargetObject() == null) {
			forceToTarget = false;
		}
		
		
		if (minYEnabled) {
			// Limits are relative to the region's own height; e.g. minRelativeY 2 on a region at y
			// 10 gives a world minimum of 12.
			sidescrollerComp.SetMinY(minRelativeY + transform.position.y);
		}
		else {
			sidescrollerComp.ClearMinY();
		}
		
		if (maxYEnabled) {
			sidescrollerComp.SetMaxY(maxRelativeY + transform.position.y);
		}
		else {
			sidescrollerComp.ClearMaxY();
		}
		
		sidescrollerComp.SetTargetRelativeOffset(relativeCameraOffset);
		sidescrollerComp.SetTargetRelativeRotation(Quaternion.Euler(relativeCameraEulers));
		
		// The flag is inverted here, so a camera that is already active keeps its current offset
		// and eases, while a newly switched camera snaps to the goal.
		sidescrollerComp.SetTargetObject(source, !forceToTarget);
	}
}
