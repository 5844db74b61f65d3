/// <summary>
/// Horizontal alignment choices; the pause button's HUDAlign uses Right.
/// </summary>
public enum HAlign
{
	Left,
	Center,
	Right
}
