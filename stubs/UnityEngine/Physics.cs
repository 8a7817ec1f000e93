// Stand-in for the Unity engine (UnityEngine): box colliders as axis-aligned 3D boxes, ray casts along a
// straight line, and the trigger contacts the engine reports each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The box in world space.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>Every enabled box of an active object that the ray meets, nearest first, older first at equal distance.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach(BoxCollider box in Engine.ActiveColliders())
			{
				float enter = 0f, exit = distance;
				Bounds bounds = box.bounds;
				Vector3 min = bounds.min, max = bounds.max;
				if(Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit)
				   && Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit)
				   && Slab(origin.z, direction.z, min.z, max.z, ref enter, ref exit))
				{
					hits.Add(new RaycastHit { collider = box, distance = enter });
				}
			}
			return hits.OrderBy(hit => hit.distance).ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if(Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t0 = (min - o) / d, t1 = (max - o) / d;
			enter = Math.Max(enter, Math.Min(t0, t1));
			exit = Math.Min(exit, Math.Max(t0, t1));
			return enter <= exit;
		}
	}
}
