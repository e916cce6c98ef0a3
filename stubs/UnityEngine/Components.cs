// Stand-in for UnityEngine's built-in components and assets (renderers, materials, textures,
// physics bodies, cameras, particles, text): a plain stand-in for the engine, which is not
// available here. Nothing is drawn and no physics is solved; each keeps the state set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere }

	public enum TextureFormat { ARGB32 = 5 }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, never null, whereas Unity's Shader.Find returns null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0);
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		internal float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
		internal Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }

		internal Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		/// <summary>
		/// The format and mipmap arguments are ignored here; Unity uses them for how the texture is
		/// stored.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height)
		{
			pixels = new Color[width * height];
		}

		// Coordinates outside the texture repeat, the default wrap mode.
		int Index(int x, int y)
		{
			x = ((x % width) + width) % width;
			y = ((y % height) + height) % height;
			return y * width + x;
		}

		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// Apply does nothing here, and pixels are live as soon as they are set; Unity's Apply
		/// uploads the pixels set since the last call to the graphics card.
		/// </summary>
		public void Apply() { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}

	// Not a Behaviour: it has its own enabled, as in the engine.
	public class Renderer : Component
	{
		internal Material sharedMaterial;
		internal bool instanced;

		public bool enabled { get; set; } = true;

		// The first read gives this renderer its own copy of the material.
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
					sharedMaterial = new Material(sharedMaterial);
				instanced = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class SphereCollider : Collider { }

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }

		// No solver runs: a force adds straight to the velocity.
		public void AddForce(Vector3 force) { velocity = velocity + force; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class SpringJoint : Joint { }

	public class Camera : Behaviour
	{
		public Matrix4x4 projectionMatrix { get; set; }

		public static Camera mainCamera
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}
	}

	public class ParticleSystem : Component
	{
		Particle[] particles = new Particle[0];

		public int particleCount { get { return particles.Length; } }

		public void Clear() { particles = new Particle[0]; }

		public void SetParticles(Particle[] particles, int size)
		{
			this.particles = new Particle[size];
			System.Array.Copy(particles, this.particles, size);
		}

		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, this.particles.Length);
			System.Array.Copy(this.particles, particles, n);
			return n;
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public float size { get; set; }
			public float lifetime { get; set; }
			public Color color { get; set; }
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class GUITexture : Component
	{
		public Texture texture { get; set; }
	}

	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Anatomy" };

		public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	// Nothing is rendered here, so the plugin events go nowhere.
	public static class GL
	{
		public static void InvalidateState() { }
		public static void IssuePluginEvent(int eventID) { }
	}
}
