/*
 * While play is true, moves the object up a fixed step each frame and, once it passes 5.7, jumps
 * it back to y -4.3.
 */
using UnityEngine;

public class MoonAndSunScript : MonoBehaviour {
    
    public bool play = false;
    
    private float MOON_SPEED = 0.0008f;
    private float TOP_BOUND = 5.7f;
    private Vector3 loopPosition;
	
	void Start () {
        loopPosition = this.transform.position;
        
        loopPosition.y = -4.3f;
	}
	
	void Update () {
        if (play)
        {
            Vector3 pos = this.transform.position;

            // The step is per frame, so the speed depends on the frame rate.
            pos.y += MOON_SPEED;
            this.transform.position = pos;

            if (pos.y > TOP_BOUND)
            {
                this.transform.position = loopPosition;
            }
        }
	}    
}
