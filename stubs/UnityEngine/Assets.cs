// Stand-in for the Unity engine's assets: Material and Shader (property bags), Texture, Texture2D (blank pixels,
// PNG through BigGustave), Sprite, TextAsset, AudioClip, Flare.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using BigGustave;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object> { ["_Color"] = Color.white };
		internal Renderer owner;
		public Shader shader { get; set; }

		// Unity 5's Material(string) takes shader source; the shader is found by the name it declares.
		public Material(string shaderSource)
		{
			Match m = Regex.Match(shaderSource, "Shader\\s*\"([^\"]*)\"");
			shader = Shader.Find(m.Success ? m.Groups[1].Value : shaderSource);
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			props = new Dictionary<string, object>(source.props);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : default;
		public void SetColor(string name, Color value) => props[name] = value;
		public void SetFloat(string name, float value) => props[name] = value;
		public void SetTexture(string name, Texture value) => props[name] = value;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name gives a shader here, made once and reused; Unity's Shader.Find gives null when
		/// no shader has that name.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out Shader s))
				found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture
	{
		readonly int width, height;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
		/// <summary>
		/// Copies nothing, so EncodeToPNG gives a blank image of the constructed size; Unity reads
		/// the active render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			using MemoryStream ms = new MemoryStream();
			PngBuilder.Create(width, height, false).Save(ms);
			return ms.ToArray();
		}
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Flare : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}
}
