using UnityEngine;

/// <summary>
/// A GUI animation run by DNGameState.RunHideGuiTweens when its state closes.
/// </summary>
public abstract class DNHideGuiTweenBase : MonoBehaviour
{
	public abstract void Run();
}
