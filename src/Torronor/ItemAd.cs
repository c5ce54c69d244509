/*
 * A UI component that shows one promoted game at a time from TorronorAdManager.gameList and
 * rotates through the list on a timer. Each slot saves its position in PlayerPrefs under a key
 * ending in idAd, so rotation resumes across sessions. LoadAd takes the next entry, logs a view
 * and passes it to SetTexture. SetTexture reuses a texture cached on the GameAd or downloads it,
 * prefetching the other size as well. Init runs on enable if the list is loaded; otherwise
 * TorronorAdManager.GetAds calls LoadAd and ReloadAd once the list arrives.
 */
using UnityEngine;
using System.Collections;

namespace Torronor
{
    public class ItemAd : MonoBehaviour
    {
        /// <summary>
        /// Chooses which image, small or big, this slot shows.
        /// </summary>
        public DisplayTypeAd displayType;
        /// <summary>
        /// Appended to the PlayerPrefs key, so slots with different idAd values keep separate
        /// positions.
        /// </summary>
        public int idAd;
        private UITexture texture;
        public GameAd gameAd { get; set; }
        private WWW www;

        /// <summary>
        /// Index of the next entry to show, wrapped back to 0 in memory once it reaches the list
        /// length.
        /// </summary>
        private int indexAd = 0;

        /// <summary>
        /// Returns the entry at indexAd, then advances and saves the index, wrapping to 0 at the
        /// end. With 3 games and indexAd 2, it returns gameList[2], saves 3, then resets to 0 in
        /// memory. The saved value can therefore equal Count, which Init clamps when it reads it
        /// back.
        /// </summary>
        public GameAd GetAdDisplay()
        {
            if (SingletonGame<TorronorAdManager>.Instance.gameList == null)
            {
                return null;
            }
            var data = SingletonGame<TorronorAdManager>.Instance.gameList[indexAd];
            indexAd++;

            PlayerPrefs.SetInt(EncryptManager.decode("CgEJSxI0CQ==") + idAd, indexAd);

            if (indexAd >= SingletonGame<TorronorAdManager>.Instance.gameList.Count)
            {
                indexAd = 0;
            }
            return data;
        }

        void OnEnable()
        {
            // Starts only when ads are already loaded; otherwise GetAds starts this item when the
            // list arrives.
            if (SingletonGame<TorronorAdManager>.Instance.gameList != null && SingletonGame<TorronorAdManager>.Instance.gameList.Count > 0)
            {
                Init();
            }
        }

        void Init()
        {
            // Stops any earlier rotation and pending downloads, so enabling the item again does
            // not run two timers.
            StopAllCoroutines();
            indexAd = PlayerPrefs.GetInt(EncryptManager.decode("CgEJSxI0CQ==") + idAd);
            // A saved position at or past the end, whether saved just before wrapping or left over
            // from a longer list, restarts at 0.
            if (indexAd >= SingletonGame<TorronorAdManager>.Instance.gameList.Count) { indexAd = 0; }

            // Shows one ad now, then starts the timed rotation.
            LoadAd();
            ReloadAd();
        }


        void OnClick()
        {
            // Nothing happens until an ad has been shown.
            if (gameAd != null)
            {
                SingletonGame<TorronorAdManager>.Instance.PutClickAd(gameAd._id);
                Application.OpenURL(gameAd.url);
            }
        }

        public void LoadAd()
        {
            gameAd = GetAdDisplay();
            
            if (gameAd == null)
            {
                return;
            }
            // Every call counts as a view, including each timed rotation.
            SingletonGame<TorronorAdManager>.Instance.PutViewAd(gameAd._id);

            SetTexture(gameAd);

        }

        public void ReloadAd()
        {
            // Starts a coroutine by its decoded name. Each call adds another running coroutine,
            // and only StopAllCoroutines, as in Init, ends them.
            StartCoroutine(EncryptManager.decode("MQoBQQsR"));
        }

        IEnumerator Reload()
        {
            while (true)
            {
                // Waits timeChange seconds from the server, or 12 before any config has arrived.
                // The wait is read again each cycle, so a config that arrives later applies from
                // the next wait.
                yield return new WaitForSeconds(SingletonGame<TorronorAdManager>.Instance.adConfig == null ? 12 : SingletonGame<TorronorAdManager>.Instance.adConfig.timeChange);
                LoadAd();
            }
        }

