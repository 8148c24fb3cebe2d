// Stands in for the Unity engine: the rendering assets and components. Nothing is drawn: art is blank (a
// texture has no pixels, a mesh only the vertices its creator gave it), Shader.Find names a blank shader.
// Renderer.bounds is the world box of the MeshFilter's vertices, or a zero-size box at the object's position.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!_shaders.TryGetValue(name, out var shader))
			{
				shader = new Shader { name = name };
				_shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{

		private Material()
		{
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		private Texture2D()
		{
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color32[] colors32 = new Color32[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		public Bounds bounds
		{
			get
			{
				var vertices = GetComponent<MeshFilter>()?.sharedMesh?.vertices;
				if (vertices == null || vertices.Length == 0)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				var bounds = new Bounds(transform.TransformPoint(vertices[0]), Vector3.zero);
				foreach (var v in vertices)
				{
					bounds.Encapsulate(transform.TransformPoint(v));
				}
				return bounds;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
