// Stand-in for Unity's assets (UnityEngine): TextAsset holds the text of a Resources file; the art (AudioClip, Shader,
// Texture, Material, Mesh) is a blank placeholder that keeps what the code sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class AudioClip : Object
	{
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader in this stub, unlike Unity, where Shader.Find returns
			// null when no shader has that name.
			return new Shader { name = name };
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		private Dictionary<string, object> _properties = new Dictionary<string, object>();

		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_properties = new Dictionary<string, object>(source._properties);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return Get("_Color", Color.white); }
			set { _properties["_Color"] = value; }
		}

		private T Get<T>(string property, T defaultValue)
		{
			object value;
			return _properties.TryGetValue(property, out value) ? (T) value : defaultValue;
		}

		public Texture GetTexture(string property)
		{
			return Get<Texture>(property, null);
		}

		public void SetTexture(string property, Texture value)
		{
			_properties[property] = value;
		}

		public void SetFloat(string property, float value)
		{
			_properties[property] = value;
		}

		public void SetVector(string property, Vector3 value)
		{
			_properties[property] = value;
		}

		public void SetColor(string property, Color value)
		{
			_properties[property] = value;
		}

		public void SetTextureScale(string property, Vector2 value)
		{
			_properties[property + "_ST"] = value;
		}

		internal override Object Copy()
		{
			return new Material(this);
		}
	}

	public class Mesh : Object
	{
		/// <summary>
		/// These getters return the stored arrays, so editing one changes the mesh at once; Unity's
		/// return copies.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];

		public int[] triangles { get; set; } = new int[0];

		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			var box = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (var vertex in vertices)
			{
				box.Encapsulate(vertex);
			}

			bounds = box;
		}

		internal override Object Copy()
		{
			var copy = (Mesh) base.Copy();
			copy.vertices = (Vector3[]) vertices.Clone();
			copy.triangles = (int[]) triangles.Clone();
			return copy;
		}
	}
}
