/*
 * Serializable player progress: level starting at 1, experience, coins, gems, booster counts, slot
 * and tutorial flags, VIP end.
 */
using System;

[Serializable]
public class GameProgress
{
	public int level = 1;
	public int experience;
	public int coins;
	public int gems;
	// Index is booster id - 1.
	public int[] boosterCount = new int[4];
	public bool[] openedSlots = new bool[] { true, true };
	public bool[] tutorial = new bool[20];
	public DateTime VIPendTime;
	public int dailyScores;
}
