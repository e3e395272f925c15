/*
 * Slider health bar whose fill colour follows a gradient over the current fraction of maximum
 * health.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;
    public Gradient gradient;
    public Image healthBarFiller;

    public static HealthBar instance;

    private void Awake()
    {
        instance = this;
    }
    public void SetMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;

        healthBarFiller.color = gradient.Evaluate(1f);
    }

    public void SetHealth(int health)
    {
        slider.value = health;
        
        // normalizedValue is the value's fraction of the slider range, so 25 out of 100 samples
        // the gradient at 0.25.
        healthBarFiller.color = gradient.Evaluate(slider.normalizedValue);
    }
}
