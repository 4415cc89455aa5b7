/*
 * Plays an opponent's turn. TryExchange lights the frame and starts a coroutine that buys dogs,
 * trades each animal tier into the next through ExchangeAnimal, buys dogs again and calls
 * DropDices, pausing stepTimer between actions. Counts come from the opponent's animalsList and
 * rates from the parallel Prime.animalsList. HighLevel selects computed trade counts instead of
 * coin flips.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;


public class enemyAI : MonoBehaviour {

	private enemyMainscript thisMainscript;

	public bool HighLevel = false;
	[HideInInspector]
	public float stepTimer = 0.2f;

	void Start () {
		thisMainscript = GetComponent<enemyMainscript>();
	}
	public void TryExchange (){	
		thisMainscript.SetFrameActive (true);
		StartCoroutine (TryExchangeAnimated (HighLevel));
	}

	IEnumerator TryExchangeAnimated (bool HardAI = false){

		TryBuyDogs (HardAI);
		yield return new WaitForSeconds (stepTimer);

		int _counter = 0;
		if (!HardAI) {
			// Stops before the last tier, since tier i trades into tier i + 1. A tier is
			// considered only when it holds at least exchangeCost + 1 animals.
			for (int i = 0; i < thisMainscript.animalsList.Count - 1; i++) {     //loop
				Animal tempAnimal = thisMainscript.animalsList [i];
				if (tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost + 1) {
					if (i != 1) {
						// Random.Range(0, 10) >= 5 is a 50% coin flip. The trade also happens
						// whenever CanBuyAll holds, or for tier 0 when tier 1 is empty and the
						// first dog is not owned.
						if (UnityEngine.Random.Range (0, 10) >= 5 || CanBuyAll () || i == 0 && thisMainscript.animalsList [1].count == 0 && !thisMainscript.isDog1) {   //normal exchange 
							thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
							yield return new WaitForSeconds (stepTimer);
						}
						if (!thisMainscript.isDog2 && !CanBuyAll () && i == 2 && tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost + 1) {
							thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
							yield return new WaitForSeconds (stepTimer);
						}
					} else {
						// Unless CanBuyAll holds, tier 1 trades only on a coin flip, and only with
						// the second dog or at least four batches on hand.
						if (((thisMainscript.isDog2 || tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost * 4) && UnityEngine.Random.Range (0, 10) >= 5) || CanBuyAll ()) {   //normal exchange 
							thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
							yield return new WaitForSeconds (stepTimer);
						}
					}


					if (tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost * 10) {    //multiple exchange
						// The int Range excludes its upper bound: count 60 at cost 6 gives
						// Range(5, 9), so 5 to 8 extra trades.
						int times = UnityEngine.Random.Range (5, tempAnimal.count / thisMainscript.Prime.animalsList [i].exchangeCost - 1);
						for (int j = 0; j < times; j++) {     //multiple loop
							thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
							yield return new WaitForSeconds (stepTimer);
						}
					}
				}

				// Decrementing i revisits the same tier while everything is affordable and the
				// tier still qualifies. _counter caps the loop at about 1000 passes.
				if (CanBuyAll () && tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost + 1) {  // try exchange again
					i--;
				}
				_counter++;
				if (_counter > 1000)
					break;
			}
		} else {
			for (int i = 0; i < thisMainscript.animalsList.Count - 1; i++) {     //loop
				Animal tempAnimal = thisMainscript.animalsList [i];
				if (tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost + 1) {
					if (CanBuyAll ()) {   //normal exchange 
						thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
						yield return new WaitForSeconds (stepTimer);
					} else {
						if (i == 0) {
							int topCount = 80;
							int cycleCounter = 0;
							// Tier 0 trades once when this holds, and above 80 it trades the
							// surplus in batches: count 92 at cost 6 gives (92 - 80) / 6 = 2
							// trades.
							if (tempAnimal.count > topCount || (tempAnimal.count > thisMainscript.Prime.animalsList [i].exchangeCost * 5 && thisMainscript.animalsList [1].count % 2 == 0 || (thisMainscript.animalsList [1].count == 0 || !thisMainscript.isDog1))) {   //normal exchange 
								cycleCounter = 1;
								if (tempAnimal.count > topCount)
									cycleCounter = (tempAnimal.count - topCount) / thisMainscript.Prime.animalsList [i].exchangeCost;
							}

							for (int j = 0; j < cycleCounter;j++) {
								thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
								yield return new WaitForSeconds (stepTimer);
							}
						}

						if (i == 1) {
							int topCount = thisMainscript.Prime.animalsList [i].exchangeCost * 5;
							int cycleCounter = 0;
							// While tier 2 is empty, tier 1 trades 2 * cost2 + 1 times if it holds
							// that many batches beyond five. With cost2 of 3 that is 7 trades,
							// because multiplying and then dividing by cost1 cancels.
							if (tempAnimal.count - topCount > thisMainscript.Prime.animalsList [1].exchangeCost * (thisMainscript.Prime.animalsList [2].exchangeCost * 2 + 1 - thisMainscript.animalsList [2].count) && thisMainscript.animalsList [2].count == 0)
								
								cycleCounter = thisMainscript.Prime.animalsList [1].exchangeCost * (thisMainscript.Prime.animalsList [2].exchangeCost * 2 + 1 - thisMainscript.animalsList [2].count) / thisMainscript.Prime.animalsList [1].exchangeCost;
							else if (thisMainscript.isDog2 && tempAnimal.count > topCount) {   //normal exchange 
								cycleCounter = (tempAnimal.count - topCount) / thisMainscript.Prime.animalsList [i].exchangeCost;
							}


							for (int j = 0; j < cycleCounter;j++) {
								thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
								yield return new WaitForSeconds (stepTimer);
							}
						}

						if (i == 2) {
							int topCount = thisMainscript.Prime.animalsList [i].exchangeCost * 3;
							int cycleCounter = 0;
							if (!thisMainscript.isDog2 && tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost) {   //normal exchange 
								// Without the second dog, tier 2 aims at one tier-3 animal per
								// full batch held. A result of zero or less skips the loop.
								cycleCounter = tempAnimal.count / thisMainscript.Prime.animalsList [i].exchangeCost - thisMainscript.animalsList [3].count;
							} else if (thisMainscript.isDog2 && tempAnimal.count > topCount && thisMainscript.animalsList [3].count % 2 == 0) {   //normal exchange 
								cycleCounter = (tempAnimal.count - topCount) / thisMainscript.Prime.animalsList [i].exchangeCost;
							} else if (thisMainscript.isDog2 && thisMainscript.animalsList [3].count == 0) {   //normal exchange 
								cycleCounter = 1;
							}

							for (int j = 0; j < cycleCounter;j++) {
								thisMainscript.ExchangeAnimal (thisMainscript.animalsList [i + 1].name);
								yield return new WaitForSeconds (stepTimer);
							}
						}

						if (i == 3 && !thisMainscript.isDog2 && tempAnimal.count >= 2) {
							TryBuyDogs (HardAI);
						}

					}

				}

				if (CanBuyAll () && tempAnimal.count >= thisMainscript.Prime.animalsList [i].exchangeCost + 1) {  // try exchange again
					i--;
				}
				_counter++;
				if (_counter > 1000)
					break;
			}
		}

		TryBuyDogs (HardAI);
		yield return new WaitForSeconds (stepTimer);
		thisMainscript.DropDices ();
		yield break;
	}


	/// <summary>
	/// True when the holdings, valued in tier-0 units, exceed totalNeedScores.
	/// </summary>
	bool CanBuyAll () {
		return (totalHaveScores () > totalNeedScores());
	}
	/// <summary>
	/// Sums 1 plus the running products of all exchangeCosts: costs 6, 2, 3, 2 give 1 + 6 + 12 + 36
	/// + 72 = 127.
	/// </summary>
	public int totalNeedScores () {
		int score = 1;
		int needScores = 1;
		for (int i = 0; i < thisMainscript.Prime.animalsList.Count; i++) {
			score *= thisMainscript.Prime.animalsList [i].exchangeCost;
			if (i != thisMainscript.Prime.animalsList.Count)
				needScores += score;
		}
		return needScores;
	}
	/// <summary>
	/// Values each tier at the product of the costs below it: costs 6, 2, 3 with counts 7, 1, 2
	/// give 7 + 6 + 24 = 37.
	/// </summary>
	public int totalHaveScores () {
		int score = 1;
		int haveScores = 0;
		for (int i = 0; i < thisMainscript.Prime.animalsList.Count; i++) {
			haveScores += score * thisMainscript.animalsList[i].count;
			score *= thisMainscript.Prime.animalsList [i].exchangeCost;
		}
		return haveScores;
	}

	void TryBuyDogs (bool HardAI = false) {

		// Skips buying while a Tutorial instance exists and its progress.tutorial[4] flag is
		// false.
		if (Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial [4])
			return;

		if (!HardAI) {

			// Easy rule: the first dog needs tier-0 and tier-1 animals plus a coin flip, or two
			// tier-1 animals. The second dog needs any tier-3 animal or two tier-1 animals.
			if ((thisMainscript.animalsList [1].count > 0 && thisMainscript.animalsList [0].count > 0 && UnityEngine.Random.Range (0, 10) >= 5) || thisMainscript.animalsList [1].count > 1) {     //first dog
				if (!thisMainscript.isDog1)
					thisMainscript.BuyDog (1);
			}
			if (thisMainscript.animalsList [3].count > 0 || thisMainscript.animalsList [1].count > 1) {     //second dog
				if (!thisMainscript.isDog2)
					thisMainscript.BuyDog (2);
			}
		} else {

			// Hard rule: the first dog needs two or more tier-1 animals, and the second dog needs
			// two or more tier-3 animals.
			if (thisMainscript.animalsList [1].count > 1 || thisMainscript.animalsList [1].count > 1) {     //first dog
				if (!thisMainscript.isDog1)
					thisMainscript.BuyDog (1);
			}
			if (thisMainscript.animalsList [3].count > 1 && !thisMainscript.isDog2) {     //second dog
				thisMainscript.BuyDog (2);
			}

		}

	}

}
