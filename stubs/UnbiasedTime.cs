// Stand-in for the cheat-proof clock asset: the moment the run started plus the engine's
// real-time clock, so time waited in the host moves game time too. Like the asset, it never goes
// back: the last time it gave is kept with the save, and a run starts from the later of that and
// the wall clock.
using System;
using UnityEngine;

public class UnbiasedTime {
	static UnbiasedTime instance;
	readonly DateTime started = DateTime.Now;

	public static UnbiasedTime Instance {
		get {
			if (instance == null) instance = new UnbiasedTime();
			return instance;
		}
	}

	UnbiasedTime () {
		if (long.TryParse(PlayerPrefs.GetString("UnbiasedTime"), out long last) && last > started.Ticks)
			started = new DateTime(last, DateTimeKind.Local);
	}

	public DateTime Now () {
		DateTime now = started.AddSeconds(Time.realtimeSinceStartup);
		PlayerPrefs.SetString("UnbiasedTime", now.Ticks.ToString());
		return now;
	}
}
