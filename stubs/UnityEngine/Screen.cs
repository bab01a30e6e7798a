// Stand-in for UnityEngine's Screen: a fixed portrait 1000 x 1600 pixel screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1000;
		public static int height => 1600;
	}
}
