/*
 * Sets up a shop offer button and forwards its purchase to the scene's ItemsShop. On Start it
 * shows the product icon, the price and the coin or gem mark from buyParameters; BuyBoosters
 * passes those same values on unchanged.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class BoosterBuyEvent
{
    public int boosterId;
    public int addCount;
    public int costValue;
    public CurrencyType currencyType;
}

public class BoosterBuyButton : MonoBehaviour {

    public BoosterBuyEvent buyParameters;

    void Start()
    {
        // boosterId is 1-based. For example, id 3 activates only child 2 of ProdIcons. An id
        // outside 1..4 leaves all four icons hidden.
        for (int i = 0; i < 4; i++) transform.Find("ProdIcons").GetChild(i).gameObject.SetActive(buyParameters.boosterId-1 == i);
        transform.Find("ButtonBuy").Find("Price").GetComponent<Text>().text = buyParameters.costValue.ToString();
        switch (buyParameters.currencyType){
            case CurrencyType.coins:
                transform.Find("ButtonBuy").Find("Currencies").GetChild(0).gameObject.SetActive(true);
                transform.Find("ButtonBuy").Find("Currencies").GetChild(1).gameObject.SetActive(false);
                break;
            case CurrencyType.gems:
                transform.Find("ButtonBuy").Find("Currencies").GetChild(1).gameObject.SetActive(true);
                transform.Find("ButtonBuy").Find("Currencies").GetChild(0).gameObject.SetActive(false);
                break;
        }
    }

    public void BuyBoosters()
    {
        // The scene is searched for an ItemsShop on every click.
        FindObjectOfType<ItemsShop>().BuyBooster(buyParameters.boosterId, buyParameters.addCount, buyParameters.costValue, buyParameters.currencyType);
    }
}
