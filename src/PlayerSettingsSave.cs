using System;

[Serializable]
public class PlayerSettingsSave
{
	// Booster id per inventory slot, 0 for empty.
	public int[] boostersInSlots = new int[2];
}
