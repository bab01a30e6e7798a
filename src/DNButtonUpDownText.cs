/// <summary>
/// A text button with a pressed look.
/// </summary>
public class DNButtonUpDownText : DNButtonIcon
{
}
