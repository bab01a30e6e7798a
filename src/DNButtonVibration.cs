/// <summary>
/// Toggles the vibration on click, shown like DNButtonSound.
/// </summary>
public class DNButtonVibration : DNButtonSound
{
	protected override bool IsOn()
	{
		return GameData.GetInstance().IsVibrationOn();
	}

	protected override void SetOn(bool on)
	{
		GameData.GetInstance().SetVibration(on);
	}
}
