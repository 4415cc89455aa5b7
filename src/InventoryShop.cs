/*
 * Pairs a chosen booster card with a chosen slot. BoosterType and BoosterSlot register themselves
 * in ActiveBooster and ActiveSlot, and SetBoosterAtPlace, once both are set, writes the booster
 * into the slot and clears the selection. CheckAutoAdvice runs at Start and sets PlayerPrefs
 * highlight values for newly unlocked or empty slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryShop : MonoBehaviour {
	[HideInInspector]
	public BoosterType ActiveBooster;
	[HideInInspector]
	public BoosterSlot ActiveSlot;
	[SerializeField]
	List<BoosterType> BoosterVariants = new List<BoosterType>();
	public List<BoosterSlot> BoosterSlots = new List<BoosterSlot>();

	void Start () {
		CheckAutoAdvice();
	}

	public void CheckAutoAdvice() {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		PlayerSettingsSave settingSave = PPSerialization.Load("PlayerSettings") as PlayerSettingsSave;
		int lvlis = gp.level;
		for(int i = 0; i < BoosterSlots.Count; i++) {
			if(BoosterSlots[i].LevelNeeded <= lvlis) {
				if( PlayerPrefs.GetInt("SlotOpenedEventLevel", 1) < BoosterSlots[i].LevelNeeded) {
					// LevelNeeded - 1 stays below LevelNeeded, so this branch runs again on later
					// checks until BoosterSlot.Start raises the value.
					PlayerPrefs.SetInt("SlotOpenedEventLevel", BoosterSlots[i].LevelNeeded -1);
					PlayerPrefs.SetInt("HighlightGuards", 60);
					HighLightMenuNeedButtons.Instance.ReSetPoints();
				}else if(settingSave.boostersInSlots[i] == 0) {
					PlayerPrefs.SetInt("HighlightGuards", 20);
					HighLightMenuNeedButtons.Instance.ReSetPoints();
				}
			}
		}
	}

	public void SetBoosterAtPlace () {
		if(ActiveBooster != null && ActiveSlot != null) {
			int bootersId = 0;
			for(int i = 0; i < BoosterVariants.Count; i++) {
				// The booster id is the card's list position plus one; it stays 0 if the card is
				// not in the list.
				if(BoosterVariants[i] == ActiveBooster) bootersId = i+1;
			}
			PlayerSettingsSave settingSave = PPSerialization.Load("PlayerSettings") as PlayerSettingsSave;
			// Types 1 and 3 form one group and types 2 and 4 another; before placing, slots 0 and
			// 1 are emptied of any type from the new booster's group.
			if(bootersId == 1 || bootersId == 3) {
				if(settingSave.boostersInSlots[0] == 1 || settingSave.boostersInSlots[0] == 3) BoosterSlots[0].ChangeBooster(0);
				if(settingSave.boostersInSlots[1] == 1 || settingSave.boostersInSlots[1] == 3) BoosterSlots[1].ChangeBooster(0);
			}
			if(bootersId == 2 || bootersId == 4) {
				if(settingSave.boostersInSlots[0] == 2 || settingSave.boostersInSlots[0] == 4) BoosterSlots[0].ChangeBooster(0);
				if(settingSave.boostersInSlots[1] == 2 || settingSave.boostersInSlots[1] == 4) BoosterSlots[1].ChangeBooster(0);
			}
			BoosterSlots[0].AutoDisableLock();
			BoosterSlots[1].AutoDisableLock();
			ActiveSlot.ChangeBooster(bootersId);
			// The selections are nulled only after these calls, because each SetItActive registers
			// its object as the active one again.
			ActiveBooster.SetItActive(false);
			ActiveSlot.SetItActive(false);
			ActiveBooster = null;
			ActiveSlot = null;
		}
	}
}
