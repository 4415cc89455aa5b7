/*
 * Builds one UI card per persisted task, colours each by rank, runs a live countdown on it, and
 * orders the cards by expiry time; it also shows a popup group that fades out. The task list is
 * read from PPSerialization under "Taskarium", and ActiveTasks and TaskObjects stay
 * index-parallel, so entry i of one always describes card i of the other. The progress methods
 * load the stored Taskarium, change it and save it again. They do not touch the cards on screen
 * until RefreshTaskarium and SetTasksObjects run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TasksRecorder : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static TasksRecorder Instance;
    [SerializeField] private Taskarium taskarium;
    [SerializeField] private List<GameObject> TaskObjects;
    /// <summary>
    /// After RefreshTaskarium this is the same list object as taskarium.Tasks, not a copy, so
    /// reordering it in ResortTasks also reorders the loaded Taskarium in memory.
    /// </summary>
    [SerializeField] public List<SingleTask> ActiveTasks;
    [SerializeField] private Transform TaskPlaceExample;
    [SerializeField] private GameObject TaskPrefab;
    [SerializeField] private GameObject ShowGroup;
    //Sizing
    private List<float> newPercents = new List<float>();
    //Zoom Tasks Mods
    private bool zoomBreak = false;
    //Time Show Mods
    private Coroutine timeShow;
    /// <summary>
    /// Static, so one value is shared by every instance; setting it to true lets a running
    /// TimeShowTasks leave its wait loop and begin the fade.
    /// </summary>
    public static bool showBreaker;
    private List<Transform> subObjects = new List<Transform>();

    /// <summary>
    /// Order matters: ActiveTasks must be loaded before SetTasksObjects builds cards from it, and
    /// subObjects must be cached before the popup can fade them.
    /// </summary>
    void Start () {
        Instance = this;
        RefreshTaskarium();
        SetTasksObjects();
        SaveAllTaskSubObjects();
    }
    /// <summary>
    /// Destroys existing cards and reloads the data but creates no new cards, so SetTasksObjects
    /// must follow to put cards back on screen.
    /// </summary>
    public void RefreshTaskarium()
    {
        for (int i = 0; i < TaskObjects.Count; i++)
        {
            if (TaskObjects[i] != null)
            {
                Destroy(TaskObjects[i]);
            }
        }
        TaskObjects.Clear();
        taskarium = PPSerialization.Load("Taskarium") as Taskarium;
        ActiveTasks = taskarium.Tasks;
    }

    /// <summary>
    /// Writes to the card's Timer label only once the task has expired (delta zero or negative),
    /// and paints it red; while time remains the label is left alone.
    /// </summary>
    private void CheckTaskFail(int id)
    {
        TimeSpan delta = ActiveTasks[id].expiredTime - UnbiasedTime.Instance.Now();
        if(delta <= TimeSpan.Zero)
        {
            int hours = (int)delta.TotalHours; int mins = delta.Minutes; int seconds = delta.Seconds;
            TaskObjects[id].transform.Find("Timer").GetComponent<Text>().text = "" + hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + seconds.ToString("D2");
            TaskObjects[id].transform.Find("Timer").GetComponent<Text>().color = Color.red;
        }
    }
    /// <summary>
    /// Scales card id up to 1.1 in 10 steps of 0.05 s real time, holds until zoomBreak is true,
    /// then scales back down over the same steps.
    /// </summary>
    private IEnumerator ZoomTask(int id)
    {
        float timer = 0.5f;
        float zoom = 1.1f;
        int steps = 10;
        float startScale = TaskObjects[id].transform.localScale.x;
        TaskObjects[id].transform.localScale = new Vector3(zoom, zoom, 1);
        for (int i = 0; i < steps; i++)
        {
            float _scale = startScale + (zoom - startScale) * (i + 1) / steps;
            TaskObjects[id].transform.localScale = new Vector3(_scale, _scale, 1);
            yield return new WaitForSecondsRealtime(timer / steps);
        }
        while (!zoomBreak)
        {
            yield return new WaitForSecondsRealtime(0.05f);
        }
        for (int i = 0; i < steps; i++)
        {
            float _scale = zoom - (zoom - startScale) * (i + 1) / steps;
            TaskObjects[id].transform.localScale = new Vector3(_scale, _scale, 1);
            yield return new WaitForSecondsRealtime(timer / steps);
        }
    }

    /// <summary>
    /// Pairwise exchange sort by expiredTime, earliest first; both lists are swapped together to
    /// keep each card paired with its task.
    /// </summary>
    private void ResortTasks()
    {
        for (int j = 0; j < ActiveTasks.Count; j++)
        {
            for (int k = j + 1; k < ActiveTasks.Count; k++)
            {
                if (ActiveTasks[j].expiredTime > ActiveTasks[k].expiredTime)
                {
                    SingleTask task = ActiveTasks[k];
                    GameObject objectTask = TaskObjects[k];

                    ActiveTasks[k] = ActiveTasks[j];
                    TaskObjects[k] = TaskObjects[j];
                    ActiveTasks[j] = task;
                    TaskObjects[j] = objectTask;
                }
            }
        }

        // Stacks cards downward from TaskPlaceExample, one template height per slot; with a height
        // of 200, card 2 sits 400 units below the template.
        for (int i = 0; i < TaskObjects.Count; i++)
        {
            TaskObjects[i].transform.position = TaskPlaceExample.position - new Vector3(0, TaskPlaceExample.GetComponent<RectTransform>().rect.height * i, 0);
        }
    }
    void CheckTasksComplete()
    {
        for (int i = ActiveTasks.Count - 1; i >= 0; i--)
        {
            if (ActiveTasks[i].currentValue >= ActiveTasks[i].needValue && ActiveTasks[i].type != TaskType.Empty)
            {
            }
        }
    }

    /// <summary>
    /// Each new card starts a TaskTimerUpdate coroutine; destroying the old cards here ends their
    /// coroutines through the label null check.
    /// </summary>
    private void SetTasksObjects()
    {
        for (int i = TaskObjects.Count - 1; i >= 0; i--)
        {
            if (TaskObjects[i] != null)
            {
                Destroy(TaskObjects[i]);
            }
        }
        TaskObjects.Clear();
        for (int i = 0; i < ActiveTasks.Count; i++)
        {
            GameObject _object = Instantiate(TaskPrefab, TaskPlaceExample.parent);
            _object.transform.position = TaskPlaceExample.position - new Vector3(0, TaskPlaceExample.GetComponent<RectTransform>().rect.height * i, 0);
            _object.transform.localScale = TaskPrefab.transform.localScale;
            // Ranks without a case keep the prefab's own colours.
            switch (ActiveTasks[i].rank)
            {
                case TaskRank.Normal:
                    {
                        _object.transform.Find("Back").GetComponent<Image>().color = varsGlob.TasksInnerVars.BackUsual;
                        _object.transform.Find("TaskName").GetComponent<Text>().color = varsGlob.TasksInnerVars.TitleUsual;
                        _object.transform.Find("Description").GetComponent<Text>().color = varsGlob.TasksInnerVars.DescUsual;
                        break;
                    }
                case TaskRank.Hard:
                    {
                        _object.transform.Find("Back").GetComponent<Image>().color = varsGlob.TasksInnerVars.BackHard;
                        _object.transform.Find("TaskName").GetComponent<Text>().color = varsGlob.TasksInnerVars.TitleHard;
                        _object.transform.Find("Description").GetComponent<Text>().color = varsGlob.TasksInnerVars.DescHard;
                        break;
                    }
                case TaskRank.Epic:
                    {
                        _object.transform.Find("Back").GetComponent<Image>().color = varsGlob.TasksInnerVars.BackEpic;
                        _object.transform.Find("TaskName").GetComponent<Text>().color = varsGlob.TasksInnerVars.TitleEpic;
                        _object.transform.Find("Description").GetComponent<Text>().color = varsGlob.TasksInnerVars.DescEpic;
                        break;
                    }
            }
            // Empty tasks hide Play and the progress bar, and multiplying by (1,1,1,0.5) halves
            // the alpha of the rank colours just applied.
            if (ActiveTasks[i].type == TaskType.Empty)
            {
                _object.transform.Find("Play").gameObject.SetActive(false);
                _object.transform.Find("Progressbar").gameObject.SetActive(false);
                Image _back = _object.transform.Find("Back").GetComponent<Image>(); _back.color *= new Color(1, 1, 1, 0.5f);
                Text _title = _object.transform.Find("TaskName").GetComponent<Text>(); _title.color *= new Color(1, 1, 1, 0.5f);
                Text _desc = _object.transform.Find("Description").GetComponent<Text>(); _desc.color *= new Color(1, 1, 1, 0.5f);
            }
            else
            {
                // Cast to float before dividing so 3 of 10 gives 0.3 rather than integer 0.
                _object.transform.Find("Progressbar").GetComponent<Slider>().value = (float)ActiveTasks[i].currentValue/ ActiveTasks[i].needValue;
            }
            TaskObjects.Add(_object);
            StartCoroutine(TaskTimerUpdate(_object.transform.Find("Timer").GetComponent<Text>(),ActiveTasks[i]));
        }
        // Cards are created in stored order, then sorted and repositioned by expiry.
        ResortTasks();
    }

    /// <summary>
    /// Caches every Image or Text under ShowGroup, including ShowGroup itself, once at Start;
    /// objects added later are not faded.
    /// </summary>
    void SaveAllTaskSubObjects()
    {
        Transform[] children = ShowGroup.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.GetComponent<Image>() != null || child.GetComponent<Text>() != null)
            {
                subObjects.Add(child);
            }
        }
    }
    /// <summary>
    /// Toggles the popup: opening runs the fade routine and asks it to fade after 1 s; closing
    /// while open stops it at once and drops that pending request.
    /// </summary>
    public void TemporarilyShowTasks()
    {
        if (!ShowGroup.activeSelf)
        {
            showBreaker = false;
            timeShow = StartCoroutine(TimeShowTasks());
            Invoke("hideIt", 1);
        }
        else
        {
            showBreaker = true;
            StopCoroutine(timeShow);
            CancelInvoke("hideIt");
            ShowGroup.SetActive(false);
        }
    }
    /// <summary>
    /// Invoked one second after the popup opens; it only raises the flag, and the running coroutine
    /// performs the fade.
    /// </summary>
    void hideIt()
    {
        showBreaker = true;
    }
    /// <summary>
    /// Opens the group at full opacity, polls showBreaker every 0.1 s, then fades out in 10 steps
    /// over 0.3 s (alpha 1.0, 0.9 … 0.1) before deactivating the group.
    /// </summary>
    IEnumerator TimeShowTasks()
    {
        ShowGroup.SetActive(true);
        for (int i = 0; i < subObjects.Count; i++)
        {
            SetObjAlpha(subObjects[i], 1);
        }
        while (!showBreaker)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }
        int steps = 10;
        float disTime = 0.3f;
        for (int i = 0; i < steps; i++)
        {
            for (int j = 0; j < subObjects.Count; j++)
            {
                SetObjAlpha(subObjects[j], (float)(steps - i) / steps);
            }
            yield return new WaitForSecondsRealtime(disTime / steps);
        }
        ShowGroup.SetActive(false);
    }

    /// <summary>
    /// Keeps each colour's RGB and replaces only alpha, for Image, Text and an Outline effect on
    /// the same object.
    /// </summary>
    void SetObjAlpha(Transform _obj, float alpha)
    {
        if (_obj.GetComponent<Image>() != null) { _obj.GetComponent<Image>().color = new Color(_obj.GetComponent<Image>().color.r, _obj.GetComponent<Image>().color.g, _obj.GetComponent<Image>().color.b, alpha); };
        if (_obj.GetComponent<Text>() != null) { _obj.GetComponent<Text>().color = new Color(_obj.GetComponent<Text>().color.r, _obj.GetComponent<Text>().color.g, _obj.GetComponent<Text>().color.b, alpha); };
        if (_obj.GetComponent<Outline>() != null) { _obj.GetComponent<Outline>().effectColor = new Color(_obj.GetComponent<Outline>().effectColor.r, _obj.GetComponent<Outline>().effectColor.g, _obj.GetComponent<Outline>().effectColor.b, alpha); };
    }


    /// <summary>
    /// Counts down once per real second and stops with about one second left, or when the label is
    /// destroyed.
    /// </summary>
    private IEnumerator TaskTimerUpdate(Text _obj, SingleTask task)
    {
        while (task.expiredTime - UnbiasedTime.Instance.Now() > TimeSpan.Zero + new TimeSpan(TimeSpan.TicksPerSecond))
        {
            if (_obj == null)
                break;
            TimeSpan delta = task.expiredTime - UnbiasedTime.Instance.Now();
            // Hours use TotalHours, so a task 27 h 5 m 9 s away shows "27:05:09" instead of
            // wrapping at 24.
            int hours = (int)delta.TotalHours; int mins = delta.Minutes; int seconds = delta.Seconds;
            _obj.text = "" + hours.ToString("D2") + ":" + mins.ToString("D2") + ":" + seconds.ToString("D2");
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    /// <summary>
    /// For types other than WinSteps, _value is added to every task of that type. For WinSteps, a
    /// task whose needValue exceeds _value is set one past its needValue instead.
    /// </summary>
    public void ChangeTaskProgress(TaskType type, int _value)
    {
        taskarium = PPSerialization.Load("Taskarium") as Taskarium;
        for (int i = 0; i < taskarium.Tasks.Count; i++)
        {
            if (taskarium.Tasks[i].type == type)
            {
                if (type != TaskType.WinSteps) { taskarium.Tasks[i].currentValue += _value; }
                else if (taskarium.Tasks[i].needValue > _value)
                {
                    taskarium.Tasks[i].currentValue = taskarium.Tasks[i].needValue+1;
                }
            }
        }
        PPSerialization.Save("Taskarium", taskarium, true);
    }
    /// <summary>
    /// Resets progress to zero for every task of the given type and saves at once.
    /// </summary>
    public void BreakTaskProgress(TaskType type)
    {
        taskarium = PPSerialization.Load("Taskarium") as Taskarium;
        for (int i = 0; i < taskarium.Tasks.Count; i++)
        {
            if (taskarium.Tasks[i].type == type)
            {
                taskarium.Tasks[i].currentValue = 0;
            }
        }
        PPSerialization.Save("Taskarium", taskarium, true);
    }
}
