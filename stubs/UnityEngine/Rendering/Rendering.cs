// Stand-in for the Unity engine: textures, sprites, materials, meshes and renderers, keeping what the game sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture { width = width, height = height };
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			Destroy(temp);
		}
	}

	public sealed class Sprite : Object
	{
		Texture2D tex;

		public Texture2D texture { get { return tex ?? (tex = new Texture2D { name = name }); } }
	}

	public class Material : Object
	{
		readonly Dictionary<int, object> values = new Dictionary<int, object>();

		public Material(Material source)
		{
			name = source.name;
			values = new Dictionary<int, object>(source.values);
		}

		internal Material() { }

		public Color color
		{
			get { object c; return values.TryGetValue(Shader.PropertyToID("_Color"), out c) ? (Color)c : Color.white; }
			set { SetColor(Shader.PropertyToID("_Color"), value); }
		}

		public void SetColor(int id, Color value) { values[id] = value; }
		public void SetFloat(int id, float value) { values[id] = value; }
		public void SetTexture(int id, Texture value) { values[id] = value; }
		// Nothing reads the tiling back.
		public void SetTextureScale(int id, Vector2 value) { }
		public void SetTextureOffset(int id, Vector2 value) { }
		public Texture GetTexture(int id) { object t; return values.TryGetValue(id, out t) ? (Texture)t : null; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0)
					return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices)
					b.Encapsulate(v);
				return b;
			}
		}

		/// <summary>
		/// Empty in this stub; Unity computes normals, bounds and tangents from the mesh data.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void RecalculateTangents() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			// Returns the shared mesh itself in this stub, unlike Unity, which duplicates an
			// assigned shared mesh for this filter on first read.
			get { return sharedMesh ?? (sharedMesh = new Mesh { name = name }); }
		}
	}

	public class Renderer : Component
	{
		Material shared;
		bool ownMaterial;

		// A renderer without its material (art is not shipped) gets a blank one.
		public Material sharedMaterial
		{
			get { return shared ?? (shared = new Material { name = name }); }
			set
			{
				shared = value;
				ownMaterial = false;
			}
		}

		// Reading material gives this renderer its own copy, as in Unity.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					shared = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return shared;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		/// <summary>
		/// The weight is dropped in this stub; Unity keeps it for that blend shape.
		/// </summary>
		public void SetBlendShapeWeight(int index, float value) { }
	}

	public enum LightShadows { None }

	// The tint a cross-fade runs on; nothing is drawn.
	public sealed class CanvasRenderer : Component
	{
		public void SetColor(Color color) { }
	}

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
