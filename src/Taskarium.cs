using System;
using System.Collections.Generic;

[Serializable]
public class Taskarium
{
	public List<SingleTask> Tasks = new List<SingleTask>();
	public List<SingleReward> Rewards = new List<SingleReward>();
	// Rewards earned while offline, handed out on reconnection.
	public List<SingleTask> RewardOnConnect = new List<SingleTask>();
}
