/*
 * Runs a seven-step first-play tutorial whose progress is kept as flags in progress.tutorial,
 * loaded and saved through PPSerialization under "Progress". Each ShowMessage coroutine places the
 * black circle on a point and usually freezes Time.timeScale. It then either calls Continue itself
 * after real-time waits or leaves a pulsing finger running until Continue is called. Continue
 * stops all coroutines, restores the time scale, undoes the current step's UI changes and sets the
 * first unset flag, so steps complete in order 0 to 6.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

[Serializable]
public class SimpleTimer
{
    public DateTime savedTime;
}

public class Tutorial : MonoBehaviour {

    /// <summary>
    /// Assigned only when the tutorial is not already finished.
    /// </summary>
    public static Tutorial Instance;

    [SerializeField] Transform Finger;
    [SerializeField] Transform BlackCircle;
    [SerializeField] Transform TempParent;
    [HideInInspector] public GameProgress progress;
    [HideInInspector] public bool tutorCompleted;
    [SerializeField] Transform Message1ButtonPlay;
    /// <summary>
    /// Original parent of the play button, restored by Continue when step 0 ends.
    /// </summary>
    Transform parent1;
    [SerializeField] Transform Message2ButtonDog;
    Transform parent2;
    [SerializeField] Transform Message7ButtonGoat;
    Transform parent7;
    GameObject Message7CloneButton;
   
    Coroutine linkPointHand;
    bool breaker;

    void Awake(){
        progress = PPSerialization.Load("Progress") as GameProgress;
        // Flag 6 is set by the last step. A finished tutorial destroys this object before Instance
        // is assigned.
        if(progress.tutorial != null && progress.tutorial[6]) {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

	void Start () {
        // Start runs after Awake, so a first launch reaches this with no flags. It creates 20
        // flags, all false, and saves them at once.
        if(progress.tutorial == null){
            progress.tutorial = new bool[20];
            PPSerialization.Save("Progress", progress, true);
        }
        if(!progress.tutorial[0]) StartCoroutine(ShowMessage_01());
	}

    IEnumerator ShowMessage_01()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        if (AnalyticManager.Instance != null)
            AnalyticManager.Instance.TutorialStart.TriggerEvent();
        parent1 = Message1ButtonPlay.parent;
        // The button stays under TempParent until Continue puts it back under parent1.
        Message1ButtonPlay.SetParent(TempParent);
        Vector3 pos = transform.Find("Message01").GetChild(0).position;
        StartCoroutine(PointDark(pos, pos, 1f, 2f));
        linkPointHand = StartCoroutine(PointHand(pos));
        yield break;
    }

    public IEnumerator ShowMessage_02()
    {
        Vector3 pos1 = transform.Find("Message02").Find("point1").position;
        Vector3 pos2 = transform.Find("Message02").Find("point2").position;
        StartCoroutine(PointDark(pos1, pos1, 1f, 2f));
        // At time scale 0 scaled waits would stall, but WaitForSecondsRealtime keeps counting, so
        // these pauses still end.
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(2.5f);
        Time.timeScale = 1f;
        BlackCircle.gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(0.5f);
        StartCoroutine(PointDark(pos2, pos2, 1f, 2f));
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(2.5f);
        // Continue's StopAllCoroutines also ends this coroutine, which is why nothing follows it.
        Continue();
        yield break;
    }

    public IEnumerator ShowMessage_03()
    {
        parent2 = Message2ButtonDog.parent;
        Message2ButtonDog.SetParent(TempParent);
        Vector3 pos1 = transform.Find("Message03").Find("point").position;
        StartCoroutine(PointDark(pos1, pos1, 1f, 2f));
        Time.timeScale = 0f;
        linkPointHand = StartCoroutine(PointHand(pos1));
        yield break;
    }

    public IEnumerator ShowMessage_04()
    {
        Vector3 pos1 = transform.Find("Message04").Find("point1").position;
        Vector3 pos2 = transform.Find("Message04").Find("point2").position;
        StartCoroutine(PointDark(pos1, pos1, 1f, 2f));
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(2.5f);
        transform.Find("Message04").Find("Frames").gameObject.SetActive(true);
        StartCoroutine(PointDark(pos2, pos2, 1f, 2f));
        yield return new WaitForSecondsRealtime(2.5f);
        Continue();
        yield break;
    }

    public IEnumerator ShowMessage_05()
    {
        Vector3 pos1 = transform.Find("Message05").Find("point1").position;
        Vector3 pos2 = transform.Find("Message05").Find("point2").position;
        StartCoroutine(PointDark(pos1, pos1, 1f, 2f));
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(2.5f);
        transform.Find("Message05").Find("Frames").gameObject.SetActive(true);
        StartCoroutine(PointDark(pos2, pos2, 1f, 2f));
        yield return new WaitForSecondsRealtime(2.5f);
        Continue();
        yield break;
    }

    public IEnumerator ShowMessage_06()
    {
        Vector3 pos1 = transform.Find("Message06").Find("point1").position;
        Vector3 pos2 = transform.Find("Message06").Find("point2").position;
        StartCoroutine(PointDark(pos1, pos1, 1f, 2f));
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(2.5f);
        transform.Find("Message06").Find("Frames").gameObject.SetActive(true);
        StartCoroutine(PointDark(pos2, pos2, 1f, 2f));
        yield return new WaitForSecondsRealtime(2.5f);
        Continue();
        yield break;
    }

    public IEnumerator ShowMessage_07()
    {
        // The player sees a copy of the goat button under TempParent at the original's position.
        // Continue destroys the copy and activates the original.
        Message7CloneButton = Instantiate(Message7ButtonGoat.gameObject, TempParent);
        Message7CloneButton.transform.position = Message7ButtonGoat.position;
        Vector3 pos1 = transform.Find("Message07").Find("point").position;
        StartCoroutine(PointDark(pos1, pos1, 1f, 2f));
        Time.timeScale = 0f;
        linkPointHand = StartCoroutine(PointHand(pos1));
        yield break;
    }

    /// <summary>
    /// With _time 1 both Lerp calls are at t = 1, so the circle lands directly on newPos at
    /// endScale. For example, oldScale 2 and endScale 1 give a scale of (1,1,1). The loop then only
    /// waits 100 × 0.01 s without changing anything.
    /// </summary>
    IEnumerator PointDark(Vector3 oldPos, Vector3 newPos, float _time, float oldScale, float endScale = 1f){
		BlackCircle.position = oldPos;
		BlackCircle.gameObject.SetActive(true);
		BlackCircle.position = Vector3.Lerp(oldPos, newPos, _time);
		BlackCircle.localScale = Vector3.Lerp(new Vector3(oldScale, oldScale, oldScale), new Vector3(endScale, endScale, endScale), _time);
		int steps = 100;
		for (int i = 0; i < steps; i++) {
			yield return new WaitForSecondsRealtime(_time / steps);
		}
	}

    IEnumerator PointHand(Vector3 pos)
    {
        GameObject hand01 = Finger.Find("hand01").gameObject;
        GameObject hand02 = Finger.Find("hand02").gameObject;
        breaker = false;
        // Shifts Finger by the offset between its "point" child and pos, so that child's tip lands
        // on pos.
        Finger.position += pos - Finger.Find("point").position;
        Finger.gameObject.SetActive(true);
        // Alternates 2 s of hand01 with 0.5 s of hand02. Nothing in this class sets breaker to
        // true, so the loop ends when Continue stops all coroutines.
        while (!breaker){
            hand01.SetActive(true);
            hand02.SetActive(false);
            yield return new WaitForSecondsRealtime(2f);
            hand01.SetActive(false);
            hand02.SetActive(true);
            yield return new WaitForSecondsRealtime(0.5f);
        }
    }

    public void Continue()
    {
        // This stops PointHand, any PointDark and any running ShowMessage coroutine on this
        // component.
        StopAllCoroutines();
        Finger.gameObject.SetActive(false);
        BlackCircle.gameObject.SetActive(false);
        Time.timeScale = 1f;
        // Exactly one flag is set per call, the lowest unset one. Once flags 0–6 are all set, a
        // call only hides the overlay and restores the time scale.
        if(!progress.tutorial[0]){
            Message1ButtonPlay.SetParent(parent1);
            progress.tutorial[0] = true;
        }else if (!progress.tutorial[1]){
            progress.tutorial[1] = true;
        }else if (!progress.tutorial[2]){
            Message2ButtonDog.SetParent(parent2);
            progress.tutorial[2] = true;
        }else if (!progress.tutorial[3]){
            transform.Find("Message04").Find("Frames").gameObject.SetActive(false);
            progress.tutorial[3] = true;
        }else if (!progress.tutorial[4]){
            transform.Find("Message05").Find("Frames").gameObject.SetActive(false);
            progress.tutorial[4] = true;
        }else if (!progress.tutorial[5]){
            transform.Find("Message06").Find("Frames").gameObject.SetActive(false);
            progress.tutorial[5] = true;
        }
        else if (!progress.tutorial[6]){
            // Only this final step saves progress, so flags set by earlier steps are written to
            // storage together with this one.
            Message7ButtonGoat.gameObject.SetActive(true);
            Destroy(Message7CloneButton);
            progress.tutorial[6] = true;
            tutorCompleted = true;
            PPSerialization.Save("Progress", progress, true);
            mainscript.Instance.ShowTarget();
            if (AnalyticManager.Instance != null)
                AnalyticManager.Instance.TutorialEnd.TriggerEvent();
        }
    }

}
