/*
 * Runs the human player's side of a two-dice animal-collecting game. DropDices rolls both dice
 * with weighted sides from GetDiceSide, and FactDropDices shows the result. WorkWithDrop then
 * applies predators and breeding to animalsList and animates the dice. At the same time
 * PushToNextEnemy locks the dice and hands the turn to the first enemy AI. Trades and dog
 * purchases share the exchange_* fields, and may wait on a timed warning before AffirmExchange or
 * ConfirmBuyDog applies them. Every count change ends in UpdateCounters, whose win check leads to
 * ImWinner, which pays out, records tasks, scores the level and freezes time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class mainscript : MonoBehaviour {

	/// <summary>
	/// Assigned in Start rather than Awake, so it is still unset for anything that reads it before
	/// this Start has run.
	/// </summary>
	public static mainscript Instance;

	/// <summary>
	/// Turn counter shown in moveNumberObj. ShowHidePlayButton(true) raises it, GetDiceSide limits
	/// the sides while it is 0, and ScoreLevel divides by it.
	/// </summary>
	public int moveNumber;
	public dice dice1, dice2;
	public animalsCounters Animals;
	public GameObject Dogs, Dog1Boost, Dog2Boost;
	public bool isDog1, isDog2;
	/// <summary>
	/// Indexed by position as bird, goat, pig, horse, cow (see ExchangeAnimal and ImWinner), so at
	/// least five entries are needed. The last entry is skipped when exchange costs are set or
	/// multiplied.
	/// </summary>
	public List<Animal> animalsList = new List<Animal>();
	/// <summary>
	/// Setting this to true runs CheckWon at once. A win is therefore detected only when the player
	/// may roll, not while a turn's animations keep it false.
	/// </summary>
	public bool canDropDices {get{return _canDropDices;} set{_canDropDices = value; if (_canDropDices) CheckWon();}}
	private bool _canDropDices;
	public GameObject progressBar;
	public List<GameObject> enemyAIplayer;
	public Text PlayerName;
	public GameObject wonWindow, loseWindow, playButton;
	public GameObject warningWindow;
	public GameObject PlayerVIP;
	public Transform forNewAnimal;
	[SerializeField]
	private MovingAnimalsHelper MovePets;
	/// <summary>
	/// Latched by the first ImWinner call so the payout, windows and task records happen only once
	/// per game.
	/// </summary>
	private bool winnerFound = false;
	[SerializeField]
	private Text moveNumberObj;
	[SerializeField]
	private List<GameObject> WarningVariants = new List<GameObject>();
	[SerializeField]
	private GameObject TargetPicture;
	/// <summary>
	/// Index into enemyAIplayer of the enemy that PlayTheEnemy starts; PushToNextEnemy resets it to
	/// 0.
	/// </summary>
	public int _next_enemy;
	/// <summary>
	/// Remaining booster uses for each dog slot. GiveDogsBoosts sets them and CheatDog lowers them;
	/// each slot's button stays visible only while its counter is above 0.
	/// </summary>
	private int CounterBoostsSlot1, CounterBoostsSlot2;
	/// <summary>
	/// Booster ids allowed per dog slot: 1 and 3 for slot 1 (dog1), 2 and 4 for slot 2 (dog2). Ids
	/// are 1-based, so id n is stored at boosterCount[n - 1].
	/// </summary>
	private int[] AbleBoostsSlot1 = new int[]{1,3}, AbleBoostsSlot2 = new int[]{2,4};
	/// <summary>
	/// The pending trade, written by ExchangeAnimal or BuyDog and read later by
	/// WarningZeroExchange, AffirmExchange and ConfirmBuyDog, so a trade can wait for the warning
	/// window's answer.
	/// </summary>
	private string exchange_what, exchange_on_which;
	private int exchange_needCount;
	[SerializeField]
	private Image ExitButton;

	private void Start()
	{
		GameProgress gameProgress = PPSerialization.Load("Progress")as GameProgress;

		moveNumberObj.text = moveNumber.ToString();

		// notification triggers
		UseNotification.Instance.ScheduleSimple();

		canDropDices = true;
		// Costs are randomised only outside the tutorial; the tutorial uses the fixed values in
		// SetExchangeValues.
		SetExchangeValues(Tutorial.Instance == null);
		if(Tutorial.Instance != null)
		{
			ExitButton.color = new Color(1, 1, 1);
			ExitButton.GetComponent<Button>().interactable = false;
		}
		Instance = this;
		// The extra starting bird needs both the StartAnimal preference set to 1 and a VIP end
		// time still ahead of UnbiasedTime's now.
		if(PlayerPrefs.HasKey("StartAnimal") && PlayerPrefs.GetInt("StartAnimal") == 1 && gameProgress.VIPendTime > UnbiasedTime.Instance.Now())
		{
			AddStartBird();
		}
		// The dog-boost switch in settings: a missing key counts as on.
		if(PlayerPrefs.GetInt("DogsBoosts", 1) == 1)
			GiveDogsBoosts();
		SetPlayerName();
		// Range(0,10) returns 0 to 9, so 5 to 9 gives a 50% chance.
		bool _high_level = (UnityEngine.Random.Range(0,10) > 4) ? true : false;
		for(int i=0; i<enemyAIplayer.Count; i++)
		{
			// From level 6, the first enemy takes the random flag and each later enemy takes the
			// opposite of the one before, so the flags alternate. Below level 6 they are left
			// untouched.
			if(gameProgress.level >= 6)
			{
				if(i == 0)
					enemyAIplayer[i].transform.GetChild(0).GetComponent<enemyAI>().HighLevel = _high_level;
				else
					enemyAIplayer[i].transform.GetChild(0).GetComponent<enemyAI>().HighLevel = !enemyAIplayer[i-1].transform.GetChild(0).GetComponent<enemyAI>().HighLevel;
			}
			// Enemy labels come from PlayerPrefs keys EnemyAIName1, EnemyAIName2 and so on, one
			// per enemy in list order.
			enemyAIplayer[i].transform.GetChild(0).Find("PlayerName").GetComponent<Text>().text = PlayerPrefs.GetString("EnemyAIName"+(i+1));
		}
	}
	private void SetPlayerName()
	{
		GameProgress gameProgress = PPSerialization.Load("Progress")as GameProgress;
		if(gameProgress.VIPendTime > UnbiasedTime.Instance.Now())
		{
			PlayerVIP.SetActive(true);
			PlayerName.color = varsGlob.VIPcolor;
		}

		// A missing name is stored as "You" once, so the read below always finds a key.
		if(!PlayerPrefs.HasKey("PlayerName"))
			PlayerPrefs.SetString("PlayerName", "You");

		// Shows the name with the level in brackets, for example "You(7)".
		PlayerName.text = PlayerPrefs.GetString("PlayerName")+"("+gameProgress.level+")";
	}
	public void ClearAnimalsCountAt(List<Animal> animalsListToClear)
	{
		for (int i = 0; i < animalsListToClear.Count; i++) 
			animalsListToClear[i].count = 0;
	}
	public void ClearDogs()
	{
		isDog1 = false;
		isDog2 = false;

		Dogs.transform.GetChild(0).gameObject.SetActive(false);
		Dogs.transform.GetChild(1).gameObject.SetActive(false);
	}
	/// <summary>
	/// Restores timeScale, which ImWinner leaves at 0, before reloading the current scene through
	/// UIBlackPatch.
	/// </summary>
	public void NewGame()
	{
		CancelAllInvokes();
		Time.timeScale = 1.0f;
		UIBlackPatch.Instance.AppearInt(Application.loadedLevel);
	}
	public bool WasIWon(List<Animal> animalsListToCheck)
	{
		// Every listed animal must be held at least once; the first zero count ends the scan with
		// false. An empty list returns true.
		bool win = true;
		for (int i = 0; i < animalsListToCheck.Count; i++) {
			if(animalsListToCheck[i].count == 0)
			{
				win = false;
				break;
			}
		}
		return win;
	}

	public void CancelAllInvokes()
	{
		// Stops this script's and every enemy's pending Invoke calls and coroutines, including
		// delayed predator sounds and the turn handoff.
		this.CancelInvoke();
		this.StopAllCoroutines();
		for(int i=0; i<enemyAIplayer.Count; i++)
		{
			enemyAIplayer[i].transform.GetChild(0).GetComponent<enemyMainscript>().CancelInvoke();
			enemyAIplayer[i].transform.GetChild(0).GetComponent<enemyMainscript>().StopAllCoroutines();
		}
	}
	public void ImWinner(bool me)
	{
		if(winnerFound)
			return;
		winnerFound = true;
		if(TargetPicture != null)
			TargetPicture.SetActive(false);
		this.CancelAllInvokes();
		if(me)
		{
			wonWindow.SetActive(true);

			GameProgress localPP = PPSerialization.Load ("Progress") as GameProgress;
			
			float CoinsModifier = 1.0f;
			if(localPP.VIPendTime - UnbiasedTime.Instance.Now() > TimeSpan.Zero)
				CoinsModifier = 1.5f;
			
			// For example, three enemies with VIP active gives 100 * 4 * 1.5 = 600 coins.
			int wonAmount = (int)((100*(FindObjectOfType<mainscript>().enemyAIplayer.Count + 1)) * CoinsModifier);
			localPP.coins += wonAmount;
			PPSerialization.Save("Progress", localPP, true);

			TasksRecorder.Instance.ChangeTaskProgress(TaskType.CoinsCollect, wonAmount);
			TasksRecorder.Instance.ChangeTaskProgress (TaskType.WinsRow, 1);
			TasksRecorder.Instance.ChangeTaskProgress (TaskType.WinSteps, moveNumber);
			SoundController.instanse.Play_victory();
		}
		else
		{
			SoundController.instanse.Play_defeat();
			loseWindow.SetActive(true);
			TasksRecorder.Instance.BreakTaskProgress(TaskType.WinsRow);
		}
		// Collected-animal tasks are recorded on both wins and losses, from the final counts at
		// indices 0 to 4.
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.SingleBirdCollect, animalsList[0].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.TotalBirdCollect, animalsList[0].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.SingleGoatCollect, animalsList[1].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.TotalGoatCollect, animalsList[1].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.SinglePigCollect, animalsList[2].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.TotalPigCollect, animalsList[2].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.SingleHorseCollect, animalsList[3].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.TotalHorseCollect, animalsList[3].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.SingleCowCollect, animalsList[4].count);
		TasksRecorder.Instance.ChangeTaskProgress (TaskType.TotalCowCollect, animalsList[4].count);

		// ScoreLevel reaches its yield break without waiting, so StartCoroutine runs it to the end
		// here, before timeScale is set to 0.
		StartCoroutine(ScoreLevel(me));

		Time.timeScale = 0.0f;
	}

	private void CheckWon()
	{
		if(canDropDices && WasIWon (animalsList))
			ImWinner(true);
	}

	/// <summary>
	/// Returns -1 for names not in animalsList, such as predators. AddAnimal and WorkWithDrop index
	/// animalsList with the result directly, so they need a known animal name.
	/// </summary>
	public int GetAnimalId(string _id)
	{
		for (int i = 0; i < animalsList.Count; i++) {
			if(animalsList[i].name == _id)
				return i;
		}
		return -1;
	}
	public IEnumerator WorkWithDrop(string Drop1, string Drop2)
	{
		// Runs alongside the rest of this coroutine. It locks the dice now and, after its delays,
		// hides the drops and starts the first enemy's turn.
		StartCoroutine(PushToNextEnemy());
		bool trueDrop1 = false, trueDrop2 = false, doubleDrop = false;

		dice1.StopAllCoroutines();
		dice2.StopAllCoroutines();

		dice1.ShowCreature(Drop1);	// show last frame of the drop on dice
		dice2.ShowCreature(Drop2);	// show last frame of the drop on dice

		// A double always breeds once: after the merge animation, AddAnimal runs with the double
		// flag even when the count was 0, and then sets it to 1.
		if(Drop1 == Drop2){														// double side
			StartCoroutine(dice1.ZoomDrop());
			StartCoroutine(dice2.ZoomDrop());
			StartCoroutine(DoubleDiceIntegration(dice1, dice2));
			doubleDrop = true;
		}
		else{																	// different sides		
			// Predators are resolved before the zero-count checks below. For example, a fox plus a
			// goat with no dog1 clears the goats first, and the goat roll then brings nothing.
			if(IsItPredator(Drop1))
				PredatorComing(Drop1);
			if(IsItPredator(Drop2))
				PredatorComing(Drop2);

			// if we got 0 animals of drop at first - skip it
			if(!IsItPredator(Drop1) && animalsList[GetAnimalId(Drop1)].count != 0 )
			{
				StartCoroutine(dice1.ZoomDrop());
				trueDrop1 = true;
			}
			if(!IsItPredator(Drop2) && animalsList[GetAnimalId(Drop2)].count != 0)
			{
				StartCoroutine(dice2.ZoomDrop());
				trueDrop2 = true;
			}
		}
			 
		if(trueDrop1 || trueDrop2)
		{
			// Single drops zoom, then fly toward their counter after 0.2 * modifier seconds, and
			// the count rises 0.3 * modifier seconds later, near the end of the flight.
			yield return new WaitForSeconds(0.2f * varsGlob.animationSpeedModifier);

			if(trueDrop1)
				StartCoroutine(dice1.FlyAnimalToPlace(Animals.counters[Animals.GetId(Drop1)].transform.parent.Find("Image").GetComponent<RectTransform>().position));
			if(trueDrop2)
				StartCoroutine(dice2.FlyAnimalToPlace(Animals.counters[Animals.GetId(Drop2)].transform.parent.Find("Image").GetComponent<RectTransform>().position));

			yield return new WaitForSeconds(0.3f * varsGlob.animationSpeedModifier);
			if(trueDrop1)
				AddAnimal(Drop1, false);
			if(trueDrop2)
				AddAnimal(Drop2, false);
		}
		if(doubleDrop)
		{
			yield return new WaitForSeconds(0.5f * varsGlob.animationSpeedModifier);
			AddAnimal(Drop1, true);
		}

		UpdateCounters();
		// Tutorial messages trigger on the first goat held and on the scripted bear roll.
		if(Tutorial.Instance != null && Tutorial.Instance.progress.tutorial[1] && !Tutorial.Instance.progress.tutorial[2] && animalsList[1].count >= 1)
			StartCoroutine(Tutorial.Instance.ShowMessage_03());
		if(Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial[5] && Drop2 == "bear")
			StartCoroutine(Tutorial.Instance.ShowMessage_06());

		progressBar.GetComponent<progressBarScript>().StartRecount();

	}

	/// <summary>
	/// Copies each die's shown sprite and slides the copies up and toward each other until their x
	/// positions meet. It then destroys one copy and flies the other to the animal's counter.
	/// </summary>
	private IEnumerator DoubleDiceIntegration(dice _dice1, dice _dice2)
	{		
		int _id1 = 0, _id2 = 0;
		// The scan ends at dice2's first active variant. For a double both dice show the same
		// side, so _id1 is expected to equal _id2.
		for (int i = 0; i < _dice1.variants.Count; i++) {
			if(_dice1.variants[i].gameObject.activeSelf)
				_id1 = i;
			if(_dice2.variants[i].gameObject.activeSelf)
			{
				_id2 = i;
				break;
			}
		}
		GameObject animal1 = Instantiate(_dice1.variants[_id1].gameObject, _dice1.variants[_id1].transform.position, _dice1.variants[_id1].transform.rotation, forNewAnimal);
		GameObject animal2 = Instantiate (_dice2.variants[_id2].gameObject, _dice2.variants[_id2].transform.position, _dice2.variants[_id2].transform.rotation, forNewAnimal);

		// The slide lasts 0.6 * modifier seconds but at least 0.2s. Each tick waits _timer /
		// steps; a modifier of 1 gives 20 ticks of 0.03s.
		float _timer = 0.6f * varsGlob.animationSpeedModifier;
		if(_timer < 0.2f)
			_timer = 0.2f;

		int steps = (int)(20*varsGlob.animationSpeedModifier);
		Vector3 yUp = new Vector3(0, animal1.transform.position.y + 50, 0);
		float speed = Mathf.Abs(Vector3.Distance(animal1.transform.position, new Vector3(animal2.transform.position.x, yUp.y, 0))/2)/_timer;
		while(animal1.transform.position.x != animal2.transform.position.x)
		{
			animal1.transform.position = Vector3.MoveTowards(animal1.transform.position, new Vector3(animal2.transform.position.x, yUp.y, 0), speed/steps);
			animal2.transform.position = Vector3.MoveTowards(animal2.transform.position, new Vector3(animal1.transform.position.x, yUp.y, 0), speed/steps);
			yield return new WaitForSeconds(_timer/steps);
		}
		Destroy(animal2);

		// In the tutorial's first step, time is frozen for a message. WaitForSeconds uses scaled
		// time, so this coroutine holds here until timeScale is raised again.
		if(Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial[1])
		{
			Time.timeScale = 0;
			StartCoroutine(Tutorial.Instance.ShowMessage_02());
			yield return new WaitForSeconds(0.01f);
		}

		// Unity adds the seven-character "(Clone)" suffix to instantiated objects. It is cut off
		// and the rest lower-cased to find the counter.
		StartCoroutine(FlyAnimalToPlace(animal1, Animals.counters[Animals.GetId(animal1.name.Substring(0,animal1.name.Length-7).ToLower())].transform.parent.Find("Image").GetComponent<RectTransform>().position));
		// FlyAnimalToPlace clones animal1 before its first yield, so destroying the original here
		// does not stop the flight.
		Destroy(animal1);
	}

	public IEnumerator FlyAnimalToPlace(GameObject animalObj, Vector3 place)
	{
		// Works on a copy, so callers may destroy animalObj as soon as this starts.
		GameObject flyObj = Instantiate(animalObj, animalObj.transform.position, animalObj.transform.rotation, animalObj.transform.parent);
		Image flyImage = flyObj.GetComponent<Image>();
		RectTransform flyRect = flyObj.GetComponent<RectTransform>();
		// The copy starts 0.5 alpha lower. Over the steps below it loses another 0.5 alpha, moves
		// toward place, and shrinks linearly from its starting scale to 0.
		flyImage.color += new Color(0, 0, 0, -0.5f);

		float _timer = 0.8f * varsGlob.animationSpeedModifier;
		int steps = (int)(30*varsGlob.animationSpeedModifier);
		float speed = Vector3.Distance(place, flyObj.transform.position)/(_timer);
		float startScale, _scale;
 		startScale = _scale = flyObj.transform.localScale.x;
		for (int i = 0; i < steps; i++) {
			yield return new WaitForSeconds(_timer/steps);
			flyImage.color += new Color(0, 0, 0, -0.5f/steps);
			flyRect.position = Vector3.MoveTowards(flyRect.position, place, speed/steps);
			_scale -= startScale/steps;
			flyObj.transform.localScale = new Vector3(_scale,_scale,_scale);
		}
		yield return new WaitForSeconds(_timer/steps);
		Destroy (flyObj);
	}

	private IEnumerator PushToNextEnemy()
	{
		// Locks rolling for the rest of the turn; the value goes back to true only through the
		// property, which also runs the win check.
		canDropDices = false;
		yield return new WaitForSeconds(1.8f * varsGlob.animationSpeedModifier);
		HideDrops();
		SetFrameActive(false);
		yield return new WaitForSeconds(0.7f * varsGlob.animationSpeedModifier);
		_next_enemy = 0;
		// The turn always passes to enemy 0 first.
		PlayTheEnemy();
	}
	public void ShowHidePlayButton(bool _show)
	{
		playButton.SetActive(_show);
		// Showing the button marks a new player turn: the active frame turns on and the move count
		// goes up.
		if(_show){
			SetFrameActive(true);
			moveNumber ++;
			moveNumberObj.text = moveNumber.ToString();
		}
	}
	public void HideDrops()
	{
		dice1.HideDrop();
		dice2.HideDrop();
	}
	public void PlayTheEnemy()
	{
		enemyAIplayer[_next_enemy].transform.GetChild(0).GetComponent<enemyAI>().TryExchange();
	}
	/// <summary>
	/// Refreshes counter labels, trade arrows and dog-buy arrows from animalsList, then runs the
	/// win check. It is called after every change to counts or dogs.
	/// </summary>
	private void UpdateCounters()
	{
		for (int i = 0; i < animalsList.Count; i++) {
			Animals.SetAnimalCount(animalsList[i].name, animalsList[i].count);
			// The arrow lights when at least exchangeCost of this animal are held, enough for one
			// of the next animal.
			if(animalsList[i].count >= animalsList[i].exchangeCost)
				Animals.counters[Animals.GetId(animalsList[i].name.ToLower())].transform.parent.Find("buyNext").GetComponent<Image>().sprite = 
						Resources.Load("Sprites/arrow",typeof(Sprite)) as Sprite;
			else
				Animals.counters[Animals.GetId(animalsList[i].name.ToLower())].transform.parent.Find("buyNext").GetComponent<Image>().sprite = 
						Resources.Load("Sprites/arrow_none",typeof(Sprite)) as Sprite;
		}
		
		// Dog1 is bought with a goat (index 1) and dog2 with a horse (index 3). Their buy buttons
		// stay shown only while that dog is missing.
		if(!isDog1)
		{
			Dogs.transform.parent.Find("DogsBuy").Find("BuyDog1").gameObject.SetActive(true);
			Dog1Boost.transform.Find("BuyDog1").gameObject.SetActive(true);
			if(animalsList[1].count >= 1)
				Dogs.transform.parent.Find("DogsBuy").Find("BuyDog1").GetComponent<Image>().sprite = 
					Resources.Load("Sprites/arrow_up",typeof(Sprite)) as Sprite;
			else
				Dogs.transform.parent.Find("DogsBuy").Find("BuyDog1").GetComponent<Image>().sprite = 
					Resources.Load("Sprites/arrow_up_none",typeof(Sprite)) as Sprite;
		}else{
			Dog1Boost.transform.Find("BuyDog1").gameObject.SetActive(false);
			Dogs.transform.parent.Find("DogsBuy").Find("BuyDog1").gameObject.SetActive(false);
		}
		if(!isDog2)
		{
			Dogs.transform.parent.Find("DogsBuy").Find("BuyDog2").gameObject.SetActive(true);
			Dog2Boost.transform.Find("BuyDog2").gameObject.SetActive(true);
			if(animalsList[3].count >= 1)
				Dogs.transform.parent.Find("DogsBuy").Find("BuyDog2").GetComponent<Image>().sprite = 
					Resources.Load("Sprites/arrow_up",typeof(Sprite)) as Sprite;
			else
				Dogs.transform.parent.Find("DogsBuy").Find("BuyDog2").GetComponent<Image>().sprite = 
					Resources.Load("Sprites/arrow_up_none",typeof(Sprite)) as Sprite;
		}
		else{
			Dog2Boost.transform.Find("BuyDog2").gameObject.SetActive(false);
			Dogs.transform.parent.Find("DogsBuy").Find("BuyDog2").gameObject.SetActive(false);
		}

		// tutorial turning breakers
		if(Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial[6] && animalsList[0].count > animalsList[0].exchangeCost)
			StartCoroutine(Tutorial.Instance.ShowMessage_07());

		CheckWon();
	}
	public void BuyDog(int which)
	{
		// A dog costs one animal, so the count must be at least 1 for anything to happen.
		if(which == 1 && !isDog1 && animalsList[GetAnimalId("goat")].count >= 1)
		{
			exchange_on_which = "dog1";
			exchange_what = "goat";
			// With exactly one goat, the purchase would spend the last one and goes through the
			// warning instead. Before tutorial flag 2, it buys directly.
			if(animalsList[GetAnimalId("goat")].count > 1 || (Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial[2]))
			{
				if(Tutorial.Instance != null)
					Tutorial.Instance.Continue();
				ConfirmBuyDog();
			}
			else if(Tutorial.Instance == null || Tutorial.Instance.progress.tutorial[2])
				StartCoroutine("WarningZeroExchange");
		}
		if(which == 2 && !isDog2 && animalsList[GetAnimalId("horse")].count >= 1)
		{
			exchange_on_which = "dog2";
			exchange_what = "horse";
			if(animalsList[GetAnimalId("horse")].count > 1)
				ConfirmBuyDog();
			else
				StartCoroutine("WarningZeroExchange");
		}
	}

	/// <summary>
	/// Spends one booster use to grant a dog without paying animals. When both allowed ids of the
	/// slot are equipped, the later one in AbleBoosts is charged, because break only leaves the
	/// inner loop.
	/// </summary>
	public void CheatDog(int which)
	{
		GameProgress gameProgress = PPSerialization.Load("Progress")as GameProgress;
		PlayerSettingsSave playerSettingsSave = PPSerialization.Load("PlayerSettings")as PlayerSettingsSave;
		int needBreaker = 0;
		if(which == 1){
			CounterBoostsSlot1 --;
			for (int i = 0; i < AbleBoostsSlot1.Length; i++) {
				for (int j = 0; j < playerSettingsSave.boostersInSlots.Length; j++) {
					if(AbleBoostsSlot1[i] == playerSettingsSave.boostersInSlots[j])
					{
						needBreaker = playerSettingsSave.boostersInSlots[j];
						break;
					}
				}
			}
		}
		if(which == 2){
			CounterBoostsSlot2 --;
			for (int i = 0; i < AbleBoostsSlot2.Length; i++) {
				for (int j = 0; j < playerSettingsSave.boostersInSlots.Length; j++) {
					if(AbleBoostsSlot2[i] == playerSettingsSave.boostersInSlots[j])
					{
						needBreaker = playerSettingsSave.boostersInSlots[j];
						break;
					}
				}
			}
		}
		// Booster ids are 1-based, so id 3 is charged at boosterCount[2].
		gameProgress.boosterCount[needBreaker-1] --;
		BoostDog(which);
		CheckNumberBoostsInSlot();
		Dog1Boost.SetActive(CounterBoostsSlot1 > 0);
		Dog2Boost.SetActive(CounterBoostsSlot2 > 0);
		PPSerialization.Save("Progress", gameProgress, true);
	}

	/// <summary>
	/// For a dog that is already present, only the counters are refreshed.
	/// </summary>
	public void BoostDog(int which)
	{
		if(which == 1 && !isDog1)
		{
			Dogs.transform.GetChild(0).Find("Image").gameObject.SetActive(true);
			Dogs.transform.GetChild(0).Find("Image_none").gameObject.SetActive(false);
			Dogs.transform.GetChild(0).Find("back").gameObject.SetActive(true);
			Dogs.transform.GetChild(0).Find("back_none").gameObject.SetActive(false);
			isDog1 = true;
		}
		if(which == 2 && !isDog2)
		{
			Dogs.transform.GetChild(1).Find("Image").gameObject.SetActive(true);
			Dogs.transform.GetChild(1).Find("Image_none").gameObject.SetActive(false);
			Dogs.transform.GetChild(1).Find("back").gameObject.SetActive(true);
			Dogs.transform.GetChild(1).Find("back_none").gameObject.SetActive(false);
			isDog2 = true;
		}
		UpdateCounters();
	}
	private void ConfirmBuyDog()
	{
		if(exchange_on_which == "dog1")
		{
			// One goat pays for dog1. The last child of the boost slot is hidden here, and
			// PredatorComing shows it again when the dog is lost.
			animalsList[GetAnimalId("goat")].count --;
			BoostDog(1);
			Dog1Boost.transform.GetChild(Dog1Boost.transform.childCount-1).gameObject.SetActive(false);
			progressBar.GetComponent<progressBarScript>().StartRecount();
		}
		if(exchange_on_which == "dog2")
		{
			animalsList[GetAnimalId("horse")].count --;
			BoostDog(2);
			Dog2Boost.transform.GetChild(Dog2Boost.transform.childCount-1).gameObject.SetActive(false);
			progressBar.GetComponent<progressBarScript>().StartRecount();
		}
		UpdateCounters();
	}

	public void SetExchangeValues(bool _random)
	{
		// Fixed tutorial costs: 4 birds per goat, 3 goats per pig, 3 pigs per horse, 3 horses per
		// cow.
		int[] levelValues = new int[]{4,3,3,3};

		GameProgress gameProgress = PPSerialization.Load("Progress")as GameProgress;
		for (int i = 0; i < animalsList.Count-1; i++) {			//without cow
			if (_random) {
				int multMin = -2;
				int multMax = 2;
				if(gameProgress.level <= 2)
				{
					multMin = -3;
					multMax = 0;
				}
				else if(gameProgress.level <= 3)
				{
					multMin = -2;
					multMax = 0;
				}
				else if(gameProgress.level <= 4)
				{
					multMin = -2;
					multMax = 1;

				}
				// Int Range excludes its max. Level 2 or below adds -3 to -1, level 3 adds -2 or
				// -1, level 4 adds -2 to 0, and higher levels add -2 to 1. The change is added to
				// the cost already on the Animal.
				animalsList[i].exchangeCost += UnityEngine.Random.Range(multMin, multMax);	//when battle - verify other
			}
			else
				animalsList[i].exchangeCost = levelValues[i];
			// Writes each cost into the label under that animal's buyNext in the counters panel.
			Animals.transform.Find(animalsList[i].name).Find("buyNext").GetChild(0).GetComponent<Text>().text = animalsList[i].exchangeCost.ToString();
		}
	}
	/// <summary>
	/// Each animal is bought with the one below it in animalsList, at the lower animal's
	/// exchangeCost. For example, a goat costs animalsList[0].exchangeCost birds.
	/// </summary>
	public void ExchangeAnimal(string _on_which)
	{
		exchange_needCount = 0;
		exchange_on_which = _on_which;
		exchange_what = string.Empty;
		if (_on_which == "goat")
		{
			exchange_needCount = animalsList[0].exchangeCost;
			exchange_what = "bird";
		}
		if (_on_which == "pig")
		{
			exchange_needCount = animalsList[1].exchangeCost;
			exchange_what = "goat";
		}
		if (_on_which == "horse")
		{
			exchange_needCount = animalsList[2].exchangeCost;
			exchange_what = "pig";
		}
		if (_on_which == "cow")
		{
			exchange_needCount = animalsList[3].exchangeCost;
			exchange_what = "horse";
		}

		// In the tutorial's trade step, the trade goes through at once whenever birds exceed the
		// goat price.
		if(Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial[6] && animalsList[0].count > animalsList[0].exchangeCost)
		{
			AffirmExchange();
			Tutorial.Instance.Continue();
		}
		else if(animalsList[GetAnimalId(exchange_what)].count >= exchange_needCount)
		{
			// Holding exactly the price would leave zero, so the warning asks first; holding less
			// does nothing.
			if(animalsList[GetAnimalId(exchange_what)].count > exchange_needCount)
				AffirmExchange();
			else
				StartCoroutine("WarningZeroExchange");
		}
	}

	private IEnumerator WarningZeroExchange()
	{
		// The warning counts down from 10 on screen. With no answer, the exchange is
		// cancelled rather than made.
		int _timer = 10;
		// Started by name so CancelExchange can stop it with StopCoroutine(string), which only
		// stops coroutines started by name.
		string warning_text = "You'll spend all your "+exchange_what+"s.";

		// Shows only the warning picture whose index matches the animal about to be spent.
		for(int i=0; i<WarningVariants.Count; i++)
			WarningVariants[i].SetActive(GetAnimalId(exchange_what) == i);

		Text timer_text = warningWindow.transform.Find("WarningTimer").GetComponent<Text>();

		warningWindow.SetActive(true);
		// The timer reads "10..." down to "1...", one per second of scaled time.
		for (int i = 0; i < 10; i++) {
			timer_text.text = _timer + "...";
			_timer --;
			yield return new WaitForSeconds(1);
		}
		CancelExchange();
	}

	public void CancelExchange()
	{
		StopCoroutine("WarningZeroExchange");
		warningWindow.SetActive(false);
	}
	public void AffirmExchange()
	{
		// Closes the warning first, then applies either the animal trade or the pending dog
		// purchase. For example, a goat price of 4 with 6 birds leaves 2 birds and adds one goat.
		CancelExchange();
		if(exchange_on_which != "dog1" && exchange_on_which != "dog2")
		{
			animalsList[GetAnimalId(exchange_what)].count -= exchange_needCount;
			animalsList[GetAnimalId(exchange_on_which)].count ++;
			UpdateCounters();
		}
		else
			ConfirmBuyDog();
	}
	/// <summary>
	/// Called by Invoke with a delay from PredatorComing. The high laugh and high ouch stay silent
	/// until the tutorial is completed.
	/// </summary>
	private void SoundHighLaugh(){
		if(Tutorial.Instance == null || Tutorial.Instance.tutorCompleted)
		SoundController.instanse.Play_high_laugh(true);
	}
	private void SoundLowLaugh(){
		SoundController.instanse.Play_low_laugh(true);
	}
	private void SoundHighOuch(){
		if(Tutorial.Instance == null || Tutorial.Instance.tutorCompleted)
		SoundController.instanse.Play_high_ouch(true);
	}
	private void SoundLowOuch(){
		SoundController.instanse.Play_low_ouch(true);
	}
	public void PredatorComing(string _id)
	{
		// A fox either costs dog1 or clears birds and goats (indices 0 and 1). A bear either costs
		// dog2 or clears pigs, horses and cows (indices 2 to 4).
		if(_id == "fox")
		{
			if(isDog1)
			{
				isDog1 = false;

				if(Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial[4])
					StartCoroutine(Tutorial.Instance.ShowMessage_05());

				Dogs.transform.GetChild(0).Find("Image").gameObject.SetActive(false);
				Dogs.transform.GetChild(0).Find("Image_none").gameObject.SetActive(true);
				Dogs.transform.GetChild(0).Find("back").gameObject.SetActive(false);
				Dogs.transform.GetChild(0).Find("back_none").gameObject.SetActive(true);
				StartCoroutine(Animals.ShowCross(Dogs.transform.GetChild(0).Find("cross").gameObject));
				Dog1Boost.transform.GetChild(Dog1Boost.transform.childCount-1).gameObject.SetActive(true);

				if(MovePets != null){
					MovePets.AnimateObject(2);
					Invoke("SoundHighOuch",0.15f);
				}

			}
			else
			{
				// Losses are recorded before the counts are zeroed.
				TasksRecorder.Instance.ChangeTaskProgress(TaskType.SinglePetLose, animalsList [0].count + animalsList [1].count);
				TasksRecorder.Instance.ChangeTaskProgress(TaskType.TotalPetLose, animalsList [0].count + animalsList [1].count);
				animalsList[0].count = 0;
				animalsList[1].count = 0;
				if(MovePets != null){
					MovePets.AnimateObject(0);
					Invoke("SoundHighLaugh",0.3f);
				}
			}
		}
		if(_id == "bear")
		{
			if(isDog2)
			{
				isDog2 = false;

				Dogs.transform.GetChild(1).Find("Image").gameObject.SetActive(false);
				Dogs.transform.GetChild(1).Find("Image_none").gameObject.SetActive(true);
				Dogs.transform.GetChild(1).Find("back").gameObject.SetActive(false);
				Dogs.transform.GetChild(1).Find("back_none").gameObject.SetActive(true);
				StartCoroutine(Animals.ShowCross(Dogs.transform.GetChild(1).Find("cross").gameObject));
				Dog2Boost.transform.GetChild(Dog2Boost.transform.childCount-1).gameObject.SetActive(true);

				if(MovePets != null){
					MovePets.AnimateObject(3);
					Invoke("SoundLowOuch",0.15f);
				}
			}
			else
			{
				TasksRecorder.Instance.ChangeTaskProgress(TaskType.SinglePetLose, animalsList [2].count + animalsList [3].count + animalsList [4].count);
				TasksRecorder.Instance.ChangeTaskProgress(TaskType.TotalPetLose, animalsList [2].count + animalsList [3].count + animalsList [4].count);
				animalsList[2].count = 0;
				animalsList[3].count = 0;
				animalsList[4].count = 0;
				if(MovePets != null){
					MovePets.AnimateObject(1);
					Invoke("SoundLowLaugh",0.3f);
				}
			}
		}
	}

	private void AddAnimal(string _id, bool _double)
	{
		// Breeding adds half of the count plus one (plus two for a double), rounded down. With 4
		// animals, a single gives 4 + 5/2 = 6 and a double gives 4 + 6/2 = 7. With 0, the count
		// becomes 1.
		if(animalsList[GetAnimalId(_id)].count != 0)			// more then 0
		{
			int inc = 1;
			if(_double)
				inc ++;
			animalsList[GetAnimalId(_id)].count += Mathf.FloorToInt((animalsList[GetAnimalId(_id)].count+inc)/2);
		}
		else
			animalsList[GetAnimalId(_id)].count = 1;
	}


	private IEnumerator FactDropDices()
	{
		yield return new WaitForSeconds(0.3f * varsGlob.animationSpeedModifier);
		// The second die is rolled knowing the first result, which GetDiceSide may repeat.
		string drop1 = GetDiceSide(dice1, animalsList, string.Empty);
		string drop2 = GetDiceSide(dice2, animalsList, drop1);

		// During the tutorial, a random fox or bear is replaced, and each unfinished step forces
		// its own scripted pair of sides.
		if(Tutorial.Instance != null)
		{
			if(drop1 == "fox") drop1 = "bird";
			if(drop2 == "bear") drop2 = "pig";
			if(!Tutorial.Instance.progress.tutorial[1])
			{
				drop1 = "bird";
				drop2 = "bird";
			}
			else if (!Tutorial.Instance.progress.tutorial[2])
			{
				drop1 = "goat";
				drop2 = "goat";
			}
			else if(!Tutorial.Instance.progress.tutorial[4])
			{
				drop1 = "fox";
				drop2 = "bird";
			}
			else if(!Tutorial.Instance.progress.tutorial[5] && animalsList[2].count == 0)
			{
				drop1 = "pig";
				drop2 = "pig";
			}
			else if(!Tutorial.Instance.progress.tutorial[5] && animalsList[2].count > 0)
			{
				drop1 = "bird";
				drop2 = "bear";
			}
		}
		SoundController.instanse.Play_dices(true);
		StartCoroutine(dice1.SetDrop(drop1));
		StartCoroutine(dice2.SetDrop(drop2));
		yield return new WaitForSeconds(0.6f * varsGlob.animationSpeedModifier);
		StartCoroutine(WorkWithDrop(drop1, drop2));
	}

	public void DropDices()
	{
		// Ignored while a turn is in progress.
		if(canDropDices == false)
			return;

		TasksRecorder.showBreaker = true;

		if(Tutorial.Instance != null && !Tutorial.Instance.progress.tutorial[0])
			Tutorial.Instance.Continue();

		// The play button is hidden before rolling; moveNumber rises only when it is shown again.
		ShowHidePlayButton(false);
		HideDrops();
		canDropDices = false;
		StartCoroutine(FactDropDices());
	}
	/// <summary>
	/// Weighted roll over the die's sides, starting from obj.uses. Sides for animals already held
	/// become less likely, and the result is the chosen variant's name.
	/// </summary>
	public string GetDiceSide(dice obj, List<Animal> animalsListInner, string look_on_first)
	{
		string result = string.Empty;
		int totalWeight = 0;							// total width of all segments
		List<int> weightVariants = new List<int>();		// list of segments
		for (int i = 0; i < obj.uses.Count; i++) {
			weightVariants.Add(obj.uses[i]);
		}

		float dog_modifier = 1;
		// If the first die rolled an animal that is not held, the second die repeats it half the
		// time, forcing a double. Predators return -1 and never repeat.
		if(look_on_first != string.Empty)
		{
			int _first_id = GetAnimalId(look_on_first);
			if(_first_id != -1  && animalsListInner[_first_id].count == 0 && UnityEngine.Random.Range(0, 10) > 4)
				return look_on_first;	// dog stop him
		}
		
		float max_add = 100;
		for (int i = 0; i < obj.variants.Count; i++) {
			int _new_id = GetAnimalId(obj.variants[i].name);
			if(_new_id != -1 && animalsListInner[_new_id].count != 0)
			{
				// Weight is divided by count / (cost * 1.5), clamped to 1..100. For example, 12
				// held at cost 4 gives 12 / 6 = 2, which halves that side's weight.
				float add =  animalsListInner[_new_id].count / (animalsList[_new_id].exchangeCost*1.5f);
				if(add > max_add)add = max_add;
				if(add < 1)add = 1;

				if(GetAnimalId(look_on_first) == _new_id && animalsListInner[_new_id].count != 0)
					dog_modifier = 2;
				weightVariants[i] = (int)(weightVariants[i]/add/dog_modifier);
			}

			//  for real version only!
			if(moveNumber == 0){
				if(i < 2 || i > 4)
					weightVariants[i] = 0;
			}
		}

		for (int i = 0; i < obj.variants.Count; i++) {
			if(weightVariants[i] != 0)
				totalWeight += weightVariants[i];
		}
		// Each pass draws below the weight still remaining. With weights 10, 20, 30: a draw under
		// 10 of 60 picks side 0; otherwise the next draw is over 50, and under 20 picks side 1.
		// Each side thus gets its share.
		for (int i = 0; i < obj.variants.Count; i++) {
			int randRes = UnityEngine.Random.Range(0, totalWeight);
			if(randRes < weightVariants[i])
			{
				result = obj.variants[i].name;
				break;
			}
			totalWeight -= weightVariants[i];
		}

		return result;
	}
	
	/// <summary>
	/// Any name not found in animalsList counts as a predator, including an empty string.
	/// </summary>
	public bool IsItPredator(string _id)
	{
		bool result = true;
		for (int i = 0; i < animalsList.Count; i++) {
			if(animalsList[i].name == _id)
				result = false;
		}
		return result;
	}

	public void ToMenu()
	{
		// Also removes any banner and unfreezes time before loading the menu.
		CancelAllInvokes();
		StopAllCoroutines();
		AdManager.Instance.HideAnyBanner();
		Time.timeScale = 1.0f;
		if(AnalyticManager.Instance != null)
			AnalyticManager.Instance.LevelBreak.TriggerEvent();
		UIBlackPatch.Instance.Appear("Menu");
	}
	public IEnumerator HighlightNumber(Transform _obj, bool _inc)
	{
		float oneSideTimer = 0.2f;
		float scale = 0.2f;
		int steps = 10;
		Vector3 addScale = new Vector3(scale/steps, scale/steps, 0);

		// Grows the object by 0.2 in x and y over ten 0.02s steps, then shrinks it back. Nothing
		// happens when _inc is false.
		if(_inc)
		{
			for (int i = 0; i < steps; i++) {
				_obj.localScale += addScale;
				yield return new WaitForSeconds(oneSideTimer/steps);
			}
			for (int i = 0; i < steps; i++) {
				_obj.localScale -= addScale;
				yield return new WaitForSeconds(oneSideTimer/steps);
			}
		}
	}
	/// <summary>
	/// Product of all exchange costs but the last, for example 4 * 3 * 3 * 3 = 108 birds' worth for
	/// one cow.
	/// </summary>
	public int TotalCosts()
	{
		int total = 1;
		for (int i = 0; i < animalsList.Count-1; i++) {
			total *= animalsList[i].exchangeCost;
		}
		return total;
	}
	/// <summary>
	/// Sets the slider to the owner's collected value as a share of the total value up to the last
	/// animal. mainScript picks whose counts are read; exchange costs always come from this script.
	/// </summary>
	public IEnumerator RecountProgressBar(Slider progressBar, GameObject mainScript, float _timer)
	 {
		RectTransform FillLayer = progressBar.transform.Find("Fill Area").Find("Fill").GetComponent<RectTransform>();
		RectTransform FillIncLayer = progressBar.transform.Find("Fill Area").Find("Fill_inc").GetComponent<RectTransform>();
		RectTransform FillDecLayer = progressBar.transform.Find("Fill Area").Find("Fill_dec").GetComponent<RectTransform>();

		float currentProgress = progressBar.normalizedValue;
		int collectedCosts = 0;
		int needCost = 1;
		int addedCosts = 1;
		List<Animal> currentAnimalList = new List<Animal>();
		if(mainScript.GetComponent<mainscript>() != null)
			currentAnimalList = mainScript.GetComponent<mainscript>().animalsList;
		else if(mainScript.GetComponent<enemyMainscript>() != null)
			currentAnimalList = mainScript.GetComponent<enemyMainscript>().animalsList;
		else
			currentAnimalList = animalsList;

		// Each animal is valued in birds. With costs 4, 3, 3, 3, animals are worth 1, 4, 12, 36
		// and 108, and addedCosts = 1 + 4 + 12 + 36 + 108 = 161.
		for (int i = 0; i < animalsList.Count; i++) {
			collectedCosts += needCost * currentAnimalList[i].count;
			needCost *= animalsList[i].exchangeCost;
			if(i != animalsList.Count - 1)
				addedCosts += needCost;
		}

		float newProgress = (float)collectedCosts/addedCosts;

		// A drop uses the plain fill layer and a rise uses the increase layer, kept for _timer
		// seconds.
		if(newProgress < currentProgress)
			progressBar.fillRect = FillLayer;
		else if (newProgress > currentProgress)
			progressBar.fillRect = FillIncLayer;

		progressBar.normalizedValue = newProgress;

		yield return new WaitForSeconds(_timer);

		// All three layers are then set to the new value, ending on the plain fill.
		progressBar.fillRect = FillIncLayer;
		progressBar.normalizedValue = newProgress;

		progressBar.fillRect = FillDecLayer;
		progressBar.normalizedValue = newProgress;

		progressBar.fillRect = FillLayer;
		progressBar.normalizedValue = newProgress;
	 }
	private void SetFrameActive(bool _on)
	{
		// The frame under forNewAnimal's parent is on while the player may roll and off while the
		// turn passes.
		GameObject _frame = forNewAnimal.parent.Find("activeFrame").gameObject;
		if(_frame != null)
			_frame.SetActive(_on);
	}

	private void AddStartBird()
	{
		animalsList[0].count ++;
		// The counter refresh is deferred by Invoke rather than called directly.
		Invoke("UpdateCounters", 0.001f);
	}
	private void GiveDogsBoosts()
	{
		GameProgress gameProgress = PPSerialization.Load("Progress")as GameProgress;
		PlayerSettingsSave playerSettingsSave = PPSerialization.Load("PlayerSettings")as PlayerSettingsSave;
		// For each equipped booster that is in stock, its allowed slot is shown with the matching
		// variant picture.
		for (int i = 0; i < playerSettingsSave.boostersInSlots.Length; i++) {
			if(playerSettingsSave.boostersInSlots[i] != 0 && gameProgress.boosterCount[playerSettingsSave.boostersInSlots[i] - 1] > 0)
			{
				foreach(int _breaker in AbleBoostsSlot1)
				{
					if(playerSettingsSave.boostersInSlots[i] == _breaker)
					{
						Dog1Boost.SetActive(true);
						SetBoost(Dog1Boost.transform, playerSettingsSave.boostersInSlots[i]);
					}
				}
				foreach(int _breaker in AbleBoostsSlot2)
				{
					if(playerSettingsSave.boostersInSlots[i] == _breaker)
					{
						Dog2Boost.SetActive(true);
						SetBoost(Dog2Boost.transform, playerSettingsSave.boostersInSlots[i]);
					}
				}
			}
		}
		// Only the first two equipped slots set the counters. Id 3 gives up to 3 uses (capped by
		// stock) and id 1 gives 1; id 4 gives up to 2 and id 2 gives 1.
		if(playerSettingsSave.boostersInSlots[0] == 3 || playerSettingsSave.boostersInSlots[1] == 3)
		{
			CounterBoostsSlot1 = gameProgress.boosterCount[2];
			if(CounterBoostsSlot1 > 3)
				CounterBoostsSlot1 = 3;
		}
		else if(playerSettingsSave.boostersInSlots[0] == 1 || playerSettingsSave.boostersInSlots[1] == 1)
			CounterBoostsSlot1 = 1;
		
		if(playerSettingsSave.boostersInSlots[0] == 4 || playerSettingsSave.boostersInSlots[1] == 4)
		{
			CounterBoostsSlot2 = gameProgress.boosterCount[3];
			if(CounterBoostsSlot2 > 2)
				CounterBoostsSlot2 = 2;
		}
		else if(playerSettingsSave.boostersInSlots[0] == 2 || playerSettingsSave.boostersInSlots[1] == 2)
			CounterBoostsSlot2 = 1;
	}

	private void SetBoost(Transform _slot, int _boostId)
	{
		for (int i = 0; i < _slot.Find("Variants").childCount; i++) {
			// The child index equals the booster id, so child 0 is not shown for any id from 1 to
			// 4.
			_slot.Find("Variants").GetChild(i).gameObject.SetActive(_boostId == i);
		}
	}

	private void CheckNumberBoostsInSlot()
	{
		// Writes the remaining use count into the slot's text only when more than one use is left,
		// and clears it otherwise.
		for (int i = 0; i < Dog1Boost.transform.Find("Variants").childCount; i++) {
			if(Dog1Boost.transform.Find("Variants").GetChild(i).gameObject.activeInHierarchy && Dog1Boost.transform.Find("Variants").GetChild(i).childCount != 0)
			{
				if(CounterBoostsSlot1 > 1)
					Dog1Boost.transform.Find("Variants").GetComponentInChildren<Text>().text = string.Empty+CounterBoostsSlot1;
				else
					Dog1Boost.transform.Find("Variants").GetComponentInChildren<Text>().text = string.Empty;
			}
		}
		for (int i = 0; i < Dog2Boost.transform.Find("Variants").childCount; i++) {
			if(Dog2Boost.transform.Find("Variants").GetChild(i).gameObject.activeInHierarchy && Dog2Boost.transform.Find("Variants").GetChild(i).childCount != 0)
			{
				if(CounterBoostsSlot2 > 1)
					Dog2Boost.transform.Find("Variants").GetComponentInChildren<Text>().text = string.Empty+CounterBoostsSlot2;
				else
					Dog2Boost.transform.Find("Variants").GetComponentInChildren<Text>().text = string.Empty;
			}
		}
	}

	private IEnumerator ScoreLevel(bool win)
	{
		GameProgress gameProgress = PPSerialization.Load("Progress")as GameProgress;

		float WonModifier = 1;
		if(win)
			WonModifier = 2;
		
		int levelScore = 0;
		int collectedCosts = 0;
		int needCost = 1;
		int addedCosts = 1;
		// Same bird-valued total as RecountProgressBar; only addedCosts, the full value up to the
		// last animal, feeds the score.
		for (int i = 0; i < animalsList.Count; i++) {
			collectedCosts += needCost*animalsList[i].count;
			needCost *= animalsList[i].exchangeCost;
			if(i != animalsList.Count-1)
				addedCosts += needCost;
		}
		
		float VIPmodifier = 1;
		if(gameProgress.VIPendTime - UnbiasedTime.Instance.Now() > TimeSpan.Zero)
			VIPmodifier = 1.5f;

		// A win doubles the base 10. For example, a win with addedCosts 161 over 20 moves scores
		// 20 * 161 / 20 = 161.
		levelScore = (int)((WonModifier*10)*(addedCosts)/moveNumber);

		TasksRecorder.Instance.ChangeTaskProgress(TaskType.ExpirineceCollect, levelScore);

		// Daily scores only grow while varsGlob reports a network connection.
		if(varsGlob.NetConnection)
			gameProgress.dailyScores += levelScore;

		PPSerialization.Save("Progress", gameProgress, true);

		UIGoldValueAnimator _score = wonWindow.transform.Find("ScoreValue").GetComponent<UIGoldValueAnimator>();
		if(!win)
			_score = loseWindow.transform.Find("ScoreValue").GetComponent<UIGoldValueAnimator>();

		_score.maxNumber = levelScore;
		_score.GenerateNumbers();
		UIGoldValueAnimator _coins = wonWindow.transform.Find("CoinsValue").GetComponent<UIGoldValueAnimator>();
		// The coin counter is filled only while the won window is shown.
		if(_coins.gameObject.activeInHierarchy)
		{
			_coins.maxNumber = 100*(enemyAIplayer.Count + 1);
			_coins.GenerateNumbers();
		}
		yield break;
	}

	public void ShowTarget()
	{
		// Brings back the target picture that ImWinner hides.
		if(TargetPicture != null)
			TargetPicture.SetActive(true);
	}
}
