/*
 * Keeps a menu panel of timed tasks and pending rewards, stored under the "Taskarium" key with
 * PPSerialization. Awake runs RefreshTaskarium, which loads the lists, tops up each rank's task
 * slots, binds the UI rows, turns finished tasks into rewards, re-sorts by expiry and saves. Start
 * then grants the one-time tutorial reward or the daily reward, chooses which tab or highlight to
 * show, and starts the notification and connection-reward coroutines. Each task row runs a timer
 * coroutine that calls CheckTasksFail once time runs out, and that schedules another refresh.
 * ActiveTasks and Rewards refer to the lists inside the loaded Taskarium, and ActiveTasks[i] is
 * drawn by TaskObjects[i], so the two must be reordered together.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class TasksPanel : MonoBehaviour {
	/// <summary>
	/// Assigned in Start below, not in Awake.
	/// </summary>
	public static TasksPanel Instance;
	[Serializable]
	public class Variables {
		public Color BackUsual;
		public Color BackHard;
		public Color BackEpic;

		public Color TitleUsual;
		public Color TitleHard;
		public Color TitleEpic;

		public Color DescUsual;
		public Color DescHard;
		public Color DescEpic;

		/// <summary>
		/// CheckEmptyTasks adds tasks until each rank reaches this count. It never removes tasks
		/// when a rank already has more.
		/// </summary>
		public int MaxNormalTasks;
		public int MaxHardTasks;
		public int MaxEpicTasks;

		/// <summary>
		/// RemoveTask subtracts these minutes from a task's expiry when it becomes an Empty
		/// placeholder. SendTasksNotifications adds the normal value back for every rank.
		/// </summary>
		public int NewNormalTimer;
		public int NewHardTimer;
		public int NewEpicTimer;

		/// <summary>
		/// Read by NewExpTimeForTask when a new task is created.
		/// </summary>
		public int ExpiredNormalTimer;
		public int ExpiredHardTimer;
		public int ExpiredEpicTimer;

		public GameObject TaskPrefab;
		public GameObject RewardPrefab;

		public Transform TaskPlaceExample;
		public Transform RewardPlaceExample;
	}
	[SerializeField] private List<Transform> taskPos = new List<Transform> ();
	/// <summary>
	/// TakeReward drops the last entry whenever more than six remain.
	/// </summary>
	[SerializeField] private List<Transform> rewardPos = new List<Transform> ();
	[SerializeField] public Variables InnerParameters;
	/// <summary>
	/// Refers to the same list as taskarium.Tasks after RefreshTaskarium. Index i is drawn by
	/// TaskObjects[i].
	/// </summary>
	[SerializeField] public List<SingleTask> ActiveTasks;
	/// <summary>
	/// Refers to the same list as taskarium.Rewards. The list index is handed to each reward button
	/// as its RewardId.
	/// </summary>
	[SerializeField] public List<SingleReward> Rewards;
	/// <summary>
	/// Row objects kept parallel to ActiveTasks. SetTasksObjects indexes this list without a bounds
	/// check, so it needs at least one row per active task.
	/// </summary>
	[SerializeField] private List<GameObject> TaskObjects;
	/// <summary>
	/// Pooled reward rows. Rewards beyond this count are kept but not drawn, and rows beyond the
	/// reward count are hidden.
	/// </summary>
	[SerializeField] private List<GameObject> RewardObjects;
	/// <summary>
	/// Pool for AddNewTask, filtered by rank and by types not already active.
	/// </summary>
	[SerializeField] public List<TaskVariables> TasksParams;
	/// <summary>
	/// GenerateReward filters this pool by rank. Tutorial rewards always use the entry at index 11,
	/// so the order of the list matters.
	/// </summary>
	[SerializeField] public List<RewardVariables> RewardsParams;
	/// <summary>
	/// The last object loaded from storage. Several methods reload it, so it can be replaced
	/// between calls.
	/// </summary>
	[SerializeField] private Taskarium taskarium;
	/// <summary>
	/// May be null. Start and ShowTab check it before use.
	/// </summary>
	[SerializeField] private mainMenu menu;
	float yStepRewards = 0;
	/// <summary>
	/// One coroutine per bound task row, so the next SetTasksObjects can stop them.
	/// </summary>
	List<Coroutine> taskTimers = new List<Coroutine> ();
	/// <summary>
	/// Loading and binding here means the lists and their seen flags are ready before Start reads
	/// them.
	/// </summary>
	private void Awake() {
		RefreshTaskarium ();
	}

	/// <summary>
	/// CheckOnConnectionRewards calls this again after granting queued rewards. Each step below
	/// then runs again, including starting both coroutines.
	/// </summary>
	public void Start() {
		StartCoroutine (UseNotification.Instance.DailyRewardNotification (0.1f));
		
		Instance = this;
		// The flag at this tutorial index is set and saved before the reward is granted, so the
		// tutorial reward is given only once. On that visit the daily reward is skipped.
		GameProgress gameProgress = PPSerialization.Load ("Progress") as GameProgress;
		if (!gameProgress.tutorial [7]) {
			gameProgress.tutorial [7] = true;
			PPSerialization.Save ("Progress", gameProgress, true);
			GiveTutorReward ();
		} else {
			GiveDailyReward ();
		}

		// Becomes 1 if any task is unseen. Any unseen reward resets it to 0, so rewards win. For
		// example, one unseen task plus one unseen reward gives taskShow 0 and rewardShow true.
		int taskShow = 0;

		for (int i = 0; i < ActiveTasks.Count; i++) {
			if (!ActiveTasks [i].seen)
				taskShow = 1;
		}
		bool rewardShow = false;
		for (int i = 0; i < Rewards.Count; i++) {
			if (!Rewards [i].seen) {
				rewardShow = true;
				taskShow = 0;
			}

		}

		// Since taskShow is always 0 once rewardShow is true, the panel opens on the rewards tab.
		// Otherwise only the HighlightTasks preference is set: 50 for unseen tasks, or 0 when
		// every reward has been seen.
		if (menu != null && rewardShow) {
			menu.ShowTasksPanel (taskShow);
		} else if (taskShow == 1) {
			PlayerPrefs.SetInt ("HighlightTasks", 50);
		} else if (Rewards.Count > 0) {
			PlayerPrefs.SetInt ("HighlightTasks", 0);
		}

		StartCoroutine (SendTasksNotifications ());
		StartCoroutine (CheckOnConnectionRewards ());
	}

	/// <summary>
	/// Uses a throwaway task only to carry rank, difficulty and type into GenerateReward. For
	/// TutorReward, GenerateReward ignores the rank and takes RewardsParams[11].
	/// </summary>
	void GiveTutorReward() {
		SingleTask singleTask = new SingleTask ();
		singleTask.difficult = TaskSubDifficult.High;
		singleTask.rank = TaskRank.Epic;
		singleTask.type = TaskType.TutorReward;

		GenerateRewardWithSave (singleTask);
	}
	/// <summary>
	/// Counts every menu visit, but grants at most once per calendar date of the unbiased clock. A
	/// gap of up to 10 days continues the streak, which cycles 1 to 5: day 5 becomes 0 and is then
	/// raised to 1. A longer gap restarts both counters at 1.
	/// </summary>
	void GiveDailyReward () {
		DailyProgress dailyProgress = PPSerialization.Load ("DailyProgress") as DailyProgress;
		dailyProgress.totalMenuVizits++;
		// lastDay is stored as a Date, so any earlier calendar day counts as a new day, whatever
		// the hour.
		if (UnbiasedTime.Instance.Now ().Date != dailyProgress.lastDay) {
			if (UnbiasedTime.Instance.Now ().Date - dailyProgress.lastDay <= new TimeSpan (10, 0, 0, 0)) {
				if (dailyProgress.currentDay == 5)
					dailyProgress.currentDay = 0;
				dailyProgress.currentDay++;
				dailyProgress.totalCurrentDay++;

			} else {
				dailyProgress.currentDay = 1;
				dailyProgress.totalCurrentDay = 1;
			}
			dailyProgress.lastDay = UnbiasedTime.Instance.Now ().Date;

			SingleTask singleTask = new SingleTask ();
			singleTask.type = TaskType.DailyReward;
			// Saved before GenerateRewardWithSave, because GenerateReward reloads DailyProgress to
			// read currentDay for the reward's label.
			PPSerialization.Save ("DailyProgress", dailyProgress, true);
			// Each streak day maps to a fixed rank and difficulty pair. The matching analytics
			// event fires only when an AnalyticManager exists.
			switch (dailyProgress.currentDay) {
			case 1:
				singleTask.difficult = TaskSubDifficult.High;
				singleTask.rank = TaskRank.Normal;
				if (AnalyticManager.Instance != null) {
					AnalyticManager.Instance.DailyReward1.TriggerEvent ();
				}
				break;
			case 2:
				singleTask.difficult = TaskSubDifficult.Low;
				singleTask.rank = TaskRank.Hard;
				if (AnalyticManager.Instance != null) {
					AnalyticManager.Instance.DailyReward2.TriggerEvent ();
				}
				break;
			case 3:
				singleTask.difficult = TaskSubDifficult.High;
				singleTask.rank = TaskRank.Hard;
				if (AnalyticManager.Instance != null) {
					AnalyticManager.Instance.DailyReward3.TriggerEvent ();
				}
				break;
			case 4:
				singleTask.difficult = TaskSubDifficult.Low;
				singleTask.rank = TaskRank.Epic;
				if (AnalyticManager.Instance != null) {
					AnalyticManager.Instance.DailyReward4.TriggerEvent ();
				}
				break;
			case 5:
				singleTask.difficult = TaskSubDifficult.High;
				singleTask.rank = TaskRank.Epic;
				if (AnalyticManager.Instance != null) {
					AnalyticManager.Instance.DailyReward5.TriggerEvent ();
				}
				break;
			}
			GenerateRewardWithSave (singleTask);

		} else {
			// Same day as before: only the increased visit count is saved.
			PPSerialization.Save ("DailyProgress", dailyProgress, true);
		}
	}
	/// <summary>
	/// Does nothing when menu is null. Tab 0 marks every reward as seen and tab 1 marks every task
	/// as seen. The flags change on the in-memory lists; this method does not save them.
	/// </summary>
	public void ShowTab(int id) {
		if (menu != null) {
			menu.ShowTasksPanel (id);
			switch (id) {
			case 0:
				for (int i = 0; i < Rewards.Count; i++) {
					Rewards [i].seen = true;
				}
				break;
			case 1:
				for (int i = 0; i < ActiveTasks.Count; i++) {
					ActiveTasks [i].seen = true;
				}
				break;
			}
		}

	}
	/// <summary>
	/// The order matters. The first CheckEmptyTasks fills slots so that every task gets a row in
	/// SetTasksObjects. CheckTasksComplete turns finished tasks into rewards before
	/// SetRewardsObjects draws them. The second CheckEmptyTasks refills any rank left short, and
	/// ResortTasks orders the list by expiry. The lists are then written back and saved.
	/// </summary>
	public void RefreshTaskarium() {
		taskarium = PPSerialization.Load ("Taskarium") as Taskarium;
		ActiveTasks = taskarium.Tasks;
		Rewards = taskarium.Rewards;

		CheckEmptyTasks ();
		SetTasksObjects ();
		CheckTasksComplete ();
		SetRewardsObjects ();
		CheckEmptyTasks ();
		ResortTasks ();

		taskarium.Tasks = ActiveTasks;
		taskarium.Rewards = Rewards;
		PPSerialization.Save ("Taskarium", taskarium, true);
	}
	/// <summary>
	/// Walks backwards over tasks whose expiry has passed. A real task becomes an Empty
	/// placeholder, and an expired placeholder is removed outright. CancelInvoke clears every
	/// pending Invoke on this component, so several expiries in one pass lead to a single
	/// RefreshTaskarium 0.01 s later.
	/// </summary>
	void CheckTasksFail() {
		for (int i = ActiveTasks.Count - 1; i >= 0; i--) {
			if (ActiveTasks [i].expiredTime - UnbiasedTime.Instance.Now () <= TimeSpan.Zero) {
				
				RemoveTask (i);
				CancelInvoke ();
				Invoke ("RefreshTaskarium", 0.01f);
			}
		}
	}
	/// <summary>
	/// Removal has two stages. A real task is kept as an Empty placeholder with the same rank, so
	/// CheckEmptyTasks does not refill that slot yet. Removing a placeholder takes it out of the
	/// list, which lets the slot be refilled. The placeholder branch does not touch TaskObjects;
	/// the next refresh rebinds the rows.
	/// </summary>
	void RemoveTask(int id) {
		if (ActiveTasks [id].type != TaskType.Empty) {
			ActiveTasks [id].type = TaskType.Empty;
			// The New*Timer values are in minutes. With NewNormalTimer = 30, the placeholder's
			// expiry moves 30 minutes earlier.
			if (ActiveTasks [id].rank == TaskRank.Normal) {
				ActiveTasks [id].expiredTime = ActiveTasks [id].expiredTime - new TimeSpan (TimeSpan.TicksPerMinute * InnerParameters.NewNormalTimer);
			} else if (ActiveTasks [id].rank == TaskRank.Hard) {
				ActiveTasks [id].expiredTime = ActiveTasks [id].expiredTime - new TimeSpan (TimeSpan.TicksPerMinute * InnerParameters.NewHardTimer);
			} else {
				ActiveTasks [id].expiredTime = ActiveTasks [id].expiredTime - new TimeSpan (TimeSpan.TicksPerMinute * InnerParameters.NewEpicTimer);
			}
			// TaskObjects may be shorter than ActiveTasks, hence the bounds check.
			if (TaskObjects.Count - 1 >= id && TaskObjects [id] != null) {
				TaskObjects [id].transform.Find ("Play").gameObject.SetActive (false);
				TaskObjects [id].transform.Find ("Progressbar").gameObject.SetActive (false);
				Image backImage = TaskObjects[id].transform.Find ("Back").GetComponent<Image> ();
				// Multiplying by this halves the alpha (1 becomes 0.5). SetTasksObjects resets the
				// colours from the rank before dimming, so the halving does not compound across
				// refreshes.
				backImage.color *= new Color (1, 1, 1, 0.5f);
				Text nameText = TaskObjects [id].transform.Find ("TaskName").GetComponent<Text> ();
				nameText.color *= new Color (1, 1, 1, 0.5f);
				Text descText = TaskObjects [id].transform.Find ("Description").GetComponent<Text> ();
				descText.color *= new Color (1, 1, 1, 0.5f);
			}
			// The shifted expiry can change this task's place, so the list is re-sorted.
			ResortTasks ();
		} else {
			ActiveTasks.RemoveAt (id);
		}
	}
	/// <summary>
	/// Exchange sort, ascending by expiredTime. Rows are swapped along with tasks when both indexes
	/// have a row, so TaskObjects[i] keeps matching ActiveTasks[i]. For example, expiries [3h, 1h,
	/// 2h] become [1h, 3h, 2h] after q = 0 and [1h, 2h, 3h] after q = 1.
	/// </summary>
	void ResortTasks() {
		for (int q = 0; q < ActiveTasks.Count; q++) {
			for (int w = q + 1; w < ActiveTasks.Count; w++) {
				if (ActiveTasks [q].expiredTime > ActiveTasks [w].expiredTime) {
					SingleTask singleTask = ActiveTasks [w];
					ActiveTasks [w] = ActiveTasks [q];
					ActiveTasks [q] = singleTask;
					if (TaskObjects.Count - 1 >= w && TaskObjects.Count - 1 >= q) {
						GameObject t = TaskObjects [w];
						TaskObjects [w] = TaskObjects [q];
						TaskObjects [q] = t;
					}
				}
			}
		}
	}
	/// <summary>
	/// Walks backwards, and starts again from the end after each removal, because RemoveTask
	/// re-sorts the list. Empty placeholders are excluded, so a finished slot pays out only once.
	/// </summary>
	void CheckTasksComplete() {
		for (int i = ActiveTasks.Count - 1; i >= 0; i--) {
			if (ActiveTasks [i].currentValue >= ActiveTasks [i].needValue && ActiveTasks[i].type != TaskType.Empty) {
				if (AnalyticManager.Instance != null) {
					SendCompletedAnalytic (ActiveTasks [i].type);
				}
				// The reward is generated before RemoveTask because RemoveTask sets the type to
				// Empty, and the reward copies the task's type, rank and needValue.
				GenerateReward (ActiveTasks [i]);
				RemoveTask (i);
				// With i set to Count, the loop's i-- resumes at the last index.
				i = ActiveTasks.Count;
			}
		}
	}
	/// <summary>
	/// Types without a case here, such as WinsRow, DailyReward, TutorReward and Empty, send no
	/// event. Callers check AnalyticManager.Instance before calling.
	/// </summary>
	void SendCompletedAnalytic(TaskType type) {
		switch (type) {
		case TaskType.CoinsCollect:
			AnalyticManager.Instance.CoinsCollect.TriggerEvent ();
			break;
		case TaskType.ExpirineceCollect:
			AnalyticManager.Instance.ExpirineceCollect.TriggerEvent ();
			break;
		case TaskType.SingleBirdCollect:
			AnalyticManager.Instance.SingleBirdCollect.TriggerEvent ();
			break;
		case TaskType.TotalBirdCollect:
			AnalyticManager.Instance.TotalBirdCollect.TriggerEvent ();
			break;
		case TaskType.SingleCowCollect:
			AnalyticManager.Instance.SingleCowCollect.TriggerEvent ();
			break;
		case TaskType.TotalCowCollect:
			AnalyticManager.Instance.TotalCowCollect.TriggerEvent ();
			break;
		case TaskType.SingleGoatCollect:
			AnalyticManager.Instance.SingleGoatCollect.TriggerEvent ();
			break;
		case TaskType.TotalGoatCollect:
			AnalyticManager.Instance.TotalGoatCollect.TriggerEvent ();
			break;
		case TaskType.SingleHorseCollect:
			AnalyticManager.Instance.SingleHorseCollect.TriggerEvent ();
			break;
		case TaskType.TotalHorseCollect:
			AnalyticManager.Instance.TotalHorseCollect.TriggerEvent ();
			break;
		case TaskType.SinglePetLose:
			AnalyticManager.Instance.SinglePetLose.TriggerEvent ();
			break;
		case TaskType.TotalPetLose:
			AnalyticManager.Instance.TotalPetLose.TriggerEvent ();
			break;
		case TaskType.SinglePigCollect:
			AnalyticManager.Instance.SinglePigCollect.TriggerEvent ();
			break;
		case TaskType.TotalPigCollect:
			AnalyticManager.Instance.TotalPigCollect.TriggerEvent ();
			break;
		case TaskType.WinSteps:
			AnalyticManager.Instance.WinSteps.TriggerEvent ();
			break;
		case TaskType.FirstTournierPlace:
			AnalyticManager.Instance.FirstTournierPlace.TriggerEvent ();
			break;
		case TaskType.SecondTournierPlace:
			AnalyticManager.Instance.SecondTournierPlace.TriggerEvent ();
			break;
		case TaskType.ThirdTournierPlace:
			AnalyticManager.Instance.ThirdTournierPlace.TriggerEvent ();
			break;

		}
	}
	/// <summary>
	/// Reloads from storage so the reward is added to the latest saved state, then redraws the
	/// reward rows and saves. Only Rewards is rebound to the freshly loaded object; ActiveTasks is
	/// left as it was.
	/// </summary>
	public void GenerateRewardWithSave(SingleTask task) {
		taskarium = PPSerialization.Load ("Taskarium") as Taskarium;
		Rewards = taskarium.Rewards;
		GenerateReward (task);
		SetRewardsObjects ();
		taskarium.Rewards = Rewards;
		PPSerialization.Save ("Taskarium", taskarium, true);
	}
	/// <summary>
	/// Candidates are every RewardsParams entry of the task's rank, or only entry 11 for
	/// TutorReward. At least one candidate must exist, or indexing the empty list throws. The
	/// reward copies type and needValue for its label and is only added to Rewards in memory; the
	/// caller saves it.
	/// </summary>
	public void GenerateReward(SingleTask task) {
		SingleReward r = new SingleReward ();
		r.rank = task.rank;
		List<RewardVariables> possibleRewards = new List<RewardVariables> ();
		if (task.type != TaskType.TutorReward) {
			for (int i = 0; i < RewardsParams.Count; i++) {
				if (RewardsParams [i].rank == r.rank) {
					possibleRewards.Add (RewardsParams [i]);
				}
			}
		} else {
			possibleRewards.Add (RewardsParams [11]);
		}
		// The integer Random.Range excludes its upper bound, so every candidate index from 0 to
		// Count-1 can be picked.
		int tempID = UnityEngine.Random.Range (0, possibleRewards.Count);
		r.rewardType = possibleRewards [tempID].rewardType;
		r.rewardValue = RandomRewardValue (possibleRewards [tempID], task.difficult);
		r.type = task.type;
		r.needValue = task.needValue;
		// Reads the saved streak day, which GiveDailyReward stores before calling in.
		if (task.type == TaskType.DailyReward) {
			DailyProgress d = PPSerialization.Load ("DailyProgress") as DailyProgress;
			r.dailyRewardNumber = d.currentDay;
		}
		AddReward (r);
	}
	void MakeRewardsPoses() {
		if (Rewards.Count > rewardPos.Count) {
			for (int i = (rewardPos.Count - 1); i < Rewards.Count; i++) {
				GameObject rewardGO = Instantiate (rewardPos [i].gameObject, rewardPos [i]);
				rewardGO.transform.position = rewardGO.transform.position + new Vector3 (0, rewardPos [i].position.y - rewardPos [i-1].position.y, 0);
				rewardPos.Add (rewardGO.transform);
			}
			rewardPos [0].position = new Vector3 (rewardPos [0].position.x, InnerParameters.RewardPlaceExample.position.y, rewardPos [0].position.z);
			for (int i = 1; i < rewardPos.Count; i++) {
				rewardPos [i].position = rewardPos [0].position + new Vector3 (0, yStepRewards * i , 0);
			}
		}
	}
	/// <summary>
	/// Fills pooled rows in list order. Each button gets this panel and its list index, so indexes
	/// go stale after a removal until the rows are rebound, which TakeReward does through
	/// RefreshTaskarium.
	/// </summary>
	void SetRewardsObjects() {
		for (int i = 0; i < Rewards.Count; i++) {
			if (i >= RewardObjects.Count)
				break;
			GameObject task = RewardObjects [i];
			switch (Rewards [i].rank) {
			case TaskRank.Normal:
				task.transform.Find ("Back").GetComponent<Image> ().color = InnerParameters.BackUsual;
				task.transform.Find ("TaskName").GetComponent<Text> ().color = InnerParameters.TitleUsual;
				task.transform.Find ("Description").GetComponent<Text> ().color = InnerParameters.DescUsual;
				break;
			case TaskRank.Hard:
				task.transform.Find ("Back").GetComponent<Image> ().color = InnerParameters.BackHard;
				task.transform.Find ("TaskName").GetComponent<Text> ().color = InnerParameters.TitleHard;
				task.transform.Find ("Description").GetComponent<Text> ().color = InnerParameters.DescHard;
				break;
			case TaskRank.Epic:
				task.transform.Find ("Back").GetComponent<Image> ().color = InnerParameters.BackEpic;
				task.transform.Find ("TaskName").GetComponent<Text> ().color = InnerParameters.TitleEpic;
				task.transform.Find ("Description").GetComponent<Text> ().color = InnerParameters.DescEpic;
				break;
			}
			// The icon child whose index equals the reward type's integer value is shown, so the
			// children must follow the RewardType order.
			SetActiveIcon (task.transform.Find ("Icons"), (int)Rewards [i].rewardType);
			task.transform.Find ("Value").GetComponent<Text> ().text = Rewards [i].rewardValue.ToString ();
			task.transform.Find ("Back").GetComponent<TakeRewardButton> ().mainPanel = this;
			task.transform.Find ("Back").GetComponent<TakeRewardButton> ().RewardId = i;

			switch (Rewards [i].type) {
			case TaskType.CoinsCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0031";
				break;
			case TaskType.Empty:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "empty";
				break;
			case TaskType.ExpirineceCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0033";
				break;
			case TaskType.FirstTournierPlace:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0035";
				break;
			case TaskType.SecondTournierPlace:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0037";
				break;
			case TaskType.SingleBirdCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0005";
				break;
			case TaskType.SingleCowCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0021";
				break;
			case TaskType.SingleGoatCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0009";
				break;
			case TaskType.SingleHorseCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0017";
				break;
			case TaskType.SinglePetLose:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0027";
				break;
			case TaskType.SinglePigCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0013";
				break;
			case TaskType.ThirdTournierPlace:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0039";
				break;
			case TaskType.TotalBirdCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0007";
				break;
			case TaskType.TotalCowCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0023";
				break;
			case TaskType.TotalGoatCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0011";
				break;
			case TaskType.TotalHorseCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0019";
				break;
			case TaskType.TotalPetLose:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0029";
				break;
			case TaskType.TotalPigCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0015";
				break;
			case TaskType.WinsRow:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0003";
				break;
			case TaskType.WinSteps:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0025";
				break;
			case TaskType.TutorReward:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0061";
				break;
			case TaskType.DailyReward:
				// The streak day is shifted by one and appended. For example, dailyRewardNumber 1
				// gives "t_0062" and 5 gives "t_0066".
				string key = "t_006" + (Rewards [i].dailyRewardNumber + 1).ToString ();
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = key;
				break;
			}
				
			// Every reward uses the same description key. The localizer is disabled after SetText,
			// as in the task rows.
			task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0058";
			task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ().SetText ();
			task.transform.Find ("Description").GetComponent<LocalTextLoc> ().SetText ();
			task.transform.Find ("Description").GetComponent<LocalTextLoc> ().enabled = false;
				
				
			task.SetActive (true);
		}
		// Hides the leftover rows, for example after a reward is taken.
		for (int i = Rewards.Count; i < RewardObjects.Count; i++) {
			RewardObjects [i].SetActive (false);
		}
	}
	/// <summary>
	/// Only the child at index id stays active. An id outside the child range hides them all.
	/// </summary>
	void SetActiveIcon(Transform _parent, int id) {
		for (int i = 0; i < _parent.childCount; i++) {
			_parent.GetChild (i).gameObject.SetActive (i == id);
		}
	}
	/// <summary>
	/// Stops the per-row timer coroutines before new ones start. The notification and connection
	/// loops started in Start keep running.
	/// </summary>
	void SetTasksObjects() {
		foreach (Coroutine timer in taskTimers)
			StopCoroutine (timer);
		taskTimers.Clear ();
		for (int i = 0; i < ActiveTasks.Count; i++) {
			GameObject task = TaskObjects [i];
			// Colours are reset from the rank on every bind. Placeholder dimming below relies on
			// this to start from full alpha.
			switch (ActiveTasks [i].rank) {
			case TaskRank.Normal:
				task.transform.Find ("Back").GetComponent<Image> ().color = InnerParameters.BackUsual;
				task.transform.Find ("TaskName").GetComponent<Text> ().color = InnerParameters.TitleUsual;
				task.transform.Find ("Description").GetComponent<Text> ().color = InnerParameters.DescUsual;
				break;
			case TaskRank.Hard:
				task.transform.Find ("Back").GetComponent<Image> ().color = InnerParameters.BackHard;
				task.transform.Find ("TaskName").GetComponent<Text> ().color = InnerParameters.TitleHard;
				task.transform.Find ("Description").GetComponent<Text> ().color = InnerParameters.DescHard;
				break;
			case TaskRank.Epic:
				task.transform.Find ("Back").GetComponent<Image> ().color = InnerParameters.BackEpic;
				task.transform.Find ("TaskName").GetComponent<Text> ().color = InnerParameters.TitleEpic;
				task.transform.Find ("Description").GetComponent<Text> ().color = InnerParameters.DescEpic;
				break;
			}
			if (ActiveTasks [i].type == TaskType.Empty) {
				task.transform.Find ("Play").gameObject.SetActive (false);
				task.transform.Find ("Progressbar").gameObject.SetActive (false);
				Image backImage = task.transform.Find ("Back").GetComponent<Image> ();
				backImage.color *= new Color (1, 1, 1, 0.5f);
				Text nameText = task.transform.Find ("TaskName").GetComponent<Text> ();
				nameText.color *= new Color (1, 1, 1, 0.5f);
				Text descText = task.transform.Find ("Description").GetComponent<Text> ();
				descText.color *= new Color (1, 1, 1, 0.5f);
			} else {
				task.transform.Find ("Play").gameObject.SetActive (true);
				task.transform.Find ("Progressbar").gameObject.SetActive (true);
				// Removing before adding keeps exactly one PlayGame listener per button across
				// repeated refreshes.
				task.transform.Find ("Play").GetComponent<Button> ().onClick.RemoveListener (PlayGame);
				task.transform.Find ("Play").GetComponent<Button> ().onClick.AddListener (PlayGame);
				// Multiplying by 1.0f makes this a float division. For example, 30 of 120 fills a
				// quarter of the bar.
				task.transform.Find ("Progressbar").GetComponent<Slider> ().value = ActiveTasks [i].currentValue * 1.0f / ActiveTasks [i].needValue;
			}

			switch (ActiveTasks [i].type) {
			case TaskType.CoinsCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0031";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0032";
				break;
			case TaskType.Empty:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "empty";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0057";
				break;
			case TaskType.ExpirineceCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0033";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0034";
				break;
			case TaskType.FirstTournierPlace:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0035";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0036";
				break;
			case TaskType.SecondTournierPlace:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0037";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0038";
				break;
			case TaskType.SingleBirdCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0005";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0006";
				break;
			case TaskType.SingleCowCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0021";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0022";
				break;
			case TaskType.SingleGoatCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0009";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0010";
				break;
			case TaskType.SingleHorseCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0017";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0018";
				break;
			case TaskType.SinglePetLose:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0027";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0028";
				break;
			case TaskType.SinglePigCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0013";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0014";
				break;
			case TaskType.ThirdTournierPlace:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0039";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0040";
				break;
			case TaskType.TotalBirdCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0007";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0008";
				break;
			case TaskType.TotalCowCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0023";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0024";
				break;
			case TaskType.TotalGoatCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0011";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0012";
				break;
			case TaskType.TotalHorseCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0019";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0020";
				break;
			case TaskType.TotalPetLose:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0029";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0030";
				break;
			case TaskType.TotalPigCollect:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0015";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0016";
				break;
			case TaskType.WinsRow:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0003";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0004";
				break;
			case TaskType.WinSteps:
				task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ()._thisID = "t_0025";
				task.transform.Find ("Description").GetComponent<LocalTextLoc> ()._thisID = "t_0026";
				break;
			}

			task.transform.Find ("TaskName").GetComponent<LocalTextLoc> ().SetText ();
			task.transform.Find ("Description").GetComponent<LocalTextLoc> ().SetText ();
			// Any "#" in the localized description is replaced with the task's target, for example
			// 120. The localizer is then disabled, as with the reward rows.
			task.transform.Find ("Description").GetComponent<Text> ().text = task.transform.Find ("Description").GetComponent<LocalTextLoc> ().CurrentText.Replace ("#", ActiveTasks [i].needValue.ToString ());
			task.transform.Find ("Description").GetComponent<LocalTextLoc> ().enabled = false;
			// The coroutine holds the task object itself, so the countdown follows whichever row
			// the task ends up on after re-sorting.
			taskTimers.Add (StartCoroutine (TaskTimerUpdate (task.transform.Find ("Timer").GetComponent<Text> (), ActiveTasks [i])));
		}

		// Rows were bound in the current list order. Re-sorting afterwards swaps tasks and rows
		// together, so the pairs stay matched.
		ResortTasks ();
	}
	/// <summary>
	/// Placeholders still carry their rank, so they count toward their rank's limit. For example,
	/// with MaxNormalTasks 3 and two normal entries, exactly one new normal task is added.
	/// </summary>
	void CheckEmptyTasks() {
		int normal = 0;
		int hard = 0;
		int epic = 0;
		for (int i = 0; i < ActiveTasks.Count; i++) {
			if (ActiveTasks [i].rank == TaskRank.Normal)
				normal++;
			else if (ActiveTasks [i].rank == TaskRank.Hard)
				hard++;
			else if (ActiveTasks [i].rank == TaskRank.Epic)
				epic++;
		}

		for (int i = 0; i < InnerParameters.MaxNormalTasks - normal; i++) {
			AddNewTask (TaskRank.Normal);
		}
		for (int i = 0; i < InnerParameters.MaxHardTasks - hard; i++) {
			AddNewTask (TaskRank.Hard);
		}
		for (int i = 0; i < InnerParameters.MaxEpicTasks - epic; i++) {
			AddNewTask (TaskRank.Epic);
		}
	}
	/// <summary>
	/// Picks a random type of the given rank that no active entry already uses, so each type
	/// appears at most once. At least one unused type of that rank must exist in TasksParams, or
	/// the empty candidate list is indexed.
	/// </summary>
	void AddNewTask(TaskRank rank) {
		SingleTask tempTask = new SingleTask ();

		List<TaskType> currentValues = new List<TaskType> ();
		for (int i = 0; i < ActiveTasks.Count; i++) {
			TaskType tempValue = ActiveTasks [i].type;
			if (!currentValues.Contains (tempValue)) {
				currentValues.Add (tempValue);
			}
		}

		List<TaskVariables> tempTasks = new List<TaskVariables> ();
		for (int i = 0; i < TasksParams.Count; i++) {
			if (TasksParams [i].rank == rank) {
				if (!currentValues.Contains (TasksParams [i].type)) {
					tempTasks.Add (TasksParams [i]);
				}
			}
		}
		int posTaskId = UnityEngine.Random.Range (0, tempTasks.Count);
		tempTask.currentValue = 0;
		// Chooses uniformly among all TaskSubDifficult names, which assumes their values run from
		// 0 with no gaps.
		tempTask.difficult = (TaskSubDifficult)UnityEngine.Random.Range (0, Enum.GetNames (typeof(TaskSubDifficult)).Length);
		tempTask.expiredTime = NewExpTimeForTask (rank);
		tempTask.needValue = NewTaskNeedValue (tempTasks [posTaskId], tempTask.difficult);
		tempTask.rank = rank;
		tempTask.type = tempTasks [posTaskId].type;

		ActiveTasks.Add (tempTask);
	}
	/// <summary>
	/// Rounds the reward to a tidy step chosen from how the range's ends divide and how wide the
	/// range is. The range is then split into equal bands, one per difficulty. For example, 100 to
	/// 500 gets step 100; with two difficulty names, index 1 gives the band 300 to 500, and 300,
	/// 400 or 500 is picked at random.
	/// </summary>
	int RandomRewardValue(RewardVariables reward, TaskSubDifficult difficult) {
		int result = 0;
		int generalizer = 0;
		int _from = reward.rewardValueFrom;
		int _to = reward.rewardValueTo;
		if (_from % 1000 == 0 && _to % 1000 == 0) {
			if (Mathf.Abs (_to - _from) >= 2000)
				generalizer = 1000;
			else 
				generalizer = 500;
		} else if (_from % 100 == 0 && _to % 100 == 0) {
			if (Mathf.Abs (_to - _from) >= 300)
				generalizer = 100;
			else if (Mathf.Abs (_to - _from) >= 100)
				generalizer = 50;
		} else if (_from % 50 == 0 && _to % 50 == 0) {
			if (Mathf.Abs (_to - _from) >= 100)
				generalizer = 50;
			else 
				generalizer = 10;
		} else if (_from % 10 == 0 && _to % 10 == 0) {
			if (Mathf.Abs (_to - _from) >= 20)
				generalizer = 10;
			else if (Mathf.Abs (_to - _from) >= 10)
				generalizer = 5;
		} else if (_from % 5 == 0 && _to % 5 == 0) {
			if (Mathf.Abs (_to - _from) >= 10)
				generalizer = 5;
			else 
				generalizer = 1;
		} else if (_from < _to) {
			generalizer = 1;
		}
		// For a descending range the step changes sign, and the variant walk below steps downward.
		if (_from > _to) {
			generalizer = -generalizer;
		}
		// Integer bands can share an end. For example, 0 to 100 with two names gives 0 to 50 and
		// 50 to 100.
		int _normFrom = _from + (_to - _from) * (int)difficult / Enum.GetNames (typeof(TaskSubDifficult)).Length;
		int _normTo = _from + (_to - _from) * ((int)difficult + 1) / Enum.GetNames (typeof(TaskSubDifficult)).Length;

		// For tiny ranges the bands would collapse, so the difficulty index is added directly. For
		// example, 1 to 2 gives 1 for index 0 and 2 for index 1, and higher indexes are capped at
		// 2.
		if (Mathf.Abs (generalizer) == 1 && Mathf.Abs (_to - _from) <= 2) {
			result = _from + (int)(difficult) * generalizer;
			if (result > _to)
				result = _to;
		} else if (generalizer != 0) {

			int g = 1;
			if (generalizer < 0)
				g = -1;
			
			List<int> variants = new List<int> ();
			// Collects every multiple of the step inside the band, inclusive at both ends, and
			// picks one at random.
			for (int i = 0; i < Mathf.Abs (_normTo - _normFrom) + 1; i++) {
				if ((_normFrom + i * g) % generalizer == 0) {
					variants.Add (_normFrom + i * g);
				}
			}
			result = variants [UnityEngine.Random.Range (0, variants.Count)];
		} else {
			// No step was chosen, for example 100 to 100, so the band's start is used.
			result = _normFrom;
		}
		return result;
	}
	/// <summary>
	/// Uses the same steps as RandomRewardValue, applied to the task's needValue range, so task
	/// targets round the same way as reward amounts.
	/// </summary>
	int NewTaskNeedValue(TaskVariables taskVars, TaskSubDifficult difficult) {
		int result = 0;

		int generalizer = 0;
		int _from = taskVars.needValueFrom;
		int _to = taskVars.needValueTo;
		if (_from % 1000 == 0 && _to % 1000 == 0) {
			if (Mathf.Abs (_to - _from) >= 2000)
				generalizer = 1000;
			else 
				generalizer = 500;
		} else if (_from % 100 == 0 && _to % 100 == 0) {
			if (Mathf.Abs (_to - _from) >= 300)
				generalizer = 100;
			else if (Mathf.Abs (_to - _from) >= 100)
				generalizer = 50;
		} else if (_from % 50 == 0 && _to % 50 == 0) {
			if (Mathf.Abs (_to - _from) >= 100)
				generalizer = 50;
			else 
				generalizer = 10;
		} else if (_from % 10 == 0 && _to % 10 == 0) {
			if (Mathf.Abs (_to - _from) >= 20)
				generalizer = 10;
			else if (Mathf.Abs (_to - _from) >= 10)
				generalizer = 5;
		} else if (_from % 5 == 0 && _to % 5 == 0) {
			if (Mathf.Abs (_to - _from) >= 10)
				generalizer = 5;
			else 
				generalizer = 1;
		} else if (_from < _to) {
			generalizer = 1;
		}
		if (_from > _to) {
			generalizer = -generalizer;
		}
		int _normFrom = _from + (_to - _from) * (int)difficult / Enum.GetNames (typeof(TaskSubDifficult)).Length;
		int _normTo = _from + (_to - _from) * ((int)difficult + 1) / Enum.GetNames (typeof(TaskSubDifficult)).Length;

		if (Mathf.Abs (generalizer) == 1 && Mathf.Abs (_to - _from) <= 2) {
			result = _from + (int)(difficult) * generalizer;
			if (result > _to)
				result = _to;
		} else if (generalizer != 0) {

			int g = 1;
			if (generalizer < 0)
				g = -1;

			List<int> variants = new List<int> ();
			for (int i = 0; i < Mathf.Abs (_normTo - _normFrom) + 1; i++) {
				if ((_normFrom + i * g) % generalizer == 0) {
					variants.Add (_normFrom + i * g);
				}
			}
			result = variants [UnityEngine.Random.Range (0, variants.Count)];
		} else {
			result = _normFrom;
		}
		return result;
	}
	/// <summary>
	/// Any rank other than Normal or Hard uses the epic setting.
	/// </summary>
	DateTime NewExpTimeForTask(TaskRank rank) {
		int hours = 0;
		if (rank == TaskRank.Normal)
			hours = InnerParameters.ExpiredNormalTimer;
		else if (rank == TaskRank.Hard)
			hours = InnerParameters.ExpiredHardTimer;
		else
			hours = InnerParameters.ExpiredEpicTimer;
		// The Expired*Timer values are in hours. A value of 24 means the task expires one day
		// from now.
		return UnbiasedTime.Instance.Now () + new TimeSpan (TimeSpan.TicksPerHour * hours);
	}
	/// <summary>
	/// Pays out through whichever currency panel or shop is found in the scene. The reward is
	/// removed and saved even if that component is missing. _id must be a current index, which the
	/// reward rows get from SetRewardsObjects.
	/// </summary>
	public void TakeReward(int _id) {
		SingleReward reward = Rewards [_id];

		UICurrencyPanel currencyPanel = FindObjectOfType<UICurrencyPanel> ();
		ItemsShop bootersShop = FindObjectOfType<ItemsShop> ();
		// Selecting Reward 
		switch (reward.rewardType) {
		case RewardType.Coins: 
			if (currencyPanel != null) {
				currencyPanel.AddCoins (reward.rewardValue);
			}
			break;
		case RewardType.DogBig: 
			if (bootersShop != null) {
				bootersShop.AddBooster (2, reward.rewardValue);
			}
			break;
		case RewardType.DogBigTwo:	
			if (bootersShop != null) {
				bootersShop.AddBooster (4, reward.rewardValue);
			}
			break;
		case RewardType.DogSmall: 
			if (bootersShop != null) {
				bootersShop.AddBooster (1, reward.rewardValue);
			}
			break;
		case RewardType.DogSmallThree: 
			if (bootersShop != null) {
				bootersShop.AddBooster (3, reward.rewardValue);
			}
			break;
		case RewardType.Gems: 
			if (currencyPanel != null) {
				currencyPanel.AddGems (reward.rewardValue);
			}
			break;
		case RewardType.VIP: 
			if (currencyPanel != null) {
				currencyPanel.AddVIP (reward.rewardValue);
			}
			break;
		}


		// After removal, later rewards shift down one index. RefreshTaskarium below rebinds the
		// rows so the button ids match again.
		Rewards.RemoveAt (_id);
		if (rewardPos.Count > 6) {
			rewardPos.RemoveAt (rewardPos.Count - 1);
		}
		taskarium.Rewards = Rewards;
		PPSerialization.Save ("Taskarium", taskarium, true);
		RefreshTaskarium ();
	}
	/// <summary>
	/// Changes only the in-memory list. GenerateRewardWithSave and RefreshTaskarium do the saving.
	/// </summary>
	public void AddReward(SingleReward reward) {
		Rewards.Add (reward);
	}

	/// <summary>
	/// Updates once per real-time second, so it ignores the time scale. It exits early if the label
	/// is destroyed, but CheckTasksFail still runs after the loop.
	/// </summary>
	IEnumerator TaskTimerUpdate(Text _obj, SingleTask task) {
		while (task.expiredTime - UnbiasedTime.Instance.Now () > TimeSpan.Zero) {
			if (_obj == null)
				break;
			TimeSpan delta = task.expiredTime - UnbiasedTime.Instance.Now ();
			// Uses TotalHours, so spans over a day do not wrap. For example, 1 day 3 h 5 min 9 s
			// shows "27:05:09".
			int hours = Mathf.FloorToInt((float)delta.TotalHours);
			int mins = delta.Minutes;
			int seconds = delta.Seconds;
			_obj.text = string.Empty + hours.ToString ("D2") + ":" + mins.ToString ("D2") + ":" + seconds.ToString ("D2");
			yield return new WaitForSecondsRealtime (1);
		}
		CheckTasksFail ();
		yield break;
	}

	/// <summary>
	/// Hides the panel's first child and switches the main menu to its new-game tab, when a
	/// mainMenu exists.
	/// </summary>
	void PlayGame() {
		transform.GetChild (0).gameObject.SetActive (false);
		mainMenu mm = FindObjectOfType<mainMenu> ();
		if (mm != null) {
			mm.MainWindowTab.SetActive (false);
			mm.NewGameTab.SetActive (true);
		}
	}
	/// <summary>
	/// Blinks the tasks button only when no rewards are waiting and at least one stored task is
	/// unseen.
	/// </summary>
	public void OnClosing() {
		bool shouldBlink = false;
		if (Rewards.Count == 0) {
			for (int i = 0; i < taskarium.Tasks.Count; i++) {
				if (!taskarium.Tasks [i].seen) {
					shouldBlink = true;
					break;
				}
			}
		}
		if(shouldBlink) {
			PlayerPrefs.SetInt ("HighlightTasks", 30);
			HighLightMenuNeedButtons.Instance.ReSetPoints ();
		}
	}
	/// <summary>
	/// Polls every 3 real-time seconds. While a connection is reported, each queued RewardOnConnect
	/// task becomes a reward, starting from the last index so removals do not shift the rest.
	/// </summary>
	IEnumerator CheckOnConnectionRewards() {
		while (gameObject != null) {
			if (varsGlob.NetConnection) {
				taskarium = PPSerialization.Load ("Taskarium") as Taskarium;
				if (taskarium.RewardOnConnect != null && taskarium.RewardOnConnect.Count > 0) {
					print ("catch " + taskarium.RewardOnConnect.Count.ToString () + " OnConnectionRewards");
					for (int i = taskarium.RewardOnConnect.Count - 1; i >= 0; i--) {
						GenerateRewardWithSave (taskarium.RewardOnConnect [i]);
						// GenerateRewardWithSave saved its own freshly loaded copy. Reloading
						// before the removal keeps that new reward from being overwritten by a
						// stale object.
						taskarium = PPSerialization.Load ("Taskarium") as Taskarium;
						taskarium.RewardOnConnect.RemoveAt (i);
						PPSerialization.Save ("Taskarium", taskarium, true);
	
					}
					// Reruns Start to redo the reward granting and tab highlighting after the
					// queue is drained.
					Start ();
				}
			}
			yield return new WaitForSecondsRealtime (3);
		}
		yield break;
	}
	
	/// <summary>
	/// Clears earlier task notifications and schedules four, 0.1 real-time seconds apart. Channel 0
	/// gets the earliest normal task's adjusted end, capped at 4 days. Channels 1 and 2 always get
	/// 4 days from now. Channel 3 gets the latest adjusted end of any task.
	/// </summary>
	public IEnumerator SendTasksNotifications() {
		UseNotification Notifications = UseNotification.Instance;
		
            Notifications.ClearTasksNotifications();
		DateTime simpleTimer = UnbiasedTime.Instance.Now() + new TimeSpan(4, 0, 0, 0);
		DateTime hardTimer = UnbiasedTime.Instance.Now() + new TimeSpan(4, 0, 0, 0);
		DateTime epicTimer = UnbiasedTime.Instance.Now() + new TimeSpan(4, 0, 0, 0);
		DateTime lastTimer = UnbiasedTime.Instance.Now();
		for (int i = 0; i < taskarium.Tasks.Count; i++) {
			var task = taskarium.Tasks[i];
			// Adds NewNormalTimer minutes to every task's expiry, whatever its rank. For example,
			// a normal task ending in 2 h with a value of 30 gives channel 0 a delay of 9000
			// seconds.
			DateTime expTimeAfterResort = task.expiredTime + new TimeSpan(TimeSpan.TicksPerMinute * InnerParameters.NewNormalTimer);
			switch (task.rank) {
			case TaskRank.Normal:
				if ((expTimeAfterResort - simpleTimer) < TimeSpan.Zero) simpleTimer = expTimeAfterResort;
				break;
			}

			// lastTimer starts at now, so if no adjusted end is later, channel 3 is given 0
			// seconds.
			if((expTimeAfterResort - lastTimer) > TimeSpan.Zero) lastTimer = expTimeAfterResort;
			
		}
		Notifications.NewTaskNotification((simpleTimer - UnbiasedTime.Instance.Now()).TotalSeconds, 0);
		yield return new WaitForSecondsRealtime(0.1f);
		Notifications.NewTaskNotification((hardTimer - UnbiasedTime.Instance.Now()).TotalSeconds, 1);
		yield return new WaitForSecondsRealtime(0.1f);

		Notifications.NewTaskNotification((epicTimer - UnbiasedTime.Instance.Now()).TotalSeconds, 2);
		yield return new WaitForSecondsRealtime(0.1f);
		Notifications.NewTaskNotification((lastTimer - UnbiasedTime.Instance.Now()).TotalSeconds, 3);
		yield break;
	}
}
