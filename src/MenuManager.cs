/*
 * Runs the main menu. Awake initialises analytics and logs the screen. Start optionally wipes
 * PlayerPrefs, seeds first-run values, initialises DOTween, sets the sound and music button
 * sprites from SoundManager's state, removes a second OpenIABEventManager and starts the menu
 * music. The click handlers play a shared sound, then toggle audio, change scene, open the
 * leaderboard or buy a product whose success removes ads. Escape opens a confirmation whose accept
 * action quits the app.
 */
using UnityEngine;
using DG.Tweening;
using RenbeDor;
using Torronor;


    public class MenuManager : SingletonGame<MenuManager>
    {

        public UISprite buttonSound;
        public UISprite buttonMusic;

       public bool clearData = false;
        void Awake()
        {
            GoogleAnalyticManager.Instance.Init();
            GoogleAnalyticManager.Instance.LogScreen(ScreenTrack.MenuScene.ToString());
        }
        void Start()
        {

            // clearData runs before the first-run check, so that check sees the wiped prefs.
            if (clearData)
                PlayerPrefs.DeleteAll();
            // The defaults are written only when IsFirst reports false: 2 lives, 2 kame, 100
            // power, 100 coins, max world 1, and sound and music on. SetFirst is called after
            // them.
            if (!GameSharedPref.IsFirst())
            {
                GameSharedPref.SetLife(2);
                GameSharedPref.SetKame(2);
                GameSharedPref.SetPower(100);
                GameSharedPref.SetCoin(100);
                GameSharedPref.SetMaxWorld(1);
                SoundManager.Instance.SoundOn();
                SoundManager.Instance.MusicOn();
                GameSharedPref.SetFirst();

                
            }
            DOTween.Init();
            if (SoundManager.Instance.IsMusicOn)
                buttonMusic.spriteName = EncryptManager.decode("Ljo+ZykqIj4=");
            else
                buttonMusic.spriteName = EncryptManager.decode("Ljo+ZykqIjYv");
            

            if (SoundManager.Instance.IsSoundOn)
                buttonSound.spriteName = EncryptManager.decode("MCA4YC4qIj4=");
            else
                buttonSound.spriteName = EncryptManager.decode("MCA4YC4qIjYv");

            // Only the copy at index 1 is destroyed when more than one OpenIABEventManager exists.
            OpenIABEventManager[] link = FindObjectsOfType<OpenIABEventManager>();
            if (link.Length > 1)
            {
                Destroy(link[1].gameObject);
            }
            Singleton<AdmobManager>.Instance.HideBanner();
            SoundManager.Instance.PlayMusic(Constants.MENU_MUSIC);
        }

    public void OnClickSound()
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
            // The sprite and the state flip together. When sound is on, the button gets the off
            // sprite and SoundOff is called; the reverse happens when sound is off.
            if (SoundManager.Instance.IsSoundOn)
            {
                buttonSound.spriteName = EncryptManager.decode("MCA4YC4qIjYv");
                SoundManager.Instance.SoundOff();
            }
            else
            {
                buttonSound.spriteName = EncryptManager.decode("MCA4YC4qIj4=");
                SoundManager.Instance.SoundOn();
            }
        }

    public void OnClickMusic()
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
            if (SoundManager.Instance.IsMusicOn)
            {
                buttonMusic.spriteName = EncryptManager.decode("Ljo+ZykqIjYv");
                SoundManager.Instance.MusicOff();
            }
            else
            {
                buttonMusic.spriteName = EncryptManager.decode("Ljo+ZykqIj4=");
                SoundManager.Instance.MusicOn();
            }
            // The menu music is replayed after either toggle, and SoundManager's music state
            // decides what is heard.
            SoundManager.Instance.PlayMusic(Constants.MENU_MUSIC);
        }

    public void OnClickPlay()
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
            Application.LoadLevel(EncryptManager.decode("Lg4dfQkQAxU="));
        }

    public void OnClickShop()
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
            Application.LoadLevel(EncryptManager.decode("MAcCXjkWCB4M"));
        }

    public void OnClickLeaderBoard()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
        GPSManager.Instance.AuthenticateAndShowLeaderBoard();
    }

    public void OnClickFreeCoin()
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
            BF.InviteFB();
           
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SoundManager.Instance.PlaySound(EncryptManager.decode("ARoZWgUbMhMFBwRF"));
                Torronor.SingletonGame<PopupConfirm>.Instance.Show(EncryptManager.decode("JjckekoyLD0s"),
                    Constants.MENU_EXIT_GAME,
                    () => { Application.Quit(); });

            }
        }


        public void OnClickRemoveAds()
        {
            // The purchase result arrives in the callback. Ads are removed and the banner hidden
            // only when iap.success is true; otherwise nothing changes.
            Singleton<InAppManager>.Instance.PurchaseProduct(EncryptManager.decode("EQoAQRwQMhEN"), iap =>
            {
                if (iap.success)
                {
                    GameSharedPref.RemoveAds();
                    Singleton<AdmobManager>.Instance.HideBanner();
                }
        });
        }
    }
