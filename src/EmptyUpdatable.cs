/// <summary>
/// A DNGameObject without a GameObject. UpdateLogic runs only while its state is on top;
/// ForceUpdate runs every frame for every open state.
/// </summary>
public class EmptyUpdatable
{
	protected float liveTime = 0f;
	private bool dead = false;

	public EmptyUpdatable()
	{
	}

	public virtual void Init()
	{
	}

	public virtual void UpdateLogic(float dt)
	{
		liveTime += dt;
	}

	public virtual void ForceUpdate(float dt)
	{
	}

	public virtual void KillObject()
	{
		dead = true;
	}

	public bool IsDead()
	{
		return dead;
	}
}
