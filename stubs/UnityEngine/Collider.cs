// Stand-in for Unity's Collider, BoxCollider, Rigidbody and Bounds, and the per-frame trigger step (OnTriggerEnter/Exit).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	/// <summary>
	/// Holds isKinematic and velocity only. Nothing here applies gravity or moves the body by its
	/// velocity, unlike Unity's physics.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public Collider() { Collisions.all.Add(this); }

		// world axis-aligned box
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal bool live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// the world AABB of the rotated, scaled box's 8 corners
		public override Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 h = Vector3.Scale(size * 0.5f, transform.lossyScale);
				Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
				Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), e * 2f);
			}
		}
	}

	// every collider ever made; each frame, trigger pairs that start or stop overlapping get their messages
	static class Collisions
	{
		internal static readonly List<Collider> all = new List<Collider>();
		static Collider[] live = new Collider[64];
		static Vector3[] mins = new Vector3[64], maxs = new Vector3[64];
		static float[] keys = new float[64];
		static int[] order = new int[64], rank = new int[64];
		static readonly HashSet<Collider> liveSet = new HashSet<Collider>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
		static readonly List<(Collider, Collider)> enters = new List<(Collider, Collider)>();
		static readonly List<(Collider, Collider)> exits = new List<(Collider, Collider)>();
		static readonly Predicate<Collider> gone = c => c.destroyed;

		static Collisions() { PlayerLoop.beforeUpdate.Add(Step); }

		internal static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		// sweep and prune along x: colliders sorted by their left edge, each checked against those starting inside it
		static void Step()
		{
			all.RemoveAll(gone);
			if (live.Length < all.Count)
			{
				int size = all.Count * 2;
				live = new Collider[size]; mins = new Vector3[size]; maxs = new Vector3[size];
				keys = new float[size]; order = new int[size]; rank = new int[size];
			}
			int n = 0;
			liveSet.Clear();
			for (int k = 0; k < all.Count; k++)
			{
				Collider c = all[k];
				if (!c.live) continue;
				Bounds b = c.bounds;
				live[n] = c; rank[n] = k; mins[n] = b.min; maxs[n] = b.max; keys[n] = mins[n].x; order[n] = n;
				liveSet.Add(c);
				n++;
			}
			Array.Sort(keys, order, 0, n);
			now.Clear(); enters.Clear(); exits.Clear();
			for (int ii = 0; ii < n; ii++)
			{
				int i = order[ii];
				for (int jj = ii + 1; jj < n && keys[jj] <= maxs[i].x; jj++)
				{
					int j = order[jj];
					// Any pair with a trigger on at least one side counts here, whether or not a
					// Rigidbody is attached. Unity raises trigger messages only when one of the
					// two colliders has a Rigidbody.
					if (!live[i].isTrigger && !live[j].isTrigger) continue;
					if (mins[i].y > maxs[j].y || mins[j].y > maxs[i].y || mins[i].z > maxs[j].z || mins[j].z > maxs[i].z) continue;
					// a pair is keyed in the colliders' creation order, the same every frame
					(Collider, Collider) p = rank[i] < rank[j] ? (live[i], live[j]) : (live[j], live[i]);
					now.Add(p);
					if (!touching.Contains(p)) enters.Add(p);
				}
			}
			// a pair that left because one side was destroyed, deactivated or disabled is dropped without a message
			foreach ((Collider, Collider) p in touching)
				if (!now.Contains(p) && liveSet.Contains(p.Item1) && liveSet.Contains(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger)) exits.Add(p);
			HashSet<(Collider, Collider)> swap = touching;
			touching = now;
			now = swap;
			Array.Clear(live, 0, n);
			foreach ((Collider, Collider) p in exits) Send(p, "OnTriggerExit");
			foreach ((Collider, Collider) p in enters) Send(p, "OnTriggerEnter");
		}

		static void Send((Collider, Collider) p, string message)
		{
			GameObject a = p.Item1.gameObject, b = p.Item2.gameObject;
			if (!p.Item1.destroyed && a.activeInHierarchy) Messages.Send(a, message, p.Item2);
			if (!p.Item2.destroyed && b.activeInHierarchy) Messages.Send(b, message, p.Item1);
		}
	}
}
