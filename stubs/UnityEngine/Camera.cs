// Stand-in for Unity's Camera, Screen, LayerMask, Plane and GeometryUtility: no picture, only the view's maths.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, while Unity's Screen reports the real window or display size.
		/// The camera aspect, screen points and frustum planes below all follow these numbers.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			// Only these three names are known, and any other name gives -1. Unity looks the name
			// up in the project's layer settings.
			switch (layerName)
			{
				case "Default": return 0;
				case "NGUI": return 8;
				case "Hidden": return 9;
				default: return -1;
			}
		}
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		internal float aspect { get { return (float)Screen.width / Screen.height; } }
		// half the view's height at distance 1 (perspective) or in world units (orthographic)
		internal float HalfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }

		// pixels from the bottom left, z = distance in front of the camera
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight;
			float scale = orthographic || p.z == 0 ? 1f : p.z;
			float x = p.x / (scale * h * aspect), y = p.y / (scale * h);
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, p.z);
		}
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		internal float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
	}

	public static class GeometryUtility
	{
		// left, right, bottom, top, near, far; normals point into the view
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			float h = camera.HalfHeight, w = h * camera.aspect;
			Vector3[] normals, points;
			if (camera.orthographic)
			{
				normals = new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down };
				points = new[] { new Vector3(-w, 0, 0), new Vector3(w, 0, 0), new Vector3(0, -h, 0), new Vector3(0, h, 0) };
			}
			else
			{
				normals = new[] { new Vector3(1, 0, w), new Vector3(-1, 0, w), new Vector3(0, 1, h), new Vector3(0, -1, h) };
				points = new[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
			}
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 4; i++) planes[i] = new Plane(t.rotation * normals[i], t.position + t.rotation * points[i]);
			planes[4] = new Plane(t.forward, t.position + t.forward * camera.nearClipPlane);
			planes[5] = new Plane(-t.forward, t.position + t.forward * camera.farClipPlane);
			return planes;
		}

		// false when the box lies wholly behind one of the planes
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 e = bounds.extents, n = p.normal;
				Vector3 corner = bounds.center + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
				if (p.GetDistanceToPoint(corner) < 0) return false;
			}
			return true;
		}
	}
}
