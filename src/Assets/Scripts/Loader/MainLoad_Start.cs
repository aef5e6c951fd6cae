/*
 * Fades in the startup music unless Sound_Off is 1. After 7 seconds it loads FirstTimeLoad on the
 * first launch, recording FirstLoadIntro so later launches go to MainMenu, and fades the music
 * out.
 */
using UnityEngine;
using System.Collections;

public class MainLoad_Start : MonoBehaviour
{

public SoundController audio;

	void Start () 
    {
        if (PlayerPrefs.GetInt("Sound_Off") != 1)
        {
            audio.Play_Fade(0.5f, audio.InitVolume);
        }

        StartCoroutine(Load());
	}

    IEnumerator Load()
    {

        yield return new WaitForSeconds(7f);

        if (!PlayerPrefs.HasKey("FirstLoadIntro"))
        {
            PlayerPrefs.SetInt("FirstLoadIntro", 1);
            Application.LoadLevel("FirstTimeLoad");
            audio.Fade(5f, 0f, true);
        }
        else
        {
            Application.LoadLevel("MainMenu");
            audio.Fade(2f, 0f, true);
        }
    }
}
