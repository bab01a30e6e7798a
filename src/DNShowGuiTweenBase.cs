using UnityEngine;

/// <summary>
/// A GUI animation run once when its state opens.
/// </summary>
public abstract class DNShowGuiTweenBase : MonoBehaviour
{
	public abstract void Run();
}
