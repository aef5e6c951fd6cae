/*
 * Plays one-shot sounds by cloning sourcePrefab, filling its AudioSource from SoundLink, and
 * starting it. GetClipData looks the sound up once with FIND, then reuses SoundLink's cached entry
 * with KEEP for pitch, volume and start time. Each clone's AudioDestruct gets allow set after
 * Play. Platform_Time sounds also receive the Timelord. Ambience separately sets up a looping
 * source from Resources with a random start point.
 */
using UnityEngine;
using System.Collections;

public class SoundGen : MonoBehaviour {
	
	public enum SoundMode
	{
		Game_Exit,
		MainMenu_Hover,
		MainMenu_Press,
		LevelMenu_Press,
		GUIMenu_Open,
		GUIMenu_Close,
		GUIMenu_Win,
		GUIMenu_Gold,
		Death_Flattened,
		Death_Grilled,
		Death_Red,
		Level_Load,
		Level_Reset,
		Character_Move,
		Character_MoveCreate,
		Character_Step,
		Character_Rewind,
		Character_View,
		Character_Thump,
		Platform_Gold,
		Platform_Red,
		Platform_Breakhole,
		Platform_BreakholeDrop,
		Platform_Grill,
		Platform_Time,
		Menu_Tick,
		LevelMenu_Deny,
		WorldMenu_Press,
		Unlock_Open,
		Unlock_Close
	}
	
	public GameObject sourcePrefab;
	public Timelord lord;
	public SoundLink link;

	public void Ambience(AudioSource source, string ambience, float pitch, float volume) {
		source.name = "[Ambience]";
		source.clip = (AudioClip)Resources.Load("Sound/Ambience/" + ambience);
		source.pitch = pitch;
		// Scaled by the stored "Sound_Base" level; PlayerPrefs.GetFloat returns 0 when that key is
		// absent, which silences the source.
		source.volume = PlayerPrefs.GetFloat("Sound_Base") * volume;
		source.loop = true;
		// Starts somewhere in the first half of the clip.
		source.time = Random.Range(0.1111f, source.clip.length / 2f);
	}
	
	public void Play(SoundMode mode, int ID)
	{
		GameObject sourceObj = (GameObject)Instantiate(sourcePrefab);
		AudioSource source = sourceObj.GetComponent<AudioSource>();
		GetClipData(mode, source, ID);
		source.Play();
		// allow is set only after Play has started the source.
		source.GetComponent<AudioDestruct>().allow = true;
	}
	
	public void Play(SoundMode mode)
	{
		GameObject sourceObj = (GameObject)Instantiate(sourcePrefab);
		AudioSource source = sourceObj.GetComponent<AudioSource>();
		GetClipData(mode, source, 0);
		source.Play();
		source.GetComponent<AudioDestruct>().allow = true;
		// Only this overload passes the Timelord and IDType on; the ID overload and PlayDelay do
		// not.
		if(mode == SoundMode.Platform_Time)
		{
			source.GetComponent<AudioDestruct>().lord = lord;
			source.GetComponent<AudioDestruct>().IDType = 1;
		}
	}
	
	/// <summary>
	/// Runs only through StartCoroutine; delay is in seconds before the source is created.
	/// </summary>
	public IEnumerator PlayDelay(SoundMode mode, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		GameObject sourceObj = (GameObject)Instantiate(sourcePrefab);
		AudioSource source = sourceObj.GetComponent<AudioSource>();
		GetClipData(mode, source, 0);
		source.Play();
		source.GetComponent<AudioDestruct>().allow = true;
		
	}
	
	private void GetClipData(SoundMode mode, AudioSource source, int ID)
	{
		// FIND must run first, because the KEEP calls below read the entry it caches.
		source.clip = link.LoadSound(mode, ID, SoundLink.CacheMode.FIND);
		source.pitch = link.LoadPitch(mode, ID, SoundLink.CacheMode.KEEP);
		source.volume = PlayerPrefs.GetFloat("Sound_Base") * link.LoadVolume(mode, ID, SoundLink.CacheMode.KEEP);
		source.time = link.LoadTime(mode, ID, SoundLink.CacheMode.KEEP);
		
	}
}
