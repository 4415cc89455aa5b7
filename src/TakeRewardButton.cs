/*
 * Forwards clicks on this object's Button to the assigned TasksPanel with this RewardId, and does
 * nothing without a panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeRewardButton : MonoBehaviour
{
	public int RewardId;

    public TasksPanel mainPanel;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(SendTakeReward);
    }

    void SendTakeReward()
    {
        if (mainPanel != null)
        {
            mainPanel.TakeReward(RewardId);
        }
    }
}
