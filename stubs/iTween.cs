// Plain stand-in for the iTween tweening library, written from the game's calls. Each tween is a
// component on its target object, so destroying the object ends it; callbacks go through
// SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutCubic, easeInCubic, easeOutExpo }

	private string kind;
	private Hashtable args;
	private float time;
	private float delay;
	private float elapsed;
	private bool begun;
	private bool stopped;
	private bool paused;
	private Vector3 fromVector;
	private Vector3 toVector;
	private float fromValue;
	private float toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Without a position it only waits its time, then calls oncomplete.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, args, "scale"); }
	/// <summary>Tweens the alpha ("a") of the object's materials.</summary>
	public static void ColorTo(GameObject target, Hashtable args) { launch(target, args, "color"); }
	/// <summary>Sends each value from "from" to "to" to onupdate.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { launch(target, args, "value"); }

	/// <summary>Ends the object's tweens with no callback.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.paused = false;
	}

	/// <summary>The length of the path along straight pieces.</summary>
	public static float PathLength(Vector3[] path)
	{
		float length = 0f;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
		return length;
	}

	/// <summary>The point at that fraction of the path's length, along straight pieces.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		// Both path methods go along straight pieces, while iTween runs a curved spline through
		// the points, so lengths and points differ on bent paths.
		float left = Math.Max(0f, Math.Min(1f, percent)) * PathLength(path);
		for (int i = 1; i < path.Length; i++)
		{
			float piece = Vector3.Distance(path[i - 1], path[i]);
			if (left <= piece && piece > 0f) return Vector3.Lerp(path[i - 1], path[i], left / piece);
			left -= piece;
		}
		return path[path.Length - 1];
	}

	private static void launch(GameObject target, Hashtable args, string kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		// A missing "time" gives 0, so the tween ends on its first frame. iTween falls back to a
		// default of one second.
		tween.time = number(args, "time");
		tween.delay = number(args, "delay");
	}

	private static float number(Hashtable args, string key)
	{
		return args[key] == null ? 0f : Convert.ToSingle(args[key]);
	}

	private void begin()
	{
		begun = true;
		bool local = args["islocal"] is bool && (bool)args["islocal"];
		if (kind == "move")
		{
			fromVector = local ? transform.localPosition : transform.position;
			toVector = args["position"] is Vector3 ? (Vector3)args["position"] : fromVector;
		}
		else if (kind == "scale")
		{
			fromVector = transform.localScale;
			// With neither "scale" nor "x", x goes to 0 here, while iTween keeps each axis that is
			// not given.
			toVector = args["scale"] is Vector3 ? (Vector3)args["scale"] : new Vector3(number(args, "x"), fromVector.y, fromVector.z);
		}
		else if (kind == "color")
		{
			fromValue = renderer.material.color.a;
			toValue = number(args, "a");
		}
		else
		{
			fromValue = number(args, "from");
			toValue = number(args, "to");
		}
	}

	private void Update()
	{
		if (stopped || paused) return;
		bool unscaled = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
		float step = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f)
		{
			delay -= step;
			return;
		}
		if (!begun) begin();
		elapsed += step;
		float t = time > 0f ? Mathf.Min(1f, elapsed / time) : 1f;
		apply(ease(t));
		if (t < 1f) return;
		stopped = true;
		Destroy(this);
		if (args["oncomplete"] != null)
		{
			GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	private void apply(float t)
	{
		if (kind == "move" && args["position"] != null)
		{
			Vector3 p = Vector3.Lerp(fromVector, toVector, t);
			if (args["islocal"] is bool && (bool)args["islocal"]) transform.localPosition = p;
			else transform.position = p;
		}
		else if (kind == "scale")
		{
			transform.localScale = Vector3.Lerp(fromVector, toVector, t);
		}
		else if (kind == "color")
		{
			foreach (Material m in renderer.materials)
			{
				Color c = m.color;
				c.a = fromValue + (toValue - fromValue) * t;
				m.color = c;
			}
		}
		else if (kind == "value")
		{
			GameObject target = args["onupdatetarget"] as GameObject ?? gameObject;
			target.SendMessage((string)args["onupdate"], fromValue + (toValue - fromValue) * t, SendMessageOptions.DontRequireReceiver);
		}
	}

	private float ease(float t)
	{
		// An easetype given as a string falls back to easeOutExpo here, while iTween also accepts
		// the type's name as a string.
		EaseType type = args["easetype"] is EaseType ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		switch (type)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeInCubic:
				return t * t * t;
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
			default:
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
		}
	}
}
