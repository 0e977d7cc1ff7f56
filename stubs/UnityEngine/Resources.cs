// Stand-in for UnityEngine.Resources and TextAsset (the engine is not here): loads the game's Resources/ folder,
// copied next to the build, from plain JSON assets and prefabs and from .csv/.txt text assets (format in the README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>The Resources folder; by default the one copied next to the build.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out Object found))
			{
				return found;
			}
			string file = Path.Combine(root, path);
			Object asset = null;
			if (File.Exists(file + ".json"))
			{
				using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file + ".json"), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				{
					asset = Serializer.LoadAsset(json.RootElement, path, Load);
				}
			}
			else if (File.Exists(file + ".csv") || File.Exists(file + ".txt"))
			{
				asset = new TextAsset(File.ReadAllText(File.Exists(file + ".csv") ? file + ".csv" : file + ".txt"));
				asset.name = Path.GetFileName(path);
			}
			cache[path] = asset;
			return asset;
		}

		internal static void UnloadAll()
		{
			cache.Clear();
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}
}
