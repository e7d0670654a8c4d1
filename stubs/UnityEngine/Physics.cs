// A plain stand-in for the Unity engine, not the engine: colliders and physics queries.
// Every collider is an axis-aligned box or a sphere in world space; there are no rigid bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// a collider's volume in world space: a box (centre, half extents) or a sphere (centre, radius)
	internal struct Shape
	{
		internal Vector3 c, h;
		internal float r;
		internal bool sphere;
		internal Shape Moved(Vector3 by) { Shape s = this; s.c = c + by; return s; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal Vector3 WorldPoint(Vector3 local) { return transform.position + transform.rotation * Vector3.Scale(local, transform.lossyScale); }
		// a box's world half extents: the local ones turned by the rotation, as a bounding box
		internal Shape Box(Vector3 localCenter, Vector3 localSize)
		{
			Quaternion q = transform.rotation;
			Vector3 e = Abs(Vector3.Scale(localSize, transform.lossyScale) * 0.5f);
			Shape s = new Shape();
			s.c = WorldPoint(localCenter);
			s.h = Abs(q * Vector3.right) * e.x + Abs(q * Vector3.up) * e.y + Abs(q * Vector3.forward) * e.z;
			return s;
		}
		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		// a plain Collider (added by RequireComponent) is a unit box
		internal virtual Shape shape { get { return Box(Vector3.zero, Vector3.one); } }
		internal bool Live { get { return enabled && !IsGone && gameObject.active; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Shape shape { get { return Box(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Shape shape
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Shape sh = new Shape();
				sh.sphere = true;
				sh.c = WorldPoint(center);
				sh.r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return sh;
			}
		}
	}

	// an upright box radius wide and height tall; Move stops at solid colliders and enters and leaves triggers
	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		public Vector3 center;
		// the triggers the controller is inside, as of its last Move
		List<Collider> inside = new List<Collider>();

		internal override void OnCloned() { inside = new List<Collider>(); }
		internal override Shape shape
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
				Shape sh = new Shape();
				sh.c = WorldPoint(center);
				sh.h = new Vector3(r, Math.Max(height * Math.Abs(s.y) * 0.5f, r), r);
				return sh;
			}
		}

		// its own object's colliders and its children's do not stop it
		bool Own(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t == transform) return true;
			return false;
		}

		public void Move(Vector3 motion)
		{
			if (!Live) return;
			List<Collider> solids = new List<Collider>(), triggers = new List<Collider>(), hits = new List<Collider>();
			foreach (Collider c in Physics.All())
				if (!Own(c)) (c.isTrigger ? triggers : solids).Add(c);
			Shape start = shape;
			Vector3 moved = Vector3.zero;
			// one axis at a time (x, z, then y), so that it slides along what stops it
			foreach (Vector3 step in new Vector3[] { new Vector3(motion.x, 0, 0), new Vector3(0, 0, motion.z), new Vector3(0, motion.y, 0) })
			{
				if (step.sqrMagnitude == 0) continue;
				Shape here = start.Moved(moved);
				// what it is already inside does not stop it; what the swept box newly meets does
				List<Collider> blocking = solids.FindAll(c => !Physics.Overlap(here, c.shape, Physics.Skin) && Physics.Overlap(Swept(here, step, 1), c.shape, Physics.Skin));
				if (blocking.Count == 0) { moved = moved + step; continue; }
				float lo = 0, hi = 1;
				for (int i = 0; i < 12; i++)
				{
					float mid = (lo + hi) / 2;
					if (blocking.Exists(c => Physics.Overlap(Swept(here, step, mid), c.shape, Physics.Skin))) hi = mid; else lo = mid;
				}
				moved = moved + step * lo;
				foreach (Collider c in blocking)
					if (!hits.Contains(c) && Physics.Overlap(Swept(here, step, hi), c.shape, Physics.Skin)) hits.Add(c);
			}
			transform.position = transform.position + moved;
			foreach (Collider c in hits)
			{
				ControllerColliderHit hit = new ControllerColliderHit();
				hit.transform = c.transform;
				Physics.Tell(gameObject, "OnControllerColliderHit", hit);
			}
			// triggers entered and left; one switched off or destroyed meanwhile is dropped without a message (as Unity 3)
			Shape end = shape;
			List<Collider> now = triggers.FindAll(c => c.Live && Physics.Overlap(end, c.shape, Physics.Skin));
			List<Collider> before = inside;
			inside = now;
			foreach (Collider c in now)
				if (!before.Contains(c)) { Physics.Tell(gameObject, "OnTriggerEnter", c); Physics.Tell(c.gameObject, "OnTriggerEnter", this); }
			foreach (Collider c in before)
				if (!now.Contains(c) && c.Live) { Physics.Tell(gameObject, "OnTriggerExit", c); Physics.Tell(c.gameObject, "OnTriggerExit", this); }
		}

		// the box covering the move from here by a part t of step along one axis
		static Shape Swept(Shape s, Vector3 step, float t)
		{
			Vector3 d = step * t;
			Shape w = s.Moved(d * 0.5f);
			w.h = w.h + new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z)) * 0.5f;
			return w;
		}
	}

	public class ControllerColliderHit
	{
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		internal const int IgnoreRaycastLayer = 2;
		// how far a controller may touch a solid (stand on a floor, lean on a wall) without counting as inside it
		internal const float Skin = 0.01f;

		// the colliders that count: enabled, on active objects in the scene
		internal static List<Collider> All()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.sceneObjects.ToArray())
				if (go.active && !go.IsGone)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).Live) all.Add((Collider)c);
			return all;
		}
		// a message to every MonoBehaviour on the object
		internal static void Tell(GameObject go, string message, params object[] args)
		{
			if (go == null) return;
			foreach (Component c in go.components.ToArray()) Engine.Send(c, message, args);
		}
		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		// the point of box b nearest to p
		static Vector3 Closest(Shape b, Vector3 p)
		{
			return new Vector3(Math.Max(b.c.x - b.h.x, Math.Min(p.x, b.c.x + b.h.x)),
				Math.Max(b.c.y - b.h.y, Math.Min(p.y, b.c.y + b.h.y)),
				Math.Max(b.c.z - b.h.z, Math.Min(p.z, b.c.z + b.h.z)));
		}
		// do the two overlap by more than skin?
		internal static bool Overlap(Shape a, Shape b, float skin)
		{
			if (a.sphere && b.sphere) return (a.c - b.c).magnitude < a.r + b.r - skin;
			if (a.sphere || b.sphere)
			{
				Shape s = a.sphere ? a : b, box = a.sphere ? b : a;
				return (Closest(box, s.c) - s.c).magnitude < s.r - skin;
			}
			return Math.Abs(a.c.x - b.c.x) < a.h.x + b.h.x - skin
				&& Math.Abs(a.c.y - b.c.y) < a.h.y + b.h.y - skin
				&& Math.Abs(a.c.z - b.c.z) < a.h.z + b.h.z - skin;
		}
		static float Distance(Shape s, Vector3 p) { return s.sphere ? Math.Max(0, (s.c - p).magnitude - s.r) : (Closest(s, p) - p).magnitude; }

		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~0); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			Shape probe = new Shape();
			probe.sphere = true;
			probe.c = position;
			probe.r = radius;
			return All().Where(c => InMask(c, layerMask) && Overlap(probe, c.shape, 0))
				.OrderBy(c => Distance(c.shape, position)).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, ~(1 << IgnoreRaycastLayer));
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
		// the nearest collider the ray enters within distance (triggers too, as in Unity 3; not one it starts inside)
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			if (ray.direction.sqrMagnitude == 0) return false;
			float best = float.PositiveInfinity;
			foreach (Collider c in All())
			{
				float t;
				if (InMask(c, layerMask) && Enter(ray, c.shape, out t) && t <= distance && t < best)
				{
					best = t;
					hit.collider = c;
					hit.point = ray.origin + ray.direction * t;
					hit.distance = t;
				}
			}
			return hit.collider != null;
		}
		// where the ray (unit direction) enters the shape, if it starts outside it
		static bool Enter(Ray ray, Shape s, out float t)
		{
			Vector3 o = ray.origin, d = ray.direction;
			t = 0;
			if (s.sphere)
			{
				Vector3 oc = o - s.c;
				float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - s.r * s.r, disc = b * b - cc;
				if (cc < 0 || disc < 0) return false;
				t = -b - (float)Math.Sqrt(disc);
				return t >= 0;
			}
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, cs = { s.c.x, s.c.y, s.c.z }, hs = { s.h.x, s.h.y, s.h.z };
			for (int i = 0; i < 3; i++)
			{
				float lo = cs[i] - hs[i], hi = cs[i] + hs[i];
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < lo || os[i] > hi) return false;
					continue;
				}
				float t1 = (lo - os[i]) / ds[i], t2 = (hi - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far && near >= 0;
		}
	}

	public static partial class Engine
	{
		// the collider under the mouse, and the one the button went down over
		static Collider mouseOver, mousePressed;

		internal static void ResetPhysics() { mouseOver = mousePressed = null; }

		// OnMouseEnter/OnMouseExit as the collider under the mouse changes, OnMouseUp on a release over the pressed one
		static void MouseEvents()
		{
			Camera cam = Camera.main;
			if (cam == null) { ResetPhysics(); return; }
			RaycastHit hit;
			Collider over = Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, ~(1 << Physics.IgnoreRaycastLayer)) ? hit.collider : null;
			if (!ReferenceEquals(over, mouseOver))
			{
				if (mouseOver != null) Physics.Tell(mouseOver.gameObject, "OnMouseExit");
				mouseOver = over;
				if (over != null) Physics.Tell(over.gameObject, "OnMouseEnter");
			}
			if (Input.down) mousePressed = over;
			if (Input.up)
			{
				if (over != null && ReferenceEquals(over, mousePressed)) Physics.Tell(over.gameObject, "OnMouseUp");
				mousePressed = null;
			}
		}
	}
}
