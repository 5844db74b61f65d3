/*
 * Registers its object as a HUD-camera button that returns to the main menu and clears popup
 * messages, and unregisters it when destroyed.
 */
using UnityEngine;

public class HUDButtonMainMenu : MonoBehaviour {
	
	public void Awake () {
		InteractionUtils.addObject (gameObject, "onButtonPressed", gameObject, Utils.getCamera ("HUDCam"));
	}
	
	public void onButtonPressed () {
		GameMainScript.instance.showMainMenu ();
		PopupManager.instance.clearMessages ();
	}
	
	public void OnDestroy() {
		InteractionUtils.removeObject (gameObject);
	} 
}
