/*
 * Describes a side-scrolling region from the BoxCollider on the same object. It gives directions
 * along the scrolling axis, the plane's normal, and the pathing plane's center offset along that
 * normal by pathingPlaneOffset. The left and right queries need the collider cached in Start, so
 * they fail before Start runs or without a collider. When selected in the editor, it draws the
 * normal and horizontal lines across the plane.
 */
using UnityEngine;

public class SideScrollingRegion : MonoBehaviour
{
	static float gizmoPathingPlaneLineDensity = 0.9f;
	static Color gizmoPathingPlaneColor = new Color( 0.1f, 0.2f, 0.85f, 1.0f );
	private BoxCollider regionBox = null;
	
	public float pathingPlaneOffset = 0.0f;
	
	public Vector3 GetSideScrollingLeft()
	{
		Vector3 result = regionBox.transform.right;
		// Turning right by 90 degrees about up gives -forward in Unity's left-handed axes, so left
		// is the box's back and right is its forward.
		Quaternion rotation = Quaternion.AngleAxis(90.0f, regionBox.transform.up);
		result = rotation * result;
		return result;
	}
	
	public Vector3 GetSideScrollingRight()
	{
		Vector3 result = regionBox.transform.right;
		Quaternion rotation = Quaternion.AngleAxis(-90.0f, regionBox.transform.up);
		result = rotation * result;
		return result;
	}
	
	public Vector3 GetSideScrollingNormal()
	{
		return transform.right;
	}
	
	public Vector3 GetSideScrollingPlaneCenter()
	{
		return transform.position + (transform.right * pathingPlaneOffset);
	}
					
	void Start()
	{
		regionBox = gameObject.GetComponent<BoxCollider>();
		if ( regionBox == null )
		{
			print("Error - SideScrollingRegion '" + gameObject.name + "' attached to an object with no BoxCollider. This is bad.");
		}
        
	}
	
	void OnDrawGizmosSelected()
	{		
		regionBox = gameObject.GetComponent<BoxCollider>();
		if ( regionBox != null )
		{
			Gizmos.color = gizmoPathingPlaneColor;		
			
			Vector3 worldCenter = GetSideScrollingPlaneCenter();
			
			Vector3 worldExtent = new Vector3(0.0f,0.0f,0.0f);
			worldExtent.x = transform.forward.x * regionBox.size.z*0.5f;
			worldExtent.y = transform.forward.y * regionBox.size.z*0.5f;
			worldExtent.z = transform.forward.z * regionBox.size.z*0.5f;
			
			Vector3 worldTop = new Vector3(0.0f,0.0f,0.0f);
			worldTop.x = transform.up.x * regionBox.size.y*0.5f;
			worldTop.y = transform.up.y * regionBox.size.y*0.5f;
			worldTop.z = transform.up.z * regionBox.size.y*0.5f;
			
			Vector3 worldTopDensityOffset = new Vector3(0.0f,0.0f,0.0f);
			worldTopDensityOffset.x = transform.up.x * gizmoPathingPlaneLineDensity;
			worldTopDensityOffset.y = transform.up.y * gizmoPathingPlaneLineDensity;
			worldTopDensityOffset.z = transform.up.z * gizmoPathingPlaneLineDensity;
			
			Gizmos.DrawRay(worldCenter,transform.right);
			// Lines step up 0.9 from the bottom: size.y 2 gives lines at -1, -0.1 and +0.8
			// relative to the center along up. Sizes are the collider's unscaled local size.
			for ( float curPosition = 0.0f; curPosition <= regionBox.size.y; curPosition += gizmoPathingPlaneLineDensity )
			{
				Gizmos.DrawLine(worldCenter-worldTop-worldExtent, worldCenter-worldTop+worldExtent);
				worldTop -= worldTopDensityOffset;
			}
		}
	}
}
