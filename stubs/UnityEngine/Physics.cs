// Stand-in for Unity's engine: 2D colliders, ray and line casts and trigger messages; no bodies or forces. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		const float Touch = 0.01f;
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>The world-space box around the collider (an edge has no height).</summary>
		public abstract Bounds bounds { get; }

		public bool IsTouchingLayers(int layerMask = -1)
		{
			// This stub checks at call time whether the bounds come within 0.01 of another enabled
			// collider's bounds, whereas Unity reports contacts found by its last physics step.
			return Physics2D.Colliders(layerMask).Any(c => c != this && Physics2D.Overlap(bounds, c.bounds, -Touch));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		public override Bounds bounds
		{
			get
			{
				// Unlike Unity, these bounds ignore the transform's rotation and scale, so a size
				// of 1 stays 1 wide under any scale.
				Vector3 center = transform.position + (Vector3)offset, half = (Vector3)size * 0.5f;
				return new Bounds(center - half, center + half);
			}
		}
	}

	/// <summary>A line through its points; on a tile, its top edge.</summary>
	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

		public override Bounds bounds
		{
			get
			{
				Vector3[] p = points.Select(v => transform.position + (Vector3)(v + offset)).ToArray();
				return new Bounds(new Vector3(p.Min(v => v.x), p.Min(v => v.y)), new Vector3(p.Max(v => v.x), p.Max(v => v.y)));
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		const float Skin = 0.0001f;
		public static bool raycastsStartInColliders = true;
		static HashSet<Tuple<Collider2D, Collider2D>> _pairs = new HashSet<Tuple<Collider2D, Collider2D>>();

		internal static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			return Engine.Objects.Where(g => g.Live && g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
		}

		/// <summary>True where the boxes overlap by more than <paramref name="margin"/> (a negative margin: closer than that).</summary>
		internal static bool Overlap(Bounds a, Bounds b, float margin)
		{
			return a.min.x < b.max.x - margin && a.max.x > b.min.x + margin && a.min.y < b.max.y - margin && a.max.y > b.min.y + margin;
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = -1)
		{
			var area = new Bounds(new Vector3(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y)), new Vector3(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y)));
			return Colliders(layerMask).Where(c => Overlap(area, c.bounds, -Skin)).ToArray();
		}

		/// <summary>
		/// The default mask here is every layer, whereas Unity's default leaves out the Ignore
		/// Raycast layer.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			direction = direction * (1 / direction.magnitude);
			var best = new RaycastHit2D { distance = distance };
			foreach (Collider2D c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				if (!raycastsStartInColliders && Overlap(new Bounds(origin, origin), b, Skin))
					continue;
				float near = 0, far = best.distance;
				for (int axis = 0; axis < 2 && near <= far; axis++)
				{
					float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
					float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
					if (Math.Abs(d) < 1e-7f)
					{
						if (o < lo || o > hi) near = far + 1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && (best.collider == null || near < best.distance))
					best = new RaycastHit2D { collider = c, point = origin + direction * near, distance = near };
			}
			return best.collider != null ? best : new RaycastHit2D();
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
		{
			Vector2 d = end - start;
			return d.magnitude < 1e-6f ? new RaycastHit2D() : Raycast(start, d, d.magnitude, layerMask);
		}

		/// <summary>Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D to both objects of each overlapping pair with a trigger.</summary>
		internal static void Step()
		{
			// Trigger messages need no Rigidbody2D here; Unity sends them only when one of the two
			// objects has one.
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			List<Collider2D> all = Colliders(-1).OrderBy(c => c._id).ToList();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Overlap(all[i].bounds, all[j].bounds, Skin))
						now.Add(Tuple.Create(all[i], all[j]));
			foreach (var p in now)
				Send(p, _pairs.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in _pairs.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
				Send(p, "OnTriggerExit2D");
			_pairs = now;
		}

		static void Send(Tuple<Collider2D, Collider2D> pair, string message)
		{
			pair.Item1.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
			pair.Item2.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset()
		{
			_pairs.Clear();
			raycastsStartInColliders = true;
		}
	}
}
