// Stand-in for UnityEngine's immediate-mode GUI: Button hit-tests the click of this frame (pixels, origin top-left).
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			if (!Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			return position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}
}
