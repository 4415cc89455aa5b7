/*
 * Drives the splash, menu and match scenes through the statically imported Game helpers and checks
 * both what the UI shows and what the saved records hold. Each test builds a starting state first,
 * usually with StartDone, whose callback edits the progress record before the scene opens, and
 * then clicks objects by path, advances time with Wait and reads results back with Text, Shown,
 * Log and Load. Several tests edit a stored record with Save and then call Reload, so that the
 * scene starts again from the edited record before anything is checked. The network tests and the
 * restart test also touch process-wide state: an environment variable, the static connection flag
 * and a saved JSON file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
	/// <summary>
	/// Load runs on every access, so each read returns the task record as it is stored at that
	/// moment.
	/// </summary>
	static Taskarium Tasks => Load<Taskarium>("Taskarium");
	/// <summary>
	/// Each entry holds the booster type placed in that slot, with 0 meaning empty, as the slot
	/// tests expect.
	/// </summary>
	static int[] Slots => Load<PlayerSettingsSave>("PlayerSettings").boostersInSlots;

	[Fact]
	public void SplashCountsTheLaunchAndOpensTheTutorialMatchFirst()
	{
		Start("Splash");
		Wait(4);
		// With no stored value the default would be -1, so a 0 shows that the splash wrote the
		// count on its first launch.
		Assert.Equal(0, PlayerPrefs.GetInt("Application_launch", -1));
		Assert.Contains("animation Coin: play", Log);
		Assert.Contains("sound: splash_goat at 1", Log);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("Whipping Boy(100)", Text("Enemy1/Player/PlayerName"));
	}

	[Fact]
	public void SplashOpensTheMenuAfterTheTutorialAndWrapsTheCount()
	{
		// A stored count of 6 is expected to come back as 1 after this launch, so the counter
		// wraps instead of growing.
		StartDone("Splash", p => PlayerPrefs.SetInt("Application_launch", 6));
		Wait(4);
		Assert.Equal(1, PlayerPrefs.GetInt("Application_launch"));
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void NewGameNamesTwoOpponentsAtThePlayersLevel()
	{
		StartDone("Menu", p => p.level = 4);
		CloseTasks();
		Click("MainWindow/Play");
		Click("NewGame/Start");
		Wait(1);
		Assert.Equal(2, Application.loadedLevel);
		// The opponent's name is expected to be two words followed by the player's level in
		// parentheses, here 4.
		Assert.Matches(@"^\w+ \w+\(4\)$", Text("Enemy1/Player/PlayerName"));
		Assert.Matches(@"^\w+ \w+\(4\)$", Text("Enemy2/Player/PlayerName"));
	}

	[Fact]
	public void BuyingAPackRaisesTheStockOrOpensTheShop()
	{
		// Worked numbers: 150 coins minus the 3-pack leaves 50, so that pack costs 100. The
		// 30-pack then cannot be paid and opens the coins shop. With 20 gems the 90-pack of type 3
		// opens the gems shop.
		StartDone("Menu", p => { p.coins = 150; p.gems = 20; });
		CloseTasks();
		Click("GuardsButton");
		Click("Type1/Buy");
		// Only the buy panel for the clicked booster type is shown.
		Assert.True(Shown("BuyBoostersWindow/Types/Booster1"));
		Assert.False(Shown("BuyBoostersWindow/Types/Booster2"));
		Click("Booster1/Pack3/ButtonBuy");
		Assert.Equal("x3", Text("Type1/Count"));
		Assert.Equal("50", Text("Currency/Coins"));
		Assert.Contains("analytics: BuyDogSmall1", Log);
		Click("Type1/Buy");
		Click("Booster1/Pack30/ButtonBuy");
		Assert.True(Shown("Canvas/CoinsShop"));
		Click("CoinsShop/Close");
		Click("BuyBoostersWindow/Close");
		Click("Type3/Buy");
		Click("Booster3/Pack90/ButtonBuy");
		Assert.True(Shown("Canvas/GemsShop"));
		// Neither refused purchase changes the stock, so only the three bought boosters are
		// counted.
		Assert.Equal(new[] { 3, 0, 0, 0 }, Progress.boosterCount);
	}

	[Fact]
	public void BoostersGoIntoUnlockedSlotsOnePerGroup()
	{
		StartDone("Menu", p => { p.level = 3; p.boosterCount = new[] { 2, 0, 1, 0 }; });
		CloseTasks();
		// The arrow is shown before the guards window has been opened, and opening the window
		// stores 0 under the highlight key.
		Assert.True(Shown("GuardsButton/HighlightPoint/Arrow"));
		Click("GuardsButton");
		Assert.Equal(0, PlayerPrefs.GetInt("HighlightGuards"));
		Click("Type1");
		Click("Slot1");
		Assert.Equal(new[] { 1, 0 }, Slots);
		Assert.Equal("Small dog", Text("Slot1/Booster1"));
		Click("Type3");
		Click("Slot2");
		// The expected array shows Slot1 emptied when type 3 goes into Slot2.
		Assert.Equal(new[] { 0, 3 }, Slots);
		Click("Type2");
		Click("Slot1");
		// Type 2 has a stock of 0 in this setup, so placing it changes nothing.
		Assert.Equal(new[] { 0, 3 }, Slots);
	}

	[Fact]
	public void LockedSlotTakesNothingAndTheArrowCountsDownOnceTheOpenSlotIsFilled()
	{
		StartDone("Menu", p => p.boosterCount = new[] { 2, 0, 0, 0 });
		CloseTasks();
		Assert.True(Shown("GuardsButton/HighlightPoint/Arrow"));
		Click("GuardsButton");
		// At the default level only Slot1 is open, and Slot2 shows the level that unlocks it.
		Assert.Equal("From level 3", Text("Slot2/Locked/Lock"));
		Assert.False(Shown("Slot1/Locked"));
		Click("Type1");
		Click("Slot2");
		Assert.Equal(new[] { 0, 0 }, Slots);
		Click("Type1");
		Click("Slot1");
		Assert.Equal(new[] { 1, 0 }, Slots);
		Click("Guards/Window/Close");
		// After the open slot is filled and the window closed, the arrow is expected to be gone
		// within 20 seconds, and the reload shows that this is stored rather than kept only in
		// memory.
		Wait(20);
		Assert.False(Shown("GuardsButton/HighlightPoint/Arrow"));
		Reload("Menu");
		Assert.False(Shown("GuardsButton/HighlightPoint/Arrow"));
	}

	[Fact]
	public void TaskSlotsFillWithDistinctTasksAndScheduleNotifications()
	{
		StartDone("Menu");
		Wait(1.5f);
		var tasks = Tasks.Tasks;
		// The six task slots are expected to hold three normal, two hard and one epic task, each
		// of a different type.
		Assert.Equal(new[] { 3, 2, 1 }, new[] { TaskRank.Normal, TaskRank.Hard, TaskRank.Epic }.Select(r => tasks.Count(t => t.rank == r)));
		Assert.Equal(6, tasks.Select(t => t.type).Distinct().Count());
		var panel = UnityEngine.Object.FindObjectOfType<TasksPanel>();
		// Each required value must lie inside the range that the panel's parameters give for that
		// task type.
		Assert.All(tasks, t => Assert.InRange(t.needValue, panel.TasksParams.First(v => v.type == t.type).needValueFrom, panel.TasksParams.First(v => v.type == t.type).needValueTo));
		Click("TasksTabButton");
		// A new task's timer reads just under 24 hours, and its description must have no unfilled
		// '#' marker left.
		Assert.Matches(@"^23:59:\d\d$", Text("TasksTab/Task1/Timer"));
		Assert.DoesNotContain("#", Text("TasksTab/Task1/Description"));
		Assert.All(new[] { "t_0006", "t_0010", "t_0014", "t_0018", "t_0022", "t_0028" }, id => Assert.DoesNotContain("a match", TextSheetLoader.Instance.GetString(id)));
		// After the first fill there is one daily reward channel plus four task channels.
		Assert.Equal(new[] { "DailyReward", "Task0", "Task1", "Task2", "Task3" }, UseNotification.Instance.Notifications.Select(n => n.kind).OrderBy(k => k));
		// Back a day later: the expired tasks are replaced just after Start, and every channel is still scheduled.
		Save<Taskarium>("Taskarium", t => t.Tasks.ForEach(x => x.expiredTime = UnbiasedTime.Instance.Now().AddDays(-1)));
		// Every task expired a day ago, so the reload must replace them all and schedule the same
		// channels again.
		Reload("Menu");
		Assert.Equal(new[] { "DailyReward", "Task0", "Task1", "Task2", "Task3" }, UseNotification.Instance.Notifications.Select(n => n.kind).OrderBy(k => k));
	}

	[Fact]
	public void MatchProgressTurnsATaskIntoAReward()
	{
		StartDone("Menu");
		// All six tasks become tournament tasks that a single match cannot advance, except slot 0
		// (collect 300 coins) and slot 1 (collect one bird). Rewards are cleared so that only the
		// new ones are counted.
		Save<Taskarium>("Taskarium", t =>
		{
			t.Tasks.ForEach(x => x.type = TaskType.FirstTournierPlace);
			(t.Tasks[0].type, t.Tasks[0].needValue, t.Tasks[1].type, t.Tasks[1].needValue) = (TaskType.CoinsCollect, 300, TaskType.TotalBirdCollect, 1);
			t.Rewards.Clear();
		});
		Reload("playScene2");
		Main.moveNumber = 60;
		Herd(1, 1, 1, 1, 1);
		// The coin task is expected to stop exactly at its target of 300.
		Assert.Equal(300, Tasks.Tasks.First(t => t.type == TaskType.CoinsCollect).currentValue);
		Click("Won/Menu");
		Wait(1);
		// Going back to the menu turns both completed tasks into rewards and takes their types out
		// of the task slots.
		Assert.Equal(new[] { TaskType.CoinsCollect, TaskType.TotalBirdCollect }, Tasks.Rewards.Select(r => r.type).OrderBy(t => t));
		Assert.DoesNotContain(Tasks.Tasks, t => t.type == TaskType.CoinsCollect || t.type == TaskType.TotalBirdCollect);
		Assert.Contains("analytics: CoinsCollect", Log);
	}

	[Fact]
	public void ExpiredAndFinishedTasksFreeTheirSlotsThenRefill()
	{
		StartDone("Menu");
		// Slot 0 runs out 2 seconds after the reload, so the 3-second wait covers both the expiry
		// and the refill.
		Save<Taskarium>("Taskarium", t => t.Tasks[0].expiredTime = UnbiasedTime.Instance.Now().AddSeconds(2));
		Reload("Menu");
		Wait(3);
		Assert.Equal(3, Tasks.Tasks.Count(t => t.rank == TaskRank.Normal));
		Assert.DoesNotContain(Tasks.Tasks, t => t.type == TaskType.Empty);
		// The finished task keeps 30 minutes and 3 seconds of its time. The assertions expect its
		// slot to show Empty with no Play button at once, and all six slots to be playable again
		// within 4 seconds.
		Save<Taskarium>("Taskarium", t => { t.Tasks[0].currentValue = t.Tasks[0].needValue; t.Tasks[0].expiredTime = UnbiasedTime.Instance.Now().AddMinutes(30).AddSeconds(3); });
		Reload("Menu");
		Click("TasksTabButton");
		Assert.Equal(TaskType.Empty, Tasks.Tasks[0].type);
		Assert.False(Shown("TasksTab/Task1/Play"));
		Wait(4);
		Assert.All(Enumerable.Range(1, 6), i => Assert.True(Shown("TasksTab/Task" + i + "/Play")));
	}

	[Fact]
	public void TutorialRewardComesOnceThenTheDailyReward()
	{
		// Start is used here so that the tutorial-bonus flag can be cleared. The bonus of 500
		// coins is paid once and is followed on the next start by the day 1 daily reward.
		Start("Menu", p => p.tutorial[7] = false);
		Assert.Equal("Tutorial bonus", Text("Reward1/TaskName"));
		Assert.Equal("500", Text("Reward1/Value"));
		Click("Reward1/Back");
		Assert.Equal(500, Progress.coins);
		Reload("Menu");
		Assert.Equal("Daily reward: day 1", Text("Reward1/TaskName"));
		Assert.Single(Tasks.Rewards);
	}

	[Fact]
	public void DailyStreakCountsFiveDaysAndResetsAfterTenAway()
	{
		StartDone("Menu");
		// Sets the last visit to daysAgo days before today with the given streak day, restarts the
		// menu and returns the streak day that the menu stored.
		int Day(int daysAgo, int day)
		{
			Save<DailyProgress>("DailyProgress", d => { d.lastDay = UnbiasedTime.Instance.Now().Date.AddDays(-daysAgo); d.currentDay = day; });
			Reload("Menu");
			return Load<DailyProgress>("DailyProgress").currentDay;
		}
		Assert.Equal(1, Load<DailyProgress>("DailyProgress").currentDay);
		// Two days away still advances the streak from day 2 to day 3.
		Assert.Equal(3, Day(2, 2));
		// After day 5 the streak wraps back to 1, while the total keeps counting to 3.
		Assert.Equal(1, Day(1, 5));
		Assert.Equal(3, Load<DailyProgress>("DailyProgress").totalCurrentDay);
		// Eleven days away resets both the streak and the total to 1.
		Assert.Equal(1, Day(11, 4));
		Assert.Equal(1, Load<DailyProgress>("DailyProgress").totalCurrentDay);
		// A second visit on the same day gives no new reward, so the rewards stay at four,
		// numbered 1, 3, 1 and 1.
		Assert.Equal(1, Day(0, 1));
		Assert.Equal(4, Tasks.Rewards.Count);
		Assert.Equal(new[] { 1, 3, 1, 1 }, Tasks.Rewards.Select(r => r.dailyRewardNumber));
	}

	[Fact]
	public void TakingRewardsPaysGemsVipAndBoosters()
	{
		StartDone("Menu");
		// Three rewards of value 6 are queued: VIP time, a booster and gems.
		Save<Taskarium>("Taskarium", t => t.Rewards = new[] { RewardType.VIP, RewardType.DogBigTwo, RewardType.Gems }
			.Select(r => new SingleReward { rewardType = r, rewardValue = 6, type = TaskType.WinsRow }).ToList());
		Reload("Menu");
		Assert.True(Shown("Reward1/Icons/VIP"));
		// Each Back click takes the top reward, so three clicks empty the queue.
		for (int i = 0; i < 3; i++) Click("Reward1/Back");
		// A VIP value of 6 is expected to end VIP about six hours from now.
		Assert.InRange(Progress.VIPendTime, UnbiasedTime.Instance.Now().AddHours(5.9), UnbiasedTime.Instance.Now().AddHours(6.1));
		Assert.Equal(6, Progress.boosterCount[3]);
		Assert.Equal(6, Progress.gems);
		Assert.Empty(Tasks.Rewards);
	}

	[Fact]
	public void RewardsHeldOfflineAreGivenOnReconnection()
	{
		StartDone("Menu");
		Save<Taskarium>("Taskarium", t =>
		{
			// The tournament reward is held until the game sees a connection. Slot 0 also runs out
			// a second after the reload.
			t.RewardOnConnect.Add(new SingleTask { type = TaskType.SecondTournierPlace, rank = TaskRank.Hard });
			t.Tasks[0].expiredTime = UnbiasedTime.Instance.Now().AddSeconds(1);
		});
		// Offline, a task runs out and refills with the menu open.
		Reload("Menu");
		Wait(2);
		// Port 0 lets the system pick a free port. The probe is stopped so that HttpListener can
		// bind to the same number.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		using var server = new HttpListener { Prefixes = { url } };
		server.Start();
		// Every request is answered with an empty response until the listener stops.
		Task.Run(async () => { while (server.IsListening) (await server.GetContextAsync()).Response.Close(); });
		Environment.SetEnvironmentVariable("WWW_URL", url);
		try
		{
			// Up to 100 rounds of 3.1 seconds of game time, each with 50 ms of real time so that
			// the background request can finish.
			for (int i = 0; i < 100 && Tasks.RewardOnConnect.Count > 0; i++)
			{
				Wait(3.1f);
				Thread.Sleep(50);
			}
		}
		finally
		{
			// The environment variable and the static flag are process-wide, so they are reset
			// even when the loop throws.
			Environment.SetEnvironmentVariable("WWW_URL", null);
			varsGlob.NetConnection = false;
		}
		Assert.Empty(Tasks.RewardOnConnect);
		Assert.Contains(Tasks.Rewards, r => r.type == TaskType.SecondTournierPlace && r.rank == TaskRank.Hard);
	}

	[Fact]
	public void HallSortsHeroesAndThePlayerByDailyScore()
	{
		StartDone("Menu");
		CloseTasks();
		Click("HallButton");
		// The ten hall places must be sorted by score from high to low, and the player's frame
		// must appear exactly once.
		var scores = Enumerable.Range(1, 10).Select(i => int.Parse(Text("Place" + i + "/Scores"))).ToList();
		Assert.Equal(scores.OrderByDescending(s => s), scores);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "PlayerFrame");
		Assert.Matches(@"^\d\d:\d\d:\d\d$", Text("HallOfFame/Window/Clock"));
	}

	[Fact]
	public void HeroesGainScoreWithTimeAndAClosedRoundRewardsTheTopThree()
	{
		StartDone("Menu");
		int before = Load<HeroForHall[]>("Heroes").Sum(h => h.Scores);
		// Moving the last tournament time back two hours is expected to raise the heroes' total
		// score on the next start.
		Save<SaveManager.TimerStump>("TournierLastTime", t => t.stump = UnbiasedTime.Instance.Now().AddHours(-2));
		Reload("Menu");
		Assert.True(Load<HeroForHall[]>("Heroes").Sum(h => h.Scores) > before);
		Save<GameProgress>("Progress", p => p.dailyScores = 1000000);
		// With the round ended a second ago and a score no hero can beat, the start holds a
		// first-place reward for reconnection and sets the player's daily score back to 0.
		Save<ActionStartTimer>("actionStartTime", a => a.EndTime = UnbiasedTime.Instance.Now().AddSeconds(-1));
		Reload("Menu");
		Assert.Equal(TaskType.FirstTournierPlace, Tasks.RewardOnConnect.Single().type);
		Assert.Equal(0, Progress.dailyScores);
		CloseTasks();
		Click("HallButton");
		Assert.Equal("0", Find("PlayerFrame").transform.parent.Find("Scores").GetComponent<Text>().text);
	}

	[Fact]
	public void TheRoundCarriesOnAcrossARestart()
	{
		string save = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		// Runs the separate Host program on the menu, feeds it commands on standard input and
		// returns the Heroes entry that it saved to the JSON file.
		string Heroes(string commands)
		{
			var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "Host"), "Menu") { RedirectStandardInput = true, RedirectStandardOutput = true };
			// Both proxy variables point at port 9 on loopback for the child process.
			start.Environment["HTTP_PROXY"] = start.Environment["HTTPS_PROXY"] = "http://127.0.0.1:9";
			using Process host = Process.Start(start);
			host.StandardInput.Write(commands);
			host.StandardInput.Close();
			host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(save))["Heroes"].ToString();
		}
		// The file starts with only a progress record whose two tutorial flags are set, so the
		// host skips the tutorial.
		PlayerLoop.Reset();
		var progress = new GameProgress();
		progress.tutorial[6] = progress.tutorial[7] = true;
		PPSerialization.Save("Progress", progress, false);
		File.WriteAllText(save, JsonConvert.SerializeObject(new Dictionary<string, string> { ["Progress"] = PlayerPrefs.GetString("Progress") }));
		// The first run plays a match and quits. The second run only waits a second, and its
		// heroes must match, so restarting does not start a new round.
		string before = Heroes("wait 600\nclick TasksPanel/Window/Close\nclick MainWindow/Play\nclick NewGame/Start\nwait 2\nclick Exit\nwait 2\nquit\n");
		Assert.Equal(before, Heroes("wait 1\nquit\n"));
	}

	[Fact]
	public void ExperienceOverflowsIntoLevels()
	{
		// 400 + 300 = 700 fills the level 1 bar of 500 and leaves 200. At level 2 the bar is 1000,
		// so 200 + 1300 = 1500 leaves level 3 with 500.
		StartDone("Menu", p => p.experience = 400);
		PlayerLevelScript.Instance.StartCoroutine(PlayerLevelScript.Instance.AddVisualExperience(300));
		// Progress changes on the coroutine's first step, before Wait runs, while the labels need
		// the 2-second wait.
		Assert.Equal((2, 200), (Progress.level, Progress.experience));
		Wait(2);
		Assert.Equal("Level 2", Text("PlayerLevelGroup/Level"));
		Assert.Equal("200/1000", Text("PlayerLevelGroup/Exp"));
		PlayerLevelScript.Instance.StartCoroutine(PlayerLevelScript.Instance.AddVisualExperience(1300));
		Assert.Equal((3, 500), (Progress.level, Progress.experience));
	}

	[Fact]
	public void PlayerNameIsCutTo12AndSaved()
	{
		StartDone("Menu");
		Commands.Type("PlayerName", "Maximilian t");
		// Typing while the tasks panel covers the field is refused and logged.
		Assert.Contains("click refused: PlayerName is under Canvas/TasksPanel/Window", Log);
		CloseTasks();
		// The 17-character input is cut to its first 12 characters and saved.
		Commands.Type("PlayerName", "Maximilianus Long");
		Assert.Equal("Maximilianus", Find("MainWindow/PlayerName").GetComponent<InputField>().text);
		Assert.Equal("Maximilianus", PlayerPrefs.GetString("PlayerName"));
	}

	[Fact]
	public void SettingsSwitchesAreSavedAndApplied()
	{
		StartDone("Menu");
		CloseTasks();
		Click("SettingsButton");
		Click("Settings/Sound");
		Click("Settings/Music");
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("soundOn"), PlayerPrefs.GetInt("musicOn")));
		// The log is cleared so that the next check sees only what the notifications switch does.
		Log.Clear();
		Click("Settings/Notifications");
		Assert.DoesNotContain(Log, l => l.StartsWith("sound:"));
		Assert.Empty(UseNotification.Instance.Notifications);
		Reload("Menu");
		// With sound and music off, the reload must not start any music.
		Assert.DoesNotContain(Log, l => l.StartsWith("sound: music"));
		Assert.Empty(UseNotification.Instance.Notifications);
		CloseTasks();
		Click("SettingsButton");
		Click("Settings/Notifications");
		Wait(0.5f);
		// Turning notifications back on schedules seven kinds, including the free coins and gems
		// channels.
		Assert.Equal(new[] { "DailyReward", "FreeCoins", "FreeGems", "Task0", "Task1", "Task2", "Task3" }, UseNotification.Instance.Notifications.Select(n => n.kind).OrderBy(k => k));
	}

	[Fact]
	public void LanguageFlagsSwitchEveryLabel()
	{
		StartDone("Menu");
		CloseTasks();
		// The same Text component is kept and checked after each language switch, so the switch
		// must change it in place.
		Text play = Find("MainWindow/Play/Text").GetComponent<Text>();
		Assert.Equal(("Play", "EN main", 40), (play.text, play.font.name, play.fontSize));
		Click("SettingsButton");
		Click("NextFlag");
		Assert.Equal("RU", PlayerPrefs.GetString("CurrentLanguage"));
		Assert.Equal(("Играть", "RU main"), (play.text, play.font.name));
		Assert.Equal("Звук", Text("Settings/Sound/Text"));
		Assert.Equal("Уровень 1", Text("MainWindow/Player/PlayerLevelGroup/Level"));
		Click("Settings/Close");
		Click("TasksButton");
		// The task description must contain Cyrillic and a digit, with no Latin letters and no '#'
		// marker left.
		Assert.Matches(@"^(?=.*\p{IsCyrillic})(?=.*\d)[^A-Za-z#]+$", Text("TasksTab/Task1/Description"));
		Click("RewardsTabButton");
		Assert.Equal("Нажмите, чтобы забрать награду", Text("Reward1/Description"));
		CloseTasks();
		Click("SettingsButton");
		// A second flag click goes back to English.
		Click("NextFlag");
		Assert.Equal("Play", play.text);
		Click("Settings/Close");
		Click("MainWindow/Play");
		Assert.Equal("Collect 300 coins", Text("NewGame/Prize"));
		// An id missing from the sheet is expected to return an empty string.
		Assert.Equal(string.Empty, TextSheetLoader.Instance.GetString("t_9999"));
	}

	[Fact]
	public void SkinsAreBoughtWithLevelAndMoneyThenWorn()
	{
		StartDone("Menu", p => { p.level = 2; p.coins = 400; });
		// The enemy skin index is set before the menu reads it, and the match later shows the
		// matching skin.
		PlayerPrefs.SetInt("EnemyAISkin1", 2);
		Wait(0.1f);
		CloseTasks();
		Click("SkinsButton");
		Wait(0.1f);
		Assert.Equal("Level 3", Text("Skin2/Lock/Text"));
		Assert.False(Shown("Skin2/Buy"));
		// 400 coins cannot pay for Skin1, so the coins shop opens. With 600 coins the purchase
		// leaves 100, so the skin costs 500.
		Click("Skin1/Buy");
		Assert.True(Shown("Canvas/CoinsShop"));
		Click("CoinsShop/Close");
		Save<GameProgress>("Progress", p => p.coins = 600);
		Click("Skin1");
		// Clicking a skin that has not been bought does not change the active skin.
		Assert.Equal(0, PlayerPrefs.GetInt("ActiveSkin"));
		Click("Skin1/Buy");
		Assert.Equal("100", Text("Currency/Coins"));
		Assert.True(Shown("Skin1/Bought"));
		Click("Skin1");
		Assert.Equal(1, PlayerPrefs.GetInt("ActiveSkin"));
		Assert.Equal("cowboy", Find("MainWindow/Avatar").GetComponent<Image>().sprite.name);
		Assert.False(Shown("Skin0/Picked"));
		Reload("playScene2");
		Assert.Equal("cowboy", Find("Field/PlayerSkin").GetComponent<Image>().sprite.name);
		Assert.Equal("knight", Find("Enemy1/Player/Skin").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void PriceLabelsRegisterAndOnlyLocalizeChangesThem()
	{
		StartDone("Menu");
		CloseTasks();
		// Six price labels are expected to have registered with the purchaser once the menu is
		// open.
		Assert.Equal(6, Purchaser.Instance.PriceLocalizers.Count);
		Click("AddCoins");
		Assert.Equal("0.99 $", Text("CoinsShop/Pack1/Price"));
		IAPPriceLocalizer label = Purchaser.Instance.PriceLocalizers[0];
		label.Localize("¥120");
		Text price = label.GetComponentInChildren<Text>();
		Assert.Equal(("¥120", "JP main"), (price.text, price.font.name));
		// An empty price leaves the previous text in place.
		label.Localize("");
		Assert.Equal("¥120", price.text);
	}

	[Fact]
	public void MenuAnimationsRun()
	{
		StartDone("Menu");
		CloseTasks();
		Transform cloud = Find("MainWindow/Cloud").transform;
		float x = cloud.position.x;
		Wait(1);
		Assert.True(cloud.position.x > x);
		// A cloud pushed far to the right is expected to restart at a negative x on the next
		// frames.
		cloud.position = new Vector3(2000, 0, 0);
		Wait(0.05f);
		Assert.True(cloud.position.x < 0);
		Wait(2.5f);
		Assert.Contains("animation Tree: play", Log);
		Click("HallButton");
		Assert.Contains("sound: button_click at 1", Log);
	}

	[Fact]
	public void ConnectionCheckReportsOfflineHere()
	{
		StartDone("Menu");
		// The flag is forced on. With no server reachable in this test, the periodic check must
		// turn it off within the loop's bound.
		varsGlob.NetConnection = true;
		for (int i = 0; i < 100 && varsGlob.NetConnection; i++)
		{
			Wait(3.1f);
			System.Threading.Thread.Sleep(50);
		}
		Assert.False(varsGlob.NetConnection);
	}
}
