using UnityEngine;
using PriviNex.Utils;
using PriviNex;
using System.Collections.Generic;
using DG.Tweening;
using Torronor;

/// <summary>
/// Shows the boss-finish reward. Show lights starNumber stars and saves the count. Below 5 stars,
/// it slides the button up after 3 seconds; ShowMainFull does the same after 2 seconds and hides
/// the light. OnClickRecieve does nothing until one of those delays sets IsClick.
/// </summary>
public class PopupFinishBoss : SingletonGame<PopupFinishBoss> {

	public Transform buttonTouch ; 
	public GameObject lightS ; 
	public GameObject mainFull ; 
	public List<GameObject> stars ; 

	bool IsClick ; 

	public void Show(int starNumber) {

		for(int i = 1 ; i <= starNumber ; i ++) {
			if(i == starNumber) {
				stars[i-1].SetActive(true);
			} else if(i < starNumber) {
				stars[i-1].SetActive(true);
				Destroy ( stars[i-1].GetComponent<TweenAlpha>());
				Destroy(stars[i-1].GetComponent<TweenScale>());
				Color c = stars[i-1].GetComponent<UIWidget>().color;
				stars[i-1].GetComponent<UIWidget>().color = new Color(c.r , c.g, c.b , 1);
			}
		}



		GameSharedPref.SetRecieveKillBoss (starNumber);

		if(starNumber < 5) {
			DOTween.Sequence().AppendInterval(3).AppendCallback (delegate {
				
				buttonTouch.DOLocalMoveY(-293 , 0.5f);
				IsClick = true ; 
				
			});
		}

		
		
	}

	public void ShowLight() {
		lightS.SetActive(true);
	}

	public void ShowMainFull() {
		mainFull.SetActive (true);
		DOTween.Sequence().AppendInterval(2).AppendCallback (delegate {
			
			buttonTouch.DOLocalMoveY(-293 , 0.5f);
			lightS.SetActive(false);
			IsClick = true ; 
			
		});
	}

	
	public void OnClickRecieve() {
		if(!IsClick) return;
		gameObject.SetActive (false);
		UIMainManager.Instance.ShowPopupVictory ();
	}
}
