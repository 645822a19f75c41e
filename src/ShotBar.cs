/*
 * Copies each shot-bar notification, the shot's elapsed flight time, into the slider's value.
 */
using UnityEngine.UI;
using UnityEngine;

public class ShotBar : MonoBehaviour
{
    public Slider slider;

    void Awake()
    {
        Observer.shotBarHandler += OnShotBar;
    }
    private void OnShotBar(float value)
    {
        this.slider.value = value;
    }
}
