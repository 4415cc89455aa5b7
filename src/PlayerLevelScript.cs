/*
 * Shows the player's level, experience and progress bar. Each level needs 500 times its number in
 * experience. AddVisualExperience saves the new level and experience at once, then animates the
 * labels up to that result over 1.2 seconds in 30 steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelScript : MonoBehaviour {
	public static PlayerLevelScript Instance;
	[SerializeField]
	Text PlayerLevel;
	[SerializeField]
	Text PlayerExp;
	[SerializeField]
	Image PlayerExpBar;
	string textForLevel;

	void Start () {
		Instance = this;
		ReSetLevelText();
	}

	public void ReSetLevelText () {
		textForLevel = TextSheetLoader.Instance.GetString("t_0048");
		StartCoroutine(SetVisualLevel());
	}

	public IEnumerator AddVisualExperience (int addExp) {
		GameProgress progress = PPSerialization.Load("Progress") as GameProgress;
		int currentLvl = progress.level;
		int currentExp = progress.experience;
		int needExp = CalculateLevelExperience(currentLvl);
		float timer = 1.2f;
		int steps = 30;
		int shadowAddExp = addExp;
		// Example: at level 1 with 400 exp, gaining 300 against a need of 500 spends 100 to finish
		// level 1 and leaves 200 at level 2, which needs 1000. A total exactly equal to the need
		// stays at the current level, because the test is strictly greater.
		if(progress.experience + addExp > needExp) {
			while(progress.experience + shadowAddExp > needExp) {
				shadowAddExp -= needExp - progress.experience;
				progress.experience = 0;
				progress.level++;
				needExp = CalculateLevelExperience(progress.level);
			}
		}
		if(shadowAddExp < 0) shadowAddExp = 0;
		progress.experience += shadowAddExp;
		// needExp goes back to the starting level's need, because the animation replays the gain
		// from the old level.
		needExp = CalculateLevelExperience(currentLvl);
		PPSerialization.Save("Progress", progress, true);
		int finalExp = currentExp + addExp;
		int showExp = currentExp;
		for(int i = 0; i < steps; i++) {
			yield return new WaitForSecondsRealtime(timer/steps);
			// Integer division drops the remainder. The final step snaps to finalExp before the
			// level check, so a level crossed by the remainder is still shown.
			showExp += i == steps - 1 ? finalExp - showExp : addExp / steps;
			if(showExp > needExp) {
				showExp -= needExp;
				finalExp -= needExp;
				currentLvl++;
				needExp = CalculateLevelExperience(currentLvl);
				PlayerLevel.text = textForLevel.Replace("#", currentLvl.ToString());
			}
			PlayerExp.text = "" + showExp + "/" + needExp;
			PlayerExpBar.fillAmount = (float)showExp/ needExp;
		}
	}

	IEnumerator SetVisualLevel() {
		GameProgress progress = PPSerialization.Load("Progress") as GameProgress;
		int lvl = progress.level;
		int exp = progress.experience;
		int lastExp = CalculateLevelExperience(lvl);
		PlayerLevel.text = textForLevel.Replace("#", lvl.ToString());
		PlayerExp.text = "" + exp + "/" + lastExp;
		PlayerExpBar.fillAmount = (float)exp/ lastExp;
		yield break;
	}

	/// <summary>
	/// For example, level 3 needs 1500.
	/// </summary>
	public static int CalculateLevelExperience(int currentLvl = 1) {
		int getExp = 500;
		getExp *= currentLvl;
		return getExp;
	}
}
