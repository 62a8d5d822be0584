/*
 * Exposes its Slider's maximum and current value as properties that read and write straight
 * through to it.
 */
using UnityEngine.UI;

public class CoreUISpeedSlider : CoreUIObject
{
    public Slider slider;

    public float maxValue
    {
        get { return slider.maxValue; }
        set { slider.maxValue = value; }
    }

    public float value
    {
        get { return slider.value; }
        set { slider.value = value; }
    }
}
