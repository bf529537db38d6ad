/*
 * Draws an IMGUI horizontal slider from 0 to 10 every frame and keeps its value in hSliderValue.
 */
using UnityEngine;

public class SliderTest : MonoBehaviour {
    public GUIStyle _style;
    public GUIStyle _style2;
    public float hSliderValue;

    void Start()
    {
    }

    void OnGUI()
    {
        hSliderValue = GUI.HorizontalSlider(new Rect(25, 25, 100, 30), this.hSliderValue, 0.0F, 10.0F, _style, _style2);
    }
}
