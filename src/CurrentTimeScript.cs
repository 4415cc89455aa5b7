using System;
using UnityEngine;

public class CurrentTimeScript : MonoBehaviour {
	public DateTime unbiasedTimerEndTimestamp;

	public void SetBigTimer (double seconds) {
		// The end moment comes from UnbiasedTime, not from DateTime.Now.
		unbiasedTimerEndTimestamp = UnbiasedTime.Instance.Now().AddSeconds(seconds);
	}
}
