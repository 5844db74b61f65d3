/// <summary>
/// Selects the material from FontLocalizer.getMaterial: SHADOW gives shadow, any other value gives
/// stroke.
/// </summary>
public enum FontMaterialType
{
	SHADOW,
	STROKE
}
