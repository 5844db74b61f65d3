/*
 * Drives the in-game HUD. It styles the score, wave and level labels and shows a tap-to-start
 * cover whose exit tween starts a new game. It also plays the ready/go sword intro and the
 * level-complete banner, fades the bar elements and a red overlay, and turns taps on four corner
 * colliders into hits. Most steps are chained through iTween "oncomplete" and "onupdate" hooks and
 * through Invoke, which name methods of this class as strings, so renaming one of those methods
 * silently breaks its chain. Objects created at the start of a chain are held in fields until the
 * chain's last step destroys them, and swordAnimationIsPlaying blocks pausing while the sword
 * intro runs.
 */
using UnityEngine;
using System.Collections;

public class HUDScript : MonoBehaviour
{
    /// <summary>
    /// The four corner objects are compared with the collider hit in Update to choose which tap
    /// ability is performed.
    /// </summary>
    public GameObject topLeft;
	public GameObject topRight;
	public GameObject bottomLeft;
	public GameObject bottomRight;
	public GameObject HUDSwordPrefab;
	public CCText pointsText;
	public CCText wavesText;
	public CCText levelText;
	public Camera hudCam;
	public GameObject hudCoverPrefab;
	public GameObject hudCoverElementsPrefab;
	public GameObject hitsLabelPrefab;
	public GameObject redCoverPrefab;
	public GameObject levelCompleteAnimation;
	public GameObject bar;
	public GameObject barFrame;
	public GameObject barDragon;
	public GameObject pauseButton;
	
	private Ray touchRay;
	private GameObject clickedObject; 
	private GameObject sword;
	private HUDSword swordScript;
	
	private CCTextProperties pointsScript;
	private CCTextProperties wavesScript;
	private CCTextProperties levelScript;
	
	private GameObject hudCover;
	private GameObject redCover;
	private GameObject hudCoverElements;
	private MainMenuHUDElementsScript hudCoverElementsScript;
	private GameObject levelCompleteAnim;
	/// <summary>
	/// The callback name and receiver given to playLevelCompleteAnimation are kept until
	/// levelCompleteAnimationEnd forwards the message.
	/// </summary>
	private string levelCompleteCallback;
	private GameObject levelCompleteTarget;
	
	/// <summary>
	/// This is true from startBeginSwordAnimation until swordAnimationComplete, and while it is
	/// true pauseGame does nothing.
	/// </summary>
	public bool swordAnimationIsPlaying = false;
	
	private void Start()
	{
		// The pause button starts fully transparent, and setHudVisible or tweenHudElementsAlpha
		// bring it back.
		Color newColor = pauseButton.renderer.material.color;
		newColor.a = 0.0f;
		pauseButton.renderer.material.color = newColor;
		// One array holding the shadow and stroke materials is assigned to all three labels, and
		// each label then starts at alpha 0.
		Material[] enlargeMaterials = {FontLocalizer.getMaterial(FontMaterialType.SHADOW), FontLocalizer.getMaterial(FontMaterialType.STROKE)};
		pointsScript = pointsText.GetComponent<CCTextProperties>();
		pointsScript.setAlphaTo(0);
		pointsText.Font = FontLocalizer.getFont();
		pointsText.renderer.materials = enlargeMaterials;
		wavesText.renderer.materials = enlargeMaterials;
		wavesText.Font = FontLocalizer.getFont();
		wavesScript = wavesText.GetComponent<CCTextProperties>();
		wavesScript.setAlphaTo(0);
		levelText.renderer.materials = enlargeMaterials;
		levelText.Font = FontLocalizer.getFont();
		levelScript = levelText.GetComponent<CCTextProperties>();
		levelScript.setAlphaTo(0);
		
		Vector3 hudCoverPosition = hudCoverPrefab.transform.position;
		hudCover = Instantiate(hudCoverPrefab, hudCoverPosition, Quaternion.identity) as GameObject;
		
		Vector3 hudCoverElementsPosition = new Vector3(0, 0, 0);
		hudCoverElements = Instantiate(hudCoverElementsPrefab, hudCoverElementsPosition, Quaternion.identity) as GameObject;
		hudCoverElementsScript = hudCoverElements.GetComponent<MainMenuHUDElementsScript>();
		
		// Tapping the cover through the HUD camera calls startGameAnimation on this object, and
		// tapping the pause button calls pauseGame.
		InteractionUtils.addObject(hudCover, "startGameAnimation", gameObject, hudCam);
		InteractionUtils.addObject(pauseButton, "pauseGame", gameObject, hudCam);
	}
	
