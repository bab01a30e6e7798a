// Stand-in for UnityEngine's Object: names, deferred Destroy, Instantiate, Find, and "destroyed equals null".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;
		internal bool destroyQueued;

		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(Object obj, float due)> timedDestroys = new List<(Object, float)>();

		public virtual string name { get { return objName; } set { objName = value ?? ""; } }

		/// <summary>
		/// The identity hash code used here is not guaranteed to be unique among live objects.
		/// Unity's instance IDs are unique.
		/// </summary>
		public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";

		static bool Alive(Object o) => (object)o != null && !o.destroyed;

		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
		public override int GetHashCode() => GetInstanceID();

		// Destroy happens at the end of the frame (or after t seconds).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj) || obj.destroyQueued) return;
			if (t > 0f) { timedDestroys.Add((obj, Time.time + t)); return; }
			obj.destroyQueued = true;
			destroyQueue.Add(obj);
		}

		/// <summary>
		/// This stub's body is empty, so the call has no effect. In Unity it keeps the object alive
		/// when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		internal virtual void DestroyNow() { destroyed = true; }

		internal static void ProcessDestroys()
		{
			for (int i = timedDestroys.Count - 1; i >= 0; i--)
			{
				var (obj, due) = timedDestroys[i];
				if (due <= Time.time + 1e-5f) { timedDestroys.RemoveAt(i); Destroy(obj); }
			}
			// destroys requested by OnDestroy are carried out in the same pass
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				Object o = destroyQueue[i];
				if (!o.destroyed) o.DestroyNow();
			}
			destroyQueue.Clear();
		}

		internal static void ResetQueues()
		{
			destroyQueue.Clear();
			timedDestroys.Clear();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null, false, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate(original, parent, false, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
			(T)Instantiate(original, parent, worldPositionStays, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Instantiate(original, null, true, (position, rotation));
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			(T)Instantiate(original, parent, true, (position, rotation));
		public static Object Instantiate(Object original) => Instantiate(original, null, false, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Instantiate(original, null, true, (position, rotation));

		static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? place)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) return original.CloneAsset();
			GameObject copy = Cloner.Clone(srcGo, parent, worldPositionStays, place, out var map);
			return original is GameObject ? copy : map[original];
		}

		// non-GameObject assets (sprites, clips...) copy themselves
		internal virtual Object CloneAsset() => (Object)MemberwiseClone();

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type)
		{
			// Only components are matched here, so asking for GameObject gives null.
			// FindObjectsOfType below does match GameObjects, and Unity's FindObjectOfType can
			// also return a GameObject.
			foreach (GameObject go in GameObject.LiveSnapshot())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in GameObject.LiveSnapshot())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			return list.ToArray();
		}
	}
}
