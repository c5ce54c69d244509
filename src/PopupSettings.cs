using Torronor;
using UnityEngine;

/// <summary>
/// The pause popup: the game stands still while it is open.
/// </summary>
public class PopupSettings : SingletonGame<PopupSettings>
{
    public GameObject panel;

    public void Show()
    {
        panel.SetActive(true);
        Time.timeScale = 0;
    }

    public void OnClickClose()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
        Time.timeScale = 1;
        panel.SetActive(false);
        SingletonGame<UIMainManager>.Instance.HideRoot();
    }
}
