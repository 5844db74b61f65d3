using UnityEngine;

public class CursorUtils : MonoBehaviour
{
	/// <summary>
	/// The press through the main camera; all zeros when there is no press.
	/// </summary>
	public static Ray ray()
	{
		if (hitState() != HitState.Down)
		{
			return new Ray();
		}
		return ray(Camera.main);
	}

	public static Ray ray(Camera camera)
	{
		return camera.ScreenPointToRay(Input.mousePosition);
	}

	public static HitState hitState()
	{
		return Input.GetMouseButtonDown(0) ? HitState.Down : HitState.None;
	}

	/// <summary>
	/// The object's depth in front of the camera.
	/// </summary>
	public static float distanceFromCam(GameObject go, Camera camera)
	{
		return camera.WorldToScreenPoint(go.transform.position).z;
	}
}
