/*
 * Serializable record of menu-visit and day counters with the last day's date.
 */
using System;

[Serializable]
public class DailyProgress
{
	public int totalMenuVizits;
	public DateTime lastDay;
	public int currentDay;
	public int totalCurrentDay;
}
