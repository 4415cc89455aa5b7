/*
 * Sells boosters and shows their stock. BuyBooster checks the chosen currency, takes the cost,
 * adds the boosters through AddBooster, logs the purchase and refreshes the counters and currency
 * panel. Without enough funds it opens a currency panel instead. Booster ids are 1-based here,
 * while boosterCount and the Boosters list are indexed from 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemsShop : MonoBehaviour {
	public static ItemsShop Instance;

	[SerializeField]
	UICurrencyPanel Currencies;
	[SerializeField]
	List<BoosterType> Boosters = new List<BoosterType>();
	[SerializeField]
	GameObject BuyBoostersWindow;

	void Start () {
		Instance = this;
		ReSetBoostersCounters();
	}

	public void ReSetBoostersCounters() {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		if(gp != null) {
			for(int i = 0; i < Boosters.Count; i++) {
				string text = TextSheetLoader.Instance.GetString("t_0045");
				// Boosters[i] shows boosterCount[i], the stock of booster type i+1, placed where
				// the text template has #.
				Boosters[i].count.text = text.Replace("#", gp.boosterCount[i].ToString());
			}
		}
	}


	public void BuyBooster (int _id, int addCount, int cost, CurrencyType currencyType) {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		bool isBuyAble = (currencyType == CurrencyType.gems && gp.gems >= cost) || (currencyType == CurrencyType.coins && gp.coins >= cost);
		if (gp != null && isBuyAble) {
			if(currencyType == CurrencyType.gems) gp.gems -= cost;
			else gp.coins -= cost;
			// Progress is saved before AddBooster, which loads its own copy; saving afterwards
			// would write back the old booster count.
			PPSerialization.Save("Progress", gp, true);

			AddBooster(_id, addCount);
			if(AnalyticManager.Instance != null) {
				AnalyticLogBoosterBuy(_id, addCount);
			}

			BuyBoostersWindow.SetActive(false);
			ReSetBoostersCounters();
			Currencies.RefreshCurrency();
		}
		else {
			print(_id);
			// Booster ids 1 and 2 open currency panel 0, and higher ids open panel 1.
			if(_id < 3)
				mainMenu.Instance.ShowCurrencyPanel(0);
			else
				mainMenu.Instance.ShowCurrencyPanel(1);
		}
	}
	
	private void AnalyticLogBoosterBuy(int id, int count) {
		// Each booster id has three pack sizes, each with its own event; any other id and count
		// pair logs nothing.
		switch (id)
		{
		case 1:
			if( count == 3 ) {
				AnalyticManager.Instance.BuyDogSmall1.TriggerEvent();
			} else if( count == 10 ) {
				AnalyticManager.Instance.BuyDogSmall2.TriggerEvent();
			} else if( count == 30 ) {
				AnalyticManager.Instance.BuyDogSmall3.TriggerEvent();
			}
			break;
		case 2:
			if( count == 3 ) {
				AnalyticManager.Instance.BuyDogBig1.TriggerEvent();
			} else if( count == 10 ) {
				AnalyticManager.Instance.BuyDogBig2.TriggerEvent();
			} else if( count == 30 ) {
				AnalyticManager.Instance.BuyDogBig3.TriggerEvent();
			}
			break;
		case 3:
			if( count == 10 ) {
				AnalyticManager.Instance.BuyManyDogSmall1.TriggerEvent();
			} else if( count == 30 ) {
				AnalyticManager.Instance.BuyManyDogSmall2.TriggerEvent();
			} else if( count == 90 ) {
				AnalyticManager.Instance.BuyManyDogSmall3.TriggerEvent();
			}
			break;
		case 4:
			if( count == 10 ) {
				AnalyticManager.Instance.BuyManyDogBig1.TriggerEvent();
			} else if( count == 30 ) {
				AnalyticManager.Instance.BuyManyDogBig2.TriggerEvent();
			} else if( count == 90 ) {
				AnalyticManager.Instance.BuyManyDogBig3.TriggerEvent();
			}
			break;
			
		}
	}
	
	public void AddBooster(int id, int number) {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		gp.boosterCount[id-1] += number;
		PPSerialization.Save("Progress", gp, true);
		ReSetBoostersCounters();

		SoundController.instanse.Play_bought();
	}

	public void ShowBuyMenu(int _id) {
		BuyBoostersWindow.SetActive(true);
		foreach(Transform child in BuyBoostersWindow.transform.Find("Types")) child.gameObject.SetActive(false);
		// Only the child of Types at position _id-1 is shown, so booster 1 uses the first child.
		BuyBoostersWindow.transform.Find("Types").GetChild(_id-1).gameObject.SetActive(true);
	}
}
