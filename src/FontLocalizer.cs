using UnityEngine;

/// <summary>
/// The font and the shadow and stroke materials of every text; blank placeholders for the art.
/// </summary>
public class FontLocalizer : MonoBehaviour
{
	private static CCFont font = new CCFont();
	private static Material shadowMaterial = new Material();
	private static Material strokeMaterial = new Material();

	public static CCFont getFont()
	{
		return font;
	}

	public static Material getMaterial(FontMaterialType type)
	{
		return (type == FontMaterialType.SHADOW) ? shadowMaterial : strokeMaterial;
	}
}
