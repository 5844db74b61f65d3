/*
 * Styles the menu's tap-to-play text with the shadow font and localized text, then starts a
 * looping alpha pulse on it after 0.1 s. setElementsVisible snaps the logo and text together, and
 * tweenElementsVisible fades them together, with both stopping the pulse first.
 */
using UnityEngine;
using System.Collections;

public class MainMenuHUDElementsScript : MonoBehaviour
{
	public GameObject logo;
	public CCText tapToPlay;
	
	private CCTextProperties tapToPlayScript;
	
	private void Start()
	{
		Material[] enlargeMaterials = {FontLocalizer.getMaterial(FontMaterialType.SHADOW)};
		tapToPlay.renderer.materials = enlargeMaterials;
		tapToPlay.Font = FontLocalizer.getFont();
		tapToPlay.Text = Localizer.getString("tapToPlay");
		
		tapToPlayScript = tapToPlay.GetComponent<CCTextProperties>();
		StartCoroutine(startTweenInOutText());
	}
	
	public IEnumerator startTweenInOutText()
	{
		yield return new WaitForSeconds(0.1f);
        tapToPlayScript.startContinuousTweenInOutAlpha(0.7f);
	}
	
	public void setElementsVisible(bool state)
	{
		Color newColor = logo.renderer.material.color;
		float alpha = state ? 1.0f : 0.0f;
		newColor.a = alpha;
		logo.renderer.material.color = newColor;
		
		// The looping pulse would overwrite the alpha set here.
		tapToPlayScript.stopContinuousTweenInOutAlpha();
		tapToPlayScript.setAlphaTo(alpha);
	}
	
	public void tweenElementsVisible(bool state, float time)
	{
		float alpha = state ? 1.0f : 0.0f;
		
		iTween.ColorTo(logo, iTween.Hash(
		"a", alpha,
		"time", time
		));
		
		tapToPlayScript.stopContinuousTweenInOutAlpha();
		tapToPlayScript.tweenAlphaTo(alpha, time);
	}
	
	private void OnDestroy()
	{
		// Cancels the delayed pulse start if the object is destroyed within 0.1 s.
		StopAllCoroutines();
	}
}
