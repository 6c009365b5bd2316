// Stand-in for the Unity engine: asset types (sprites, fonts, materials, shaders, sound and animation clips) as named placeholders without content.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An image placeholder identified by its name, e.g. new Sprite { name = "Axe" }.
	/// </summary>
	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader> ();

		/// <summary>
		/// There is no shader library, so every name is found: the same name always gives the same
		/// Shader.
		/// </summary>
		public static Shader Find (string name)
		{
			Shader shader;
			if (!found.TryGetValue (name, out shader) || shader == null) {
				shader = new Shader { name = name };
				found [name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }

		public Material ()
		{
		}

		public Material (Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>
		/// A separate copy: changing the copy's shader leaves the source as it was.
		/// </summary>
		public Material (Material source)
		{
			name = source.name;
			shader = source.shader;
		}
	}

	/// <summary>
	/// A sound placeholder: a name and a length in seconds, e.g. new AudioClip { name = "Door", length = 1.5f }.
	/// </summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>
	/// An animation placeholder: a name and a length in seconds.
	/// </summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}
}
