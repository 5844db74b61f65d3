/*
 * Keeps one scene-wide list of open popups. Each show method first clears any open popup. It then
 * instantiates its prefab at the HUD camera's x and y, adds it to the list and sets popupActive.
 * removeMessage and clearMessages destroy popups and drop them from the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public static PopupManager instance;
	
	public GameObject pausePopupPrefab;
	public GameObject resultScreenPopupPrefab;
	
	private bool popupActive = false;
	
	private List<GameObject> messageWindows = new List<GameObject>();
    private Camera hudCam;
    
	private float Z_ORDER = -0.5f;
    private void Awake()
    {
        //make sure only one instance of this script in the scene is present
        if (instance)
        {
            print("Only one instance of the PopUpManager script in a scene is allowed");
            return;
        }

        instance = this;
        hudCam = Utils.getCamera("HUDCam");
    }
	
	public static bool isPopupActive()
	{
		return instance.popupActive;
	}
	
    public void showResultScreenPopup(Hashtable param)
    {
		clearMessages();
        Vector3 camPos = hudCam.gameObject.transform.position;
		// Because clearMessages empties the list first, the count is 0 and z is -0.5. With one
		// popup still open the formula would give -2.5.
		GameObject sm = Instantiate(resultScreenPopupPrefab, new Vector3(camPos.x, camPos.y, Z_ORDER - (messageWindows.Count) * 2), Quaternion.identity) as GameObject;
        ResultScreenPopup smScript = sm.GetComponent<ResultScreenPopup>();
        smScript.data = param;
        smScript.init();
        
        messageWindows.Add(sm);
		
		popupActive = true;
    }
	
	public void showPauseScreenPopup()
    {
		clearMessages();
        Vector3 camPos = hudCam.gameObject.transform.position;
		GameObject sm = Instantiate(pausePopupPrefab, new Vector3(camPos.x, camPos.y, Z_ORDER - (messageWindows.Count) * 2), Quaternion.identity) as GameObject;
        messageWindows.Add(sm);
		
		popupActive = true;
    }
	
	public void removeMessage(GameObject go)
    {
        for (int i = 0; i < messageWindows.Count; i++)
        {
            GameObject mw = messageWindows[i];
            if (mw == go)
            {
                Destroy(mw);
                // The loop breaks right after RemoveAt, so the shifted indices are never read.
                messageWindows.RemoveAt(i);
                break;
            }
        }
		
		if(messageWindows.Count == 0)
		{
			popupActive = false;
		}
    }

    public void clearMessages()
    {
		// The flag is cleared even when the list is already empty.
		popupActive = false;
		
        for (int i = 0; i < messageWindows.Count; i++)
        {
            GameObject mw = messageWindows[i];
            Destroy(mw);
        }
        messageWindows.Clear();
    }
}
