// Plain stand-in for the Unity engine: box colliders, triggers and Physics.Raycast.
using System;

namespace UnityEngine
{
	/// <summary>A box of the given size around the object's position, scaled with the object.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal Vector3 min { get { return transform.position - halfSize; } }
		internal Vector3 max { get { return transform.position + halfSize; } }

		private Vector3 halfSize
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}

		internal bool overlaps(Collider other)
		{
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest collider along the ray, within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.live) continue;
				foreach (Collider collider in go.GetComponents<Collider>())
				{
					float t = entry(ray, collider.min, collider.max);
					if (t <= distance && t < nearest)
					{
						nearest = t;
						hitInfo = new RaycastHit { collider = collider, distance = t, point = ray.origin + ray.direction * t };
					}
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>How far along the ray it enters the box, or infinity when it misses.</summary>
		private static float entry(Ray ray, Vector3 min, Vector3 max)
		{
			float near = 0f, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return float.PositiveInfinity;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : float.PositiveInfinity;
		}
	}
}
