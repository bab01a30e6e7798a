/// <summary>
/// Waits for the second UpdateLogic call, then switches to the play state in endless mode, loads
/// its first level and pushes the main menu over it.
/// </summary>
public class PreloaderState : DNGameState
{
	public PreloaderState()
	{
	}

	int counter = 0;
	public override void UpdateLogic(float dt)
	{
		if (++counter == 2)
		{
			PlayState.SetEndlessInitType();
			DNStateManager.GetInstance().ChangeState("prefabs/states/playstate");
			PlayState.GetInstance().LoadFirstLevel();
			DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
		}
	}
}
