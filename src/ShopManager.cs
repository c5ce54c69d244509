/*
 * Runs the shop scene. On start it shows the stored coin total and a banner ad. It also holds the
 * per-level price and SKU tables that ShopItem reads by type and current level. Two panels slide
 * sideways along the shared curve to switch between the coin shop and the in-app shop. The three
 * Effect methods grow a given icon, fly it to the centre and then onto a target icon, move it back
 * to a fixed spot and call back 0.2 seconds later.
 */
using System;
using UnityEngine;

using FacebookSample;
using Torronor;
using DG.Tweening;


/// <summary>
/// control scene Shop
/// </summary>
public class ShopManager : SingletonGame<ShopManager> {
	public UILabel txtCoin ; 
	public Transform shop ; 
	public Transform shopInApp ; 
	public GameObject buttonShop ; 
	
	public Transform IconHeart ;
	public Transform IconKame ;
	public Transform IconPower ;
	
	public AnimationCurve animCurve ; 
	
	/// <summary>
	/// Six entries, indexed by the current level 0 to 5. Indexes 0 and 1 are zero; for example,
	/// life at level 3 costs 3000 coins.
	/// </summary>
	float[] coinHeart = {0 , 0 , 1000 , 3000 , 10000 , 25000};
	float[] coinKame = {0 , 0 , 500 , 2200 , 9000 , 40000};
	float[] coinPower = {0 , 0 , 400 , 2400 , 12000 , 70000};
	
	float[] inAppsHeart = {0 , 0 , 0.99f , 1.99f , 5.99f , 19.99f};
	float[] inAppsKame = {0 , 0 , 0.99f , 2.99f , 8.99f , 26.99f};
	float[] inAppsPower = {0 , 0 , 0.99f , 3.99f , 15.99f , 63.99f};
	/// <summary>
	/// The SKU tables use the same index; empty entries, such as life levels 0 to 2, have no
	/// product.
	/// </summary>
	string[] skuinAppsHeart = { string.Empty , string.Empty , string.Empty, EncryptManager.decode("ChsIQ15MVBE=") , EncryptManager.decode("ChsIQ1hBVEkI") , EncryptManager.decode("ChsIQ1tHWUlQDw==") };
	string[] skuinAppsKame = { string.Empty , string.Empty , EncryptManager.decode("ChsIQ1pMVBE="), EncryptManager.decode("ChsIQ1hMVBE=") , EncryptManager.decode("ChsIQ1JMVBE=") , EncryptManager.decode("ChsIQ1hDVEkI") };
	string[] skuinAppsPower = { string.Empty , string.Empty , EncryptManager.decode("ChsIQ1pMVBE=") , EncryptManager.decode("ChsIQ1lMVBE=") , EncryptManager.decode("ChsIQ1tAVEkI")  , EncryptManager.decode("ChsIQ1xGVEkI") };
	
	
	
	
	void Start () {
		UpdateCoin ();
		AdmobManager.Instance.ShowBanner ();
		GoogleAnalyticManager.Instance.LogScreen (ScreenTrack.ShopScene.ToString());
	}

	public void UpdateCoin() {
		txtCoin.text = GameSharedPref.GetCoin ().ToString ();
	}

	public void OnClickBack() {

		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		Application.LoadLevel (EncryptManager.decode("LgoDWzkWCB4M"));
	}
	
	public void OnClickBackShop() {
		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		buttonShop.SetActive(false);
		// Slides the in-app panel 1500 units right while the shop returns to the centre.
		// OnClickInApp does the reverse and shows the back button only after its move ends.
		shopInApp.DOLocalMoveX(1500 , 0.6f).SetEase (animCurve);
		shop.DOLocalMoveX(0 , 0.6f).SetEase (animCurve);
	}
	
