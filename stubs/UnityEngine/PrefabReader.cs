// Stand-in for the engine's prefab import: builds a (not live) GameObject tree from the JSON prefab format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabReader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static int scannedAssemblies;
		static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		sealed class Context
		{
			public string file;
			public GameObject root;
		}

		internal static GameObject Read(string file, string path, Action<GameObject> built)
		{
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options);
			var ctx = new Context { file = file };
			var fields = new List<(Component, JsonElement)>();
			string name = path.Substring(path.LastIndexOf('/') + 1);
			ctx.root = Build(doc.RootElement, name, ctx, fields);
			built(ctx.root);
			foreach (var (c, el) in fields)
				foreach (JsonProperty p in el.EnumerateObject())
					if (p.Name != "type") SetMember(c, p.Name, p.Value, ctx);
			return ctx.root;
		}

		static GameObject Build(JsonElement el, string defaultName, Context ctx, List<(Component, JsonElement)> fields)
		{
			var go = new GameObject(Str(el, "name") ?? defaultName, false);
			if (el.TryGetProperty("tag", out JsonElement v)) go.tag = v.GetString();
			if (el.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (el.TryGetProperty("active", out v) && !v.GetBoolean()) go.SetActive(false);
			Transform t = go.transform;
			if (el.TryGetProperty("pos", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), ctx);
			if (el.TryGetProperty("rot", out v)) t.localRotation = (Quaternion)Convert(v, typeof(Quaternion), ctx);
			if (el.TryGetProperty("scale", out v))
				t.localScale = v.ValueKind == JsonValueKind.Number ? Vector3.one * v.GetSingle() : ToVector(v, 1f);
			if (el.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = Str(ce, "type");
					Type type = typeName != null ? FindType(typeName) : null;
					if (type == null) { Debug.LogWarning($"{ctx.file}: unknown component type {typeName}"); continue; }
					Component c = type == typeof(Transform) ? t : go.AddComponent(type);
					fields.Add((c, ce));
				}
			if (el.TryGetProperty("children", out v))
				foreach (JsonElement ch in v.EnumerateArray())
					Build(ch, "GameObject", ctx, fields).transform.SetParentRaw(t);
			return go;
		}

		static string Str(JsonElement el, string key) =>
			el.ValueKind == JsonValueKind.Object && el.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

		// component type by simple name: the game's global namespace first, then the stand-ins
		internal static Type FindType(string name)
		{
			lock (types)
			{
				if (types.TryGetValue(name, out Type t)) return t;
				Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
				if (all.Length != scannedAssemblies)
				{
					scannedAssemblies = all.Length;
					foreach (Assembly a in all)
					{
						Type[] list;
						try { list = a.GetTypes(); }
						catch (ReflectionTypeLoadException e) { list = Array.FindAll(e.Types, x => x != null); }
						foreach (Type x in list)
						{
							if (!typeof(Component).IsAssignableFrom(x) || x.IsAbstract || x.IsGenericTypeDefinition) continue;
							if (!types.TryGetValue(x.Name, out Type old) || (old.Namespace != null && x.Namespace == null))
								types[x.Name] = x;
						}
					}
				}
				return types.TryGetValue(name, out t) ? t : null;
			}
		}

		/// <summary>
		/// Unity's serializer fills only public and [SerializeField] fields and never properties.
		/// This method also sets public writable properties, and any non-public field found up the
		/// base chain whether or not it is marked [SerializeField].
		/// </summary>
		static void SetMember(object target, string key, JsonElement value, Context ctx)
		{
			Type type = target.GetType();
			try
			{
				FieldInfo f = type.GetField(key, BindingFlags.Instance | BindingFlags.Public);
				if (f == null)
				{
					PropertyInfo p = type.GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
					if (p != null && p.CanWrite && p.GetSetMethod() != null)
					{
						p.SetValue(target, Convert(value, p.PropertyType, ctx));
						return;
					}
					for (Type b = type; b != null && f == null; b = b.BaseType)
						f = b.GetField(key, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				}
				if (f == null) { Debug.LogWarning($"{ctx.file}: {type.Name} has no member {key}"); return; }
				f.SetValue(target, Convert(value, f.FieldType, ctx));
			}
			catch (Exception e)
			{
				Debug.LogWarning($"{ctx.file}: cannot set {type.Name}.{key}: {e.Message}");
			}
		}

		static Vector3 ToVector(JsonElement v, float defaultZ)
		{
			float x = v[0].GetSingle(), y = v.GetArrayLength() > 1 ? v[1].GetSingle() : x;
			return new Vector3(x, y, v.GetArrayLength() > 2 ? v[2].GetSingle() : defaultZ);
		}

		static object Convert(JsonElement v, Type t, Context ctx)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
			if (t.IsEnum)
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
				return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble(), t);
			bool arr = v.ValueKind == JsonValueKind.Array;
			if (t == typeof(Vector2) && arr) return (Vector2)ToVector(v, 0f);
			if (t == typeof(Vector3) && arr) return ToVector(v, 0f);
			if (t == typeof(Color) && arr)
				return new Color(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle(), v.GetArrayLength() > 3 ? v[3].GetSingle() : 1f);
			if (t == typeof(Quaternion))
				return v.ValueKind == JsonValueKind.Number ? Quaternion.Euler(0f, 0f, v.GetSingle()) : Quaternion.Euler(ToVector(v, 0f));
			if (t == typeof(Rect) && arr) return new Rect(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle(), v[3].GetSingle());
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				var items = Items(v, et, ctx);
				Array a = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object o in Items(v, t.GetGenericArguments()[0], ctx)) list.Add(o);
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t) || t.IsInterface) return Reference(v.GetString(), t, ctx);
			// a plain class or struct: a JSON object of its fields
			object n = Activator.CreateInstance(t, true);
			foreach (JsonProperty p in v.EnumerateObject()) SetMember(n, p.Name, p.Value, ctx);
			return n;
		}

		static List<object> Items(JsonElement v, Type et, Context ctx)
		{
			var items = new List<object>();
			if (v.ValueKind == JsonValueKind.Array)
				foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, et, ctx));
			else items.Add(Convert(v, et, ctx));
			return items;
		}

		// "#a/b" = an object of this prefab; otherwise a resource path (another prefab, a sprite, a clip...)
		static Object Reference(string s, Type t, Context ctx)
		{
			if (string.IsNullOrEmpty(s)) return null;
			GameObject go;
			if (s.StartsWith("#"))
			{
				string path = s.Substring(1).Trim('/');
				Transform found = path.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(path);
				if (found == null) { Debug.LogWarning($"{ctx.file}: no object at {s}"); return null; }
				go = found.gameObject;
			}
			else if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || t.IsInterface) go = Resources.Load<GameObject>(s);
			else return Resources.Load(s, t);
			if (go == null) return null;
			if (t == typeof(GameObject) || t == typeof(Object)) return go;
			Component c = go.GetComponent(t);
			if (c == null) Debug.LogWarning($"{ctx.file}: {s} has no {t.Name}");
			return c;
		}
	}
}
