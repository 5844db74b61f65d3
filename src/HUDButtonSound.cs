/*
 * Toggles the sound setting when pressed on the HUD camera, showing the buttonX overlay only while
 * sound is off, and unregisters the button when destroyed.
 */
using UnityEngine;

public class HUDButtonSound : MonoBehaviour {

	public GameObject buttonX;

	public void Awake () {
		buttonX.renderer.enabled = !Configuration.soundIsOn();
		InteractionUtils.addObject (gameObject, "onButtonPressed", gameObject, Utils.getCamera ("HUDCam"));
	}
	
	public void onButtonPressed () {
		var isSoundOn = !Configuration.soundIsOn();
		Configuration.soundIsOn (isSoundOn);
		buttonX.renderer.enabled = !Configuration.soundIsOn();
	}
	
	public void OnDestroy() {
		InteractionUtils.removeObject (gameObject);
	} 
}
