// Stand-in for UnityEngine.SceneManagement: one scene that is always loaded.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name => "Main";
		public int buildIndex => 0;
		public bool isLoaded => true;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene();
	}
}
