// Stand-in for UnityEngine.Events: the callback delegates.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
}
