/*
 * Plays a click: the inspector clip through an AudioSource added in Start when one is set,
 * otherwise the shared button-click sound.
 */
using UnityEngine;

public class UISoundClick : MonoBehaviour {

    public AudioClip clickSFX;
    private AudioSource _source;

	// Use this for initialization
	void Start () {
	    if (clickSFX !=null)
        _source = gameObject.AddComponent<AudioSource>();
	}
	
    public void playSound()
    {
        if (clickSFX != null)
            _source.PlayOneShot(clickSFX);
        else
            SoundController.instanse.Play_button_click();
    }
}
