/*
 * Serializable purchase data: required currency, amount added, and cost.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Purchase
{
    public CurrencyType NeedCurrencyType;
    public int addNumber;
    public float cost;
}
