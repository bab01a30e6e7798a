// Stand-in for UnityEngine's Input: mouse position, button 0 and key presses, fed by the Player.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		A = 97,
	}

	public static class Input
	{
		static Vector2 mouse;
		static bool pressed, wasPressed, down, up;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition => new Vector3(mouse.x, mouse.y, 0f);
		/// <summary>
		/// Only button 0 is tracked here, so buttons 1 and 2 always give false, while Unity also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		internal static void SetMouse(Vector2 pos, bool isPressed)
		{
			mouse = pos;
			pressed = isPressed;
		}

		internal static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		internal static void BeginFrame()
		{
			down = pressed && !wasPressed;
			up = !pressed && wasPressed;
			wasPressed = pressed;
			keysDown.Clear();
			keysDown.UnionWith(pendingKeys);
			pendingKeys.Clear();
		}

		internal static void EndFrame()
		{
			down = up = false;
			keysDown.Clear();
		}

		internal static void Reset()
		{
			mouse = Vector2.zero;
			pressed = wasPressed = down = up = false;
			pendingKeys.Clear();
			keysDown.Clear();
		}
	}
}
