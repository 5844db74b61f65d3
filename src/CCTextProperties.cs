using UnityEngine;
using System.Collections;

/// <summary>
/// Sits beside a CCText and fades it through the alpha of its renderer's materials.
/// </summary>
public class CCTextProperties : MonoBehaviour
{
	private float pulseTime;
	private float pulseAlpha;

	public void setAlphaTo(float alpha)
	{
		foreach (Material material in renderer.materials)
		{
			Color newColor = material.color;
			newColor.a = alpha;
			material.color = newColor;
		}
	}

	/// <summary>
	/// When the fade ends, callback is sent to target with callbackParams.
	/// </summary>
	public void tweenAlphaTo(float alpha, float time, float delay = 0f, string callback = null, GameObject target = null, Hashtable callbackParams = null)
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", renderer.material.color.a,
			"to", alpha,
			"time", time,
			"delay", delay,
			"onupdatetarget", gameObject,
			"onupdate", "setAlphaTo",
			"easetype", iTween.EaseType.linear,
			"oncomplete", callback,
			"oncompletetarget", target,
			"oncompleteparams", callbackParams
			));
	}

	/// <summary>
	/// Fades out and in again, each way over time, until stopContinuousTweenInOutAlpha.
	/// </summary>
	public void startContinuousTweenInOutAlpha(float time)
	{
		pulseTime = time;
		pulseAlpha = 1f;
		tweenPulse();
	}

	public void stopContinuousTweenInOutAlpha()
	{
		iTween.Stop(gameObject);
	}

	private void tweenPulse()
	{
		pulseAlpha = 1f - pulseAlpha;
		tweenAlphaTo(pulseAlpha, pulseTime, 0f, "tweenPulse", gameObject);
	}
}
