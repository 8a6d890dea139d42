/*
 * Eases its own object toward a requested position and rotation with iTween, remembering the last
 * requested pose. When told it is being deactivated, it stops its tweens and jumps straight to
 * that pose, so a camera switched off mid-move is left at its destination.
 */
using UnityEngine;


public class FixedCamera : MonoBehaviour {
	public bool moveInLocalSpace = false;
	public bool rotInLocalSpace = false;
	public float moveToOrientationTime = 1.0f;
	public string moveEaseType = "easeOutQuint";
	public string rotEaseType = "easeOutQuint";
	private Vector3 lastTargetPos;
	private Quaternion lastTargetRot;

	public void OnSpawned() {
		// Seeds the remembered pose so a deactivation before any move keeps the current pose.
		lastTargetPos = transform.position;
		lastTargetRot = transform.rotation;
	}
	public void OnDespawned() {
	}

	public void Awake() {
		iTween.Init(gameObject);
		OnSpawned();
	}
	
	public void MoveToOrientation(Vector3 pos, Quaternion rot) {
		lastTargetPos = pos;
		lastTargetRot = rot;

		iTween.MoveTo(gameObject,
			iTween.Hash(
				"position",
				pos,
				"time",
				moveToOrientationTime,
				"islocal",
				moveInLocalSpace,
				"easetype",
				moveEaseType));

		// iTween takes the rotation as Euler angles, hence the conversion.
		iTween.RotateTo(gameObject,
			iTween.Hash(
				"rotation",
				rot.eulerAngles,
				"time",
				moveToOrientationTime,
				"islocal",
				rotInLocalSpace,
				"easetype",
				rotEaseType));
	}
	
	public void DeactivatingCamera() {
		iTween.Stop(gameObject);
		
		transform.position = lastTargetPos;
		transform.rotation = lastTargetRot;
	}
}
