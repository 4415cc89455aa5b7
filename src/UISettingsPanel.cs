/*
 * Mirrors sound, music and notification toggles into PlayerPrefs and shows a flag for the stored
 * language. Start loads the toggles, each defaulting to on, and then the flag. Each toggle handler
 * saves through SaveSettings before applying the change. Flag buttons cycle through flags, store
 * the new language id and pass it to TextSheetLoader.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISettingsPanel : MonoBehaviour {
    /// <summary>
    /// Pairs a language id, as stored under CurrentLanguage, with the sprite shown for it.
    /// </summary>
    [System.Serializable]
    public class FlagPos  {
	public string Id;
	public Sprite flag;
    }

    [SerializeField] Toggle musicBtnBox;
    [SerializeField] Toggle soundBtnBox;
    [SerializeField] Toggle notifBtnBox;
    [SerializeField] Image flagObj;
    [SerializeField] List<FlagPos> flags=new List<FlagPos>();

    SoundController soundController;

	// Use this for initialization
	void Start () {
	    // Cached once; if it is null, sound and music changes are still saved but not applied.
	    soundController = SoundController.instanse;
	    LoadStates ();
	    SetStartFlag ();
	}

    void LoadStates () {
	soundBtnBox.isOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
	musicBtnBox.isOn = PlayerPrefs.GetInt("musicOn", 1) == 1;
	notifBtnBox.isOn = PlayerPrefs.GetInt("notifOn", 1) == 1;
    }

    public void NextFlagBtn () {
	ChangeFlag (1);
    }

    public void PrevFlagBtn () {
	ChangeFlag (-1);
    }

    public void MusicBtn () {
	SetupMusic(musicBtnBox.isOn);
    }

    public void SoundBtn () {
	SetupSound (soundBtnBox.isOn);
    }

    public void NotifBtn () {
	SetupNotification (notifBtnBox.isOn);
    }

    public void SetupNotification (bool on) {
	if ( AnalyticManager.Instance != null )
	{
	    if (on)
		AnalyticManager.Instance.NotificationsEnable.TriggerEvent();
	    else
		AnalyticManager.Instance.NotificationsDisable.TriggerEvent();
	}

	SaveSettings ("notif");
    }

    void SetupSound (bool on) {
	SaveSettings ("sound");
	if (soundController != null)
	    soundController.EnableSoundsVolume (on);
    }

    void SetupMusic (bool on) {
	SaveSettings ("music");
	if (soundController != null)
	soundController.EnableMusicsVolume (on);
    }

    void SetStartFlag () {
	string langId = PlayerPrefs.GetString ("CurrentLanguage");
	int ind = 0;

	// If no flag id matches the stored language, including when none is stored, the first flag is
	// shown.
	for (int i = 0; i < flags.Count; i++) {
	    if (flags[i].Id == langId) {
		ind = i;
		break;
	    }
	}

	flagObj.sprite = flags[ind].flag;
		
    }

    void ChangeFlag (int inc) {
	string langId = PlayerPrefs.GetString ("CurrentLanguage");
	int ind = 0;

	for (int i = 0; i < flags.Count; i++) {
	    if (flags[i].Id == langId) {
		ind = i+inc;
		break;
	    }
	}

	// Wraps at both ends: with three flags, +1 from index 2 gives 3, which becomes 0, and -1 from
	// index 0 gives -1, which becomes 2. An unmatched language id leaves ind at 0 in either
	// direction.
	if (ind >= flags.Count)
	    ind = 0;
	if (ind < 0)
	    ind = flags.Count-1;
	
	// Saved first because SetStartFlag rereads CurrentLanguage from PlayerPrefs to pick the
	// sprite.
	PlayerPrefs.SetString ("CurrentLanguage", flags [ind].Id);
	SetStartFlag ();
	TextSheetLoader.Instance.SetDefaultLanguage (flags [ind].Id);
    }

    /// <summary>
    /// Each case reads the toggle's current isOn, not the handler's argument.
    /// </summary>
    void SaveSettings (string which) {
	switch (which) {
	    case "sound":
		if (soundBtnBox.isOn)
		    PlayerPrefs.SetInt ("soundOn", 1);
		else
		    PlayerPrefs.SetInt ("soundOn", 0);
		break;
	    case "music":
		if (musicBtnBox.isOn)
		    PlayerPrefs.SetInt ("musicOn", 1);
		else
		    PlayerPrefs.SetInt ("musicOn", 0);
		break;
	    case "notif":
		if (notifBtnBox.isOn) {
		PlayerPrefs.SetInt ("notifOn", 1);
		// Поставить уведомления
		if (TasksPanel.Instance != null)
		    StartCoroutine (TasksPanel.Instance.SendTasksNotifications ());
		    // Only the task notifications depend on TasksPanel existing; these three coroutines
		    // start regardless, each with its own float argument.
		    StartCoroutine (UseNotification.Instance.FreeCoinsNotification (0.07f));
		    StartCoroutine (UseNotification.Instance.FreeGemsNotification (0.071f));
		    StartCoroutine (UseNotification.Instance.DailyRewardNotification (0.15f));
		} else {
		PlayerPrefs.SetInt ("notifOn", 0);
		// Отменить ВСЕ уведомления
		UseNotification.Instance.CancelAll ();
		}
		break;
	}

	PlayerPrefs.Save ();
    }
}
