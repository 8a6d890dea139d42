// Stand-in for Unity's CharacterController (an upright capsule moved as its AABB against boxes), CollisionFlags, ControllerColliderHit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Lift works as a fixed step height of 0.1 and Skin as a fixed contact margin. Unity's
		/// controller instead has adjustable stepOffset and skinWidth properties, which this stub
		/// lacks.
		/// </summary>
		const float Skin = 0.01f, Eps = 0.001f, Lift = 0.1f;
		static readonly List<Collider> blockers = new List<Collider>();
		static readonly List<Bounds> blockerBounds = new List<Bounds>();

		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		Vector3 lastVelocity;

		public Vector3 velocity { get { return lastVelocity; } }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
				float h = Math.Max(height * Math.Abs(s.y), 2f * r);
				return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, h, 2f * r));
			}
		}

		// open overlap on one axis, ignoring contact within Eps
		static bool Open(float alo, float ahi, float blo, float bhi) { return alo < bhi - Eps && blo < ahi - Eps; }

		// moves by motion, stopped by the non-trigger boxes that are not part of this object: y first, then x, then z
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			blockers.Clear(); blockerBounds.Clear();
			foreach (Collider c in Collisions.all)
			{
				// Only BoxColliders block here, and there is no slope limit. Unity's controller
				// also collides with other collider shapes and has an adjustable slopeLimit.
				if (!(c is BoxCollider) || c.isTrigger || !c.live || IsOwn(c.transform)) continue;
				blockers.Add(c);
				blockerBounds.Add(c.bounds);
			}
			Bounds own = bounds;
			Vector3 lo = own.min, hi = own.max;

			float d = motion.y;
			foreach (Bounds b in blockerBounds)
			{
				Vector3 bl = b.min, bh = b.max;
				if (!Open(lo.x, hi.x, bl.x, bh.x) || !Open(lo.z, hi.z, bl.z, bh.z)) continue;
				if (d > 0 && bl.y >= hi.y - Eps && bl.y - hi.y < d) { d = Math.Max(0f, bl.y - hi.y); flags |= CollisionFlags.CollidedAbove; }
				else if (d < 0 && bh.y <= lo.y + Eps && bh.y - lo.y > d) d = bh.y - lo.y;
			}
			lo.y += d; hi.y += d;
			Vector3 moved = new Vector3(0, d, 0);

			for (int axis = 0; axis <= 2; axis += 2)
			{
				int other = 2 - axis;
				d = motion[axis];
				if (d == 0) continue;
				float wanted = d;
				foreach (Bounds b in blockerBounds)
				{
					Vector3 bl = b.min, bh = b.max;
					// boxes whose top is within Lift of the feet are stepped onto, not blocked by
					if (!Open(lo[other], hi[other], bl[other], bh[other]) || bh.y <= lo.y + Lift || bl.y >= hi.y - Eps) continue;
					if (d > 0 && bl[axis] >= hi[axis] - Eps) d = Math.Min(d, Math.Max(0f, bl[axis] - hi[axis]));
					else if (d < 0 && bh[axis] <= lo[axis] + Eps) d = Math.Max(d, Math.Min(0f, bh[axis] - lo[axis]));
				}
				if (d != wanted) flags |= CollisionFlags.CollidedSides;
				lo[axis] += d; hi[axis] += d;
				moved[axis] = d;
			}

			if (motion.y <= 0)
			{
				float rise = 0;
				foreach (Bounds b in blockerBounds)
				{
					Vector3 bl = b.min, bh = b.max;
					if (Open(lo.x, hi.x, bl.x, bh.x) && Open(lo.z, hi.z, bl.z, bh.z) && bh.y > lo.y && bh.y <= lo.y + Lift && bl.y < hi.y)
						rise = Math.Max(rise, bh.y - lo.y);
				}
				lo.y += rise; hi.y += rise; moved.y += rise;
				foreach (Bounds b in blockerBounds)
				{
					Vector3 bl = b.min, bh = b.max;
					if (Open(lo.x, hi.x, bl.x, bh.x) && Open(lo.z, hi.z, bl.z, bh.z) && Math.Abs(bh.y - lo.y) <= Skin) flags |= CollisionFlags.CollidedBelow;
				}
			}

			transform.position = start + moved;
			lastVelocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;

			// every box within the skin of where the controller ended up
			List<Collider> hits = null;
			Bounds reach = new Bounds((lo + hi) * 0.5f, hi - lo + Vector3.one * (2f * Skin));
			for (int i = 0; i < blockers.Count; i++)
			{
				if (!Collisions.Overlap(reach, blockerBounds[i])) continue;
				if (hits == null) hits = new List<Collider>();
				hits.Add(blockers[i]);
			}
			if (hits != null)
			{
				Vector3 dir = motion.normalized;
				foreach (Collider c in hits)
				{
					ControllerColliderHit hit = new ControllerColliderHit();
					hit.collider = c;
					hit.moveDirection = dir;
					Messages.Send(gameObject, "OnControllerColliderHit", hit);
				}
			}
			return flags;
		}

		bool IsOwn(Transform t)
		{
			for (; t != null; t = t.parent) if (t == transform) return true;
			return false;
		}
	}
}
