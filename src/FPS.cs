/*
 * Draws a smoothed frames-per-second counter at the top right of the screen while the game is not
 * paused.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    float deltaTime = 0.0f;

    // Update is called once per frame
    public void Update()
    {
        // A moving average with weight 0.1: from 0.020 s, a 0.030 s frame gives 0.021 s, so one
        // slow frame barely moves the reading.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    public void OnGUI()
    {
        if (Time.timeScale > 0) { 
            GUIStyle style = new GUIStyle();

            Rect rect = new Rect(0, 0, Screen.width - 40, Screen.height);
            style.alignment = TextAnchor.UpperRight;
            style.fontSize = (int)(Screen.height * 0.06);
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            float fps = 1.0f / deltaTime;
            // The format rounds to a whole number, so an average of 0.021 s shows "48 fps".
            string text = string.Format("{0:0.} fps", fps);
            GUI.Label(rect, text, style);
        }
    }
}