        public void SetTexture(GameAd gameAd)
        {
            // Looked up once and cached; the UITexture must sit on the same GameObject.
            if (texture == null) texture = GetComponent<UITexture>();
            // Only the branch matching displayType runs, and only if that size's URL is non-empty;
            // otherwise the current texture stays as it is.
            if (displayType == DisplayTypeAd.Small && gameAd.smallImageUrl != string.Empty && gameAd.smallImageUrl != null)
            {
                
                if (gameAd.textureAdSmall != null)
                {
                    // The cached texture is applied only if Shader.Find returns a shader for the
                    // decoded name.
                    var shader = Shader.Find(EncryptManager.decode("NgEBRx5aOQIIABReAx0cQANPMQMIQREJBQ=="));
                    if (shader != null)
                    {
                        texture.mainTexture = gameAd.textureAdSmall;
                    }


                }
                else
                {

                    // Downloads and shows the small image, and quietly caches the big one (IsShow
                    // false), so a Big slot that shows this game later needs no request.
                    StartCoroutine(GetTextureSmall2D(gameAd, true));

                    if (gameAd.bigImageUrl != string.Empty && gameAd.bigImageUrl != null)
                        StartCoroutine(GetTextureFull2D(gameAd, false));

                }

            }
            else if (displayType == DisplayTypeAd.Big && gameAd.bigImageUrl != string.Empty && gameAd.bigImageUrl != null)
            {
                if (gameAd.textureAdFull != null)
                {
                    var shader = Shader.Find(EncryptManager.decode("NgEBRx5aOQIIABReAx0cQANPMQMIQREJBQ=="));
                    if (shader != null)
                    {
                        texture.mainTexture = gameAd.textureAdFull;
                    }
                    
                }
                else
                {
                    // Mirrors the small case: the small image is only cached, and the big one is
                    // downloaded and shown.
                    if (gameAd.smallImageUrl != string.Empty && gameAd.smallImageUrl != null)
                        StartCoroutine(GetTextureSmall2D(gameAd, false));

                    StartCoroutine(GetTextureFull2D(gameAd, true));

                }

            }

        }

        /// <summary>
        /// Waits for the request, then shows the image if IsShow is true and in every case caches
        /// it on the GameAd. On an error, a fallback texture from Resources is used for both.
        /// Nothing is set if the shader lookup fails.
        /// </summary>
        IEnumerator GetTextureSmall2D(GameAd gameAd, bool IsShow)
        {

            var www = new WWW(gameAd.smallImageUrl);

            yield return www;

            var shader = Shader.Find(EncryptManager.decode("NgEBRx5aOQIIABReAx0cQANPMQMIQREJBQ=="));
            if (shader != null)
            {
                if (IsShow)
                {
                    if (www.error != null)
                    {
                        texture.mainTexture = Resources.Load(EncryptManager.decode("DQoacQ0UABU="), typeof(Texture2D)) as Texture2D;
                    }
                    else
                    {
                        texture.mainTexture = www.texture;
                    }
                }

                if (www.error != null)
                {
                    gameAd.textureAdSmall = Resources.Load(EncryptManager.decode("DQoacQ0UABU="), typeof(Texture2D)) as Texture2D;
                }
                else
                {
                    gameAd.textureAdSmall = www.texture;
                }
            }
        }


        /// <summary>
        /// Unlike the small version, an error leaves both the shown texture and the cache
        /// untouched, so textureAdFull stays null and the next display tries the download again.
        /// </summary>
        IEnumerator GetTextureFull2D(GameAd gameAd, bool IsShow)
        {
            var www = new WWW(gameAd.bigImageUrl);

            yield return www;

            var shader = Shader.Find(EncryptManager.decode("NgEBRx5aOQIIABReAx0cQANPMQMIQREJBQ=="));
            if (shader != null)
            {
                if (IsShow)
                {
                    if (www.error == null)
                    {
                        texture.mainTexture = www.texture;
                    }

                }
                if (www.error == null)
                {
                    gameAd.textureAdFull = www.texture;
                }

            }
        }


    }
}
