/*
 * Saves numbered PNG screenshots to the persistent data path when Z is pressed, only in the
 * editor. The component persists across scene loads.
 */
using UnityEngine;

public class ScreenShotMaker : MonoBehaviour 
{
    private static int counter = 0;
    private static float _lastTime;

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z) && Application.isEditor)
        {
            CaptureScreenshot();
        }
    }

    public static void CaptureScreenshot()
    {
        // Captures must be more than 0.1 s apart, measured by time since the level loaded.
        if(Application.isEditor && Time.timeSinceLevelLoad > _lastTime + 0.1f)
        {
            // The static counter numbers the files Screens0.png, Screens1.png and so on.
            string path = Application.persistentDataPath + "/Screens" + counter + ".png";
            Debug.Log(path);
            Application.CaptureScreenshot(path, 1);
            counter++;

            _lastTime = Time.timeSinceLevelLoad;
        }
    }
}