	public void startGameAnimation()
	{
		SoundManager.instance.playSound(SOUND_IDS.GONG_SOUND);
		
		// The cover grows to scale 10 while fading to alpha 0, both over 0.5 s. Only the fade
		// carries the completion hook, so startNewGame runs once.
		iTween.ScaleTo(hudCover, iTween.Hash(
		"scale", new Vector3(10.0f, 10.0f, 10.0f),
		"time", 0.5f
		));
		
		iTween.ColorTo(hudCover, iTween.Hash(
		"a", 0.0f,
		"time", 0.5f,
		"oncomplete", "startNewGame",
		"oncompletetarget", gameObject
		));
		
		hudCoverElementsScript.tweenElementsVisible(false, 0.5f);
	}
	
	public void startNewGame()
	{
		// The cover is unregistered before it is destroyed, so the interaction list keeps no
		// reference to it.
		InteractionUtils.removeObject(hudCover);
		Destroy(hudCover);
		Destroy(hudCoverElements);
		GameMainScript.instance.startNewGame();
	}
	
	public void showMainMenu()
	{
		// The new cover sits at the HUD camera's x and y with z 0. It starts at scale 1 and alpha
		// 0, then grows to 9 and fades in over 0.5 s.
		Vector3 position = hudCam.transform.position;
		position.z = 0;
		
		hudCover = Instantiate(hudCoverPrefab, position, Quaternion.identity) as GameObject;
		hudCover.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		Color newColor = hudCover.renderer.material.color;
		newColor.a = 0.0f;
		hudCover.renderer.material.color = newColor;
		
		Vector3 hudCoverElementsPosition = new Vector3(0, 0, 0);
		hudCoverElements = Instantiate(hudCoverElementsPrefab, hudCoverElementsPosition, Quaternion.identity) as GameObject;
		hudCoverElementsScript = hudCoverElements.GetComponent<MainMenuHUDElementsScript>();
		
		// Registering the cover again routes the next tap back into startGameAnimation.
		InteractionUtils.addObject(hudCover, "startGameAnimation", gameObject, hudCam);
		
		iTween.ScaleTo(hudCover, iTween.Hash(
		"scale", new Vector3(9.0f, 9.0f, 9.0f),
		"time", 0.5
		));
		
		iTween.ColorTo(hudCover, iTween.Hash(
		"a", 1.0f,
		"time", 0.5
		));
	}
	
	public void createRedCover()
	{
		Vector3 position = hudCam.transform.position;
		position.z = 0;
		
		redCover = Instantiate(redCoverPrefab, position, Quaternion.identity) as GameObject;
		
		// The tween runs on this object and feeds values from 0 to 1 into updateAlpha, so the
		// overlay fades in linearly over the shared day-and-night duration.
		iTween.ValueTo(gameObject, iTween.Hash(
		"time", NinjaData.DAY_AND_NIGHT_ANIMATION_SPEED,
		"from", 0.0f,
		"to", 1.0f,
		"onupdatetarget", gameObject,
		"onupdate", "updateAlpha",
		"easetype", iTween.EaseType.linear
		));
	}
	
	public void destroyRedCover()
	{
		// The overlay fades back from 1 to 0 over the same duration, and then rcdestroy removes
		// it.
		iTween.ValueTo(gameObject, iTween.Hash(
		"time", NinjaData.DAY_AND_NIGHT_ANIMATION_SPEED,
		"from", 1.0f,
		"to", 0.0f,
		"onupdatetarget", gameObject,
		"onupdate", "updateAlpha",
		"easetype", iTween.EaseType.linear,
		"oncomplete", "rcdestroy",
		"oncompletetarget", gameObject
		));
	}
	
