// Stand-in for Unity's physics, rendering and audio components as plain state: nothing is simulated or drawn.
// Rigidbody keeps its velocities, colliders their flags, renderers their materials, audio sources print what they play.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic) velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }
	public class WheelCollider : Collider { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collider collider;
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, where Shader.Find gives null for
		/// a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;

		/// <summary>Particle shaders tint with _TintColor; the others have _Color.</summary>
		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader.name;
			colors[shader.name.StartsWith("Particles") ? "_TintColor" : "_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName); }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.black; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}

	/// <summary>Reading material or materials gives this renderer its own copies, as in Unity.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		bool instanced;

		public Material sharedMaterial
		{
			get { return sharedMaterials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }; instanced = false; }
		}

		public Material material
		{
			get { return materials.FirstOrDefault(); }
			set { sharedMaterial = value; instanced = true; }
		}

		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
					instanced = true;
				}
				return sharedMaterials;
			}
		}

		/// <summary>
		/// Bounds here are the transform's world position and world scale, not the world-space box
		/// of the mesh as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		/// <summary>
		/// The rect and pivot are ignored in this stub; Unity cuts the sprite from that rect and
		/// places it at that pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class Camera : Behaviour
	{
		public float[] layerCullDistances = new float[32];
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void PlayOneShot(AudioClip clip)
		{
			// Nothing is played in this stub and isPlaying is left as it is; only a line is
			// printed.
			Engine.Print("[Audio] " + name + " plays " + (clip ? clip.name : "nothing"));
		}
	}

	public class EllipsoidParticleEmitter : Component
	{
		public float minSize = 0.5f;
		public float maxSize = 0.5f;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
}
