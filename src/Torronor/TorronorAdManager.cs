/*
 * Coordinates cross-promotion ads for one game. On Start it optionally fetches ads, requests this
 * game's info to offer an update, and logs an active session. GetAds makes two chained requests:
 * the ad config first, then, only if the config parses, the full list. The list is shuffled when
 * the config asks for it and is then pushed to every active ItemAd. The Put methods send log
 * requests to one route with an event label, an optional id, an action and the user id, and ignore
 * the replies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Torronor
{
    public class AdConfigData
    {

        public bool status;
        public AdConfig data;
    }

    public class AdConfig
    {
        /// <summary>
        /// Seconds between ad rotations in ItemAd, which waits 12 seconds until this config
        /// arrives.
        /// </summary>
        public int timeChange;
        /// <summary>
        /// Compared with a decoded value in GetAds to decide whether the list is shuffled.
        /// </summary>
        public string displayType;
    }

    public class TorronorAdManager : SingletonGame<TorronorAdManager>
    {
        public string userId;
        public string gameId;
        /// <summary>
        /// Compared with the server's version; only a higher server version opens the update popup.
        /// </summary>
        public int gameVersion;
        public string moregamebackScene;
        /// <summary>
        /// When set, Start fetches ads without waiting for a caller.
        /// </summary>
        public bool autoLoadAd;

        /// <summary>
        /// Null until the list request succeeds; GetAds treats non-null as already loaded and never
        /// fetches again.
        /// </summary>
        public List<GameAd> gameList { get; set; }

        public AdConfig adConfig { get; set; }

        public GameAd gameInfo { get; set; }

        void Start()
        {

            if (autoLoadAd)
            {
                LoadAd();
            }

            // These two run on every Start, whatever autoLoadAd is set to.
            GetGameInfo();
            PutActivePlayGame();
        }

        public void GetGameInfo()
        {
            HTTPClientMain.Instance.GET(RouterAds.GET_GAME_INFO,
                HTTPData.CreateData(new[] { EncryptManager.decode ("BA4ASyMR") }, new string[] { SingletonGame<TorronorAdManager>.Instance.gameId }),
                callback => {
                    if (callback.json != null && callback.json != string.Empty)
                    {
                        // A reply without data or without gameConfig throws inside the try and is
                        // only logged; gameInfo may then be set while the popup is never shown.
                        try
                        {
                            gameInfo = JsonUtils.ParserDataFromJsonString<GameInfoData>(callback.json).data;
                            Debug.Log(gameInfo.gameConfig.version);
                            CheckVersionUpdate();
                        }
                        catch (Exception)
                        {
                            Debug.LogError(EncryptManager.decode ("OCksZyYoTV1JKQJaQicteicrExgFDiUNCB8WDQ=="));
                        }

                    }
                }
            );
        }

        public void ShowGooglePlus()
        {
            // Falls back to the call without arguments until game info has arrived.
            if (gameInfo != null)
            {
                GooglePlus2x.showGooglePlus(gameInfo.gPlus);
            }
            else
            {
                GooglePlus2x.showGooglePlus();
            }
        }

        public void CheckVersionUpdate()
        {
            // With gameVersion 3 and server version 4 the popup opens; equal versions do nothing.
            if (gameInfo.gameConfig.version > gameVersion)
            {
                SingletonGame<TorronorPopupUpdate>.Instance.Show(gameInfo);
            }
        }

        public void LoadAd(Action callback)
        {
            GetAds(callback);
        }

        public void LoadAd()
        {
            GetAds(null);
        }

        /// <summary>
        /// The callback runs at once if the list is already loaded; otherwise it runs only after
        /// both requests succeed, and never if either reply is empty or fails to parse.
        /// </summary>
        public void GetAds(Action getCallback)
        {
            if (gameList != null)
            {
                if (getCallback != null)
                {
                    getCallback();
                }
                return;
            }

            HTTPClientMain.Instance.GET(RouterAds.GET_ACTIVE_GAME,
                HTTPData.CreateData(new[] { EncryptManager.decode ("FhwIXCMR"), EncryptManager.decode ("BA4ASyMR") }, new string[] { userId, gameId }),
                active =>
                {
                    try
                    {
                        // The chain also stops when the reply equals one decoded literal; then no
                        // list is requested.
                        if (active.json != null && active.json != string.Empty && active.json != EncryptManager.decode ("DRoBQg=="))
                        {
                            // adConfig is replaced even if the list request later fails, so
                            // ItemAd's timer uses the new interval anyway.
                            adConfig = JsonUtils.ParserDataFromJsonString<AdConfigData>(active.json).data;
                            if (adConfig != null)
                            {
                                HTTPClientMain.Instance.GET(RouterAds.GET_ALL_ADS,
                                HTTPData.CreateData(new[] { EncryptManager.decode ("FhwIXCMR"), EncryptManager.decode ("BA4ASyMR") }, new string[] { userId, gameId }),
                                callback =>
                                {

                                    if (callback.json != null && callback.json != string.Empty)
                                    {
                                        Debug.Log(callback.json);
                                        gameList = JsonUtils.ParserDataFromJsonString<GameAdData>(callback.json).data.ToList();

                                        if (adConfig.displayType == EncryptManager.decode ("EQ4DSgUY"))
                                        {
                                            // Ordering by freshly made Guids gives a random order
                                            // of the same entries.
                                            gameList = gameList.OrderBy(d => Guid.NewGuid()).ToList();
                                        }

                                        // FindObjectsOfType returns only active items; items
                                        // enabled later start through their own OnEnable, since
                                        // gameList is now set.
                                        ItemAd[] adItems = FindObjectsOfType<ItemAd>();
                                        if (adItems.Length > 0)
                                        {
                                            for (int i = 0; i < adItems.Length; i++)
                                            {
                                                adItems[i].LoadAd();
                                                adItems[i].ReloadAd();
                                            }
                                        }

                                        if (getCallback != null)
                                        {
                                            getCallback();
                                        }
                                    }
                                }
                                );
                            }

                        }

                    }
                    catch (System.Exception)
                    {

                        Debug.LogError(EncryptManager.decode ("OCksZyYoTV1JKQJaQicteicrExgFDiUNCB8WDQ=="));
                    }

                }
            );
        }

        public void PutViewAd(string adId)
        {
            // Logs a view of an ad: category GAME_AD_LOG, the ad id, action VIEW_LOG and userId.
            HTTPClientMain.Instance.GET(RouterAds.AD_GAME_LOGS,
                HTTPData.CreateData(new[] { EncryptManager.decode ("DA0HSwkBOQkZCw=="), EncryptManager.decode ("BwoZTwMZ"), EncryptManager.decode ("FxYdSw=="), EncryptManager.decode ("FhwIXCMR") }, new string[] { LogType.GAME_AD_LOG, adId, LogType.VIEW_LOG, userId }),
                callback =>
                {
                }
            );
        }

        public void PutClickAd(string adId)
        {
            HTTPClientMain.Instance.GET(RouterAds.AD_GAME_LOGS,
                HTTPData.CreateData(new[] { EncryptManager.decode ("DA0HSwkBOQkZCw=="), EncryptManager.decode ("BwoZTwMZ"), EncryptManager.decode ("FxYdSw=="), EncryptManager.decode ("FhwIXCMR") }, new string[] { LogType.GAME_AD_LOG, adId, LogType.CLICK_LOG, userId }),
                callback =>
                {
                }
            );
        }

        public void PingServer()
        {
            // Only reloads ads, so it does nothing once the list is loaded.
            LoadAd();
        }

        public void PutActivePlayGame()
        {
            // Sends gameId in the id slot, since this log is about the game rather than an ad.
            HTTPClientMain.Instance.GET(RouterAds.AD_GAME_LOGS,
                HTTPData.CreateData(new[] { EncryptManager.decode ("DA0HSwkBOQkZCw=="), EncryptManager.decode ("BwoZTwMZ"), EncryptManager.decode ("FxYdSw=="), EncryptManager.decode ("FhwIXCMR") }, new string[] { LogType.ACTIVE_IN_DAY_LOG, gameId, LogType.VIEW_LOG, userId }),
                callback =>
                {

                }
            );
        }

        public void PutViewExitGame()
        {
            // Exit-popup logs carry no id, so they send three parameters instead of four.
            HTTPClientMain.Instance.GET(RouterAds.AD_GAME_LOGS,
                HTTPData.CreateData(new[] { EncryptManager.decode ("DA0HSwkBOQkZCw=="), EncryptManager.decode ("FxYdSw=="), EncryptManager.decode ("FhwIXCMR") }, new string[] { LogType.EXIT_GAME_LOG, LogType.VIEW_LOG, userId }),
                callback =>
                {
                }
            );
        }


        public void PutClickInExitGame()
        {
            HTTPClientMain.Instance.GET(RouterAds.AD_GAME_LOGS,
                HTTPData.CreateData(new[] { EncryptManager.decode ("DA0HSwkBOQkZCw=="), EncryptManager.decode ("FxYdSw=="), EncryptManager.decode ("FhwIXCMR") }, new string[] { LogType.EXIT_GAME_CLICK_LOG, LogType.CLICK_LOG, userId }),
                callback =>
                {
                }
            );
        }

        public void PutViewMoreGame()
        {
            HTTPClientMain.Instance.GET(RouterAds.AD_GAME_LOGS,
                HTTPData.CreateData(new[] { EncryptManager.decode ("DA0HSwkBOQkZCw=="), EncryptManager.decode ("FxYdSw=="), EncryptManager.decode ("FhwIXCMR") }, new string[] { LogType.MOREGAME_LOG, LogType.VIEW_LOG, userId }),
                callback =>
                {
                }
            );
        }

        public void PutClickInMoreGame(string adId)
        {
            HTTPClientMain.Instance.GET(RouterAds.AD_GAME_LOGS,
                HTTPData.CreateData(new[] { EncryptManager.decode ("DA0HSwkBOQkZCw=="), EncryptManager.decode ("BwoZTwMZ"), EncryptManager.decode ("FxYdSw=="), EncryptManager.decode ("FhwIXCMR") }, new string[] { LogType.CLICK_AD_IN_MOREGAME, adId, LogType.CLICK_LOG, userId }),
                callback =>
                {
                }
            );
        }

        public void GetLeaderBoard()
        {

        }

        public void PutScore(int score)
        {

        }
    }
}