	private void rcdestroy()
	{
		Destroy(redCover);
	}
	
	public void updateAlpha(float newAlpha)
	{
		// redCover is read on every update, so it must exist for as long as either overlay tween
		// runs.
		Material mRC = redCover.renderer.material;
		Color newColor =  mRC.color;
		newColor.a = newAlpha;
 		mRC.color = newColor; 
	}
	
	public void showLabelHits(int hits, int totalHits)
	{
		// For hits 3 and totalHits 10 this gives "3 " + the localized "hits" + "/ 10".
		string hitsString = hits + " " + Localizer.getString("hits") + "/ " + totalHits;
		GameObject labelObject = Instantiate(hitsLabelPrefab, new Vector3(-18, 0, 0.2f), Quaternion.identity) as GameObject;
		
		CCText labelText = labelObject.GetComponent<CCText>();
		labelText.Font = FontLocalizer.getFont();
		
		Material[] enlargeMaterials = {FontLocalizer.getMaterial(FontMaterialType.SHADOW), FontLocalizer.getMaterial(FontMaterialType.STROKE)};
		labelText.renderer.materials = enlargeMaterials;
		
		labelText.Text = hitsString;
		
		// The final place is left-aligned and vertically centered on the HUD camera with a 0.6
		// offset. The label starts at that height and depth but at x -18, then slides there
		// linearly in 0.3 s.
		Vector3 targetPosition = HUDAlign.getHUDAlign(HAlign.Left, VAlign.Center, 0.6f, 0, labelObject, Utils.getCamera("HUDCam"));
		Vector3 newPosition = targetPosition;
		newPosition.x = -18;
		labelObject.transform.position = newPosition;
		
		iTween.MoveTo(labelObject, iTween.Hash("time", 0.3, "position", targetPosition, "easetype", iTween.EaseType.linear));
		CCTextProperties labelTextScript = labelText.GetComponent<CCTextProperties>();
		// The label fades toward alpha 0. Then fadeOutLabelHits on this object receives a table
		// whose "destroyObj" entry is this label.
		labelTextScript.tweenAlphaTo(0, 0.8f, 0, "fadeOutLabelHits", gameObject, new Hashtable(){{"destroyObj", labelTextScript.gameObject}});
	}
	
	public void fadeOutLabelHits(Hashtable param)
	{
        // The key must match the one set in showLabelHits. Because the label comes from the table
        // rather than a field, several labels can be in flight at once.
        GameObject labelObject = param["destroyObj"] as GameObject;
		Destroy(labelObject);
	}
	
	public void startBeginSwordAnimation()
	{
		swordAnimationIsPlaying = true;
		
		// The sword moves from x -1.5 to -8.5 in 1 s, keeping its y and z. "ignoretimescale" makes
		// the tween run on real time.
		Vector3 pos = new Vector3(-1.5f, 0.5f, -0.2f);
		sword = Instantiate(HUDSwordPrefab, pos, Quaternion.identity) as GameObject;
		swordScript = sword.GetComponent<HUDSword>();
			
		iTween.MoveTo(sword, iTween.Hash(
			"position", new Vector3(-8.5f, 0.5f, -0.2f), 
			"time", 1.0f, 
			"ignoretimescale", true,
			"oncomplete", "swordShowOnSceneComplete",
			"oncompletetarget", gameObject
			));
	}
	
	public void swordShowOnSceneComplete()
	{
		// This is called by the entry tween's completion hook.
		SoundManager.instance.playSound(SOUND_IDS.KATANA_READY_SOUND);
		
		// The check skips the label change and the schedule once the sword has been destroyed.
		if(sword)
		{
			swordScript.changeLabel(Localizer.getString("ready"));	
			
			// "go" follows 0.8 s after "ready", and the exit starts at 1.6 s. CancelInvoke in
			// destroySwordAnimation drops both calls.
			Invoke("changeSwordLabel", 0.8f);
			Invoke("hideSwordOffTheScreen", 1.6f);
		}
	}
	
