/*
 * Shows progress toward the next level on a slider by counting owned animals weighted by exchange
 * costs. StartRecount computes the new value and shows the change on separate increase or decrease
 * fill layers. Update then waits two seconds before FinishRecount sets every layer to the new
 * value.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class progressBarScript : MonoBehaviour
{
	private bool inCountTime = false;
	float _timer = 0;

	float newProgress;

	RectTransform FillLayer;
	RectTransform FillIncLayer;
	RectTransform FillDecLayer;

	Slider progressBar;

	public Transform mainScript;
	public mainscript Prime;


	void Start()
	{
		GameProgress gp = PPSerialization.Load ("Progress") as GameProgress;
		// Hidden unless the ProgressBar pref is nonzero and the saved VIP end time is still in the
		// future.
		if(!PlayerPrefs.HasKey("ProgressBar") || PlayerPrefs.GetInt ("ProgressBar") == 0 || gp.VIPendTime < UnbiasedTime.Instance.Now()) {
			this.gameObject.SetActive (false);
			return;
		}
			
		Prime = Camera.main.GetComponent<mainscript>();
		if (mainScript == null) {
			mainScript = Prime.transform;
		}

		progressBar = this.GetComponent<Slider>();
		FillLayer = this.transform.Find ("Fill Area").Find ("Fill").GetComponent<RectTransform>();
		FillIncLayer = this.transform.Find ("Fill Area").Find ("Fill_inc").GetComponent<RectTransform>();
		FillDecLayer = this.transform.Find ("Fill Area").Find ("Fill_dec").GetComponent<RectTransform>();
	}

	void Update()
	{
		if (inCountTime) {
			if (_timer > 0) {
				_timer -= Time.deltaTime;
			} else {
				FinishRecount();
			}
		}
	}

	public void StartRecount()
	{
		if(!PlayerPrefs.HasKey("ProgressBar") || PlayerPrefs.GetInt ("ProgressBar") == 0) {
			return;
		}

		var newCountTime = progressBar.normalizedValue;

		int prevAnimalCount = 0;
		int animalCost = 1;
		int animalCountForNextLevel = 1;
		List<Animal> animalsList = new List<Animal>();
		if (mainScript.GetComponent<mainscript> () != null) {
			animalsList = mainScript.GetComponent<mainscript> ().animalsList;
		} else if (mainScript.GetComponent<enemyMainscript> () != null) {
			animalsList = mainScript.GetComponent<enemyMainscript> ().animalsList;
		}
		// Each tier's count is weighted by the product of the earlier exchange costs. With costs
		// 2, 3, 4 and counts 1, 1, 0, the owned total is 1*1 + 2*1 + 6*0 = 3 against a target of 1
		// + 2 + 6 = 9, giving 0.33; the last tier's cost is never added.
		for (int i = 0; i < Prime.animalsList.Count; i++) {
			prevAnimalCount += animalCost * animalsList [i].count;
			animalCost *= Prime.animalsList [i].exchangeCost;
			if (i != Prime.animalsList.Count - 1) {
				animalCountForNextLevel += animalCost;
			}
		}
			
		newProgress = (float)prevAnimalCount / animalCountForNextLevel;

		// On a drop, the decrease layer stays at the old value while the main and increase layers
		// show the new one, leaving the lost part visible. Each fillRect swap must come before its
		// value write.
		if (newProgress < newCountTime)
		{
			progressBar.fillRect = FillDecLayer;
			progressBar.normalizedValue = newCountTime;
			progressBar.fillRect = FillLayer;
			progressBar.normalizedValue = newProgress;
			progressBar.fillRect = FillIncLayer;
			progressBar.normalizedValue = newProgress;
		}
		else if (newProgress > newCountTime)
		{
			progressBar.fillRect = FillIncLayer;
			progressBar.normalizedValue = newProgress;
		}

		_timer = 2;
		inCountTime = true;
	}

	void FinishRecount()
	{
		inCountTime = false;

		progressBar.fillRect = FillIncLayer;
		progressBar.normalizedValue = newProgress;
		progressBar.fillRect = FillDecLayer;
		progressBar.normalizedValue = newProgress;
		progressBar.fillRect = FillLayer;
		progressBar.normalizedValue = newProgress;
	}
}
