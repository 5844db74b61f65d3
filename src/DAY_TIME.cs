/// <summary>
/// The two times of day; changeDayTime fades the night overlay in for NIGHT.
/// </summary>
public enum DAY_TIME
{
	DAY,
	NIGHT
}