	public void changeSwordLabel()
	{
		if(sword)
		{
			SoundManager.instance.playSound(SOUND_IDS.KATANA_GO_SOUND);
			swordScript.changeLabel(Localizer.getString("go"));
		}
	}
	
	public void hideSwordOffTheScreen()
	{
		// The sword leaves to x -15 in 1 s, and then swordAnimationComplete clears the flag and
		// destroys it.
		iTween.MoveTo(sword, iTween.Hash(
			"position", new Vector3(-15.0f, 0.5f, -0.2f), 
			"time", 1.0f, 
			"ignoretimescale", true,
			"oncomplete", "swordAnimationComplete",
			"oncompletetarget", gameObject
			));
	}
	
	public void swordAnimationComplete()
	{
		// Clearing the flag lets pauseGame open the pause popup again.
		swordAnimationIsPlaying = false;
		Destroy(sword);
	}
	
	public void playLevelCompleteAnimation(string callback, GameObject target)
	{
		levelCompleteCallback = callback;
		levelCompleteTarget = target;
		// The banner is created at (-8.5, 1, 0) and reports back to levelCompleteAnimationEnd
		// here, which forwards the message to the caller's target.
		levelCompleteAnim = Instantiate(levelCompleteAnimation, new Vector3(-8.5f,1,0), Quaternion.identity) as GameObject;
		LevelCompleteAnimation levelCompleteAnimationScript = levelCompleteAnim.GetComponent<LevelCompleteAnimation>();
		levelCompleteAnimationScript.startAnimation("levelCompleteAnimationEnd", gameObject);
	}
	
	public void levelCompleteAnimationEnd()
	{
		// The check makes repeated calls do nothing once the banner is gone.
		if(levelCompleteAnim)
		{
			// The caller is told first, and then the banner's tweens and pending calls are stopped
			// before the object is destroyed. DontRequireReceiver means a target without that
			// method raises no error.
			levelCompleteTarget.SendMessage(levelCompleteCallback, null, SendMessageOptions.DontRequireReceiver);
			LevelCompleteAnimation levelCompleteAnimationScript = levelCompleteAnim.GetComponent<LevelCompleteAnimation>();
			levelCompleteAnimationScript.destroyAnimation();
			Destroy(levelCompleteAnim);
		}
	}
	
	/// <summary>
	/// Stops the sword's running tweens and its pending label change and exit so none can fire
	/// later, then resets the playing flag and destroys the sword right away.
	/// </summary>
	public void destroySwordAnimation()
	{
		CancelInvoke();
		if(sword)
		{
			iTween.Stop(sword);
		}
		
		swordAnimationComplete();
	}
	
	public void pauseGame()
	{
		// Taps on the pause button are ignored while the sword intro plays.
		if(!swordAnimationIsPlaying)
		{
			PopupManager.instance.showPauseScreenPopup();
			GameMainScript.instance.pauseGame(true);
		}
	}
	
	/// <summary>
	/// Only fully shown (1) or hidden (0) is set, for the bar parts and the three text labels.
	/// </summary>
	public void setHudVisible(bool state)
	{
		int hudState = state ? 1 : 0;
		
		Color newColor = bar.renderer.material.color;
		newColor.a = hudState;
		bar.renderer.material.color = newColor;
		
		newColor = barFrame.renderer.material.color;
		newColor.a = hudState;
		barFrame.renderer.material.color = newColor;
		
		newColor = barDragon.renderer.material.color;
		newColor.a = hudState;
		barDragon.renderer.material.color = newColor;
		
		newColor = pauseButton.renderer.material.color;
		newColor.a = hudState;
		pauseButton.renderer.material.color = newColor;
		
		// Fetching the components again lets this work even when it is called before Start has
		// cached them.
		pointsScript = pointsText.GetComponent<CCTextProperties>();
		wavesScript = wavesText.GetComponent<CCTextProperties>();
		levelScript = levelText.GetComponent<CCTextProperties>();
		
		pointsScript.setAlphaTo(hudState);
		wavesScript.setAlphaTo(hudState);
		levelScript.setAlphaTo(hudState);
	}
	
