/*
 * Serializable task and reward data. SingleTask and SingleReward each hold one concrete task or
 * reward with its values and seen flag. TaskVariables and RewardVariables hold From/To bounds for
 * need and reward values, keyed by type and rank.
 */
using UnityEngine;

[System.Serializable]
public class SingleTask
{
    public TaskType type;
    public int needValue;
    public int currentValue;
    public TaskRank rank;
    public System.DateTime expiredTime;
    public TaskSubDifficult difficult;
    public bool seen;
}

[System.Serializable]
public class SingleReward
{
    public TaskType type;
    public int needValue;
    public RewardType rewardType;
    public int rewardValue;
    public TaskRank rank;
    public bool seen;
    public int dailyRewardNumber;
}

[System.Serializable]
public class TaskVariables
{
    public TaskType type;
    public TaskRank rank;
    /// <summary>
    /// The From and To bounds for a task's need value at this type and rank.
    /// </summary>
    public int needValueFrom;
    public int needValueTo;
}

[System.Serializable]
public class RewardVariables
{
    public RewardType rewardType;
    public TaskRank rank;
    public int rewardValueFrom;
    public int rewardValueTo;
}
