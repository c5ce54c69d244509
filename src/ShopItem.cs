/*
 * Drives one shop row for life, kame or power. It shows the next upgrade's coin price and which
 * level icons are owned, both looked up in ShopManager by the current stored level. A coin
 * purchase asks for confirmation, then pays with coins or, if there are too few, opens the in-app
 * panel. A successful in-app purchase also removes ads. Both routes call CheckBuyItem, which
 * raises the stored level, refreshes the row and plays ShopManager's fly-in effect toward the
 * newly earned icon. Power is stored in steps of 20, so its level is the stored value divided by
 * 20.
 */
using FacebookSample;
using Torronor;
using System.Collections.Generic;
using UnityEngine;
using PriviNex.Utils;
using DG.Tweening;

	
public class ShopItem : MonoBase {
	
	
	public string title;
	public int coin;
	public float money;
	public string sku;
	public ShopItemType type;
	public List<GameObject> iconList;
	public UILabel txtTitle;
	public UILabel txtCoin;
	public GameObject maxSprite;
	/// <summary>
	/// True while the fly-in effect runs; coin purchases open no confirmation until the effect's
	/// callback clears it.
	/// </summary>
	bool effectRun = false ;


	
	// Use this for initialization
	void Start () {
		txtTitle.text = title;
		txtCoin.text = coin.ToString();
		maxSprite.SetActive(false);
		LoadIcon();
	
	}
	
	public void OnClickBuyCoin() {
			
		if(IsMax()) {

			PopupConfirm.Instance.Show (EncryptManager.decode("NA4fQAMbCg=="), Constants.SHOP_MAX_ITEM, delegate
			                            {
				// At the cap, confirming does nothing beyond closing the popup.
				return;
			});
		} else {

			if(!effectRun)
			PopupConfirm.Instance.Show (EncryptManager.decode("IAADSAMHAA=="), Constants.SHOP_BUY_ITEM, delegate
			                            {
				// The price is read when yes is pressed, from the level at that moment.
				int buyCoin = (int)GetCoin ();
				if(buyCoin <= GameSharedPref.GetCoin()) {
					// Passes the price negated, matching the positive steps that CheckBuyItem
					// passes to SetLife, SetKame and SetPower.
					GameSharedPref.SetCoin(-buyCoin);
					CheckBuyItem ();
				} else {
					ShopManager.Instance.OnClickInApp ();
				}
			});
		}
	}
	
	public void OnClickBuyInApp() {
		if(IsMax()) {
			return;
		}
		// The SKU is looked up at the current level index; for example, stored life 3 selects
		// entry 3 of ShopManager's life SKU table.
		InAppManager.Instance.PurchaseProduct(GetSku(), delegate(PurchaseCallBack shop) {
			if(shop.success) {
				GoogleAnalyticManager.Instance.ReportEvent (EventCategory.InAppSuccess, EncryptManager.decode("IRoUDiMbLAAZTjRbAQwcXQRPAQcRDlk=") + GetSku());
				CheckBuyItem ();
				GameSharedPref.RemoveAds();
				AdmobManager.Instance.HideBanner ();
			} else {
				GoogleAnalyticManager.Instance.ReportEvent (EventCategory.InAppFail, EncryptManager.decode("IRoUDiMbLAAZTiFPCwMcSlccGRlEFA==") + GetSku());
			}
		}); 
	}
	
