// Stand-in for the billing service, which is not rebuilt: there is no store, so no price is ever
// pushed to the labels and nothing is ever paid.
using System.Collections.Generic;
using UnityEngine;

public class Purchaser : MonoBehaviour {
	public static Purchaser Instance;
	public List<IAPPriceLocalizer> PriceLocalizers = new List<IAPPriceLocalizer>();

	void Awake () {
		Instance = this;
	}

	public void AddPriceLocalizer (IAPPriceLocalizer localizer) {
		PriceLocalizers.Add(localizer);
	}

	public void RemovePriceLocalizer (IAPPriceLocalizer localizer) {
		PriceLocalizers.Remove(localizer);
	}
}
