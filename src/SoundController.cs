/*
 * Plays the game's clips through two sources: effects go to soundSource as one-shots, and the
 * looping track plays on musicSource. Awake reads the mute states from "soundOn" and "musicOn",
 * where a missing key counts as on, and Start then begins the music. Each Play_ method hands its
 * clip to PlaySound. The methods that take a player flag default it to false, so they play at half
 * volume unless the caller marks the sound as the player's.
 */
using UnityEngine;

/// <summary>
/// One source for sounds and one for music. The player's own sounds play at full volume, an
/// opponent's at half.
/// </summary>
public class SoundController : MonoBehaviour {
	public static SoundController instanse;

	[SerializeField] AudioSource soundSource;
	[SerializeField] AudioSource musicSource;
	[SerializeField] AudioClip music;
	[SerializeField] AudioClip bought, button_click, coin_score, defeat, victory, dices;
	[SerializeField] AudioClip high_laugh, low_laugh, high_ouch, low_ouch;
	[SerializeField] AudioClip spash_coin_rotation, splash_coin_fall, splash_goat;

	void Awake () {
		instanse = this;
		EnableSoundsVolume(PlayerPrefs.GetInt("soundOn", 1) == 1);
		EnableMusicsVolume(PlayerPrefs.GetInt("musicOn", 1) == 1);
	}

	void Start () {
		musicSource.clip = music;
		musicSource.loop = true;
		musicSource.Play();
	}

	public void EnableSoundsVolume (bool on) {
		// Muting leaves the source playing silently, so unmuted music carries on from where the
		// loop has got to.
		soundSource.mute = !on;
	}

	public void EnableMusicsVolume (bool on) {
		musicSource.mute = !on;
	}

	void PlaySound (AudioClip clip, bool player = true) {
		// The scale multiplies the source's volume: at volume 1, an opponent's clip plays at 0.5.
		soundSource.PlayOneShot(clip, player ? 1f : 0.5f);
	}

	public void Play_bought () { PlaySound(bought); }
	public void Play_button_click () { PlaySound(button_click); }
	public void Play_coin_score () { PlaySound(coin_score); }
	public void Play_defeat () { PlaySound(defeat); }
	public void Play_victory () { PlaySound(victory); }
	public void Play_splash_coin_fall () { PlaySound(splash_coin_fall); }
	public void Play_splash_goat () { PlaySound(splash_goat); }
	public void Play_dices (bool player = false) { PlaySound(dices, player); }
	public void Play_high_laugh (bool player = false) { PlaySound(high_laugh, player); }
	public void Play_low_laugh (bool player = false) { PlaySound(low_laugh, player); }
	public void Play_high_ouch (bool player = false) { PlaySound(high_ouch, player); }
	public void Play_low_ouch (bool player = false) { PlaySound(low_ouch, player); }

	public void Play_spash_coin_rotation (bool on) {
		if (on) {
			soundSource.clip = spash_coin_rotation;
			soundSource.loop = true;
			soundSource.Play();
		} else {
			soundSource.Stop();
		}
	}
}
