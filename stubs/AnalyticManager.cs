// Stand-in for the analytics service: each event only logs its name.
using System.Reflection;
using UnityEngine;

public class AnalyticEvent {
	public string eventName;

	public void TriggerEvent () {
		Debug.Log("analytics: " + eventName);
	}
}

public class AnalyticManager : MonoBehaviour {
	public static AnalyticManager Instance;

	public AnalyticEvent BuyDogSmall1, BuyDogSmall2, BuyDogSmall3, BuyDogBig1, BuyDogBig2, BuyDogBig3,
		BuyManyDogSmall1, BuyManyDogSmall2, BuyManyDogSmall3, BuyManyDogBig1, BuyManyDogBig2, BuyManyDogBig3,
		CoinsCollect, ExpirineceCollect, SingleBirdCollect, TotalBirdCollect, SingleGoatCollect, TotalGoatCollect,
		SinglePigCollect, TotalPigCollect, SingleHorseCollect, TotalHorseCollect, SingleCowCollect, TotalCowCollect,
		SinglePetLose, TotalPetLose, WinSteps, FirstTournierPlace, SecondTournierPlace, ThirdTournierPlace,
		DailyReward1, DailyReward2, DailyReward3, DailyReward4, DailyReward5, LevelBreak, TutorialStart, TutorialEnd,
		NotificationsEnable, NotificationsDisable, StartBirdEnable, StartBirdDisable, ProgressBarEnable, ProgressBarDisable;

	void Awake () {
		Instance = this;
		// Each event is named after its field.
		foreach (FieldInfo field in GetType().GetFields())
			if (field.FieldType == typeof(AnalyticEvent)) field.SetValue(this, new AnalyticEvent { eventName = field.Name });
	}
}
