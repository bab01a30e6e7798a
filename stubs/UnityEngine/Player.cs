// Stand-in for the engine's player loop: the driver that advances frames and sends messages (stand-in-only API).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested { get; internal set; }

		static float fixedAccumulator;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly object[] noArgs = new object[0];

		public static void Step(float dt = 1f / 60f)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Input.BeginFrame();
			StartPending();
			fixedAccumulator += dt;
			// The fixed loop runs as many steps as the accumulated time holds, with no upper
			// limit. Unity caps this catch-up with Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}
			// No LateUpdate is broadcast, and OnGUI is sent once per frame. Unity calls LateUpdate
			// after Update and calls OnGUI once for each GUI event.
			Broadcast("Update");
			DG.Tweening.TweenRunner.Update(dt);
			Broadcast("OnGUI");
			Object.ProcessDestroys();
			Input.EndFrame();
		}

		public static void Reset()
		{
			GameObject.ResetAll();
			Object.ResetQueues();
			Time.Reset();
			Input.Reset();
			Resources.ClearCache();
			Physics2D.ResetAll();
			DG.Tweening.TweenRunner.Reset();
			QuitRequested = false;
			fixedAccumulator = 0f;
		}

		public static void SetMouse(Vector2 screenPos, bool pressed) { Input.SetMouse(screenPos, pressed); }
		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		public static void SetFocus(bool focused)
		{
			object[] args = { !focused };
			// Only OnApplicationPause is sent, with the inverse of the focus flag. Unity also
			// sends OnApplicationFocus with the focus flag itself.
			foreach (MonoBehaviour mb in Behaviours(false)) Call(mb, "OnApplicationPause", args);
		}

		// live behaviours on active objects; started = only those that had Start and are enabled
		static List<MonoBehaviour> Behaviours(bool running)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.LiveSnapshot())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && (!running || (mb.started && mb.enabled)))
						list.Add(mb);
			}
			return list;
		}

		static void StartPending()
		{
			for (int pass = 0; pass < 20; pass++)
			{
				List<MonoBehaviour> todo = Behaviours(false).FindAll(mb => !mb.started && mb.enabled);
				if (todo.Count == 0) return;
				foreach (MonoBehaviour mb in todo)
				{
					if (mb.started || !mb || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
					mb.started = true;
					Call(mb, "Start", noArgs);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours(true))
				if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message, noArgs);
		}

		// Awake (once) for the components of an object that is active now
		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour mb) Call(mb, "Awake", noArgs);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!active || go.destroyed || !go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
				if (go.activeInHierarchy) Awaken(c);
			foreach (Transform child in go.transform.ChildrenSnapshot())
				ActiveChanged(child.gameObject, true);
		}

		// a message with one argument (or none) to one behaviour; true when it has such a method
		internal static bool Send(MonoBehaviour mb, string message, object arg)
		{
			return Call(mb, message, arg == null ? noArgs : new[] { arg });
		}

		static bool Call(MonoBehaviour mb, string message, object[] args)
		{
			MethodInfo m = Find(mb.GetType(), message, args.Length == 1);
			if (m == null) return false;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? noArgs : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			if (methods.TryGetValue(key, out MethodInfo cached)) return cached;
			MethodInfo found = null, plain = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (withArg && n == 1) { found = m; break; }
					if (n == 0 && plain == null) plain = m;
				}
			found ??= plain;
			methods[key] = found;
			return found;
		}
	}
}
