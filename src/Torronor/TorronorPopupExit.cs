/*
 * An exit popup opened by Escape. Show logs a view, turns on its ItemAd so an ad starts rotating,
 * and moves the popup to its parent's origin. Hide moves it 2000 units away and turns the ad off.
 * The Try button logs two clicks and opens the shown game's URL.
 */
using UnityEngine;
using System;

namespace Torronor
{
    public class TorronorPopupExit : SingletonGame<TorronorPopupExit>
    {
        public ItemAd itemAd;
        /// <summary>
        /// Static flag read by TorronorPopupUpdate, so neither popup opens over the other.
        /// </summary>
        public static bool IsShow;

        public void Show(Action callback)
        {
            IsShow = true;

            SingletonGame<TorronorAdManager>.Instance.PutViewExitGame();

            // Enabling the item runs its OnEnable, which starts rotation if ads are already
            // loaded.
            itemAd.gameObject.SetActive(true);

            // The popup is shown by position, not by activation; localPosition is relative to the
            // parent.
            transform.localPosition = Vector3.zero;
            if (callback != null)
            {
                callback();
            }
        }

        public void Hide(Action callback)
        {
            // Deactivating the item stops its coroutines, so rotation halts until the next Show.
            itemAd.gameObject.SetActive(false);
            transform.localPosition = Vector3.one * 2000;
            IsShow = false;
            if (callback != null)
            {
                callback();
            }
        }

        public void OnClickTry()
        {
            // Ignored until the popup's item has shown an ad.
            if (itemAd.gameAd == null)
            {
                return;
            }

            // Sends two logs, one for the exit popup and one for the ad itself.
            SingletonGame<TorronorAdManager>.Instance.PutClickInExitGame();
            SingletonGame<TorronorAdManager>.Instance.PutClickAd(itemAd.gameAd._id);

            Application.OpenURL(itemAd.gameAd.url);
        }

        public void OnClickExit()
        {
            Application.Quit();
        }

        public void OnClickCancel()
        {
            Hide(null);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (TorronorPopupUpdate.IsShow) return;
                // Escape while the popup is already shown calls Show again, which logs another
                // view.
                Show(null);
            }
        }



    }
}