	public void CheckBuyItem() {
		if(type == ShopItemType.Life) {

			GameSharedPref.SetLife(1);
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.BuyLife, EncryptManager.decode("IRoUDiYcCxVJHRJNAQoKXVdV") + GameSharedPref.GetLife() + EncryptManager.decode("HxNNbQUcA1BT") + GameSharedPref.GetCoin());
		} else if(type == ShopItemType.Kame) {

			GameSharedPref.SetKame(1);
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.BuyKame, EncryptManager.decode("IRoUDiEUABVJHRJNAQoKXVdV") + GameSharedPref.GetKame() + EncryptManager.decode("HxNNbQUcA1BT") + GameSharedPref.GetCoin());
		}  else if(type == ShopItemType.Power) {

			GameSharedPref.SetPower(20);
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.BuyPower, EncryptManager.decode("IRoUDjoaGhUbThRbAQwcXQRPSA==") + GameSharedPref.GetPower() + EncryptManager.decode("HxNNbQUcA1BT") + GameSharedPref.GetCoin());
		}
		
		LoadIcon ();
		ShopManager.Instance.UpdateCoin ();
			effectRun = true;
		// The icon to animate sits at the new level minus one. For example, life raised to 4 uses
		// iconList[3]; its parent's first child is shrunk to zero and scaled back up when the
		// effect ends.
		if(type == ShopItemType.Life) {
			Transform icon = iconList[GameSharedPref.GetLife()-1].transform.parent ; 
				
				icon.GetChild(0).localScale = Vector3.zero ;
			
			ShopManager.Instance.EffectHeart(icon , delegate {
				icon.GetChild(0).DOScale (1f , 0.5f);
				effectRun = false ; 

			});
		} else if(type == ShopItemType.Kame) {
			Transform icon = iconList[GameSharedPref.GetKame()-1].transform.parent ;
			icon.GetChild(0).localScale = Vector3.zero ;

			ShopManager.Instance.EffectKame(icon , delegate {
				icon.GetChild(0).DOScale (1f , 0.5f);
				effectRun = false ; 
				
			});
		} else if(type == ShopItemType.Power) {
			// For example, power 80 after buying gives 80 / 20 - 1 = 3.
			Transform icon = iconList[GameSharedPref.GetPower() / 20 -1].transform.parent ;
			icon.GetChild(0).localScale = Vector3.zero ;
			
			ShopManager.Instance.EffectPower(icon , delegate {
				icon.GetChild(0).DOScale (1f , 0.5f);
				effectRun = false ; 
				
			});
		}


	}
	
	public void LoadIcon() {
		int index = 0;
		if(type == ShopItemType.Life) {
			index = GameSharedPref.GetLife();
			// Level 6 shows the max sprite. At 6 or more, the label gets fixed text instead of a
			// price, so the six-entry price table is read here only at indexes 0 to 5.
			if(index == 6 ){
				maxSprite.SetActive(true);
			}
			if(index >= 6 ) {
				txtCoin.text = EncryptManager.decode("Lg4V");
			}
			else {
				txtCoin.text = ShopManager.Instance.GetBuyCoin(type , index).ToString();
			}
		}
		else if(type == ShopItemType.Kame) {
			index = GameSharedPref.GetKame();
			if(index == 6 ){
				maxSprite.SetActive(true);
			}
			if(index >= 6 ) {
				txtCoin.text = EncryptManager.decode("Lg4V");
			}
			else {
				txtCoin.text = ShopManager.Instance.GetBuyCoin(type , index).ToString();
			}
		}
		else if(type == ShopItemType.Power) {
			index = GameSharedPref.GetPower() / 20;
			if(index == 6 ){
				maxSprite.SetActive(true);
			}
			if(index >= 6 ) {
				txtCoin.text = EncryptManager.decode("Lg4V");
			}
			else {
				txtCoin.text = ShopManager.Instance.GetBuyCoin(type , index).ToString();
			}
		}
		
		// Icons below the level are shown and the rest hidden; for example, level 2 shows
		// iconList[0] and [1].
		for(int i = 0 ; i < iconList.Count ; i ++) {
			if(i < index) {
				iconList[i].SetActive(true);
			} else {
				iconList[i].SetActive(false );
			}
		}
		
	}
	
	public string GetSku() {
		int index = 0;
		if(type == ShopItemType.Life) {
			index = GameSharedPref.GetLife();
			return ShopManager.Instance.GetSku(type , index);
		}
		else if(type == ShopItemType.Kame) {
			index = GameSharedPref.GetKame();
			return ShopManager.Instance.GetSku(type , index);
		}
		
		else if(type == ShopItemType.Power) {
			index = GameSharedPref.GetPower() / 20;
			return ShopManager.Instance.GetSku(type , index);
		}
		return string.Empty;
	}
	
	public float GetCoin() {
		int index = 0;

		if(type == ShopItemType.Life) {
			index = GameSharedPref.GetLife ();
			Debug.Log (EncryptManager.decode("Kz9NFA==") + ShopManager.Instance.GetBuyCoin(type , index));
			return ShopManager.Instance.GetBuyCoin(type , index);
		}
		else if(type == ShopItemType.Kame) {
			index = GameSharedPref.GetKame ();
			return ShopManager.Instance.GetBuyCoin(type , index);
		}
		else if(type == ShopItemType.Power) {
			index = GameSharedPref.GetPower () / 20;
			return ShopManager.Instance.GetBuyCoin(type , index);
		}
		return 0;  
		
	}
	
	/// <summary>
	/// The cap comes from GameSharedPref flags, separate from the level-6 test in LoadIcon.
	/// </summary>
	public bool IsMax() {
		if(type == ShopItemType.Life) {
			if(GameSharedPref.IsMaxLife) {
				return true ; 
			}
		} else if(type == ShopItemType.Kame) {
			if(GameSharedPref.IsMaxKame) {
				return true ; 
			}
		} else if(type == ShopItemType.Power) {
			if(GameSharedPref.IsMaxPower) {
				return true ; 
			}
		}
		return false ; 
	}
	
}
