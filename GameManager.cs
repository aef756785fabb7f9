using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Ends the game in a win or a loss and keeps the best winning time under "HighScore".
/// </summary>
public static class GameManager
{
    public static readonly UnityEvent onWinGame = new UnityEvent();
    public static readonly UnityEvent onLoseGame = new UnityEvent();

    public static void WinGame()
    {
        var time = Time.timeSinceLevelLoad;
        if (!PlayerPrefs.HasKey("HighScore") || time < PlayerPrefs.GetFloat("HighScore"))
            PlayerPrefs.SetFloat("HighScore", time);

        onWinGame.Invoke();
    }

    public static void LoseGame()
    {
        onLoseGame.Invoke();
    }
}
