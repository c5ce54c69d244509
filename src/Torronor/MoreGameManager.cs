/*
 * Fills a grid with promoted games on a separate more-games screen. Start requests the list for
 * this user and game, logs a view when a non-empty reply arrives, and passes the parsed entries to
 * ShowMoreGame. ShowMoreGame creates one item per game and starts an icon download for each. The
 * back button loads the scene named by TorronorAdManager.moregamebackScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torronor
{
    public class MoreGameManager : Singleton<MoreGameManager>
    {
	    public MoreGameItem item;
	    public MoreGameItem itemP;
	    public UIGrid grid;
	    public ScreenType screenType;

	    void Start() {
		    HTTPClientMain.Instance.GET(RouterAds.GET_MOREGAMES, 
		                                HTTPData.CreateData(new[] { EncryptManager.decode("FhwIXCMR"), EncryptManager.decode("BA4ASyMR") }, new[] { SingletonGame<TorronorAdManager>.Instance.userId, SingletonGame<TorronorAdManager>.Instance.gameId }),
		                                callback => {
			    // An empty reply leaves the grid empty and logs no view.
			    if (callback.json != null && callback.json!= string.Empty) {
				    SingletonGame<TorronorAdManager>.Instance.PutViewMoreGame();
				    var adList = JsonUtils.ParserDataFromJsonString<GameAdData> (callback.json);
                        ShowMoreGame(adList.data.ToList());
			    }
		    }
		    );

		    // The reply is handled in the callback above, so the banner is hidden at once, before
		    // the list arrives.
		    Singleton<AdmobManager>.Instance.HideBanner();
	    }

	    public void ShowMoreGame(List<GameAd> list) {
	
		    for (int i = 0; i < list.Count; ++i) {
			    // Landscape uses item as the template; any other screen type uses itemP.
			    var obj = NGUITools.AddChild (grid.gameObject, screenType == ScreenType.Landscape ? item.gameObject : itemP.gameObject);
			    MoreGameItem itemGame = obj.GetComponent<MoreGameItem>();
			    itemGame.url = list [i].url;
			    itemGame.adId = list [i]._id;
			    itemGame.txtName.text = list [i].gameName;
			    StartCoroutine (DownloadIcon (itemGame.image, list [i].icon));
		    }

		    // Reposition runs once after all items exist; icons fill in later as their downloads
		    // finish.
		    grid.Reposition ();
	    }

	    IEnumerator DownloadIcon(UITexture icon, string url) {
		
		    var www = new WWW (url);
		    yield return www;

		    var shader = Shader.Find(EncryptManager.decode ("NgEBRx5aOQIIABReAx0cQANPMQMIQREJBQ=="));
		    if (shader != null)
		    {
			    icon.mainTexture = www.texture;
		    }
	
	    }

	    public void OnClickBack() {
		    Application.LoadLevel (SingletonGame<TorronorAdManager>.Instance.moregamebackScene);
	    }

    }
}
