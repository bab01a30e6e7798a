// Stand-in for UnityEngine's Time: frame clock advanced by Player.Step.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; internal set; }

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			fixedDeltaTime = 0.02f;
		}
	}
}
