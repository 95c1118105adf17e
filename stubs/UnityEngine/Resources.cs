// Stand-in for the Unity engine's Resources: TextAssets are read from the Resources folder next to the program;
// art is a blank placeholder named after the path's last segment, the same object for every load of (path, type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) => Load(path, TextFile(path) != null ? typeof(TextAsset) : typeof(Texture));

		public static Object Load(string path, Type type)
		{
			if (loaded.TryGetValue((path, type), out Object o))
				return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(TextAsset))
			{
				string file = TextFile(path);
				if (file == null)
					return null;
				o = new TextAsset(File.ReadAllText(file));
			}
			else
				o = type == typeof(Material) ? new Material("Standard") : (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return loaded[(path, type)] = o;
		}

		static string TextFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			return Directory.Exists(dir)
				? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
				: null;
		}
	}
}
