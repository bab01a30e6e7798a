// Stand-in for UnityEngine's GameObject: a named node with tag, layer, active flag and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		static readonly List<GameObject> live = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool isLive;
		internal bool dying;
		bool activeSelfFlag = true;

		/// <summary>
		/// Any string is accepted as the tag here, whereas Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer here, while Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		// live = false makes an asset (a loaded prefab or an instance being built)
		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			if (live) MakeLive();
		}

		internal void MakeLive()
		{
			isLive = true;
			GameObject.live.Add(this);
		}

		internal static GameObject[] LiveSnapshot() => live.ToArray();

		internal static void ResetAll()
		{
			foreach (GameObject go in live)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			live.Clear();
		}

		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (isLive && was != now) Player.ActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (isLive)
			{
				c.OnAttached();
				if (activeInHierarchy) Player.Awaken(c);
			}
			return c;
		}

		// components still carry their place after Destroy until the frame ends, as in the engine
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T t in Walk<T>(includeInactive)) return t;
			return default;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => new List<T>(Walk<T>(includeInactive)).ToArray();

		IEnumerable<T> Walk<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in components.ToArray())
				if (c is T t) yield return t;
			foreach (Transform child in transform.ChildrenSnapshot())
				foreach (T t in child.gameObject.Walk<T>(includeInactive))
					yield return t;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		// to every behaviour of the object, disabled ones too; inactive objects get nothing
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool got = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) got |= Player.Send(mb, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver on {name}");
		}

		/// <summary>
		/// Only the whole name is matched here, while Unity's Find also reads a name containing '/'
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in live)
				if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, whereas Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in live)
				if (go.tag == tag && !go.destroyed && go.activeInHierarchy) return go;
			return null;
		}


		internal override void DestroyNow()
		{
			if (destroyed) return;
			transform.SetParentRaw(null);
			DestroyTree();
		}

		void DestroyTree()
		{
			dying = true;
			foreach (Transform child in transform.ChildrenSnapshot()) child.gameObject.DestroyTree();
			foreach (Component c in components.ToArray())
				if (!c.destroyed) c.DestroyNow();
			if (isLive) live.Remove(this);
			destroyed = true;
		}
	}
}
