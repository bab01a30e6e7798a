// Stand-in for UnityEngine's Component and Behaviour: parts attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		internal bool awoken;

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }

		internal void Attach(GameObject go) { owner = go; }

		// hooks for registries (physics, tweens): called when added to / removed from a live object
		internal virtual void OnAttached() { }
		internal virtual void OnDetached() { }

		// built-in components copy their state here on Instantiate; remap turns references into the copy's ones
		internal virtual void CopyFrom(Component source, Func<Object, Object> remap) { }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) => owner.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is MonoBehaviour mb && awoken) Player.Send(mb, "OnDestroy", null);
			if (owner.isLive) OnDetached();
			if (!owner.dying) owner.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>
		/// Setting enabled here only flips the flag, while Unity also calls OnEnable or OnDisable
		/// on a behaviour of an active object.
		/// </summary>
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			isEnabled = ((Behaviour)source).isEnabled;
		}
	}
}
