/*
 * Mirrors the dog's BoostEnergy on a slider whose maximum is maxBoost. While boosting, the fill
 * switches between the blink and charging colours every timeSpan seconds. Otherwise it shows the
 * charging colour below minEnergyForBoost and the ready colour at or above it.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class StaminaBar : MonoBehaviour
{
    public Slider staminaBar;
    private Doggy doggy;
    public Image Fill;

    public Color colorReady = Color.green;
    public Color colorCharging = Color.yellow;
    public Color colorBlink = Color.red;
    public float timeSpan = 0.2f;

    private float lastBlinkTime;

    public void Start()
    {
        doggy = FindObjectOfType<Doggy>();
        staminaBar.maxValue = doggy.maxBoost;
        staminaBar.value = doggy.BoostEnergy;
    }

    public void Update()
    {
        staminaBar.value = doggy.BoostEnergy;
        
        if (doggy.Boosting)
        {
            if (Time.time > lastBlinkTime + timeSpan)
            {
                lastBlinkTime = Time.time;
                // Comparing against the blink colour makes each tick switch to the other colour.
                Fill.color = Fill.color == colorBlink ? colorCharging : colorBlink;
            }
        }
        else
        {
            if (doggy.BoostEnergy < doggy.minEnergyForBoost)
                Fill.color = colorCharging;
            else
                Fill.color = colorReady;
        }
    }
}
