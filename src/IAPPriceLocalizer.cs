/*
 * Shows a store price on a UI Text. Each instance registers with Purchaser in Awake and
 * unregisters in OnDestroy, and Localize writes the price string it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPPriceLocalizer : MonoBehaviour {

    [SerializeField] private Text priceLbl;
    public string productId;

    private void Awake()
    {
        if (priceLbl == null)
        {
            priceLbl = this.GetComponentInChildren<Text>();
        }

        Purchaser.Instance.AddPriceLocalizer(this);
    }

    private void OnDestroy()
    {
        Purchaser.Instance.RemovePriceLocalizer(this);
    }

    public void Localize(string localizedPrice)
    {
        // A null or empty price is ignored, so the label keeps its previous text.
        if (priceLbl != null && !string.IsNullOrEmpty(localizedPrice))
        {
            priceLbl.resizeTextForBestFit = true;

            // A price containing the yen sign switches the label to the font TextSheetLoader
            // returns for JP main.
            if (localizedPrice.Contains("¥"))
            {
                priceLbl.font = TextSheetLoader.Instance.GetFontFromLang("JP", FontLang.main);
                priceLbl.resizeTextForBestFit = true;
            }
            else
            {
                priceLbl.resizeTextForBestFit = true;
            }

            priceLbl.text = localizedPrice;
        }
    }
}
