/*
 * Keeps a list of the CameraRegion triggers this object is inside. A newly entered region is asked
 * to switch the active camera, and regions are dropped again on exit.
 */
using UnityEngine;

using System.Collections;

public class CameraController : MonoBehaviour {
	private ArrayList cameraRegions = new ArrayList();
	
	/// <summary>
	/// Returns the live list itself, so callers see later enters and exits.
	/// </summary>
	public ArrayList GetTouchingCameraRegions() {
		return cameraRegions;
	}

	void OnTriggerEnter(Collider other) {
		if(!other.gameObject.activeInHierarchy) return;
		
		CameraRegion cameraRegion = other.GetComponent<CameraRegion>();
		if(cameraRegion) {
			// A region already in the list is skipped, so a repeated enter event never switches
			// the camera twice.
			for(int i = 0; i < cameraRegions.Count; i++) {
				if(cameraRegions[i] == cameraRegion) {
					return;
				}
			}
			// Tell our camera region we're hitting it.
			cameraRegion.ActivateCamera(gameObject);
			cameraRegions.Add(cameraRegion);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(!other.gameObject.activeInHierarchy) return;
		
		CameraRegion cameraRegion = other.GetComponent<CameraRegion>();
		if(cameraRegion) {
			for(int i = 0; i < cameraRegions.Count; i++) {
				if(cameraRegions[i] == cameraRegion) {
					cameraRegions.Remove(cameraRegion);
					return;
				}
			}
		}
	}
}