	public void OnClickInApp() {
		SoundManager.Instance.PlaySound (EncryptManager.decode("ARoZWgUbMhMFBwRF")); 
		shopInApp.DOLocalMoveX(0 , 0.6f).SetEase (animCurve).OnComplete (delegate {
			buttonShop.SetActive (true);
		
			
		});
		shop.DOLocalMoveX(-1500 , 0.6f).SetEase (animCurve);
	}
	
	/// <summary>
	/// The index must lie in 0 to 5, the length of each table, or the array access throws; any
	/// other type gets 0.
	/// </summary>
	public float GetBuyCoin(ShopItemType type , int index) {
		if(type == ShopItemType.Life) {
			return coinHeart[index];
		}else if(type == ShopItemType.Kame) {
			return coinKame[index];
		}
		else if(type == ShopItemType.Power) {
			return coinPower[index];
		}
		return 0;
	}
	
	public float GetBuyInApp(ShopItemType type , int index) {
		if(type == ShopItemType.Life) {
			return inAppsHeart[index];
		} else if(type == ShopItemType.Kame){
			return inAppsKame[index];
		}
		else if(type == ShopItemType.Power){
			return inAppsPower[index];
		}
		return 0;
	}
	
	public string GetSku(ShopItemType type , int index) {
		if(type == ShopItemType.Life) {
			return skuinAppsHeart[index];
		}
		else if(type == ShopItemType.Kame){
			return skuinAppsKame[index];
		}
		else if(type == ShopItemType.Power){
			return skuinAppsPower[index];
		}
		return string.Empty;
	}
	
	public void EffectHeart(Transform icon , Action callback) {
		Sequence moveSeq = DOTween.Sequence ();
		// Grows to 100 over 2 seconds, then shrinks to 20 from the 2-second mark, in step with the
		// first 2-second move below.
		IconHeart.DOScale (100 , 2);
		IconHeart.DOScale (20 , 0.5f).SetDelay (2);
		
			// Flies to the centre over 2 seconds, then 0.5 seconds to the target's local position.
			// On arrival it goes back to its start point, and the callback runs 0.2 seconds later;
			// there ShopItem scales the icon back up and clears its effect flag.
			moveSeq.Append(IconHeart.DOLocalMove(Vector3.zero , 2)).Append (IconHeart.DOLocalMove(icon.localPosition , 0.5f).OnComplete (delegate {
				IconHeart.localPosition = new Vector3(-622 , -597);
				DOTween.Sequence().AppendInterval(0.2f).AppendCallback (delegate {
					if(callback != null) callback();
				});
			}));
	}
	
	/// <summary>
	/// Same timing as EffectHeart, using the kame icon.
	/// </summary>
	public void EffectKame(Transform icon , Action callback) {
		Sequence moveSeq = DOTween.Sequence ();
		IconKame.DOScale (100 , 2);
		IconKame.DOScale (20 , 0.5f).SetDelay (2);
		
		moveSeq.Append(IconKame.DOLocalMove(Vector3.zero , 2)).Append (IconKame.DOLocalMove(icon.localPosition , 0.5f).OnComplete (delegate {
			IconKame.localPosition = new Vector3(-622 , -597);
			DOTween.Sequence().AppendInterval(0.2f).AppendCallback (delegate {
				if(callback != null) callback();
			});
			
		}));
	}
	
	/// <summary>
	/// Same timing again, for the power icon.
	/// </summary>
	public void EffectPower(Transform icon , Action callback) {
		Sequence moveSeq = DOTween.Sequence ();
		IconPower.DOScale (100 , 2);
		IconPower.DOScale (20 , 0.5f).SetDelay (2);
		
		moveSeq.Append(IconPower.DOLocalMove(Vector3.zero , 2)).Append (IconPower.DOLocalMove(icon.localPosition , 0.5f).OnComplete (delegate {
			IconPower.localPosition = new Vector3(-622 , -597);
			DOTween.Sequence().AppendInterval(0.2f).AppendCallback (delegate {
				if(callback != null) callback();
			});
			
		}));
	}
}
