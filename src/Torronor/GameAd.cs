/*
 * Defines the records that server replies about promoted games are parsed into, plus two clickable
 * UI components that report clicks through TorronorAdManager. GameAdData wraps a list of games for
 * the rotating and more-games views. GameInfoData wraps this game's own entry, whose gameConfig
 * drives the update popup.
 */
using UnityEngine;

namespace Torronor
{
    public class AdExitClick : MonoBehaviour
    {
        void OnClick()
        {
            // Only logs the exit-popup click; it opens nothing.
            SingletonGame<TorronorAdManager>.Instance.PutClickInExitGame();
        }

    }

    public class GameAdData
    {
        public bool status;
        public GameAd[] data;
    }

    public class GameInfoData
    {
        public bool status;
        public GameAd data;
    }

    public class GameConfig
    {
        public int version;
        public bool forceUpdate;
        public string message;
        public string url;
    }

    public class GameAd
    {
        public string _id;
        public string gameName;
        public string smallImageUrl;
        public string bigImageUrl;
        public string icon;
        public string url;
        public string gPlus;
        public GameConfig gameConfig;
        public bool adStatus;
        public bool isMoregame;
        public bool status;

        /// <summary>
        /// Filled at runtime by ItemAd after a download and reused, so a later display of the same
        /// game skips the request.
        /// </summary>
        public Texture2D textureAdSmall;
        public Texture2D textureAdFull;
    }

    public class MoreGameItem : MonoBehaviour
    {

        public UILabel txtName;
        public UITexture image;
        public string url;
        public string adId;

        void OnClick()
        {
            // The log request is sent first, but its reply is not awaited before the page opens.
            SingletonGame<TorronorAdManager>.Instance.PutClickInMoreGame(adId);
            Application.OpenURL(url);
        }
    }
}
