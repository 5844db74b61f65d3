/*
 * Toggles the music setting on each press, plays or pauses the music to match, and shows the
 * buttonX overlay only while music is off.
 */
using UnityEngine;

public class HUDButtonMusic : MonoBehaviour {

	public GameObject buttonX;

	public void Awake () {
		buttonX.renderer.enabled = !Configuration.musicIsOn();
		InteractionUtils.addObject (gameObject, "onButtonPressed", gameObject, Utils.getCamera ("HUDCam"));
	}

	public void onButtonPressed () {
		var isMusicOn = !Configuration.musicIsOn();
		Configuration.musicIsOn (isMusicOn);
		// Reads the stored setting back rather than using the local value.
		if (Configuration.musicIsOn()) {
			GameMainMusicManager.instance.playMusic ();
		} else {
			GameMainMusicManager.instance.pauseMusic ();
		}
		buttonX.renderer.enabled = !Configuration.musicIsOn();
	}
	
	public void OnDestroy() {
		InteractionUtils.removeObject (gameObject);
	} 
}
