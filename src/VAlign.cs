/// <summary>
/// Vertical alignment choices; the pause button's HUDAlign uses Top.
/// </summary>
public enum VAlign
{
	Top,
	Center,
	Bottom
}
