/*
 * Toggles pause from keys read in OnGUI: Escape pauses and Return resumes. Pausing sets timeScale
 * to 0 and shows the cursor. Running sets timeScale to 1 and hides the cursor.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    bool paused;
	
	void Start ()
    {
		
	}

    /// <summary>
    /// OnGUI can run several times per frame. Because of this, the cursor and timeScale are set
    /// again on every pass, along with the help labels.
    /// </summary>
    void OnGUI()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            paused = true;
            Debug.Log(paused);
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            paused = false;
            Debug.Log(paused);
        }

        if (paused)
        {
            GUILayout.Label("Press enter to unpause");
            Cursor.visible = true;
            Time.timeScale = 0;
        }
        else
        {
            GUILayout.Label("Press escape to pause");
            Cursor.visible = false;
            Time.timeScale = 1;
        }

        GUILayout.Label("Use mouse 1 to break blocks and mouse 2 to place");
        GUILayout.Label("Use keys 1-5 to select block");
    }

}
