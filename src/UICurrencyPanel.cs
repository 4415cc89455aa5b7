/*
 * Shows and changes the coins, gems and VIP end time kept in the saved "Progress" record. Each Add
 * method loads the record, changes one field, saves it with a flush and redraws both labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyPanel : MonoBehaviour {
	[SerializeField]
	Text CoinsText;
	[SerializeField]
	Text GemsText;

	void Start () {
		RefreshCurrency();
	}

	public void RefreshCurrency() {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		CoinsText.text = gp.coins.ToString();
		GemsText.text = gp.gems.ToString();
	}

	public void AddCoins(int value) {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		gp.coins += value;
		PPSerialization.Save("Progress", gp, true);
		RefreshCurrency();
	}

	public void AddGems(int value) {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		gp.gems += value;
		PPSerialization.Save("Progress", gp, true);
		RefreshCurrency();
	}

	/// <summary>
	/// VIP hours add to a running VIP, or start from now.
	/// </summary>
	public void AddVIP(int hours) {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		DateTime now = UnbiasedTime.Instance.Now();
		// If VIP ended yesterday, AddVIP(24) gives now plus 24 hours; if it runs to now plus 5
		// hours, it gives now plus 29.
		if(gp.VIPendTime < now) gp.VIPendTime = now;
		gp.VIPendTime = gp.VIPendTime.AddHours(hours);
		PPSerialization.Save("Progress", gp, true);
		RefreshCurrency();
	}
}
