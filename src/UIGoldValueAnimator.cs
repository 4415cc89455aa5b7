/*
 * Animates a reward number shown in a Text. The count rises from 0 to maxNumber, a VIP bonus
 * applies while VIP time remains, and the label pulses at the end. Coroutines chain into each
 * other: ShowCount leads to FastZoomIt, which on the object named ScoreValue hands the final
 * amount to a sibling PlayerLevelScript. A second path steps through the changes array one value
 * per frame-triggered coroutine, with a coin sound for each value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UIGoldValueAnimator : MonoBehaviour
{
    private int minNumber;
    /// <summary>
    /// Must hold the target amount before GenerateNumbers is called; the VIP step later multiplies
    /// it in place.
    /// </summary>
    [HideInInspector] public int maxNumber;

    [SerializeField] private float speed;
    [SerializeField] private int amountOfChanges;
    private int realAmountOfChanges;
    private int[] changes;
    private Text text;
    private int curentChange;
    private bool timeToShowNextAnimate = false;

    [SerializeField] private Transform VIPobj;

    void Awake()
    {
        text = transform.GetComponent<Text>();
        text.text = "0";
    }

    /// <summary>
    /// Starting the next step from Update, via a flag, puts one frame between ChangeText and the
    /// next AnimateNumbers.
    /// </summary>
    void Update()
    {
        if (timeToShowNextAnimate)
        {
            timeToShowNextAnimate = false;
            StartCoroutine(AnimateNumbers());
        }
    }

    void ReAnimate()
    {
        GenerateNumbers();
        curentChange = 0;
        timeToShowNextAnimate = true;
    }

    public void GenerateNumbers()
    {
        StartCoroutine(ShowCount());
    }

    IEnumerator AnimateNumbers()
    {
        yield return new WaitForSecondsRealtime(speed);
        SoundController.instanse.Play_coin_score();
        ChangeText();
    }

    /// <summary>
    /// Shows the current entry of changes. It then either queues the next entry or, after the last
    /// of realAmountOfChanges, starts the pulse.
    /// </summary>
    void ChangeText()
    {
        text.text = "" + changes[curentChange];
        if (curentChange < realAmountOfChanges - 1)
        {
            curentChange++;
            timeToShowNextAnimate = true;
        }
        else
        {
            StartCoroutine(FastZoomIt());
        }
    }

    IEnumerator FastZoomIt()
    {
        float _timerOneSide = 0.2f;
        Vector3 startScale = transform.localScale;
        float scaleFactor = 1.4f;
        int _stepsOneSide = 10;
        // Adds 0.04 per step on each axis for 10 steps over 0.2 s (0.4 in total), then removes the
        // same amount, ending at the start scale.
        Vector3 newScale = new Vector3((scaleFactor - 1) / _stepsOneSide, (scaleFactor - 1) / _stepsOneSide, (scaleFactor - 1) / _stepsOneSide);
        for (int i = 0; i < _stepsOneSide; i++)
        {
            yield return new WaitForSecondsRealtime(_timerOneSide / _stepsOneSide);
            transform.localScale += newScale;
        }
        for (int i = 0; i < _stepsOneSide; i++)
        {
            yield return new WaitForSecondsRealtime(_timerOneSide / _stepsOneSide);
            transform.localScale -= newScale;
        }
        if (gameObject.name == "ScoreValue")
        {
            // Receives maxNumber after any VIP multiplier.
            StartCoroutine(transform.parent.Find("PlayerLevelGroup").GetComponent<PlayerLevelScript>().AddVisualExperience(maxNumber));
        }
    }

    IEnumerator ShowCount()
    {
        GameProgress progress = PPSerialization.Load("Progress") as GameProgress;
        
        minNumber = 0;
        int steps = 20;
        float addIterationTime = 1f;
        for (int i = 0; i < steps; i++)
        {
            text.text = "" + maxNumber*i/steps;
            SoundController.instanse.Play_coin_score();
            yield return new WaitForSecondsRealtime(addIterationTime / steps);
        }
        text.text = maxNumber.ToString();
        // Applies only while VIPendTime is still ahead of UnbiasedTime's current time and a VIP
        // icon is assigned.
        if (progress.VIPendTime - UnbiasedTime.Instance.Now() > TimeSpan.Zero && VIPobj != null)
        {
            yield return new WaitForSecondsRealtime(0.3f);
            // 1.5× bonus truncated to int; for example 101 becomes 151.
            maxNumber = (int)(maxNumber*1.5f);
            Image VIPimage = VIPobj.GetComponent<Image>();
            float newScale = 1f;
            int tempSteps = 4;
            float tempTimer = 0.2f;

            for (int i = 0; i<tempSteps; i++)
            {
                // VIP icon scales 2, 1.75, 1.5, 1.25, then snaps to 1, while its alpha rises 0.25
                // per step.
                float stepScale = newScale + (2f - newScale)*((float)(tempSteps-i)/tempSteps);
                VIPobj.localScale = new Vector3(stepScale, stepScale, stepScale);
                VIPimage.color += new Color(0, 0, 0, 1f / tempSteps);
                yield return new WaitForSecondsRealtime(tempTimer / tempSteps);
            }
            text.text = maxNumber.ToString();
            VIPobj.localScale = new Vector3(newScale, newScale, newScale);
            SoundController.instanse.Play_splash_coin_fall();
        }
        StartCoroutine(FastZoomIt());

    }
}