	public void tweenHudElementsAlpha(float toAlpha)
	{
		Color newColor = bar.renderer.material.color;
		// The tween starts from the bar's current alpha, so a call made mid-fade continues from
		// the value already shown.
		float fromAlpha = newColor.a;
			
		// One value tween drives all seven elements through tweenOnUpdateCallBack, so they keep
		// the same alpha. It runs on real time, whatever the time scale.
		iTween.ValueTo(gameObject, 
			iTween.Hash(
			"ignoretimescale", true,
			"name", "tweenAlphaOfHealthBar", 
			"from", fromAlpha, 
			"to", toAlpha, 
			"time", 0.5, 
			"onupdatetarget", gameObject, 
			"onupdate", "tweenOnUpdateCallBack", 
			"easetype", iTween.EaseType.linear
			));
	}
	
	public void tweenOnUpdateCallBack(float newValue)
	{
		Color newColor = bar.renderer.material.color;
		newColor.a = newValue;
		bar.renderer.material.color = newColor;
		
		newColor = barFrame.renderer.material.color;
		newColor.a = newValue;
		barFrame.renderer.material.color = newColor;
		
		newColor = barDragon.renderer.material.color;
		newColor.a = newValue;
		barDragon.renderer.material.color = newColor;
		
		newColor = pauseButton.renderer.material.color;
		newColor.a = newValue;
		pauseButton.renderer.material.color = newColor;
		
		pointsScript.setAlphaTo(newValue);
		wavesScript.setAlphaTo(newValue);
		levelScript.setAlphaTo(newValue);
	}
	
	public void setCurrentWave(int currentWave, int totalWaves)
	{
		// For wave 2 of 5 this shows the localized "enemyWave" + ": 2/5".
		wavesText.Text = Localizer.getString("enemyWave") + ": " + currentWave + "/" + totalWaves;
	}
	
	public void setCurrentLevel(int level)
	{
		levelText.Text = Localizer.getString("currentLevel") + ": " + level;
	}
	
	private void Update()
	{
		// Taps are read only while the ninja has health left.
		if(GameMainScript.instance.currentNinjaHealth > 0)
    	{
	    	if(CursorUtils.ray().direction != Vector3.zero)
			{
		        // A ray is cast only when its origin and direction are both non-zero and the hit
		        // state is Down.
		        if(CursorUtils.ray().origin != Vector3.zero && CursorUtils.hitState() == HitState.Down)
				{
					RaycastHit hit = new RaycastHit();
					
		        	// The ray is built for the HUD camera and cast up to 300 units, and the
		        	// collider it hits is matched against the four corner objects.
		        	if(Physics.Raycast(CursorUtils.ray(hudCam), out hit, 300) && hit.collider != null)
			        {
						clickedObject = hit.collider.gameObject;
						
						INTERACTION_TYPE newInteractionType;
						
						if(clickedObject == topLeft)
						{
				        	newInteractionType = INTERACTION_TYPE.TAP_TOP_LEFT;
						}
						else if(clickedObject == topRight)
						{
				        	newInteractionType = INTERACTION_TYPE.TAP_TOP_RIGHT;
						}
						else if(clickedObject == bottomLeft)
						{
				        	newInteractionType = INTERACTION_TYPE.TAP_DOWN_LEFT;
						}
						else if(clickedObject == bottomRight)
						{
				        	newInteractionType = INTERACTION_TYPE.TAP_DOWN_RIGHT;
						}
						else
						{
							// A hit on any other collider ends this frame's check without
							// performing a hit.
							return;
						}
						
						Hashtable param = NinjaAbilities.getAbility(newInteractionType);
						
						GameMainScript.instance.performHit(param);
					}
		        }
			}
		}
	}
	
	private void OnDestroy()
	{
		// The cover and pause button are unregistered, so the interaction list keeps no reference
		// to this HUD's objects.
		InteractionUtils.removeObject(hudCover);
		InteractionUtils.removeObject(pauseButton);
		StopAllCoroutines();
	}
}
