using System;
using UnityEngine;

/// <summary>
/// First object of every scene: creates each save that storage lacks, before any other Awake reads
/// it.
/// </summary>
public class SaveManager : MonoBehaviour {
	[Serializable]
	public class TimerStump {
		public DateTime stump;
	}

	void Awake () {
		if (!PlayerPrefs.HasKey("Progress")) PPSerialization.Save("Progress", new GameProgress(), false);
		if (!PlayerPrefs.HasKey("PlayerSettings")) PPSerialization.Save("PlayerSettings", new PlayerSettingsSave(), false);
		if (!PlayerPrefs.HasKey("Taskarium")) PPSerialization.Save("Taskarium", new Taskarium(), false);
		if (!PlayerPrefs.HasKey("DailyProgress")) PPSerialization.Save("DailyProgress", new DailyProgress(), false);
		if (!PlayerPrefs.HasKey("TournierLastTime")) {
			TimerStump timer = new TimerStump();
			timer.stump = UnbiasedTime.Instance.Now();
			PPSerialization.Save("TournierLastTime", timer, false);
		}
		PlayerPrefs.Save();
	}
}
