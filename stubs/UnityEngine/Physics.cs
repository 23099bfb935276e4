// A stand-in for the Unity engine (the host of the game), not Unity itself: plain physics over
// axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		CollidedSides = 1,
		Above = 2,
		CollidedAbove = 2,
		Below = 4,
		CollidedBelow = 4,
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary> The world box, axis-aligned: min and max corners. </summary>
		internal abstract (Vector3 min, Vector3 max) Bounds { get; }

		internal bool IsLive => this && enabled && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override (Vector3 min, Vector3 max) Bounds
		{
			// Only the position and the lossy scale are used, so the box stays axis-aligned when
			// the object turns, whereas a Unity BoxCollider turns with its transform.
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 middle = transform.position + Vector3.Scale(center, scale);
				Vector3 half = Vector3.Scale(size, scale) * 0.5f;
				half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
				return (middle - half, middle + half);
			}
		}
	}

	/// <summary> Collides as the box around its upright capsule. </summary>
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public float skinWidth = 0.08f;

		private readonly HashSet<Collider> triggersInside = new HashSet<Collider>();

		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		/// <summary> The capsule's box grown by the skin, so the controller rests a skin away from what it touches. </summary>
		private Vector3 HalfExtents => new Vector3(radius + skinWidth, Math.Max(height * 0.5f, radius) + skinWidth, radius + skinWidth);

		internal override (Vector3 min, Vector3 max) Bounds => BoundsAt(transform.position);

		private (Vector3 min, Vector3 max) BoundsAt(Vector3 position) => (position + center - HalfExtents, position + center + HalfExtents);

		/// <summary> Moves along y, then x, then z, stopping at each solid box in the way. </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			// Unlike Unity's Move, which slides the capsule along slopes and climbs steps up to
			// its stepOffset, this one has neither.
			Vector3 start = transform.position;
			Vector3 position = start;
			var flags = CollisionFlags.None;
			var hits = new List<ControllerColliderHit>();
			List<Collider> solids = Physics.Colliders().Where(c => !c.isTrigger && c != this && Physics.Collide(gameObject.layer, c.gameObject.layer)).ToList();

			foreach (int axis in new[] { 1, 0, 2 })
			{
				float step = Component(motion, axis);
				if (step == 0)
					continue;
				position = With(position, axis, Component(position, axis) + step);
				foreach (Collider solid in solids)
				{
					var (min, max) = solid.Bounds;
					var (selfMin, selfMax) = BoundsAt(position);
					if (!Physics.Overlap(selfMin, selfMax, min, max))
						continue;
					position = step > 0
						? With(position, axis, Component(min, axis) - Component(HalfExtents, axis) - Component(center, axis))
						: With(position, axis, Component(max, axis) + Component(HalfExtents, axis) - Component(center, axis));
					Vector3 normal = With(Vector3.zero, axis, step > 0 ? -1 : 1);
					flags |= axis != 1 ? CollisionFlags.Sides : step < 0 ? CollisionFlags.Below : CollisionFlags.Above;
					Vector3 middle = position + center;
					Vector3 point = new Vector3(Mathf.Clamp(middle.x, min.x, max.x), Mathf.Clamp(middle.y, min.y, max.y), Mathf.Clamp(middle.z, min.z, max.z));
					point = With(point, axis, step > 0 ? Component(min, axis) : Component(max, axis));
					hits.Add(new ControllerColliderHit { collider = solid, point = point, normal = normal });
				}
			}

			transform.position = position;
			velocity = Time.deltaTime > 0 ? (position - start) / Time.deltaTime : Vector3.zero;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in hits)
				Runtime.SendToObject(gameObject, "OnControllerColliderHit", hit);
			CheckTriggers();
			return flags;
		}

		/// <summary>
		/// Triggers are checked only after a Move, and only OnTriggerEnter is sent, only to the
		/// trigger's object; Unity also tells the controller's object, and sends OnTriggerExit when
		/// the two part.
		/// </summary>
		private void CheckTriggers()
		{
			var (selfMin, selfMax) = Bounds;
			var inside = Physics.Colliders()
				.Where(c => c.isTrigger && Physics.Collide(gameObject.layer, c.gameObject.layer))
				.Where(c => { var (min, max) = c.Bounds; return Physics.Overlap(selfMin, selfMax, min, max); })
				.ToList();
			triggersInside.IntersectWith(inside);
			foreach (Collider trigger in inside)
				if (triggersInside.Add(trigger))
					Runtime.SendToObject(trigger.gameObject, "OnTriggerEnter", this);
		}

		private static float Component(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

		private static Vector3 With(Vector3 v, int axis, float value)
		{
			if (axis == 0) v.x = value;
			else if (axis == 1) v.y = value;
			else v.z = value;
			return v;
		}
	}

	public static class Physics
	{
		private static List<(int, int)> ignoredPairs;

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static IEnumerable<Collider> Colliders() =>
			GameObject.all.ToArray().SelectMany(g => g.components).OfType<Collider>().Where(c => c.IsLive);

		internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
			aMin.x < bMax.x - 1e-5f && aMax.x > bMin.x + 1e-5f &&
			aMin.y < bMax.y - 1e-5f && aMax.y > bMin.y + 1e-5f &&
			aMin.z < bMax.z - 1e-5f && aMax.z > bMin.z + 1e-5f;

		/// <summary> False for the layer pairs that ProjectSettings/DynamicsManager.asset lets pass each other. </summary>
		internal static bool Collide(int layerA, int layerB)
		{
			ignoredPairs ??= ProjectSettings.ReadList("DynamicsManager.asset", "ignoredLayerCollisions")
				.Select(pair => pair.Split(',').Select(name => LayerMask.NameToLayer(name.Trim())).ToArray())
				.Select(p => (p[0], p[1])).ToList();
			return !ignoredPairs.Contains((layerA, layerB)) && !ignoredPairs.Contains((layerB, layerA));
		}

		/// <summary> The nearest enabled collider of an active object in the mask that the ray enters. </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				var (min, max) = collider.Bounds;
				if (!Enter(origin, dir, min, max, out float distance, out Vector3 normal) || distance > maxDistance)
					continue;
				if (found && distance >= hitInfo.distance)
					continue;
				found = true;
				hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = collider };
			}
			return found;
		}

		/// <summary> Slab test; a ray that starts inside the box does not hit it. </summary>
		private static bool Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			normal = Vector3.zero;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(d[axis]) < 1e-8f)
				{
					if (o[axis] < lo[axis] || o[axis] > hi[axis])
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
				float sign = -1;
				if (t1 > t2)
				{
					(t1, t2) = (t2, t1);
					sign = 1;
				}
				if (t1 > near)
				{
					near = t1;
					normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
				}
				far = Math.Min(far, t2);
			}
			distance = near;
			return near >= 0 && near <= far;
		}
	}
}
