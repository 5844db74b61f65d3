/*
 * Places a HUD object once at start by anchoring it to a screen edge or the centre of a camera's
 * view. Start uses the assigned camera if there is one, or else looks one up by name. The static
 * method turns screen anchor points into world coordinates at the object's distance from that
 * camera, then shifts them by the base offsets.
 */
using UnityEngine;

public class HUDAlign : MonoBehaviour {

	public Camera	hudCam;
	public HAlign	hAlign;
	public VAlign	vAlign;

	public float	baseX;
	public float	baseY;
	
	static Vector3 pos;

	private void Start () {
		if (hudCam != null) {
			transform.position = HUDAlign.getHUDAlign (this.hAlign, this.vAlign, this.baseX, this.baseY, gameObject, this.hudCam);
		} else {
			transform.position = getHUDAlign (this.hAlign, this.vAlign, this.baseX, this.baseY, gameObject);
		}
	}

	public Vector3 getHUDAlign (HAlign halign, VAlign valign, float baseX, float baseY, GameObject go) {
		// Stores the looked-up camera in the field, so later reads of hudCam return it.
		this.hudCam = Utils.getCamera ("HUDCam");
		return HUDAlign.getHUDAlign (halign, valign, baseX, baseY, go, this.hudCam);
	}

	public static Vector3 getHUDAlign (HAlign halign, VAlign valign, float baseX, float baseY, GameObject go, Camera hudCam) {
		Vector3 ret = new Vector3();
		// The object keeps its own depth; only x and y are anchored.
		ret.z = go.transform.position.z;
		
		switch (halign) {
		case HAlign.Left:
			Vector3 lPos = hudCam.ScreenToWorldPoint (new Vector3 (0, 0, CursorUtils.distanceFromCam(go, hudCam)));
			ret.x = lPos.x + baseX;
			break;
		case HAlign.Right:
			Vector3 rPos = hudCam.ScreenToWorldPoint (new Vector3 (Screen.width, 0, CursorUtils.distanceFromCam(go, hudCam)));
			// For Right, baseX is subtracted so a positive offset moves inward; for example, a
			// right edge at world x 5 with baseX 1 gives x 4.
			ret.x = rPos.x - baseX;
			break;
		case HAlign.Center:
			Vector3 cPos = hudCam.ScreenToWorldPoint (new Vector3 (Screen.width / 2, 0, CursorUtils.distanceFromCam(go, hudCam)));
			ret.x = cPos.x + baseX;
			break;
		}
		
		switch (valign) {
		case VAlign.Top:
			Vector3 tPos = hudCam.ScreenToWorldPoint (new Vector3 (0, Screen.height, CursorUtils.distanceFromCam(go, hudCam)));
			// Top mirrors Right, so a positive baseY moves down from the top edge.
			ret.y = tPos.y - baseY;
			break;
		case VAlign.Bottom:
			Vector3 bPos = hudCam.ScreenToWorldPoint (new Vector3 (0, 0, CursorUtils.distanceFromCam(go, hudCam)));
			ret.y = bPos.y + baseY;
			break;
		case VAlign.Center:
			Vector3 vPos = hudCam.ScreenToWorldPoint (new Vector3 (0, Screen.height / 2, CursorUtils.distanceFromCam(go, hudCam)));
			ret.y = vPos.y + baseY;
			break;
		}
		return ret;
	}
}
