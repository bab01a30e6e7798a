using UnityEngine;

/// <summary>
/// Base of the framework's scene objects. A state updates the ones it holds through UpdateLogic,
/// so they stop while the state is not on top.
/// </summary>
public class DNGameObject : MonoBehaviour
{
	protected float liveTime = 0f;
	private bool dead = false;

	public virtual void Init()
	{
	}

	public virtual void UpdateLogic(float dt)
	{
		liveTime += dt;
	}

	/// <summary>
	/// Marks the object dead and destroys its GameObject; the owning state drops it on its next
	/// update.
	/// </summary>
	public virtual void KillObject()
	{
		if (dead)
			return;
		dead = true;
		if (this)
			Destroy(gameObject);
	}

	public bool IsDead()
	{
		return dead || !this;
	}
}
