// Stand-in for the phone's local notifications: it keeps what is pending (kind or channel, fire
// time) in a list and logs each call, so what the game schedules can be read. Like the phone, it
// schedules nothing while the player has switched notifications off.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UseNotification : MonoBehaviour {
	public static UseNotification Instance;

	public class Pending {
		public string kind;
		public DateTime fireTime;
	}

	public List<Pending> Notifications = new List<Pending>();

	void Awake () {
		Instance = this;
	}

	// Nothing is scheduled while the settings' switch is off (a missing key counts as on).
	void Schedule (string kind, double seconds) {
		if (PlayerPrefs.GetInt("notifOn", 1) == 0) {
			Debug.Log("notification: " + kind + " not scheduled, notifications are off");
			return;
		}
		Notifications.RemoveAll(n => n.kind == kind);
		Notifications.Add(new Pending { kind = kind, fireTime = UnbiasedTime.Instance.Now().AddSeconds(seconds) });
		Debug.Log("notification: " + kind + " in " + (int)seconds + " s");
	}

	public void ScheduleSimple () {
		Schedule("Simple", 86400);
	}

	public IEnumerator FreeCoinsNotification (float delay) {
		yield return new WaitForSecondsRealtime(delay);
		Schedule("FreeCoins", 86400);
	}

	public IEnumerator FreeGemsNotification (float delay) {
		yield return new WaitForSecondsRealtime(delay);
		Schedule("FreeGems", 86400);
	}

	public IEnumerator DailyRewardNotification (float delay) {
		yield return new WaitForSecondsRealtime(delay);
		Schedule("DailyReward", 86400);
	}

	public void NewTaskNotification (double seconds, int channel) {
		Schedule("Task" + channel, seconds);
	}

	public void ClearTasksNotifications () {
		Notifications.RemoveAll(n => n.kind.StartsWith("Task"));
		Debug.Log("notification: task channels cleared");
	}

	public void CancelAll () {
		Notifications.Clear();
		Debug.Log("notification: all cancelled");
	}
}
