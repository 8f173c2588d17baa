/*
 * Shows a health value on a UI slider and can also show it as text in a label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;
    public Text bloodNum;
    public void SetMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;
        if(null!=bloodNum)
        {
        bloodNum.text = health.ToString();
        }
    }
    public void SetHealth(int health)
    {
        slider.value = health;
         if(null!=bloodNum)
        {
        bloodNum.text = health.ToString();
        }
    }
    /// <summary>
    /// Changes only the slider's maximum; it does not set the value or the text.
    /// </summary>
    public void AddMaxHealth(int health)
    {
        slider.maxValue = health;
    }
}
