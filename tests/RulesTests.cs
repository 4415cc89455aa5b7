/*
 * Checks two rules that the UI tests reach only indirectly. First, each saved record type must
 * survive a save to PlayerPrefs and a load back, field for field. Second, the task panel's random
 * reward and target helpers, called by name through Call, must stay inside the part of the range
 * that the difficulty selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class RulesTests
{
	[Fact]
	public void EverySaveTypeRoundTripsThroughPlayerPrefs()
	{
		// Starting from a reset means the loads can only see the records written here.
		PlayerLoop.Reset();
		// A fixed date lets each stored time be compared exactly.
		var when = new DateTime(2026, 5, 4, 3, 2, 1);
		var progress = new GameProgress { level = 7, coins = 9, gems = 3, experience = 40, VIPendTime = when, dailyScores = 12 };
		progress.tutorial[6] = true;
		progress.boosterCount[3] = 2;
		var task = new SingleTask { type = TaskType.WinSteps, needValue = 5, rank = TaskRank.Epic, expiredTime = when, difficult = TaskSubDifficult.High };
		// The same task object is put in both lists, to check that the reconnection list loads on
		// its own.
		var tasks = new Taskarium { Tasks = { task }, Rewards = { new SingleReward { rewardType = RewardType.DogBigTwo, rewardValue = 2, dailyRewardNumber = 4 } }, RewardOnConnect = { task } };
		PPSerialization.Save("Progress", progress, false);
		PPSerialization.Save("PlayerSettings", new PlayerSettingsSave { boostersInSlots = new[] { 3, 2 } }, false);
		PPSerialization.Save("Taskarium", tasks, false);
		PPSerialization.Save("DailyProgress", new DailyProgress { lastDay = when.Date, currentDay = 4, totalCurrentDay = 9, totalMenuVizits = 2 }, false);
		PPSerialization.Save("Heroes", new[] { new HeroForHall { FullName = "Ann Fox", Level = 3, Scores = 70, Lucky = 8, VIP = true } }, false);
		PPSerialization.Save("TournierLastTime", new SaveManager.TimerStump { stump = when }, false);

		var loaded = Load<GameProgress>("Progress");
		Assert.Equal((7, 9, 3, 40, when, 12, 2), (loaded.level, loaded.coins, loaded.gems, loaded.experience, loaded.VIPendTime, loaded.dailyScores, loaded.boosterCount[3]));
		Assert.True(loaded.tutorial[6]);
		Assert.Equal(new[] { 3, 2 }, Load<PlayerSettingsSave>("PlayerSettings").boostersInSlots);
		var loadedTasks = Load<Taskarium>("Taskarium");
		Assert.Equal((TaskType.WinSteps, 5, TaskRank.Epic, when, TaskSubDifficult.High), (loadedTasks.Tasks[0].type, loadedTasks.Tasks[0].needValue, loadedTasks.Tasks[0].rank, loadedTasks.Tasks[0].expiredTime, loadedTasks.Tasks[0].difficult));
		Assert.Equal((RewardType.DogBigTwo, 2, 4), (loadedTasks.Rewards[0].rewardType, loadedTasks.Rewards[0].rewardValue, loadedTasks.Rewards[0].dailyRewardNumber));
		Assert.Single(loadedTasks.RewardOnConnect);
		var daily = Load<DailyProgress>("DailyProgress");
		Assert.Equal((when.Date, 4, 9, 2), (daily.lastDay, daily.currentDay, daily.totalCurrentDay, daily.totalMenuVizits));
		var hero = Load<HeroForHall[]>("Heroes").Single();
		Assert.Equal(("Ann Fox", 3, 70, 8, true), (hero.FullName, hero.Level, hero.Scores, hero.Lucky, hero.VIP));
		Assert.Equal(when, Load<SaveManager.TimerStump>("TournierLastTime").stump);
		// Loading a key that was never saved returns null.
		Assert.Null(PPSerialization.Load("Missing"));
	}

	[Fact]
	public void RewardAndTaskValuesFallInTheirDifficultyBand()
	{
		StartDone("Menu");
		var panel = UnityEngine.Object.FindObjectOfType<TasksPanel>();
		int Reward(int from, int to, TaskSubDifficult level) =>
			(int)Call(panel, "RandomRewardValue", new RewardVariables { rewardValueFrom = from, rewardValueTo = to }, level);
		int Need(int from, int to, TaskSubDifficult level) =>
			(int)Call(panel, "NewTaskNeedValue", new TaskVariables { needValueFrom = from, needValueTo = to }, level);
		var low = TaskSubDifficult.Low;
		var high = TaskSubDifficult.High;
		// The helpers are random, so 40 rounds make it likely that a value outside its band would
		// show up.
		for (int i = 0; i < 40; i++)
		{
			// Rewards move in steps of 100. Low difficulty gives the lower three steps of 100–500,
			// and high difficulty gives the upper three.
			Assert.Contains(Reward(100, 500, low), new[] { 100, 200, 300 });
			Assert.Contains(Reward(100, 500, high), new[] { 300, 400, 500 });
			Assert.Contains(Reward(1000, 5000, high), new[] { 3000, 4000, 5000 });
			// A target range of 10–20 gives 10 or 15 at low difficulty and 15 or 20 at high
			// difficulty.
			Assert.Contains(Need(10, 20, low), new[] { 10, 15 });
			Assert.Contains(Need(10, 20, high), new[] { 15, 20 });
		}
		// When the range is as narrow as 1–2, low gives 1 and high gives 2. When both ends are
		// equal, that value is returned.
		Assert.Equal((1, 2, 500), (Reward(1, 2, low), Reward(1, 2, high), Reward(500, 500, high)));
	}
}
