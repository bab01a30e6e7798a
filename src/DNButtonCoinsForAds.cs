/// <summary>
/// The shop's coins-for-video button.
/// </summary>
public class DNButtonCoinsForAds : DNButtonUpDownIcon
{
}
