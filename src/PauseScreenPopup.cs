/*
 * Builds the pause popup. Tapping its background through the HUD camera resumes the game. The
 * three buttons slide in from one unit right of their top-right aligned places, and the resume
 * text rises from one unit below its bottom-center place. Every slide takes 1 s with an ease-out,
 * on real time.
 */
using UnityEngine;
using System.Collections;

public class PauseScreenPopup : MonoBehaviour
{
	public GameObject background;
	public GameObject mainMenuBtn;
	public GameObject soundBtn;
	public GameObject musicBtn;
	public CCText tapToResumeText;
	
	private Color bgAlphaColor;
	
	public void Start()
	{
		tapToResumeText.Font = FontLocalizer.getFont();
		tapToResumeText.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
		tapToResumeText.Text = Localizer.getString("tapToResume");
	
		InteractionUtils.addObject(background, "resume", gameObject, Utils.getCamera("HUDCam"));
		
		Vector3 mainMenuBtnScreenPosition = HUDAlign.getHUDAlign(HAlign.Right, VAlign.Top, 0.5f, 1.9f, mainMenuBtn, Utils.getCamera("HUDCam"));
		// The copy lets the hidden place be shifted while the aligned place stays the tween's
		// target.
		Vector3 mainMenuBtnHiddenPosition = new Vector3(mainMenuBtnScreenPosition.x, mainMenuBtnScreenPosition.y, mainMenuBtnScreenPosition.z);
		mainMenuBtnHiddenPosition.x++;
		mainMenuBtn.transform.position = mainMenuBtnHiddenPosition;
		iTween.MoveTo(mainMenuBtn, new Hashtable(){{"time", 1f},{"ignoretimescale",true},{"position", mainMenuBtnScreenPosition},{"easetype", iTween.EaseType.easeOutExpo}});
		
		// The sound and music places are measured with mainMenuBtn as the aligned object, at
		// vertical offsets 1.2 and 0.5 against its 1.9.
		Vector3 soundBtnScreenPosition = HUDAlign.getHUDAlign(HAlign.Right, VAlign.Top, 0.5f, 1.2f, mainMenuBtn, Utils.getCamera("HUDCam"));
		Vector3 soundBtnHiddenPosition = new Vector3(soundBtnScreenPosition.x, soundBtnScreenPosition.y, soundBtnScreenPosition.z);
		soundBtnHiddenPosition.x++;
		soundBtn.transform.position = soundBtnHiddenPosition;
		iTween.MoveTo(soundBtn, new Hashtable(){{"time", 1f},{"ignoretimescale",true},{"position", soundBtnScreenPosition},{"easetype", iTween.EaseType.easeOutExpo}});
		
		Vector3 musicBtnScreenPosition = HUDAlign.getHUDAlign(HAlign.Right, VAlign.Top, 0.5f, 0.5f, mainMenuBtn, Utils.getCamera("HUDCam"));
		Vector3 musicBtnHiddenPosition = new Vector3(musicBtnScreenPosition.x, musicBtnScreenPosition.y, musicBtnScreenPosition.z);
		musicBtnHiddenPosition.x++;
		musicBtn.transform.position = musicBtnHiddenPosition;
		iTween.MoveTo(musicBtn, new Hashtable(){{"time", 1f},{"ignoretimescale",true},{"position", musicBtnScreenPosition},{"easetype", iTween.EaseType.easeOutExpo}});
		
		Vector3 tapToResumeScreenPosition = HUDAlign.getHUDAlign(HAlign.Center, VAlign.Bottom, 0f, 0.5f, tapToResumeText.gameObject, Utils.getCamera("HUDCam"));
		Vector3 tapToResumeHiddenPosition = new Vector3(tapToResumeScreenPosition.x, tapToResumeScreenPosition.y, tapToResumeScreenPosition.z);
		tapToResumeHiddenPosition.y--;
		tapToResumeText.gameObject.transform.position = tapToResumeHiddenPosition;
		iTween.MoveTo(tapToResumeText.gameObject, new Hashtable(){{"time", 1f},{"ignoretimescale",true},{"position", tapToResumeScreenPosition},{"easetype", iTween.EaseType.easeOutExpo}});
	}
	
	public void resume()
	{
		// Unpausing comes first, and then clearMessages destroys this popup, whose OnDestroy
		// unregisters the background.
		GameMainScript.instance.pauseGame(false);
		PopupManager.instance.clearMessages();
	}
	
	private void OnDestroy()
	{
		InteractionUtils.removeObject(background);
	}
}
