/*
 * Declares plain enumerations for currencies, menu highlight arrow directions, task types, task
 * ranks and sub-difficulties, and reward kinds.
 */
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
/// <summary>
/// Empty is member zero, so an unset TaskType field defaults to Empty.
/// </summary>
public enum TaskType
{
    Empty,
    CoinsCollect,
    ExpirineceCollect,
    SingleBirdCollect,
    TotalBirdCollect,
    SingleGoatCollect,
    TotalGoatCollect,
    SinglePigCollect,
    TotalPigCollect,
    SingleHorseCollect,
    TotalHorseCollect,
    SingleCowCollect,
    TotalCowCollect,
    SinglePetLose,
    TotalPetLose,
    WinsRow,
    WinSteps,
    FirstTournierPlace,
    SecondTournierPlace,
    ThirdTournierPlace,
    TutorReward,
    DailyReward
}
public enum TaskRank
{
    Normal,
    Hard,
    Epic
}
public enum TaskSubDifficult
{
    Low,
    High
}
//порядок совпадает с порядком иконок награды
public enum RewardType
{
    /// <summary>
    /// Coins is zero and each later member is one higher, so inserting a member shifts the number
    /// of every member after it.
    /// </summary>
    Coins,
    Gems,
    VIP,
    DogSmall,
    DogBig,
    DogSmallThree,
    DogBigTwo
}
