// Stand-in of the Unity engine (not Unity's code): renderers, materials, textures, text assets,
// lights, particles, text meshes, sound and animation as plain holders that keep time. Nothing is
// drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Find never gives null in this stub: any name yields a new shader of that name, unlike
		/// Unity, which returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		/// <summary>
		/// The shader argument is ignored in this stub, unlike Unity, where the new material uses
		/// the given shader.
		/// </summary>
		public Material(Shader shader) { }

		internal Material() { }

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public void SetColor(string propertyName, Color color)
		{
			properties[propertyName] = color;
			if (propertyName == "_Color") this.color = color;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			properties[propertyName] = texture;
			if (propertyName == "_MainTex") mainTexture = texture;
		}

		internal override Object CloneObject()
		{
			Material m = new Material();
			m.name = name;
			m.color = color;
			m.mainTexture = mainTexture;
			m.mainTextureScale = mainTextureScale;
			foreach (KeyValuePair<string, object> p in properties) m.properties[p.Key] = p.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		private Material m_material;

		public bool enabled { get; set; } = true;
		/// <summary>
		/// With no material set, the getter makes a blank one, unlike Unity, which hands back a
		/// copy of the shared material that belongs to this renderer alone.
		/// </summary>
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }

		public Bounds bounds
		{
			// The size here is just the transform's lossyScale, unlike Unity, where it is the size
			// of the world-space box around the rendered object.
			get { Bounds b = new Bounds(); b.extentsSize = transform.lossyScale; return b; }
		}

		internal override Object CloneObject()
		{
			Renderer r = (Renderer)base.CloneObject();
			if (m_material != null) r.m_material = (Material)m_material.CloneObject();
			return r;
		}
	}

	public class Texture : Object
	{
		internal int m_width, m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public class Texture2D : Texture
	{
		/// <summary>A blank texture of the given size.</summary>
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		// A PNG's size is in its IHDR chunk, big-endian at bytes 16 and 20.
		internal static Texture2D FromPng(byte[] data, string name)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
			Texture2D t = new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
			t.name = name;
			return t;
		}

		private static int BigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored, and the isPowerOfTwo setter below stores nothing, unlike
		/// Unity, which keeps both.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			m_width = width;
			m_height = height;
		}

		public bool isPowerOfTwo { set { } }
	}

	public class TextAsset : Object
	{
		private readonly string m_text;

		internal TextAsset(string text) { m_text = text; }

		public string text { get { return m_text; } }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public enum LightType { Spot = 0, Point = 2 }

	public enum LightShadows { None = 0 }

	public class Light : Behaviour
	{
		public Color color { get; set; }
		public LightShadows shadows { get; set; }
		public LightType type { get; set; } = LightType.Point;
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
	}

	public class ParticleEmitter : Component
	{
		public Vector3 worldVelocity { get; set; }
		public float maxEnergy { get; set; }
	}

	public class AudioClip : Object
	{
		/// <summary>Host setting: the clip's length in seconds.</summary>
		public float length;

		/// <summary>A named clip of the given length, made by the host.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		private float playingUntil = -1;

		/// <summary>The clips that PlayOneShot played, in order, for the host to read.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float pan { get; set; }
		public float panLevel { get; set; }
		public float volume { get; set; } = 1;

		public bool isPlaying { get { return clip != null && Time.realtimeSinceStartup < playingUntil; } }

		public void Play() { playingUntil = clip != null ? Time.realtimeSinceStartup + clip.length : -1; }

		public void Stop() { playingUntil = -1; }

		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }

		internal override Object CloneObject()
		{
			AudioSource a = (AudioSource)base.CloneObject();
			typeof(AudioSource).GetField("oneShots").SetValue(a, new List<AudioClip>());
			return a;
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, ClampForever = 8 }

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference x) { return !ReferenceEquals(x, null); }
	}

	public class AnimationState : TrackedReference
	{
		internal readonly string name;
		internal readonly float length;
		internal float time;
		internal bool playing;

		internal AnimationState(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1;
	}

	public class Animation : Behaviour
	{
		private List<AnimationState> states = new List<AnimationState>();
		private WrapMode m_wrapMode;

		/// <summary>Host: adds a clip of the given length (the first one is the default clip).</summary>
		public void AddClip(string name, float length) { states.Add(new AnimationState(name, length)); }

		public WrapMode wrapMode
		{
			set
			{
				m_wrapMode = value;
				foreach (AnimationState s in states) s.wrapMode = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.playing) return true;
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				return null;
			}
		}

		public bool Play() { return states.Count > 0 && Play(states[0].name); }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in states) s.playing = false;
			state.playing = true;
			state.time = state.speed < 0 ? state.length : 0;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.playing = false;
				s.time = 0;
			}
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != 0 ? s.wrapMode : m_wrapMode;
				if (s.time >= 0 && s.time < s.length) continue;
				if (mode == WrapMode.Loop) s.time = s.length > 0 ? (s.time % s.length + s.length) % s.length : 0;
				else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
				else s.playing = false;
			}
		}

		internal override Object CloneObject()
		{
			Animation a = (Animation)base.CloneObject();
			a.states = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				AnimationState c = new AnimationState(s.name, s.length);
				c.wrapMode = s.wrapMode;
				c.speed = s.speed;
				a.states.Add(c);
			}
			return a;
		}
	}
}
