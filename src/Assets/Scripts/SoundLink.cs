/*
 * Maps each SoundMode to a clip and per-ID settings from an inspector list. The Load methods share
 * cacheSound and cacheData: a FIND call searches the list and ID ranges and stores the match, and
 * KEEP calls reuse it. FIND must therefore precede KEEP for the same mode and ID. With no clip,
 * the methods return null, pitch 1, volume 1 and start time 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundLink : MonoBehaviour {
	
	[System.Serializable]
	public struct Sound
	{
		public SoundGen.SoundMode mode;
		public AudioClip clip;
		public List<IDData> idData;
	}
	
	[System.Serializable]
	public struct IDData
	{
		/// <summary>
		/// Inclusive ID range from x to y; ID 3 matches (2, 5).
		/// </summary>
		public Vector2 ID;
		public Vector2 pitchRange;
		public float volume;
		/// <summary>
		/// A negative value counts back from the clip end, so -0.5 on a 2 s clip starts at 1.5.
		/// </summary>
		public float startTime;
	}
	
	public enum CacheMode {
		KEEP,
		FIND
	}
	
	public List<Sound> soundList;
	
	private Sound cacheSound;
	private IDData cacheData;
	
	public AudioClip LoadSound(SoundGen.SoundMode in_mode, int in_ID, CacheMode cacheMode)
	{
		if(cacheMode == CacheMode.FIND){
			cacheSound = FindSound(in_mode);
			cacheData = FindData(cacheSound, in_ID);
		}
		
		Debug.Log(in_mode + " finding");
		if(cacheSound.clip) {
			return cacheSound.clip;} 
		return null;
	}
	
	public float LoadPitch(SoundGen.SoundMode in_mode, int in_ID, CacheMode cacheMode)
	{
		if(cacheMode == CacheMode.FIND){
			cacheSound = FindSound(in_mode);
			cacheData = FindData(cacheSound, in_ID);
		}
		
		// Random.Range on floats returns the bound itself when both bounds are equal.
		if(cacheSound.clip) {return GetInRange(
			cacheData.pitchRange.x,
			cacheData.pitchRange.y);} 
		return 1;
	}
	
	public float LoadVolume(SoundGen.SoundMode in_mode, int in_ID, CacheMode cacheMode)
	{
		if(cacheMode == CacheMode.FIND){
			cacheSound = FindSound(in_mode);
			cacheData = FindData(cacheSound, in_ID);
		}
		
		Debug.Log(in_mode + " found vol:" + cacheData.volume);
		if(cacheSound.clip) {
			return cacheData.volume;} 
		return 1;
	}
	
	
	public float LoadTime(SoundGen.SoundMode in_mode, int in_ID, CacheMode cacheMode)
	{
		if(cacheMode == CacheMode.FIND){
			cacheSound = FindSound(in_mode);
			cacheData = FindData(cacheSound, in_ID);
		}
		
		if(cacheSound.clip) {return GetClipStartTime(
			cacheData.startTime,
			cacheSound.clip);}  
		return 0;
	}

	private float GetInRange(float a, float b)
	{
		return Random.Range(a,b);
	}
	
	private float GetClipStartTime(float time, AudioClip clip)
	{
		if(time < 0)
		{
			time += clip.length;
		}
		
		return time;
	}
	
	/// <summary>
	/// The first entry for a mode wins. With none, the default struct has a null clip, which every
	/// Load method treats as missing.
	/// </summary>
	public Sound FindSound(SoundGen.SoundMode in_mode)
	{
		foreach(Sound sound in soundList)
		{
			if(in_mode == sound.mode)
			{
				return sound;
			}
		}
		return new Sound();
	}
	
	public IDData FindData(Sound in_sound, int in_ID)
	{
		// All-zero data here is harmless, since the Load methods check the clip before using it.
		if(!in_sound.clip) {
			return new IDData();}
		
		foreach (IDData id in in_sound.idData)
		{
			Debug.Log(string.Empty);
			Debug.Log(in_sound.clip +" checking ... " + (in_ID >= id.ID.x && in_ID <= id.ID.y));
			Debug.Log(in_ID + " " + id.ID);
			Debug.Log(string.Empty);
			if(in_ID >= id.ID.x && in_ID <= id.ID.y)
			{
				return id;
			}
		}
		
		// An ID outside every range gets neutral pitch 1, volume 1 and start 0.
		return new IDData() { pitchRange = new Vector2(1, 1), volume = 1 };
	}
}
