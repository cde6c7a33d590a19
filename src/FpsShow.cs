/*
 * Draws a frame time and frames-per-second label in the top-left corner. Update refreshes a
 * smoothed frame time every frame, and OnGUI reads it to build the text.
 */
using UnityEngine;

public class FpsShow : MonoBehaviour
{

    float myDelta;

    // Use this for initialization
    void Start()
    {

    }

    private void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1f, 1f, 1f, 1f);
        float msec = myDelta * 1000.0f;
        float fps = 1.0f / myDelta;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }

    // Update is called once per frame
    void Update()
    {
        // This is an exponential moving average: each frame moves myDelta 10% of the way toward
        // the unscaled delta. For example, 0.020 seen against a new delta of 0.010 becomes 0.019.
        myDelta += (Time.unscaledDeltaTime - myDelta) * 0.1f;
    }
}
