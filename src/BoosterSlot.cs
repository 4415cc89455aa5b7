/*
 * Keeps one booster equip slot in step with saved progress and settings. The slot takes its index
 * from the last character of its GameObject name. It stores the chosen booster type (0 for empty)
 * in PlayerSettings.boostersInSlots and shows the matching child of Variants. It stays locked
 * until the saved level reaches LevelNeeded. Selecting it registers it with the InventoryShop
 * three parents up, which then places the selected booster.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoosterSlot : MonoBehaviour {
	[SerializeField]
	GameObject ActiveFrame;
	[SerializeField]
	List<GameObject> Variants = new List<GameObject>();
	InventoryShop inventoryScript;
	public int LevelNeeded;
	int levelIs;
	[SerializeField]
	Text lockText;

	void Awake () {
		inventoryScript = transform.parent.parent.parent.GetComponent<InventoryShop>();
		AutoClearSlot();
	}

	public void AutoClearSlot() {
		// The index is the name's last character minus one, so an object named Slot2 uses index 1;
		// only one character is read, so at most ten slots can be told apart.
		int id = System.Int32.Parse(transform.name.ToString().Substring(transform.name.ToString().Length-1,1)) - 1;
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		levelIs = gp.level;
		if (gp.openedSlots[id]) {
			PlayerSettingsSave settingSave = PPSerialization.Load("PlayerSettings") as PlayerSettingsSave;
			if(settingSave.boostersInSlots[id] == 0 || gp.boosterCount[settingSave.boostersInSlots[id]-1] <= 0) {
				// The visuals are reset directly as well, because ChangeBooster returns without
				// effect while the slot is locked or not opened.
				SetActiveBooster(0);
				ChangeBooster(0);
			}
		}
	}

	void Start () {
		// levelIs was already set by AutoClearSlot in Awake, which Unity runs before Start.
		if(levelIs >= LevelNeeded) {
			if(PlayerPrefs.GetInt("SlotOpenedEventLevel", 1) < LevelNeeded) {
				PlayerPrefs.SetInt("SlotOpenedEventLevel", LevelNeeded);
				PlayerPrefs.SetInt("HighlightGuards", 0);
			}
		}
	}

	void OnEnable() {
		AutoDisableLock();
		ChangeLockText();
	}

	public void AutoDisableLock() {
		int id = System.Int32.Parse(transform.name.ToString().Substring(transform.name.ToString().Length-1,1)) - 1;
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		PlayerSettingsSave settingSave = PPSerialization.Load("PlayerSettings") as PlayerSettingsSave;
		levelIs = gp.level;
		if(levelIs >= LevelNeeded) {
			if (settingSave.boostersInSlots[id] == 0) {
				Variants[0].SetActive(false);
			}
			else {
				ChangeBooster(settingSave.boostersInSlots[id]);
			}
		}
	}

	public void ChangeLockText() {
		lockText.text = TextSheetLoader.Instance.GetString("t_0043").Replace("#", LevelNeeded.ToString());
	}

	public void SetItActive (bool _on) {
		if(levelIs < LevelNeeded) return;
		if (inventoryScript.ActiveSlot != null) inventoryScript.ActiveSlot.ActiveFrame.SetActive(false);
		// Registering before SetBoosterAtPlace lets InventoryShop find this slot as the target.
		inventoryScript.ActiveSlot = gameObject.GetComponent<BoosterSlot>();
		ActiveFrame.SetActive(_on);
		if(_on) {
			inventoryScript.SetBoosterAtPlace();
		}
	}

	public void ChangeBooster(int _id) {
		if(levelIs < LevelNeeded) return;
		int id = System.Int32.Parse(transform.name.ToString().Substring(transform.name.ToString().Length-1,1)) - 1;
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		if(gp.openedSlots[id]) {
			// Id 0, meaning empty, is always allowed. Other ids need a positive count, at
			// boosterCount[_id-1].
			if(_id == 0 || gp.boosterCount[_id - 1] > 0) {
				PlayerSettingsSave settingSave = PPSerialization.Load("PlayerSettings") as PlayerSettingsSave;
				settingSave.boostersInSlots[id] = _id;
				SetActiveBooster(_id);
				PPSerialization.Save("PlayerSettings", settingSave, true);
			}
		}
	}

	void SetActiveBooster(int _id) {
		for(int i = 0; i < Variants.Count; i++) {
			bool isOn = false;
			// Exactly one variant stays visible: index 0 for an empty slot, otherwise the booster
			// type's own index.
			if(i == _id) isOn = true;
			Variants[i].SetActive(isOn);
		}
	}
}
