using System.Collections.Generic;
using UnityEngine;

public class mainMenu : MonoBehaviour {
	public static mainMenu Instance;
	public GameObject MainWindowTab;
	public GameObject NewGameTab;
	// 0 is the coins shop, 1 the gems shop.
	[SerializeField]
	List<GameObject> CurrencyPanels = new List<GameObject>();
	[SerializeField]
	GameObject TasksWindow;
	// 0 is the rewards tab, 1 the tasks tab.
	[SerializeField]
	List<GameObject> TasksTabs = new List<GameObject>();

	void Awake () {
		Instance = this;
	}

	// The menu opens on its main window; the other windows wait to be shown.
	void Start () {
		NewGameTab.SetActive(false);
		TasksWindow.SetActive(false);
		ShowCurrencyPanel(-1);
	}

	public void ShowCurrencyPanel(int id) {
		for(int i = 0; i < CurrencyPanels.Count; i++) {
			CurrencyPanels[i].SetActive(i == id);
		}
	}

	public void ShowTasksPanel(int tab) {
		TasksWindow.SetActive(true);
		for(int i = 0; i < TasksTabs.Count; i++) {
			TasksTabs[i].SetActive(i == tab);
		}
	}

	/// <summary>
	/// Start button of the new-game screen: names and dresses the two opponents, then opens the
	/// match.
	/// </summary>
	public void StartGame() {
		GameProgress gp = PPSerialization.Load("Progress") as GameProgress;
		for(int i = 1; i <= 2; i++) {
			PlayerPrefs.SetString("EnemyAIName" + i, Names.Instance.NewRandomName() + "(" + gp.level + ")");
			PlayerPrefs.SetInt("EnemyAISkin" + i, Random.Range(0, SkinManager.Instance.Skins.Length));
		}
		UIBlackPatch.Instance.Appear("playScene2");
	}
}
