using UnityEngine;

//текущая валюта :монеты или гемы или "VIP" или "none"
public enum CurrencyType
{
    coins,
    gems,
    VIP,
    none
}
public enum MenuHighlightArrowDirection
{
    LeftTop,
    RightTop,
    LeftBottom,
    RightBottom,
    Left,
    Right,
    Top,
    Bottom
}
