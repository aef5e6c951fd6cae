/*
 * Starts the ambience clip once, on the first frame `loaded` is set. While `runOff` and `changing`
 * are also set, it fades the clip at initVol per second, so a full-volume clip falls silent in
 * about one second.
 */
using UnityEngine;
using System.Collections;

public class AmbienceController : MonoBehaviour {
	
	public AudioSource ambience;
	public float initVol;
	public float initPitch;
	public Timelord lord;
	public bool loaded;
	public bool runOff;
	public bool changing;
	
	private bool playing;
	
	void Update () {
		if(loaded && !playing) {
			playing = true;
			ambience.Play();
		}
		
		if(loaded && runOff && changing) { //Fades the ambience out as the level is left
			ambience.volume = Mathf.MoveTowards(ambience.volume, 0f, initVol * Time.deltaTime);
			if(ambience.volume <= 0f) {
				changing = false;
			}
		}
	}
}
