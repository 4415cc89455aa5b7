/*
 * Serializable hero entry with a name, level, scores, Lucky value and VIP flag.
 */
using System;

[Serializable]
public class HeroForHall
{
	public string FullName;
	public int Level;
	public int Scores;
	public int Lucky;
	public bool VIP;
}
