using Torronor;
using UnityEngine;

/// <summary>
/// Holds the player in play, the joystick, the coins eaten and whether the level is over.
/// </summary>
public class ControllerManager : SingletonGame<ControllerManager>
{
    public GameObject joyStick;
    public int totalCoinEat;
    public bool gameOver;
    public int life;

    private static Songoku player;

    /// <summary>
    /// The player bound by SetController, else the one in the scene.
    /// </summary>
    public static Songoku GetSongoku()
    {
        if (player != null)
            return player;
        return FindObjectOfType<Songoku>();
    }

    public void SetController(Songoku songoku)
    {
        player = songoku;
    }

    public void HideJoyStick()
    {
        joyStick.SetActive(false);
    }

    public void ShowJoyStick()
    {
        joyStick.SetActive(true);
    }

    public void EndLevel()
    {
        gameOver = true;
    }

    public void Relife()
    {
        gameOver = false;
        player.isDie = false;
        ShowJoyStick();
    }

    public void ResetLife()
    {
        life = GameSharedPref.GetLife();
    }
}
