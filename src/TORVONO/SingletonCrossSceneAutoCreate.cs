/*
 * Gives each MonoBehaviour type T one shared instance, reached through Instance. It reuses an
 * object of that type found in the scene or creates a new GameObject carrying the component, and
 * marks it to survive scene loads. Destroying the instance clears it and blocks creation for the
 * rest of the run.
 */
using UnityEngine;

namespace TORVONO
{
	/// <summary>
	/// Class for cross scene singleton that will be initialized when needed.
	/// </summary>
	public class SingletonCrossSceneAutoCreate<T>: MonoBehaviour where T : MonoBehaviour
	{
		private static bool applicationIsQuitting = false;
		private static object _lock = new object();
		private static T _instance;
		
		public static T Instance
		{
			get {
				// Once any instance has run OnDestroy, Instance returns null here instead of
				// building a new object.
				if (applicationIsQuitting) {
					Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
					                 "' already destroyed on application quit." +
					                 " Won't create again - returning null.");
					return null;
				}
				
				lock(_lock) {
					if (_instance == null) {
						_instance = (T) FindObjectOfType(typeof(T));
						
						// When duplicates exist, the first one found is returned but is not marked
						// to survive scene loads.
						if ( FindObjectsOfType(typeof(T)).Length > 1 ) {
							Debug.LogError("[Singleton] Something went really wrong " +
							               " - there should never be more than 1 singleton!" +
							               " Reopening the scene might fix it.");
							return _instance;
						}
						
						if (_instance == null) {
							GameObject singleton = new GameObject();
							_instance = singleton.AddComponent<T>();
							singleton.name = "(singleton) "+ typeof(T).ToString();
							
							DontDestroyOnLoad(singleton);
						} else {
							Debug.Log("[Singleton] Using instance already created: " +
							          _instance.gameObject.name);
						    DontDestroyOnLoad(_instance.gameObject);
						}
					}
					
					return _instance;
				}
			}
		}

		/// <summary>
		/// Check if instance exist.
		/// </summary>
		/// <returns>true if instance exist.</returns>
		public static bool IsExist()
		{
			// Only checks the cached reference; unlike Instance, it never searches the scene or
			// creates anything.
			return _instance != null;
		}
		
		
		protected virtual void OnDestroy () {
			_instance = null;
			applicationIsQuitting = true;
		}
	}
}
