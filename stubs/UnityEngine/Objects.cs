// Stand-in of the Unity engine (not Unity's code): objects, game objects, components, transforms
// and behaviours. Engine.cs runs them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { HideAndDontSave = 13 }

	public enum PrimitiveType { Plane = 4, Quad = 5 }

	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public class Object
	{
		internal string m_name = "";
		internal bool destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		/// <summary>
		/// Here the assigned flags are dropped, unlike in Unity, which stores them on the object.
		/// </summary>
		public HideFlags hideFlags { set { } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = a, aliveB = b;
			if (!aliveA || !aliveB) return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal virtual Object CloneObject() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject) return Engine.CloneGameObject((GameObject)original, null);
			if (original is Component)
			{
				Component c = (Component)original;
				GameObject go = Engine.CloneGameObject(c.gameObject, null);
				return go.GetComponent(c.GetType());
			}
			Object copy = original.CloneObject();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false); }

		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool keep;
		internal bool prefab;
		private readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			m_name = name;
			prefab = Engine.makingPrefab;
			m_transform = new Transform();
			m_transform.gameObject = this;
			components.Add(m_transform);
			if (!prefab) Engine.objects.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return m_transform; } }

		public bool active
		{
			get { return m_active; }
			set
			{
				m_active = value;
				if (value) Engine.AwakeTree(this);
			}
		}

		internal bool activeInHierarchy
		{
			get { return m_active && !destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state)
		{
			m_active = state;
			foreach (Transform child in m_transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
			if (state) Engine.AwakeTree(this);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (!c.destroyed && t.Name == type) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		private void Collect<T>(List<T> found) where T : Component
		{
			if (!activeInHierarchy && !prefab) return;
			foreach (Component c in components)
				if (c is T && !c.destroyed) found.Add((T)c);
			foreach (Transform child in m_transform.children)
				child.gameObject.Collect(found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, (SendMessageOptions)0); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Engine.Send((MonoBehaviour)c, methodName, value, value != null);
			if (!received && options == (SendMessageOptions)0)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.Find(name); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Here a tag that is not defined gives an empty array, unlike in Unity, which throws.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// Here the primitive gets a plain Renderer and a box Collider, unlike in Unity, which
			// adds a mesh filter, a mesh renderer and a collider fitted to the shape.
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<Renderer>();
			go.AddComponent<Collider>();
			return go;
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(m_name);
			go.tag = tag;
			go.layer = layer;
			go.m_active = m_active;
			map[this] = go;
			map[m_transform] = go.m_transform;
			go.m_transform.localPosition = m_transform.localPosition;
			go.m_transform.localRotation = m_transform.localRotation;
			go.m_transform.localScale = m_transform.localScale;
			go.m_transform.SetParentLocal(parent);
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)c.CloneObject();
				copy.gameObject = go;
				copy.awoken = false;
				copy.started = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in m_transform.children)
				child.gameObject.CloneTree(go.m_transform, map);
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return m_gameObject; } internal set { m_gameObject = value; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } }
		public bool active { set { m_gameObject.active = value; } }

		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
		public NetworkView networkView { get { return m_gameObject.networkView; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
		public Light light { get { return m_gameObject.light; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }

		// Components are named after their game object, as in the engine.
		public override string name { get { return m_gameObject != null ? m_gameObject.name : m_name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Here setting this only stores the flag, unlike in Unity, which calls OnEnable or
		/// OnDisable on the script when the flag changes.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 m_localPosition;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value.Unit; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		internal Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		internal Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_parent.rotation.Rotate(Vector3.Scale(m_parent.lossyScale, m_localPosition)); }
			set
			{
				if (m_parent == null) { m_localPosition = value; return; }
				Vector3 s = m_parent.lossyScale;
				Vector3 p = m_parent.rotation.Inverse.Rotate(value - m_parent.position);
				m_localPosition = new Vector3(s.x != 0 ? p.x / s.x : 0, s.y != 0 ? p.y / s.y : 0, s.z != 0 ? p.z / s.z : 0);
			}
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
			set { m_localRotation = m_parent == null ? value.Unit : Quaternion.Mul(m_parent.rotation.Inverse, value); }
		}

		public Vector3 forward
		{
			get { return rotation.Rotate(new Vector3(0, 0, 1)); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up
		{
			get { return rotation.Rotate(Vector3.up); }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 right { get { return rotation.Rotate(new Vector3(1, 0, 0)); } }

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				// Only position and rotation are restored after the parent changes; local scale is
				// left as is, so the world scale follows the new parent's, unlike in Unity, which
				// adjusts local scale to keep the world scale.
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform value)
		{
			if (m_parent != null) m_parent.children.Remove(this);
			m_parent = value;
			if (value != null) value.children.Add(this);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.gameObject.name == part && !child.destroyed) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Quaternion q = new Quaternion();
			q.SetLookRotation(worldPosition - position, worldUp);
			rotation = q;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1)); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }

		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.target == this && i.method == methodName); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitFor;
		internal float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }
}
