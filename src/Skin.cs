/*
 * Serializable shop data for one skin: its price and currency, required level, sprites and owned
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Skin
{
    public string name;
    public CurrencyType currency;
    public int costValue;
    public int needLevel;

    public List<Sprite> sprites;
    public bool bought;
}
