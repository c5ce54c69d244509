/*
 * An update popup for a newer game version, opened by TorronorAdManager.CheckVersionUpdate. It
 * shows the server's message and sends the player to the server's url on download. On cancel it
 * quits the app when the update is forced.
 */
using UnityEngine;
using System;

namespace Torronor
{
    public class TorronorPopupUpdate : SingletonGame<TorronorPopupUpdate>
    {
        public GameAd GameAd { get; set; }
        public static bool IsShow;
	    public UILabel txtMessage;

	    public void Show(GameAd gameAd) {
		
		    // Skipped while the exit popup is up, with no later retry.
		    if (TorronorPopupExit.IsShow) { return; }

		    // Uses world position, unlike the exit popup's localPosition.
		    transform.position = Vector3.zero;
		    GameAd = gameAd;
		    IsShow = true;
		    txtMessage.text = gameAd.gameConfig.message;

	    }

	    public void OnClickDownload() {
		
		    Application.OpenURL (GameAd.gameConfig.url);
		    Hide ();
	    }

	    public void OnCancel(Action callback) {

		    // With forceUpdate set, Quit is requested and Hide and the callback still run.
		    if (GameAd.gameConfig.forceUpdate) {
			    Application.Quit ();
		    }

		    Hide ();
		    if (callback != null) { callback();}
	    }

	    void Hide() {
		    transform.position = Vector3.one * 1500;
		    IsShow = false;
	    }

	    public void Custom(Action callback) {
		    if (callback != null) { callback();}
	    }

    }
}
