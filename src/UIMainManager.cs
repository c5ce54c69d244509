/*
 * Manages the in-game UI layer. ShowRoot hides the joystick and activates the UI root and the
 * input blocker, HideRoot reverses both, and every popup path goes through ShowRoot first. The
 * pause button is wired in Start. A pause press is ignored while the root is open; otherwise it
 * opens settings after a 0.1-second delay, and settings are skipped once the game is over.
 * ShowPopupFinishBoss chooses between the victory popup and the boss-finish popup.
 */
using DG.Tweening;
using Torronor;
using UnityEngine;

    public class UIMainManager : SingletonGame<UIMainManager> {

        public GameObject uiRoot;
        public GameObject blockUI;
    [Header("victory và defeat và boss")]
    public GameObject popupVictory;
        public GameObject popupDefeat;
    public GameObject popupFinishBoss;

        [Space(10)]
        public tk2dButton buttonPause;
        // Use this for initialization
        void Start()
        {
            buttonPause.ButtonDownEvent += OnClickPause;
        }

        public void ShowRoot()
        {
            SingletonGame<ControllerManager>.Instance.HideJoyStick();
            uiRoot.SetActive(true);
            blockUI.SetActive(true);
        }

        public void HideRoot()
        {
            SingletonGame<ControllerManager>.Instance.ShowJoyStick();
            uiRoot.SetActive(false);
            blockUI.SetActive(false);
        }

        public void ShowBlock()
        {
            blockUI.SetActive(true);
        }

        private void OnClickPause(tk2dButton source)
        {
            print(EncryptManager.decode("Mw4YXQ8="));
            if (uiRoot.activeSelf)
                return;
            
            SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
            DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() =>
            {
                // uiRoot is checked again in the callback because another popup may have opened it
                // during the 0.1-second wait.
                if (uiRoot.activeSelf == false)
                    ShowPopupSetting();
            });        
        }

        public void ShowPopupSetting()
        {
            // After game over, the call returns before ShowRoot, so the joystick and the root stay
            // as they are.
            if (SingletonGame<ControllerManager>.Instance.gameOver)
                return;
            ShowRoot();
            SingletonGame<PopupSettings>.Instance.Show();
        }

        public void ShowPopupVictory()
        {
            ShowRoot();
            popupVictory.SetActive(true);
            SingletonGame<PopupVictory>.Instance.Show();
        }
        public void ShowPopupDefeat()
        {
            ShowRoot();
            popupDefeat.SetActive(true);
            SingletonGame<PopupDefeat>.Instance.Show();
        }

        public void ShowPopupFinishBoss(int numberStar)
        {
        // A prefs key made of a fixed prefix plus numberStar is deleted before the check; e.g.
        // numberStar 3 removes the prefix followed by "3". IsRecieveKillBoss then decides: true
        // shows the ordinary victory popup, and false shows the boss-finish popup with the star
        // count.
        PlayerPrefs.DeleteKey(EncryptManager.decode("EQoyRQMZAS8LARRd") + numberStar);
            if (GameSharedPref.IsRecieveKillBoss(numberStar))
                ShowPopupVictory();
        else
        {
            ShowRoot();
            popupFinishBoss.SetActive(true);
            SingletonGame<PopupFinishBoss>.Instance.Show(numberStar);
        }
                
        }

    }
