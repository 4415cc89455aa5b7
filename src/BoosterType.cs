/*
 * Booster card in the inventory: if its type (typeId, 1-based into boosterCount) has stock,
 * selecting it makes it InventoryShop's ActiveBooster, moves the highlight frame to it and lets
 * the shop place it into a selected slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterType : MonoBehaviour {
	[SerializeField]
	GameObject ActiveFrame;
	InventoryShop inventoryScript;
	public int typeId;
	public Text count;

	void Start () {
		inventoryScript = transform.parent.parent.parent.GetComponent<InventoryShop>();
	}

	public void SetItActive (bool _on) {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		if (gp.boosterCount[typeId-1] <= 0) return;
		if (inventoryScript.ActiveBooster != null) inventoryScript.ActiveBooster.ActiveFrame.SetActive(false);
		inventoryScript.ActiveBooster = gameObject.GetComponent<BoosterType>();
		ActiveFrame.SetActive (_on);
		if(_on) {
			inventoryScript.SetBoosterAtPlace();
		}
	}
}
