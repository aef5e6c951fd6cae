/*
 * Starts a randomly chosen ambience clip at a random pitch when the menu starts, and lets other
 * code mute, unmute or fade it through the SoundController.
 */
using UnityEngine;

public class MainMenu_Ambience : MonoBehaviour
{
public AudioClip[] clips;
public SoundController audio;
public Vector2 pitchRange;
	
	void Start ()
    {
        // With sound off the clip is still started, but with a target of 0 instead of InitVolume,
        // so Refresh can raise it later.
        if (PlayerPrefs.GetInt("Sound_Off") == 1)
        {
            audio.Play_Fade(GetRandomClip(clips), 0.01f, 0, GetRandomRange(pitchRange.x, pitchRange.y));
        }
        else
        {
            audio.Play_Fade(GetRandomClip(clips), 0.5f, audio.InitVolume, GetRandomRange(pitchRange.x, pitchRange.y));
        }
    }

    private AudioClip GetRandomClip(AudioClip[] cs)
    {

        // Integer Random.Range excludes its upper bound, so any index of cs can be picked; an
        // empty array throws.
        return cs[Random.Range(0,cs.Length)];
    }

    private float GetRandomRange(float a, float b)
    {

        // Float Random.Range includes both ends of pitchRange.
        return Random.Range(a, b);

    }

    public void Refresh(bool newState)
    {

        Debug.Log(newState + " audio " + audio.InitVolume);

        audio.Volume = (newState == true) ? audio.InitVolume : 0;
    }

    public void End()
    {
        audio.Fade(0.5f, 0, 0);
    }
}
