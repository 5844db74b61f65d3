/// <summary>
/// Per-frame press state: CursorUtils.hitState gives Down only while GetMouseButtonDown(0) holds.
/// </summary>
public enum HitState
{
	None,
	Down
}
