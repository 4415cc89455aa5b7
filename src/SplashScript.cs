/*
 * Drives the splash screen with timed Invoke calls. Halfway through the black screen's process
 * time, it starts the coin and goat animations with their sounds. After the full process time plus
 * delay, it updates a launch counter and fades to the menu, or to a play scene if tutorial entry 6
 * is not set. Invoke looks methods up by their string names, so renaming OpenMenu,
 * EnableAnimation, CoinFall, EnableAnimationGoat or PlayGoatVoice silently stops them from
 * running.
 */
using UnityEngine;
using System;

public class SplashScript : MonoBehaviour
{
    public UIBlackPatch BlackScreen;
    public float delay;

    [SerializeField]
    Animation coinAnim;
    [SerializeField]
    Animation goatAnim;

    void Start()
    {
        //анимация затухания экрана заканчивается на анимации открытия окна меню, поэтому +максимальное время выплывания экрана
        Invoke("OpenMenu", BlackScreen.processTime + delay);
        //включаем анимацию падения монеты и овцы, когда чёрный экран начнёт исчезать
        Invoke("EnableAnimation", BlackScreen.processTime/2);
    }

    void OpenMenu()
    {
        // The first launch stores 0, and later launches count up. When the count passes 6 it goes
        // back to 1, so launches run 0, 1…6, 1…6.
        if (!PlayerPrefs.HasKey("Application_launch")){
            PlayerPrefs.SetInt("Application_launch", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Application_launch", PlayerPrefs.GetInt("Application_launch") + 1);
            if (PlayerPrefs.GetInt("Application_launch") > 6)
            {
                PlayerPrefs.SetInt("Application_launch", 1);
            }
        }
        GameProgress progress = PPSerialization.Load("Progress") as GameProgress;
        if (progress.tutorial[6])
        {
            BlackScreen.Appear("Menu");
        }
        else
        {
            // Before the play scene loads, the enemy AI name is written to PlayerPrefs.
            PlayerPrefs.SetString("EnemyAIName1", "Whipping Boy(100)");
            BlackScreen.Appear("playScene2");
        }
        
    }

    void EnableAnimation()
    {
        if (coinAnim != null)
        {
            coinAnim.Play();

            SoundController.instanse.Play_spash_coin_rotation(true);

            // The coin rotation sound runs for one second, then it is swapped for the fall sound.
            Invoke("CoinFall", 1f);
        }
        // The goat starts one second later even when there is no coin animation.
        Invoke("EnableAnimationGoat", 1f);
    }

    private void CoinFall()
    {
        SoundController.instanse.Play_spash_coin_rotation(false);
        SoundController.instanse.Play_splash_coin_fall();
    }

    void EnableAnimationGoat()
    {
        if (goatAnim != null)
        {
            goatAnim.Play();

            // The goat voice is timed to play 0.66 seconds into the goat animation.
            Invoke("PlayGoatVoice", 0.66f);
        }
    }

    private void PlayGoatVoice()
    {
        SoundController.instanse.Play_splash_goat();
    }
}
