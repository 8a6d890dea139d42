/*
 * Points a trigger region at a camera object, and on activation makes that camera the one tagged
 * MainCamera, deactivating and untagging whichever object held the tag before. The target must
 * carry a Camera component; setting or initializing with one that lacks it clears the reference
 * and logs an error. Initialization runs on Awake and again on OnSpawned.
 */
using UnityEngine;


public class CameraRegion : MonoBehaviour {
	public GameObject targetCamera;
	// Disable camera on load, unless it's our starting / main camera.  Can be useful for pooling.
	public bool disableTargetCameraOnLoad;
	
	public virtual void Awake() {
		InitializeCamera();
	}
	
	public void OnSpawned() {
		InitializeCamera();
	}
	
	public virtual void SetTargetCamera(GameObject newCameraObj) {
		if(newCameraObj == null) {
			targetCamera = null;
			return;
		} else {
			targetCamera = newCameraObj;
			Camera targetCam = targetCamera.GetComponent<Camera>();
			if(targetCam == null) {
				targetCamera = null;
				print ("Error - CameraRegion '" + gameObject.name + "' targetted at object with no Camera component. Clearing reference, results will be inconsistent.");
			}
		}
	}
	
	public virtual void InitializeCamera() {
		// Initialize our camera if we have one
		if(targetCamera != null) {
			Camera targetCameraComp = targetCamera.GetComponent<Camera>();
			if(targetCameraComp == null) {
				targetCamera = null;
				print ("Error - CameraRegion '" + gameObject.name + "' targetted at object with no Camera component. Clearing reference, results will be inconsistent.");
			} else {
				if(disableTargetCameraOnLoad) {
					// With the flag set, the camera stays off until some ActivateCamera call turns
					// it on.
					targetCamera.SetActive(false);
				}
			}
		}
	}
	
	public virtual void ActivateCamera(GameObject source) {
		if(targetCamera == null) {
			return;
		}
		
		// The outgoing camera is found by tag, so at most one object should carry MainCamera; if
		// the target already holds it, nothing changes.
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		
		if(mainCamera == targetCamera) {
			return;
		}
		
		if(mainCamera != null) {
			// SendMessage lets the outgoing camera act before it is switched off, and
			// DontRequireReceiver means cameras without a DeactivatingCamera method raise no
			// error.
			mainCamera.SendMessage("DeactivatingCamera", SendMessageOptions.DontRequireReceiver);
			mainCamera.tag = "Untagged";
			mainCamera.SetActive(false);
		}
		
		targetCamera.tag ="MainCamera";
		targetCamera.SetActive(true);
	}
}
