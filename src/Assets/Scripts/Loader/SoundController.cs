/*
 * Wraps an AudioSource with volume fades that run as coroutines. Only one fade runs at a time,
 * because each new fade and every Volume set first stops all of this object's coroutines. An
 * outliving fade keeps the object across scene loads and destroys it when the fade ends.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour
{
public AudioSource source;
public float InitVolume;

    public float Volume
    {
        get { return source.volume; }
        set
        {
            StopAllCoroutines();
            source.volume = value;
        }
    }

    public void Play_Fade(float time, float volume)
    {
        source.volume = 0;
        source.Play();
        Fade(time, volume, false);
    }

    public void Play_Fade(AudioClip clip, float time, float volume, float pitch)
    {
        source.clip = clip;
        source.pitch = pitch;
        Play_Fade(time, volume);
    }

    public void Fade(float time, float volume, int outlive)
    {
        Fade(time, volume, outlive != 0);
    }

    public void Fade(float time, float volume, bool outlive)
    {
        if (outlive)
        {
            DontDestroyOnLoad(gameObject);
        }

        StopAllCoroutines();
        StartCoroutine(RunFade(time, volume, outlive));
    }

    IEnumerator RunFade(float time, float volume, bool outlive)
    {
        float elapsedTime = 0;
        float startVolume = source.volume;

        // The volume changes linearly with the share of time elapsed; for example, going from 0.6
        // to 0 over 2 s gives 0.3 after 1 s. The final assignment lands exactly on the target, and
        // a time of 0 skips the loop entirely.
        while (elapsedTime < time)
        {
            source.volume = Mathf.Lerp(startVolume, volume, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        source.volume = volume;

        if (outlive)
        {
            Destroy(gameObject);
        }
    }
}
