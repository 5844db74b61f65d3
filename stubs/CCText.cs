// Plain stand-in for the CCText text component and its font type CCFont, written from the game's
// calls: a text box whose look is its renderer's material. Nothing is drawn.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class CCText : MonoBehaviour
{
	public string Text = "";
	public CCFont Font;
}

/// <summary>A blank font placeholder.</summary>
public class CCFont : Object
{
}
