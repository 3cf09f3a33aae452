// Stand-in of the Unity engine (not Unity's code): cameras, rays, colliders as boxes, raycasts and
// rigidbodies that move by their velocity. No gravity and no collisions: the host sends the
// collision and trigger messages itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_origin, m_direction;

		/// <summary>A ray from origin along direction (normalized).</summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal Vector3 m_point, m_normal;
		internal float m_distance;

		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.rigidbody : null; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
		public float distance { get { return m_distance; } }
	}

	public struct LayerMask
	{
		private int m_mask;

		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
			}
			// Here a layer name added in the project's settings gives -1, unlike in Unity, which
			// returns that layer's index.
			return -1;
		}

		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_mask = intVal; return m; }
		public static implicit operator int(LayerMask mask) { return mask.m_mask; }
	}

	/// <summary>A box collider: a unit box at the transform's position, scaled by its scale.</summary>
	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		/// <summary>Host setting: the box's size before the transform's scale.</summary>
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// The box stays aligned to the world axes and ignores the transform's rotation, unlike
		/// Unity's box collider, which turns with the object.
		/// </summary>
		internal bool Hit(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			Vector3 c = transform.position, o = ray.origin, d = ray.direction;
			float tMin = 0, tMax = maxDistance;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = (i == 0 ? c.x - half.x : i == 1 ? c.y - half.y : c.z - half.z);
				float hi = (i == 0 ? c.x + half.x : i == 1 ? c.y + half.y : c.z + half.z);
				if (Math.Abs(di) < 1E-09f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				float s = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
				if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			// A ray that starts inside the box does not hit it, as in the engine.
			if (axis < 0) return false;
			hit.m_collider = this;
			hit.m_distance = tMin;
			hit.m_point = o + d * tMin;
			hit.m_normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
			return true;
		}
	}

	public class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);

		private static bool Cast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			bool any = false;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					RaycastHit h;
					if (c is Collider && !c.destroyed && ((Collider)c).Hit(ray, distance, out h) && (!any || h.distance < hit.distance))
					{
						hit = h;
						any = true;
					}
				}
			}
			return any;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Cast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(ray, out hitInfo, distance, layerMask); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Cast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Cast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, DefaultRaycastLayers);
		}
	}

	public class Rigidbody : Component
	{
		private bool sleeping;

		/// <summary>Host setting: the body's mass.</summary>
		public float mass = 1;

		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;

		public bool IsSleeping() { return sleeping; }

		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
		}

		public void WakeUp() { sleeping = false; }

		// The force's change of velocity over one physics step.
		public void AddForce(Vector3 force)
		{
			sleeping = false;
			velocity = velocity + force / mass * Time.fixedDeltaTime;
		}

		/// <summary>
		/// Here the body jumps to the position at once, unlike in Unity, which moves it during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		internal void Step(float dt)
		{
			if (!sleeping) transform.position = transform.position + velocity * dt;
		}
	}

	public struct ContactPoint
	{
		private Vector3 m_point, m_normal;

		/// <summary>A contact for the host's collision messages.</summary>
		public ContactPoint(Vector3 point, Vector3 normal)
		{
			m_point = point;
			m_normal = normal;
		}

		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
	}

	/// <summary>What a collision message carries; the host makes it.</summary>
	public class Collision
	{
		private readonly GameObject m_gameObject;
		private readonly Vector3 m_relativeVelocity;
		private readonly ContactPoint[] m_contacts;

		public Collision(GameObject other, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			m_gameObject = other;
			m_relativeVelocity = relativeVelocity;
			m_contacts = contacts;
		}

		public GameObject gameObject { get { return m_gameObject; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Vector3 relativeVelocity { get { return m_relativeVelocity; } }
		public ContactPoint[] contacts { get { return m_contacts; } }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

	public class Camera : Behaviour
	{
		/// <summary>Host setting: half the view's height in world units (the projection is orthographic).</summary>
		public float orthographicSize = 5;

		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public float depth { get; set; }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects.ToArray())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public void ResetAspect() { }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = targetTexture != null ? targetTexture.width : Screen.width;
			float h = targetTexture != null ? targetTexture.height : Screen.height;
			float unit = orthographicSize / (h / 2);
			Vector3 origin = transform.position + transform.right * ((position.x - w / 2) * unit) + transform.up * ((position.y - h / 2) * unit);
			return new Ray(origin, transform.forward);
		}
	}
}
