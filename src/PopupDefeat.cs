/*
 * Handles the defeat screen. Show stops the music, plays a sound, hides the joystick and shows the
 * coins eaten this run. It also reports a level-fail event built from world, level, coins,
 * remaining time and the stored life, kame and power. Home, map and replay each play a click
 * sound, show an interstitial ad and load a scene. The shop button allows one relife per game: if
 * GameManager's checkRelife is already set, it shows a notice. Otherwise it shows a video ad or,
 * if none is ready, an interstitial, then respawns the player; with neither ad ready it shows
 * another notice.
 */
using UnityEngine;
using PriviNex.Utils;
using Torronor;

public class PopupDefeat : SingletonGame<PopupDefeat> {

	public UILabel txtCoin;
	public Transform panelButton ;
	public UIGrid gridButton;

	public void Show() {
		SoundManager.Instance.StopAllMusic ();
		SoundManager.Instance.PlaySound (EncryptManager.decode("BwoLSwsB")); 
		ControllerManager.Instance.HideJoyStick ();
		txtCoin.text = ControllerManager.Instance.totalCoinEat.ToString() ;
		GoogleAnalyticManager.Instance.ReportEvent (EventCategory.LevelFail , EncryptManager.decode("LwobSwZVKxEAAgJKQlU=") + GameSharedPref.GetCurrentWorld() + "-" + GameSharedPref.GetCurrentLevel() + EncryptManager.decode("HxNNbQUcA1AsDxMOWA==") + ControllerManager.Instance.totalCoinEat + EncryptManager.decode("HxNNegMYCFBT") + Utils.ConvertSecondToTimer(LevelManager.Instance.GetTimeRemaining ()) + EncryptManager.decode("HxNNYgMTCFBT") + GameSharedPref.GetLife () + EncryptManager.decode("HxNNZQsYCFBT") + GameSharedPref.GetKame() + EncryptManager.decode("HxNNfgUCCAJJVA==") + GameSharedPref.GetPower());
		
		
	}

	public void OnClickHome() {
		AdmobManager.Instance. ShowInterstitial();
		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		Application.LoadLevel (EncryptManager.decode("LgoDWzkWCB4M"));
	}

	public void OnClickMap() {
		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		AdmobManager.Instance. ShowInterstitial();
		Application.LoadLevel (EncryptManager.decode("Lg4dfQkQAxU="));
	}

	public void OnClickReplay() {
		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		AdmobManager.Instance. ShowInterstitial();
		GoogleAnalyticManager.Instance.ReportEvent (EventCategory.ClickReplayGameDefeat , EncryptManager.decode("LwobSwZVVw==") + GameManager.Instance.level);
		Application.LoadLevel (EncryptManager.decode("Lg4EQC0UABU6DQJABw=="));
	}

	public void OnClickShop() {
		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		GoogleAnalyticManager.Instance.ReportEvent (EventCategory.ClickRelifeInDefeatScreen , EncryptManager.decode("LwobSwZVVw==") + GameManager.Instance.level);
		// checkRelife is set in both ad branches, so any later press in the same game lands here.
		if(GameManager.Instance.checkRelife) {
			PopupConfirm.Instance.Show (EncryptManager.decode("NA4fXAMbCg==") , EncryptManager.decode("MAAfXBNUTSkGG0dNAwFZQRkDC0wWSxUFFxZTBg0ACk1eDwdNBBwcCQ==") , null , null );
		} else if(AdmobManager.Instance.CheckVideo()) {
			// The flag is set before the ad is shown, so the relife is used up whether or not the
			// ad is watched to the end.
			GameManager.Instance.checkRelife = true ; 
			AdmobManager.Instance.ShowVideo();
			// Hides this popup and its parent before the respawn, so the play view shows again.
			gameObject.SetActive(false);
			transform.parent.gameObject.SetActive(false) ; 
			// Takes a new player from the pool at the begin point's position. The follow camera
			// then targets it and the controller takes it over before relife and the life reset
			// run.
			Songoku songoku = PoolUtils.Spawn<Songoku> ( EncryptManager.decode("MAADSQUeGCAFDx5LEA==") , BeginPoint.Instance.newPosition() , Quaternion.identity); 
			SmoothFollow.Instance.SetTarget(songoku.transform);
			SmoothFollow.Instance.ActiveCamera ();
			ControllerManager.Instance.SetController (songoku);
			ControllerManager.Instance.Relife();
			ControllerManager.Instance.ResetLife ();
			SoundManager.Instance.PlayMusic(EncryptManager.decode("MBsMSQ8qLw=="));
		} else if(AdmobManager.Instance.CheckInter()) {
			// Same respawn as the video branch, used only when no video is ready but an
			// interstitial is.
			GameManager.Instance.checkRelife = true ; 
			AdmobManager.Instance.ShowInterstitial ();
			gameObject.SetActive(false);
			transform.parent.gameObject.SetActive(false) ; 
			Songoku songoku = PoolUtils.Spawn<Songoku> ( EncryptManager.decode("MAADSQUeGCAFDx5LEA==") , BeginPoint.Instance.newPosition() , Quaternion.identity); 
			SmoothFollow.Instance.SetTarget(songoku.transform);
			SmoothFollow.Instance.ActiveCamera ();
			ControllerManager.Instance.SetController (songoku);
			ControllerManager.Instance.Relife();
			ControllerManager.Instance.ResetLife ();
			SoundManager.Instance.PlayMusic(EncryptManager.decode("MBsMSQ8qLw=="));
		}
		else {
			// No ad of either kind is available, so the flag stays unset and the player can try
			// again later.
			PopupConfirm.Instance.Show (EncryptManager.decode("NA4fXAMbCg==") , EncryptManager.decode("MAAfXBNUTTMIAEBaQhsWDgUKBAUSS0MNFVMHAQoQTxlHBxA=") , null , null );
		}
	}
}
