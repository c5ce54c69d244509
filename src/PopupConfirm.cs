/*
 * Runs one reusable yes/no popup. Show turns on the fade, sets the title and message, stores up to
 * two callbacks and plays the open tweens forward. A button handler runs the matching stored
 * callback, if there is one, and then Hide plays the tweens backward. Only the latest callbacks
 * are kept, so a second Show before a click replaces the first pair.
 */
using UnityEngine;
using PriviNex.Utils;
using Torronor;
using System;
using DG.Tweening;

public class PopupConfirm : SingletonGame<PopupConfirm> {

	public UILabel txtTitle;
	public UILabel txtMessage;
	public GameObject panelPopup ; 
	public GameObject fade ; 

	System.Action OnYesActionP;
	System.Action OnNoActionP;

	public TweenPosition tweenPosition ; 
	public TweenAlpha tweenAlpha ; 
	                         

	// Use this for initialization
	void Start () {
		fade.SetActive (false);
	}

  	public void Show(string title , string message ,  Action OnYesAction ) {
		Show (title, message , OnYesAction , null);
	}

	public void Show (string title , string message , System.Action OnYesAction , System.Action OnNoAction) {
		fade.SetActive (true);
		txtTitle.text = title;
		txtMessage.text = message;
		OnYesActionP = OnYesAction;
		OnNoActionP = OnNoAction;
		tweenPosition.Play (true);
		tweenAlpha.Play (true);
	}

	public void Hide() {

		tweenAlpha.PlayReverse ();
		tweenPosition.PlayReverse ();
		// Waits the position tween's duration so the fade stays on until the popup has slid out.
		DOTween.Sequence().AppendInterval(tweenPosition.duration).AppendCallback (delegate {
			fade.SetActive (false);
		});
	}

	
	public void OnClickYes () {
		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		if(OnYesActionP != null) OnYesActionP();
		Hide();
	}
	
	public void OnClickNo () {

		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		if(OnNoActionP != null) OnNoActionP();
		Hide();
	}
	
	/// <summary>
	/// Exit runs the no callback as No does, but without the click sound.
	/// </summary>
	public void OnClickExit() {
		
		if(OnNoActionP != null) OnNoActionP();
		Hide();
	}
	
}
