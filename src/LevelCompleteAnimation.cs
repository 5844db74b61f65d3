/*
 * Plays the level banner. Start places the label and two swords six units off-center and sets the
 * label to the localized level text, then startAnimation slides them to the middle, the swords
 * spin, and everything flies out to the opposite corners. The steps chain through sword2's tween
 * completion to rotateSwords, a 1 s Invoke to startEndAnimation, and sword2's exit completion to
 * animationComplete, which sends the stored callback name to the stored target.
 */
using System.Collections;
using UnityEngine;

public class LevelCompleteAnimation : MonoBehaviour
{
	public GameObject sword1;
	public GameObject sword2;
	public CCText label;
	
	private string callback;
	private GameObject target;
	
	private void Start()
	{
		sword1.transform.localPosition = new Vector3(-6, -6, 0);
		sword2.transform.localPosition = new Vector3(6, -6, 0.2f);
		
		label.Font = FontLocalizer.getFont();
		label.renderer.material = FontLocalizer.getMaterial(FontMaterialType.SHADOW);
		label.transform.localPosition = new Vector3(-6, 0, -0.25f);
		label.Text = Localizer.getString("currentLevel") + " " + GameMainScript.instance.currentLevel;
	}
	
	public void startAnimation(string _callback, GameObject _target)
	{
		callback = _callback;
		target = _target;
		
		iTween.MoveTo(label.gameObject, new Hashtable(){{"islocal", true},{"position", new Vector3(0,0,-0.25f)},{"time",1f},{"easetype",iTween.EaseType.easeInOutCubic}});
		iTween.MoveTo(sword1, new Hashtable(){{"delay", 0.25f},{"islocal", true},{"position", new Vector3(0,0,0)},{"time",1f},{"easetype",iTween.EaseType.easeInOutCubic}});
		// Both swords share the same delay and duration, so only sword2 carries the hook. They
		// arrive at 0.25 + 1 = 1.25 s, after the label arrives at 1 s.
		iTween.MoveTo(sword2, new Hashtable(){{"delay", 0.25f},{"islocal", true},{"position", new Vector3(0,0,0.2f)},{"time",1f},{"easetype",iTween.EaseType.easeInOutCubic},{"oncomplete","rotateSwords"}, {"oncompletetarget", gameObject}});
		
		// The ready sound plays at 0.5 s, while the pieces are still moving in.
		Invoke("playKatanaSound", 0.5f);
	}
	
	public void playKatanaSound()
	{
		SoundManager.instance.playSound(SOUND_IDS.KATANA_READY_SOUND);
	}
	
	public void rotateSwords()
	{
		sword1.animation.Play("rotateSword");
		sword2.animation.Play("rotateSword");
		
		// The swords spin for 1 s before the exit starts.
		Invoke("startEndAnimation", 1f);
	}
	
	public void startEndAnimation()
	{
		SoundManager.instance.playSound(SOUND_IDS.KATANA_GO_SOUND);
		
		iTween.MoveTo(label.gameObject, new Hashtable(){{"islocal", true},{"position", new Vector3(6,0,-0.25f)},{"time",1f},{"easetype",iTween.EaseType.easeInCubic}});
		iTween.MoveTo(sword1, new Hashtable(){{"delay", 0.25f},{"islocal", true},{"position", new Vector3(6,6,0)},{"time",1f},{"easetype",iTween.EaseType.easeInCubic}});
		// The exit also ends at 1.25 s for the swords, so sword2's completion is the last step.
		iTween.MoveTo(sword2, new Hashtable(){{"delay", 0.25f},{"islocal", true},{"position", new Vector3(-6,6,0)},{"time",1f},{"easetype",iTween.EaseType.easeInCubic},{"oncomplete","animationComplete"}, {"oncompletetarget", gameObject}});
	}
	
	/// <summary>
	/// Stops the tweens and the pending sound and exit so no completion callback reaches a target
	/// after the object has been destroyed.
	/// </summary>
	public void destroyAnimation()
	{
		CancelInvoke();
		iTween.Stop(label.gameObject);
		iTween.Stop(sword1);
		iTween.Stop(sword2);
	}
	
	public void animationComplete()
	{
		// DontRequireReceiver keeps a target without that method from raising an error.
		target.SendMessage(callback, null, SendMessageOptions.DontRequireReceiver);
	}
}
