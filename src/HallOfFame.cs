/*
 * Runs a daily tournament table of the player and nine computer heroes. ChangeHeroes rolls the
 * heroes, GiveScoresToAI gives them points for the time since the saved TournierLastTime stamp,
 * and SortHeroesToPlaces ranks all ten into Places. A 24-hour round, kept in ActionStartTimer and
 * the ActionWorkTime pref, counts down on Clocks. When it ends, SetCloseDate rewards a top-three
 * player and starts a new round with new heroes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ActionStartTimer {
	public DateTime StartTime;
	public TimeSpan LastLeftTime;
	public DateTime EndTime;
}

public class HallOfFame : MonoBehaviour {
	CurrentTimeScript timer;
	public DateTime currentDate;
	ActionStartTimer actionTimer;
	int lastSecondsLeftStump;
	double oneRoundTimeoutInSeconds = 120;//120
	TimeSpan oneRoundTimeoutTimespan;
	[SerializeField]
	Color VIPcolor;
	string experienceTime;
	[SerializeField]
	List<Transform> Places = new List<Transform>();
	[SerializeField]
	List<Text> Clocks = new List<Text>();
	HeroForHall player = new HeroForHall();
	/// <summary>
	/// Before sorting, index 0 holds the player and 1 to 9 hold the saved heroes, so Places needs
	/// at least ten entries.
	/// </summary>
	HeroForHall[] AllPlayers = new HeroForHall[10];
	[SerializeField]
	TasksPanel taskPanel;

	void Start () {
		// 86400 seconds is one day. It is set first because GiveScoresToAI and GetTime, both
		// reached from Start, add it to dates.
		oneRoundTimeoutTimespan = new TimeSpan (0,0,86400);
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		player.FullName = PlayerPrefs.GetString("PlayerName");
		if(gp != null) {
			player.Level = gp.level;
			player.Scores = gp.dailyScores;
		}
		timer = GetComponent<CurrentTimeScript>();
		// A missing or non-1 flag means no hero set exists yet, so one is rolled and shown;
		// otherwise points for the time away are added, and that path sorts too.
		if(!PlayerPrefs.HasKey("Heroes chosen") || PlayerPrefs.GetInt("Heroes chosen") != 1) {
			ChangeHeroes();
			SortHeroesToPlaces();
		}
		else {
			GiveScoresToAI();
		}
		SaveLoadActionTime();
	}

	public void SortHeroesToPlaces() {
		HeroForHall[] heroes =  PPSerialization.Load("Heroes") as HeroForHall[];
		for(int i = 1; i < AllPlayers.Length; i++) {
			AllPlayers[i] = heroes[i-1];
		}
		player.VIP = GetVIPName();
		AllPlayers[0] = player;
		for(int i = 0; i < AllPlayers.Length; i++) {
			for(int j = i+1; j < AllPlayers.Length; j++) {
				// A swap happens whenever a later entry scores higher, which leaves the array in
				// descending order, so index 0 is first place.
				if(AllPlayers[i].Scores < AllPlayers[j].Scores) {
					HeroForHall temp = AllPlayers[i];
					AllPlayers[i] = AllPlayers[j];
					AllPlayers[j] = temp;
				}
			}
		}
		
		for(int i = 0; i < AllPlayers.Length; i++) {
			Transform place = Places[i];
			SetPlayerAtPlace(place, i+1, AllPlayers[i].FullName + "(" + AllPlayers[i].Level + ")", AllPlayers[i].Scores, AllPlayers[i].VIP);
			
			place.Find("Back").GetComponent<Image>().color = varsGlob.usualHeroColor;
			place.Find("Name").GetComponent<Text>().color = varsGlob.usualHeroNameColor;
			place.Find("Scores").GetComponent<Text>().color = varsGlob.usualHeroNameColor;
			
			if (AllPlayers[i].VIP) {
				place.Find("Name").GetComponent<Text>().color = varsGlob.VIPcolor;
				place.Find("Scores").GetComponent<Text>().color = varsGlob.VIPcolor;
			}
			// Reference comparison, so the frame marks only the player's own row; the colors above
			// override those SetPlayerAtPlace just set.
			place.Find("PlayerFrame").gameObject.SetActive(AllPlayers[i] == player);
		}
		
		// The top three rows get their own backgrounds after the loop has reset every row to the
		// usual color.
		Places[0].Find("Back").GetComponent<Image>().color = varsGlob.TasksInnerVars.BackEpic;
		Places[1].Find("Back").GetComponent<Image>().color = varsGlob.TasksInnerVars.BackHard;
		Places[2].Find("Back").GetComponent<Image>().color = varsGlob.TasksInnerVars.BackUsual;
	}

	void ChangeHeroes() {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		gp.dailyScores = 0;
		player.Scores = 0;
		PPSerialization.Save("Progress", gp, true);
		HeroForHall[] heroes = new HeroForHall[9];
		for(int i = 0; i < heroes.Length; i++) {
			heroes[i] = new HeroForHall();
			heroes[i].FullName = Names.Instance.NewRandomName();
			// Integer Random.Range excludes its maximum: Lucky is 1 to 54, Level is 1 to 99, and
			// VIP holds for 20 of the 99 possible rolls.
			heroes[i].Lucky = UnityEngine.Random.Range(1, 55);
			heroes[i].Level = UnityEngine.Random.Range(1,100);
			heroes[i].VIP = UnityEngine.Random.Range(1,100) >= 80;
			heroes[i].Scores = 0;
		}

		// Lucky indices are drawn from 1 to 8; the loop redraws the second one up to 1000 times so
		// the two differ.
		int lucky1 = UnityEngine.Random.Range(1,heroes.Length);
		int lucky2 = UnityEngine.Random.Range(1,heroes.Length);
		int counterr = 0;
		while(lucky2 == lucky1 && counterr < 1000) {
			lucky2 = UnityEngine.Random.Range(1,heroes.Length);
			counterr++;
		}
		counterr = 0;
		heroes[lucky1].Lucky *= 2;
		heroes[lucky2].Lucky *= 2;
		int unlucky = 0;
		while(unlucky == lucky1 || unlucky == lucky2 && counterr < 1000) {
			unlucky = UnityEngine.Random.Range(1,heroes.Length);
			counterr++;
		}
		// Lucky 0 turns every score gain of this hero into 0.
		heroes[unlucky].Lucky = 0;
		PPSerialization.Save("Heroes", heroes, true);
		PlayerPrefs.SetInt("Heroes chosen", 1);
		SaveManager.TimerStump saveTimer = PPSerialization.Load("TournierLastTime") as SaveManager.TimerStump;
		// The stamp is set to the start of today, so the first GiveScoresToAI counts from
		// midnight.
		saveTimer.stump = UnbiasedTime.Instance.Now().Date;
		PPSerialization.Save("TournierLastTime", saveTimer, true);
		lastSecondsLeftStump = 86400;
		PlayerPrefs.SetInt("PreviosSecondsSaveForAIScores", lastSecondsLeftStump);
	}
	
	void GiveScoresToAI() {
		SaveManager.TimerStump saveTimer = PPSerialization.Load("TournierLastTime") as SaveManager.TimerStump;
		DateTime currenTime = UnbiasedTime.Instance.Now();
		// Elapsed time is capped at the end of the stamp's day: with a stamp at 23:00 and the time
		// now 10:00 the next day, only 3600 seconds count.
		if(currenTime > saveTimer.stump.Date + oneRoundTimeoutTimespan) {
			currenTime = saveTimer.stump.Date + oneRoundTimeoutTimespan;
		}
		int currentSaveSeconds = (int)(currenTime - saveTimer.stump).TotalSeconds;
		// The stamp moves to now, so each call pays only for the time since the previous one, and
		// seconds beyond whole ticks are dropped.
		saveTimer.stump = UnbiasedTime.Instance.Now();
		PPSerialization.Save("TournierLastTime", saveTimer, true);
		// A negative span means the clock reads earlier than the stamp. A new hero set is rolled,
		// its stamp becomes today's midnight, and scoring runs again.
		if(currentSaveSeconds <= -1) {
			PlayerPrefs.SetInt("Heroes chosen", 1);
			ChangeHeroes();
			GiveScoresToAI();//means new tourn were started
		}
		else {
			int scoresPerTick = 243;
			HeroForHall[] heroes = PPSerialization.Load("Heroes") as HeroForHall[];
			int secondsPerTick = 350;
			if(heroes != null && currentSaveSeconds > secondsPerTick)
			for(int j = 0, iTimes = currentSaveSeconds / secondsPerTick; j < iTimes; j++) {
				for (int i = 0; i < heroes.Length; i++) {
					// Range(0, 3) gives 0, 1 or 2. For example, roll 2 and Lucky 52 add (int)(2 *
					// 243 * 0.2) = 97 points. There is one tick per whole 350 seconds, and none
					// unless more than 350 seconds have passed.
					int addScores = (int)(UnityEngine.Random.Range(0, 3) * scoresPerTick * (heroes[i].Lucky / 260f));
					heroes[i].Scores += addScores;
				}
			}
			PPSerialization.Save("Heroes", heroes, true);
			SortHeroesToPlaces();
		}
	}

	void SetPlayerAtPlace(Transform _obj, int Place, string Name, int Scores, bool VIP) {
		_obj.Find("Name").GetComponent<Text>().text = Place + "." + Name;
		_obj.Find("Scores").GetComponent<Text>().text = Scores.ToString();

		if(VIP) {
			_obj.Find("Name").GetComponent<Text>().color = VIPcolor;
			_obj.Find("Scores").GetComponent<Text>().color = VIPcolor;
		}
		else {
			_obj.Find("Name").GetComponent<Text>().color = Color.white;
			_obj.Find("Scores").GetComponent<Text>().color = Color.white;
		}
	}

	void SaveLoadActionTime() {
		actionTimer = PPSerialization.Load("actionStartTime") as ActionStartTimer;
		if (actionTimer == null) actionTimer = new ActionStartTimer();
		StartCoroutine(GetTime());
	}

	void DecTimer(){
		// TotalHours keeps whole days in the hour count, so 26h 3m shows as 26:03:00.
		TimeSpan deltaPos = actionTimer.EndTime - UnbiasedTime.Instance.Now();
		int hours = (int)deltaPos.TotalHours;
		int mins = deltaPos.Minutes;
		int seconds = deltaPos.Seconds;
		experienceTime = "" + hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + seconds.ToString("D2");
		// While time is left and the round is marked running, this reschedules itself every second
		// through Invoke and saves the timer; otherwise it closes the round.
		if (deltaPos > TimeSpan.Zero && PlayerPrefs.GetInt("ActionWorkTime") == 1) {
			PPSerialization.Save("actionStartTime", actionTimer, true);
			Invoke("DecTimer", 1f);
			SetVisualTimers();
		} else {
			SetCloseDate();
		}
	}

	void SetupTimerLabel () {
		TimeSpan deltaPos = actionTimer.EndTime - UnbiasedTime.Instance.Now();
		int hours = (int)deltaPos.TotalHours;
		int mins = deltaPos.Minutes;
		int seconds = deltaPos.Seconds;
		experienceTime = "" + hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + seconds.ToString("D2");
		if (deltaPos > TimeSpan.Zero && PlayerPrefs.GetInt("ActionWorkTime") == 1) {
			// Pending invokes are cancelled so that only one DecTimer chain runs.
			CancelInvoke();
			Invoke("DecTimer", 1f);
			SetVisualTimers();
		} else {
			SetCloseDate();
		}
	}

	IEnumerator TimerUpdate (Text _obj) {
		while(actionTimer.EndTime - UnbiasedTime.Instance.Now() > TimeSpan.Zero) {
			TimeSpan deltaPos = actionTimer.EndTime - UnbiasedTime.Instance.Now();
			int hours = (int)deltaPos.TotalHours;
			int mins = deltaPos.Minutes;
			int seconds = deltaPos.Seconds;
			_obj.text = "" + hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + seconds.ToString("D2");
			// The wait uses real time, so the countdown keeps going when timeScale changes.
			yield return new WaitForSecondsRealtime(1);
		}
		SetCloseDate();
	}

	void SetVisualTimers() {
		for(int i = 0; i < Clocks.Count; i++) {
			Clocks[i].text = experienceTime;
		}
		
	}
	
	IEnumerator GetTime() {
		// No key means the first round ever, which starts with EndTime at the next midnight. Value
		// 1 means a round is running, so only the countdown resumes. Value 0 means the round is
		// closed.
		if(!PlayerPrefs.HasKey("ActionWorkTime")) {
			PlayerPrefs.SetInt("ActionWorkTime", 1);
			currentDate = timer.unbiasedTimerEndTimestamp;
			actionTimer.StartTime = UnbiasedTime.Instance.Now().Date;
			actionTimer.EndTime = UnbiasedTime.Instance.Now().Date + oneRoundTimeoutTimespan;
			timer.SetBigTimer(oneRoundTimeoutInSeconds);
			ChangeHeroes();
			GiveScoresToAI();
			StartCoroutine(TimerUpdate(Clocks[0]));
		} 
		else if(PlayerPrefs.GetInt("ActionWorkTime") == 1) {
			StartCoroutine(TimerUpdate(Clocks[0]));
		}
		else if(PlayerPrefs.GetInt("ActionWorkTime") == 0) {
			
			if(actionTimer.EndTime <= UnbiasedTime.Instance.Now()) {
				PlayerPrefs.SetInt("ActionWorkTime", 1);
				currentDate = timer.unbiasedTimerEndTimestamp;
				actionTimer.StartTime = UnbiasedTime.Instance.Now().Date;
				timer.SetBigTimer(oneRoundTimeoutInSeconds);
				actionTimer.EndTime = UnbiasedTime.Instance.Now().Date + oneRoundTimeoutTimespan;
				ChangeHeroes();
				GiveScoresToAI();
				StartCoroutine(TimerUpdate(Clocks[0]));
			} 
			else {
				// With the key deleted, the nested GetTime takes the first branch and starts a new
				// round at once, because GetTime has no yield before its work.
				PlayerPrefs.DeleteKey("ActionWorkTime");
				StartCoroutine(GetTime());
			}
			
		}
		PPSerialization.Save("actionStartTime", actionTimer, true);
		yield break;
	}

	void GiveRewards() {
		for(int i = 0; i < 3; i++) {
			// This relies on AllPlayers still holding the sorted order of the round that ended;
			// only ranks 0 to 2 earn a reward.
			if(AllPlayers[i] == player) {
				AddReward(i);
				break;
			}
		}
	}

	void AddReward(int rank) {
		SingleTask task = new SingleTask();
		switch(rank) {
		case 0:
			task.difficult = TaskSubDifficult.High;
			task.rank = TaskRank.Epic;
			task.type = TaskType.FirstTournierPlace;
			break;
		case 1:
			task.difficult = TaskSubDifficult.High;
			task.rank = TaskRank.Hard;
			task.type = TaskType.SecondTournierPlace;
			break;
		case 2:
			task.difficult = TaskSubDifficult.Low;
			task.rank = TaskRank.Hard;
			task.type = TaskType.ThirdTournierPlace;
			break;
		}
		Taskarium taskarium = PPSerialization.Load ("Taskarium") as Taskarium;
		// Offline, the reward task is queued in Taskarium.RewardOnConnect and saved; online, it
		// goes straight to the tasks panel.
		if(!varsGlob.NetConnection) {
			taskarium.RewardOnConnect.Add(task);
			PPSerialization.Save("Taskarium", taskarium, true);
		}
		else {
			taskPanel.GenerateRewardWithSave(task);
		}
	}

	void SetCloseDate() {
		// Rewards are given first, while AllPlayers still ranks the ended round. ChangeHeroes and
		// SortHeroesToPlaces then reset and reorder it, and GetTime, finding ActionWorkTime 0,
		// starts the next round.
		GiveRewards();
		timer.SetBigTimer(oneRoundTimeoutInSeconds);
		PlayerPrefs.SetInt("ActionWorkTime", 0);
		ChangeHeroes();
		SortHeroesToPlaces();
		StartCoroutine(GetTime());
	}

	public bool GetVIPName() {
		// Returns whether the VIP period ends later than now.
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		return gp.VIPendTime > UnbiasedTime.Instance.Now();
	}
}
