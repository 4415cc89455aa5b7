/*
 * Toggle handlers for optional features: they fire analytics events when the manager exists and
 * record the choice in PlayerPrefs. For the start bird and the progress bar, turning the feature
 * off stores 0 only while the saved progress's VIPendTime is later than UnbiasedTime's Now;
 * otherwise the key is deleted.
 */
using UnityEngine;

public class settingsScript : MonoBehaviour
{
    void Start()
    {
    }
    public void EnableStartBird(bool _on)
    {
        if (AnalyticManager.Instance != null)
        {
            if (_on)
                AnalyticManager.Instance.StartBirdEnable.TriggerEvent();
            else
                AnalyticManager.Instance.StartBirdDisable.TriggerEvent();
        }

        if(_on)
            PlayerPrefs.SetInt("StartAnimal", 1);
        else
        {
            var progress = PPSerialization.Load("Progress") as GameProgress;

            if (progress.VIPendTime > UnbiasedTime.Instance.Now())
                PlayerPrefs.SetInt("StartAnimal", 0);
            else
                PlayerPrefs.DeleteKey("StartAnimal");
        }
    }
    public void EnableProgressBar(bool _on)
    {
        if (AnalyticManager.Instance != null)
        {
            if (_on)
                AnalyticManager.Instance.ProgressBarEnable.TriggerEvent();
            else
                AnalyticManager.Instance.ProgressBarDisable.TriggerEvent();
        }

        if (_on)
            PlayerPrefs.SetInt("ProgressBar",1);
        else
        {
            var progress = PPSerialization.Load("Progress") as GameProgress;

            if (progress.VIPendTime > UnbiasedTime.Instance.Now())
                PlayerPrefs.SetInt("ProgressBar", 0);
            else
                PlayerPrefs.DeleteKey("ProgressBar");
        }
    }
    public void EnableDogsBoosts(bool _on)
    {
        // Unlike the two handlers above, this one fires no analytics event and does no VIP check;
        // it just stores 1 or 0.
        if (_on)
            PlayerPrefs.SetInt("DogsBoosts", 1);
        else
            PlayerPrefs.SetInt("DogsBoosts", 0);
    }
}
