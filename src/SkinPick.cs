/*
 * Drives one skin tile in the shop. Start wires the button to SkinShop.SetActiveSkin, fills in the
 * price and, shortly after, the unlock-level text. The remaining public methods toggle the frame,
 * check colour, lock and buy button to show the picked, unlocked and bought states.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkinPick : MonoBehaviour
{
	public int SkinId;

	[SerializeField] private Button BuyButton;

	[SerializeField] private GameObject PickedObj;
	[SerializeField] private GameObject Miniframe;
	[SerializeField] private GameObject Lock;
	[SerializeField] private Image PickedCheck;
	[SerializeField] private Color checkStartColor;
		
	private void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(ButtonPickSkin);

		// Skipped when no SkinShop exists or SkinId falls outside the Skins array.
		if (SkinShop.Instance != null && SkinManager.Instance.Skins.Length > SkinId) {
			SetPrice (SkinManager.Instance.Skins [SkinId].currency, SkinManager.Instance.Skins [SkinId].costValue);
			// Delayed 0.01 s through Invoke, which finds the method by its name, so renaming
			// ReplaceUnlock breaks this call.
			Invoke ("ReplaceUnlock", 0.01f);
		}
	}
		
	public void ButtonPickSkin()
	{
		if (SkinShop.Instance != null) {
			SkinShop.Instance.SetActiveSkin (SkinId);
		}
	}

	public void PickSkin ()
	{
		Miniframe.SetActive (true);
		PickedCheck.color = Color.white;
	}

	public void BuySkin ()
	{
		if (SkinShop.Instance != null) {
			SkinShop.Instance.TryBuySkin (SkinId);
		}
	}

	public void UnlockSkin ()
	{
		Lock.SetActive (false);
		BuyButton.gameObject.SetActive (true);
	}

	public void UnpickSkin ()
	{
		Miniframe.SetActive (false);
		PickedCheck.color = checkStartColor;
	}

	public void SetSkinBought ()
	{
		BuyButton.gameObject.SetActive (false);
		PickedObj.SetActive (true);
		// A bought skin also hides the picked frame and restores the starting check colour.
		UnpickSkin ();
	}

	public void SetPrice(CurrencyType currency, int _value)
	{
		// Relies on the button's hierarchy: child 0 is the price Text, and child 1 holds the coin
		// icon followed by the gem icon.
		BuyButton.transform.GetChild(0).GetComponent<Text>().text = _value.ToString();
		switch (currency)
		{
			case CurrencyType.coins:
				BuyButton.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
				BuyButton.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
				break;
			case CurrencyType.gems:
				BuyButton.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
				BuyButton.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}

	public void ReplaceUnlock ()
	{
		Text _text = Lock.transform.GetComponentInChildren<Text>();
		if (_text != null && SkinManager.Instance.Skins.Length > SkinId) {
			_text.text = TextSheetLoader.Instance.GetString("t_0041").Replace("#", SkinManager.Instance.Skins[SkinId].needLevel.ToString());
		}
	}
}
