// Stand-in for the engine's Instantiate machinery: deep copy of a GameObject tree and serialized-field copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject src, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? place,
			out Dictionary<Object, Object> map)
		{
			var m = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			map = m;
			var pairs = new List<(Component src, Component dst)>();
			GameObject root = CopyTree(src, m, pairs);
			Func<Object, Object> remap = o => (object)o != null && m.TryGetValue(o, out Object c) ? c : o;
			foreach (var (s, d) in pairs) d.CopyFrom(s, remap);

			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			if (parent != null)
			{
				t.SetParentRaw(parent);
				if (worldPositionStays && place == null)
				{
					t.position = src.transform.position;
					t.rotation = src.transform.rotation;
				}
			}
			else
			{
				t.localPosition = src.transform.position;
				t.localRotation = src.transform.rotation;
			}
			if (place != null)
			{
				t.position = place.Value.pos;
				t.rotation = place.Value.rot;
			}

			if (parent == null || parent.gameObject.isLive)
			{
				var all = new List<GameObject>();
				Collect(root, all);
				foreach (GameObject go in all) go.MakeLive();
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray()) c.OnAttached();
				if (root.activeInHierarchy) Player.ActiveChanged(root, true);
			}
			return root;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform c in go.transform.ChildrenSnapshot()) Collect(c.gameObject, all);
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component d;
				if (c is Transform) d = go.transform;
				else
				{
					d = (Component)Activator.CreateInstance(c.GetType(), true);
					d.Attach(go);
					go.components.Add(d);
				}
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (Transform child in src.transform.ChildrenSnapshot())
			{
				if (child.gameObject.destroyed) continue;
				GameObject cc = CopyTree(child.gameObject, map, pairs);
				cc.transform.SetParentRaw(go.transform);
			}
			return go;
		}
	}

	internal static class FieldCopier
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// fields the engine would serialize: public or [SerializeField], not static/readonly/[NonSerialized]
		internal static FieldInfo[] SerializedFields(Type type, Type stop)
		{
			lock (fieldCache)
			{
				if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsNotSerialized) continue;
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (!Serializable(f.FieldType)) continue;
						list.Add(f);
					}
				return fieldCache[type] = list.ToArray();
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return !t.IsGenericType || t.IsSerializable;
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType;
		}

		internal static void CopyFields(object src, object dst, Type stop, Func<Object, Object> remap, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType(), stop))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, remap, depth));
		}

		static object CopyValue(object v, Type type, Func<Object, Object> remap, int depth)
		{
			// A null array, list or plain-class value stays null in this stub; Unity's serializer
			// gives such fields an empty or default instance.
			if (v == null) return null;
			if (v is Object o) return remap(o);
			if (type.IsValueType || v is string) return v;
			if (type.IsArray)
			{
				var a = (Array)v;
				Type et = type.GetElementType();
				Array copy = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), et, remap, depth), i);
				return copy;
			}
			if (v is IList list && type.IsGenericType)
			{
				Type et = type.GetGenericArguments()[0];
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object e in list) copy.Add(CopyValue(e, et, remap, depth));
				return copy;
			}
			if (depth >= 10) return null;
			// Builds the value's runtime type; Unity's serializer, without SerializeReference,
			// rebuilds the declared field type and drops subclass data.
			object n = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, n, typeof(object), remap, depth + 1);
			return n;
		}
	}
}
