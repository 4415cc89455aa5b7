/*
 * Skin shop screen: each SkinPick is redrawn from the level in the saved "Progress" record and
 * from SkinManager's bought flags and active id. Buying checks level and balance, subtracts the
 * cost, marks the skin bought, saves the record with a flush, then redraws the picks and the
 * currency labels. Choosing a skin stores its id under "ActiveSkin" and tells every active
 * SkinHelper to reset its sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinShop : MonoBehaviour {
	public static SkinShop Instance;
	[SerializeField]
	List<SkinPick> Picks = new List<SkinPick>();
	[SerializeField]
	UICurrencyPanel Currencies;

	void Awake () {
		Instance = this;
	}

	void Start () {
		RedrawPicks();
	}

	// Bought skins lose the buy button, skins within the level are unlocked, the active one is picked.
	void RedrawPicks () {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		foreach (SkinPick pick in Picks) {
			Skin skin = SkinManager.Instance.Skins[pick.SkinId];
			if (gp.level >= skin.needLevel) pick.UnlockSkin();
			if (skin.bought) pick.SetSkinBought();
			if (pick.SkinId == SkinManager.Instance.ActiveSkinId) pick.PickSkin();
			else pick.UnpickSkin();
		}
	}

	public void SetActiveSkin (int id) {
		if (!SkinManager.Instance.Skins[id].bought) return;
		PlayerPrefs.SetInt("ActiveSkin", id);
		RedrawPicks();
		foreach (SkinHelper helper in FindObjectsOfType<SkinHelper>()) {
			helper.SetActualSprite();
		}
	}

	/// <summary>
	/// Short of money, the shop of that currency opens instead.
	/// </summary>
	public void TryBuySkin (int id) {
		Skin skin = SkinManager.Instance.Skins[id];
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		// Skins already owned, or above the player's level, cannot be bought.
		if (skin.bought || gp.level < skin.needLevel) return;
		if (skin.currency == CurrencyType.coins) {
			if (gp.coins < skin.costValue) {
				// With 60 coins and a cost of 100, the coins shop (panel 0) opens and nothing is
				// spent.
				mainMenu.Instance.ShowCurrencyPanel(0);
				return;
			}
			gp.coins -= skin.costValue;
		} else if (skin.currency == CurrencyType.gems) {
			if (gp.gems < skin.costValue) {
				mainMenu.Instance.ShowCurrencyPanel(1);
				return;
			}
			gp.gems -= skin.costValue;
		}
		SkinManager.Instance.SetBought(id);
		PPSerialization.Save("Progress", gp, true);
		RedrawPicks();
		Currencies.RefreshCurrency();
	}
}
