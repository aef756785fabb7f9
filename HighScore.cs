/*
 * Shows the saved "HighScore" preference with one decimal in the attached Text, and leaves the
 * text as it is when none is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScore : MonoBehaviour
{
    public void Start()
    {
        var text = GetComponent<Text>();
        
        if (PlayerPrefs.HasKey("HighScore"))
        {
            float time = PlayerPrefs.GetFloat("HighScore");
            text.text = time.ToString("0.0");
        }
    }
}
