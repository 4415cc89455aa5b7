// Stand-in for the cheat-proof clock asset: the moment the program started plus the engine's
// real-time clock, so time waited in the host moves game time too.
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

	public DateTime Now () {
		return started.AddSeconds(Time.realtimeSinceStartup);
	}
}
