/*
 * Tests for the match scene. Each test starts from a fresh save through Game, with most skipping
 * the tutorial. It then sets herds, drops dice faces or clicks buttons, and checks animal counts,
 * shown objects, saved progress and Game.Log. Herd takes counts by index in the order bird, goat,
 * pig, horse, cow, as the asserts below bear out. Start or StartDone must come first in each test
 * because they reset the player loop, the log and the random seed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MatchTests
{
	/// <summary>
	/// How many of an animal one trade-up spends: with Cost(0)+1 birds, a trade leaves 1 bird and 1
	/// goat.
	/// </summary>
	static int Cost(int animal) => Main.animalsList[animal].exchangeCost;

	/// <summary>
	/// Runs the coroutine a roll would run, with both faces chosen, then waits a second so the
	/// counts are final before they are read.
	/// </summary>
	static void Drop(string first, string second)
	{
		Main.StartCoroutine(Main.WorkWithDrop(first, second));
		Wait(1);
	}

	[Fact]
	public void TutorialRunsItsSevenStepsAndSavesTheEnd()
	{
		// No seed is given, so the save is new and the tutorial is not done; the splash hands over
		// to playScene2, which shows up only as a log line.
		Start("Splash");
		while (!Log.Contains("scene loaded: playScene2")) Wait(0.1f);
		// The first click lands while the scene's black fade still covers Play, so it is refused
		// until the fade is over.
		Click("Play");
		Assert.Contains("click refused: Play is under Canvas/BlackPatch", Log);
		Wait(Fade);
		Click("Play");
		Wait(1.5f);
		Assert.Equal(0, Time.timeScale);
		Wait(30);
		// Each round clicks whatever the tutorial points at (its dog button, a copied buyNext, or
		// Play) until step 6 is saved; the cap of 30 keeps a stuck tutorial from looping forever.
		for (int roll = 0; roll < 30 && !Progress.tutorial[6]; roll++)
		{
			bool[] steps = Tutorial.Instance.progress.tutorial;
			// Between steps 1 and 2, the real goat button lies under the tutorial's black circle,
			// so only the copy under TempParent takes the click.
			if (steps[1] && !steps[2] && Count("goat") >= 1)
			{
				Assert.True(Shown("TempParent/BuyDog1"));
				Click("Field/Animals/goat/buyNext");
				Assert.Contains("click refused: Field/Animals/goat/buyNext is under Canvas/Tutorial/BlackCircle", Log);
			}
			Click(Shown("TempParent/BuyDog1") ? "TempParent/BuyDog1" : Shown("TempParent/buyNext(Clone)") ? "TempParent/buyNext(Clone)" : "Play");
			Wait(30);
		}
		Assert.All(Progress.tutorial.Take(7), Assert.True);
		Assert.Equal("Collect one of every animal!", Text("Canvas/Target"));
		Assert.Contains("analytics: TutorialEnd", Log);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RollingBreedsAndHandsTheTurnToBothOpponents()
	{
		StartDone("playScene2");
		Click("Play");
		Assert.False(Shown("Canvas/Play"));
		Wait(20);
		Assert.Equal("1", Text("MoveNumber"));
		Assert.True(Shown("Canvas/Play"));
		Assert.Equal(2, Log.Count(l => l == "sound: dices at 0.5"));
		Assert.Contains("sound: dices at 1", Log);
	}

	[Fact]
	public void BreedingAndPredatorsFollowTheHerdAndTheDogs()
	{
		StartDone("playScene2");
		// Pairs breed, counting the herd plus matching faces: 3 birds and a bird face make (3+1)/2
		// = 2 more, so 5. Two goat faces and no goats make 1. Two pigs and two pig faces make 2,
		// so 4.
		Herd(3, 0, 2, 0, 0);
		Drop("bird", "goat");
		Assert.Equal(5, Count("bird"));
		Assert.Equal(0, Count("goat"));
		Drop("goat", "goat");
		Assert.Equal(1, Count("goat"));
		Herd(4, 4, 2, 1, 1);
		Drop("pig", "pig");
		Assert.Equal(4, Count("pig"));
		// With no dog, the fox clears birds and goats. The cow face still breeds, (1+1)/2 = 1, so
		// 2 cows, and pigs and horses are kept.
		Drop("fox", "cow");
		Assert.Equal(new[] { 0, 0, 4, 1, 2 }, Main.animalsList.Select(a => a.count));
		Assert.Contains("animator FoxPets: moveIt", Log);
		Herd(4, 4, 2, 1, 1);
		// Dog 1 stops the fox and is used up, while the bear takes pigs, horses and cows. Dog 2
		// then stops a bear, and the bird face breeds (4+1)/2 = 2, so 6 birds.
		Main.BoostDog(1);
		Drop("fox", "bear");
		Assert.Equal(new[] { 4, 4, 0, 0, 0 }, Main.animalsList.Select(a => a.count));
		Assert.False(Main.isDog1);
		Main.BoostDog(2);
		Drop("bird", "bear");
		Assert.False(Main.isDog2);
		Assert.Equal(6, Count("bird"));
	}

	[Fact]
	public void DiceFacesFollowTheirWeights()
	{
		StartDone("playScene2");
		// On the first move dice1 shows only bird, goat or pig. From move 1 on, the fox can
		// appear, the bear never does, and birds outnumber goats; a herd of 60 birds cuts bird
		// faces to under half.
		var firstMove = Enumerable.Range(0, 300).Select(_ => Main.GetDiceSide(Main.dice1, Main.animalsList, string.Empty)).ToList();
		Assert.All(firstMove, face => Assert.Contains(face, new[] { "bird", "goat", "pig" }));
		Main.moveNumber = 1;
		var later = Enumerable.Range(0, 600).Select(_ => Main.GetDiceSide(Main.dice1, Main.animalsList, string.Empty)).ToList();
		Assert.Contains("fox", later);
		Assert.DoesNotContain("bear", later);
		Assert.True(later.Count(f => f == "bird") > later.Count(f => f == "goat"));
		Herd(60, 0, 0, 0, 0);
		var crowded = Enumerable.Range(0, 600).Select(_ => Main.GetDiceSide(Main.dice1, Main.animalsList, string.Empty)).ToList();
		Assert.True(crowded.Count(f => f == "bird") < later.Count(f => f == "bird") / 2);
		var flashed = new HashSet<string>();
		// SetDrop shows other faces before settling, so the active variants are sampled every 0.02
		// s over five drops to catch a horse among them.
		for (int drop = 0; drop < 5; drop++)
		{
			Main.StartCoroutine(Main.dice2.SetDrop("bird"));
			for (int frame = 0; frame < 50; frame++)
			{
				Wait(0.02f);
				flashed.UnionWith(Main.dice2.variants.Where(v => v.gameObject.activeSelf).Select(v => v.name));
			}
		}
		Assert.Contains("horse", flashed);
		Main.StartCoroutine(Main.dice2.SetDrop("horse"));
		Wait(1);
		Assert.True(Shown("Field/dice2/horse"));
	}

	[Fact]
	public void TradingUpAsksBeforeSpendingTheLastAnimal()
	{
		StartDone("playScene2");
		Herd(Cost(0) + 1, 0, 0, 0, 0);
		Click("Field/Animals/bird/buyNext");
		Assert.Equal(1, Count("bird"));
		Assert.Equal(1, Count("goat"));
		// Trading exactly Cost(0) birds would spend the last one, so a warning with a 10-second
		// timer asks first. No, or letting the timer run out, keeps the birds.
		Herd(Cost(0), 0, 0, 0, 0);
		Click("Field/Animals/bird/buyNext");
		Assert.Equal("10...", Text("WarningTimer"));
		Click("Play");
		Assert.Contains("click refused: Play is under Canvas/Warning", Log);
		Click("Warning/No");
		Assert.False(Shown("Canvas/Warning"));
		Assert.Equal(Cost(0), Count("bird"));
		Click("Field/Animals/bird/buyNext");
		Wait(10.5f);
		Assert.False(Shown("Canvas/Warning"));
		Assert.Equal(Cost(0), Count("bird"));
		Click("Field/Animals/bird/buyNext");
		Click("Warning/Yes");
		Assert.Equal(0, Count("bird"));
		Assert.Equal(1, Count("goat"));
	}

	[Fact]
	public void DogsCostAGoatOrAHorse()
	{
		StartDone("playScene2");
		// Dog 1 takes one of the two goats without asking; dog 2 would take the only horse, so the
		// warning for the horse is shown first.
		Herd(0, 2, 0, 1, 0);
		Click("DogsBuy/BuyDog1");
		Assert.Equal(1, Count("goat"));
		Assert.Equal("Small dog", Text("Dogs/Dog1/Image"));
		Assert.False(Shown("DogsBuy/BuyDog1"));
		Click("DogsBuy/BuyDog2");
		Assert.True(Shown("Warning/horse"));
		Click("Warning/Yes");
		Assert.Equal(0, Count("horse"));
		Assert.True(Main.isDog2);
	}

	[Fact]
	public void HighLevelOpponentsAlternate()
	{
		// At level 6 exactly one of the two opponents is high level. Its exchange, with 60 goats
		// against the player's 3 pigs, must leave it between 1 and 40 goats.
		StartDone("playScene2", p => p.level = 6);
		var ais = Main.enemyAIplayer.Select(e => e.transform.GetChild(0).GetComponent<enemyAI>()).ToList();
		Assert.NotEqual(ais[0].HighLevel, ais[1].HighLevel);
		enemyAI hard = ais.Single(ai => ai.HighLevel);
		enemyMainscript enemy = hard.GetComponent<enemyMainscript>();
		enemy.animalsList[1].count = 60;
		Herd(0, 0, 3, 0, 0);
		hard.TryExchange();
		Wait(2);
		Assert.InRange(enemy.animalsList[1].count, 1, 40);
	}

	[Fact]
	public void AWinPaysCoinsScoreAndExperience()
	{
		StartDone("playScene2");
		Main.moveNumber = 10;
		int costs = 1, length = 1;
		// The value of a full set in birds, 1 + a + ab + abc + abcd for exchange costs a, b, c, d.
		// The score is 20 times that over 10, and it all becomes experience at 500 per level.
		for (int i = 0; i < 4; i++) costs += length *= Cost(i);
		int score = 20 * costs / 10;
		// One of each animal at move 10 wins at once: time stops, and the save already holds 300
		// coins before the results panel shows.
		Herd(1, 1, 1, 1, 1);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(300, Progress.coins);
		Wait(4);
		Assert.Equal(score.ToString(), Text("Won/ScoreValue"));
		Assert.Equal("300", Text("Won/CoinsValue"));
		Assert.Equal(score, (Progress.level - 1) * 500 + Progress.experience);
		Assert.Equal(0, Progress.dailyScores);
		Click("Field/Animals/bird/buyNext");
		Assert.Contains("click refused: Field/Animals/bird/buyNext is under Canvas/Won", Log);
		Click("Won/Again");
		Assert.Equal(1, Time.timeScale);
		Wait(1.5f);
		Assert.Contains("scene loaded: playScene2", Log);
		Assert.Equal("0", Text("Field/Animals/bird/Count"));
	}

	[Fact]
	public void VipWinsHalfAsManyCoinsMore()
	{
		// With VIP time left the win pays 450 coins, half as many again as 300.
		StartDone("playScene2", p => p.VIPendTime = UnbiasedTime.Instance.Now().AddDays(1));
		Main.moveNumber = 10;
		Herd(1, 1, 1, 1, 1);
		Assert.Equal(450, Progress.coins);
	}

	[Fact]
	public void AnOpponentsFullSetLosesTheMatch()
	{
		StartDone("playScene2");
		Main.moveNumber = 5;
		enemyMainscript enemy = Main.enemyAIplayer[0].transform.GetChild(0).GetComponent<enemyMainscript>();
		// Any opponent holding a full set ends the match as lost, and Menu loads scene index 1.
		enemy.animalsList.ForEach(a => a.count = 1);
		enemy.UpdateCounters();
		Assert.True(Shown("Canvas/Lost"));
		Assert.False(Shown("Canvas/Won"));
		Click("Lost/Menu");
		Wait(1.5f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void PlacedBoostersGiveFreeDogsFromTheStock()
	{
		StartDone("playScene2", p =>
		{
			// Slot boosters 3 and 4 take stock indexes 2 and 3. Dog 2 uses its single one. Dog 1
			// can't take a second while its dog is standing. After three uses its button hides,
			// though 2 remain in stock.
			p.boosterCount = new[] { 0, 0, 5, 1 };
			PPSerialization.Save("PlayerSettings", new PlayerSettingsSave { boostersInSlots = new[] { 3, 4 } }, false);
		});
		Click("Dog2Boost/BuyDog2");
		Assert.Equal(0, Progress.boosterCount[3]);
		Assert.True(Main.isDog2);
		Assert.False(Shown("Field/Dog2Boost"));
		Click("Dog1Boost/BuyDog1");
		Assert.Equal(4, Progress.boosterCount[2]);
		Assert.True(Main.isDog1);
		Assert.Equal("2", Text("Dog1Boost/Variants/Booster3/Count"));
		Click("Dog1Boost/BuyDog1");
		Assert.Equal(4, Progress.boosterCount[2]);
		for (int use = 0; use < 2; use++)
		{
			Drop("fox", "bird");
			Click("Dog1Boost/BuyDog1");
		}
		Assert.Equal(2, Progress.boosterCount[2]);
		Assert.False(Shown("Field/Dog1Boost"));
		Assert.DoesNotContain(Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void AidsFollowTheirSwitchesAndVip()
	{
		StartDone("Menu", p =>
		{
			p.boosterCount = new[] { 0, 0, 5, 0 };
			PPSerialization.Save("PlayerSettings", new PlayerSettingsSave { boostersInSlots = new[] { 3, 0 } }, false);
		});
		CloseTasks();
		Click("SettingsButton");
		Click("Settings/StartBird");
		Click("Settings/ProgressBar");
		Click("Settings/DogsBoosts");
		Assert.Equal(1, PlayerPrefs.GetInt("StartAnimal"));
		Assert.Equal(0, PlayerPrefs.GetInt("DogsBoosts"));
		Reload("playScene2");
		Assert.Equal(0, Count("bird"));
		Assert.False(Shown("Field/ProgressBar"));
		Assert.False(Shown("Field/Dog1Boost"));
		Save<GameProgress>("Progress", p => p.VIPendTime = UnbiasedTime.Instance.Now().AddDays(1));
		Reload("playScene2");
		Assert.Equal(1, Count("bird"));
		Assert.Contains("Canvas/Field/ProgressBar [slider 0]", Commands.Look());
		Assert.True(Shown("Field/VIP"));
	}

	[Fact]
	public void TaskPopupShowsOneRowPerTaskWithItsTimer()
	{
		// The task popup shows one hh:mm:ss timer for each of its six rows and closes itself
		// within 1.5 s.
		StartDone("Menu");
		Reload("playScene2");
		Click("Canvas/TasksButton");
		var timers = Object.FindObjectsOfType<Text>().Where(t => t.name == "Timer").ToList();
		Assert.Equal(6, timers.Count);
		Assert.All(timers, t => Assert.Matches(@"^\d\d:\d\d:\d\d$", t.text));
		Wait(1.5f);
		Assert.False(Shown("TasksRecorder/TasksPopup"));
	}

	[Fact]
	public void MatchAnimationsMove()
	{
		StartDone("playScene2");
		Wait(1);
		Assert.NotEqual(0, Find("Exit/PauseOuter").transform.rotation.eulerAngles.z);
		Assert.Equal(Vector3.one, Find("Canvas").transform.localScale);
		// A fox drop against two birds logs the high_laugh sound.
		Herd(2, 0, 0, 0, 0);
		Drop("bird", "fox");
		Assert.Contains(Log, l => l.StartsWith("sound: high_laugh"));
	}
}
