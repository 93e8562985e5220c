/*
 * On Gear VR only, a short press of the back key (Escape) loads levelToLoad or asks the platform
 * to confirm quitting. Awake destroys this object on any other device. Update times each press
 * from key down to key up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;

public class GearVRBackHandler : MonoBehaviour 
{
    public bool quitOnBack = false;
    public string levelToLoad;

    float downStartTime;

    void Awake()
    {
        if (XRDevice.model != "Gear VR")
        {
            Destroy(gameObject);
        }
    }

	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            downStartTime = Time.realtimeSinceStartup;
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            float downTime = Time.realtimeSinceStartup - downStartTime;
            // Presses longer than 0.25 seconds are ignored: down at 10.0 and up at 10.3 gives 0.3
            // and does nothing.
            if (downTime <= .25f)
            {
                DoBackAction();
            }
        }
	}

    void DoBackAction()
    {
        // Setting quitOnBack or leaving levelToLoad empty falls through to the quit prompt.
        if (!quitOnBack && levelToLoad != string.Empty)
        {
            SceneManager.LoadScene(levelToLoad);
        }
        else
        {
            OVRManager.PlatformUIConfirmQuit();
        }
    }
}
