// Stand-in for the Unity engine (not the engine itself): cameras, box colliders and ray casts,
// renderers, materials, textures, sound and rigidbodies, kept as state; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Orthographic: a screen point becomes a ray from the camera straight along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy && !g.destroyed)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		float aspect => (float)Screen.width / Screen.height;
		/// <summary>
		/// Every camera is treated as orthographic, and its rotation is ignored: rays start at the
		/// camera's depth and run along +z. Unity uses the camera's projection and rotation, so a
		/// perspective camera there casts diverging rays.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z), Vector3.forward);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
		}
	}

	public class Collider : Component
	{
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	/// <summary>A box: its object's world position, and its size times the object's world scale.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector2 textureCoord;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, -1);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

		/// <summary>The nearest box in front of the origin along +z, on the asked layers.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			// The direction argument is not used: only boxes straight along +z from the origin can
			// be hit. Colliders other than BoxCollider have zero size, so a ray almost never hits
			// them. textureCoord comes from the box's bounds here, while Unity gives a texture
			// coordinate only for mesh colliders and zero for every other collider.
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Engine.objects.Where(g => g.activeInHierarchy && !g.destroyed && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed).ToList())
			{
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				float d = min.z > origin.z ? min.z - origin.z : 0;
				if (max.z < origin.z || d > maxDistance || d >= hit.distance || origin.x < min.x || origin.x > max.x || origin.y < min.y || origin.y > max.y) continue;
				hit = new RaycastHit
				{
					collider = c, distance = d, point = new Vector3(origin.x, origin.y, origin.z + d),
					textureCoord = new Vector2(b.size.x == 0 ? 0 : (origin.x - min.x) / b.size.x, b.size.y == 0 ? 0 : (origin.y - min.y) / b.size.y)
				};
			}
			return hit.collider != null;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		bool instanced;
		/// <summary>Reading it gives this renderer its own copy of the material, the first time.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				instanced = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		internal Dictionary<(int, int), Color> pixels = new Dictionary<(int, int), Color>();
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[(x, y)] = c; }
		/// <summary>How many pixels have been drawn on it, for the host's listing.</summary>
		public int drawnPixels => pixels.Count;
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.Say("sound: " + clip?.name + " (volume " + Mathf.F(volumeScale) + ")");
		public void Stop() => Engine.Say("sound: stop");
	}

	public enum ForceMode { Force, Impulse }

	/// <summary>Keeps a velocity that forces change and the frame moves; nothing collides.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag;
		public bool isKinematic;
		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += new Vector3(x, y, z) * ((mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime) / mass);
		}
		/// <summary>
		/// No gravity is applied, here or in Rigidbody2D, unlike Unity, where gravity is on by
		/// default.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic) return;
			transform.position += velocity * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
		internal void Step(float dt) => transform.position += (Vector3)(velocity * dt);
	}

	public class TextMesh : Component { public string text; }
	public class Canvas : Behaviour { }
}
