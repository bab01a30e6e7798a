/// <summary>
/// An icon button with a pressed look.
/// </summary>
public class DNButtonUpDownIcon : DNButtonIcon
{
}
