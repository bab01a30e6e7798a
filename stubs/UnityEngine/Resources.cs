// Stand-in for UnityEngine's Resources: prefabs from JSON files under Player.ResourcesRoot, text files, and blank art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			if (typeof(Component).IsAssignableFrom(type))
				return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
			if (type == typeof(Object))
				type = File.Exists(FilePath(path, ".json")) ? typeof(GameObject) : typeof(TextAsset);
			var key = (path, type);
			if (cache.TryGetValue(key, out Object cached)) return cached;
			Object asset = Make(path, type);
			if (asset != null) cache[key] = asset;
			return asset;
		}

		internal static void ClearCache() { cache.Clear(); }

		internal static string FilePath(string path, string ext) => Path.Combine(Player.ResourcesRoot, path + ext);

		static Object Make(string path, Type type)
		{
			if (type == typeof(GameObject))
			{
				string file = FilePath(path, ".json");
				if (!File.Exists(file))
				{
					// A missing prefab logs a warning here before giving null, unlike Unity, which
					// gives null without a message.
					Debug.LogWarning("Resources.Load: no prefab " + path);
					return null;
				}
				// cached before its fields are set, so prefabs may refer to each other
				try { return PrefabReader.Read(file, path, go => cache[(path, typeof(GameObject))] = go); }
				catch (Exception e) when (e is System.Text.Json.JsonException || e is InvalidOperationException || e is FormatException)
				{
					Debug.LogError($"Resources.Load: bad prefab {file}: {e.Message}");
					return null;
				}
			}
			if (type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".json", ".txt" })
					if (File.Exists(FilePath(path, ext))) return new TextAsset(File.ReadAllText(FilePath(path, ext))) { name = LastSegment(path) };
				return null;
			}
			// Sprites, textures and audio clips are made for any path, whether or not a file
			// exists, unlike Unity, which gives null when no asset is at the path.
			ParseArt(path, out string name, out int w, out int h);
			if (type == typeof(Sprite))
			{
				var tex = new Texture2D(w, h) { name = name };
				Sprite s = Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 1f);
				s.name = name;
				return s;
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(w, h) { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			return null;
		}

		static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);

		// "gui/btn_play@220x120" -> name btn_play, 220 x 120 (default 100 x 100)
		static void ParseArt(string path, out string name, out int w, out int h)
		{
			name = LastSegment(path);
			w = h = 100;
			int at = name.IndexOf('@');
			if (at < 0) return;
			string[] size = name.Substring(at + 1).Split('x', 'X');
			name = name.Substring(0, at);
			if (size.Length == 2 && int.TryParse(size[0], out int pw) && int.TryParse(size[1], out int ph)) { w = pw; h = ph; }
		}
	}
}
