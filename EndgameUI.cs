/*
 * Subscribes to the game manager's static win and lose events, then hides itself. When either
 * event fires, it plays the matching clip, stops the music, shows the matching text, freezes time
 * and loads the Menu scene once the clip has finished.
 */
using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;

public class EndgameUI : MonoBehaviour
{
    public Text text;

    public string winText;
    public string loseText;
    public AudioClip soundLose;
    public AudioClip soundWin;

    public void Start()
    {
        GameManager.onWinGame.AddListener(OnWin);
        GameManager.onLoseGame.AddListener(OnLose);

        // Hidden only after subscribing, so the handlers stay registered while the object is
        // inactive.
        gameObject.SetActive(false);
    }

    private void OnWin()
    {
        if (soundWin)
            SoundManager.Play(soundWin, 1);
        
        MusicManager.Instance.TurnOff();
        text.text = winText;
        gameObject.SetActive(true);
        // With timeScale at 0, scaled timers stop, which is why the scene load is scheduled in
        // real time.
        Time.timeScale = 0;

        // The wait equals the clip's length, or is zero when no clip is set.
        Invoker.InvokeRealtime(() => SceneManager.LoadScene("Menu"), soundWin ? soundWin.length : 0f, this);
    }

    private void OnLose()
    {
        if (soundLose)
            SoundManager.Play(soundLose, 1);
        
        MusicManager.Instance.TurnOff();
        text.text = loseText;
        gameObject.SetActive(true);
        Time.timeScale = 0;
        
        Invoker.InvokeRealtime(() => SceneManager.LoadScene("Menu"), soundLose ? soundLose.length : 0f, this);
    }
}
