/*
 * Requests a 60 fps target and draws a frames-per-second readout in the top-left corner, refreshed
 * five times a second.
 */
using UnityEngine;
using System.Collections;

public class FrameRateManager : MonoBehaviour
{
    private float fps;

    [Header("OnGUI for frame rate---")]
    public Color textColor = Color.white;
    public int guiFontSize = 50;
    string label = string.Empty;
    GUIStyle style = new GUIStyle();

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    IEnumerator Start()
    {
        while (true)
        {
            // Taken from a single frame's deltaTime, so a delta of 0.02 s shows as "50.00".
            fps = 1 / Time.deltaTime;

            label = string.Format("{0:N2}", fps);

            yield return new WaitForSeconds(0.2f);

        }
    }

    void OnGUI()
    {
        style.fontSize = guiFontSize;

        style.normal.textColor = textColor;

        GUI.Label(new Rect(10, 10, 500, 300), label, style);
    }
}
