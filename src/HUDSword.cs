/*
 * Shows the sword's label in the shadow font at full alpha. Each label change plays the
 * rotateSword clip once and swaps the text 0.4 s later, while the sword is spinning.
 */
using UnityEngine;
using System.Collections;

public class HUDSword : MonoBehaviour {
	
	public CCText label;
	private Animation swordAnimations;
	
	public void Start() {
		swordAnimations = gameObject.animation;
		CCTextProperties labelTextScript = label.GetComponent<CCTextProperties>();
		label.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
		label.Font = FontLocalizer.getFont();
		labelTextScript.setAlphaTo(1);
	}
	
	public void changeLabel(string labelText) {
		StartCoroutine(changeSwordLabel(labelText));
	}
	
	public IEnumerator changeSwordLabel(string labelText) {
		swordAnimations["rotateSword"].wrapMode = WrapMode.Once;
		swordAnimations.Play("rotateSword");
		float delay = 0.4f;
		yield return new WaitForSeconds(delay);
		label.Text = labelText;
	}
	
	private void OnDestroy()
	{
		// Stops a pending text swap if the sword is destroyed first.
		StopAllCoroutines();
	}
}
