using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tap targets: on a press, the nearest collider under it through its camera, when registered,
/// gets its message sent to its target. One instance in the scene runs this each frame.
/// </summary>
public class InteractionUtils : MonoBehaviour
{
	private static Dictionary<GameObject, Hashtable> objects = new Dictionary<GameObject, Hashtable>();

	public static void addObject(GameObject obj, string message, GameObject target, Camera camera)
	{
		objects[obj] = new Hashtable() { { "message", message }, { "target", target }, { "camera", camera } };
	}

	public static void removeObject(GameObject obj)
	{
		objects.Remove(obj);
	}

	private void Update()
	{
		if (CursorUtils.hitState() != HitState.Down)
		{
			return;
		}

		// Hits are found before any message is sent, so objects added or destroyed by a message
		// take no part in this press.
		List<KeyValuePair<GameObject, Hashtable>> pressed = new List<KeyValuePair<GameObject, Hashtable>>();
		foreach (KeyValuePair<GameObject, Hashtable> entry in objects)
		{
			RaycastHit hit;
			if (entry.Key && Physics.Raycast(CursorUtils.ray(entry.Value["camera"] as Camera), out hit, 300) && hit.collider.gameObject == entry.Key)
			{
				pressed.Add(entry);
			}
		}

		foreach (KeyValuePair<GameObject, Hashtable> entry in pressed)
		{
			GameObject target = entry.Value["target"] as GameObject;
			if (objects.ContainsKey(entry.Key) && target)
			{
				target.SendMessage(entry.Value["message"] as string, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
