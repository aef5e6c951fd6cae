/*
 * Once `allow` is set, destroys its object. With IDType 1 and a Timelord, that happens when
 * rewinding stops; otherwise it happens when its AudioSource stops playing.
 */
using UnityEngine;
using System.Collections;

public class AudioDestruct : MonoBehaviour {
	
	public bool allow;
	public int IDType;
	public Timelord lord;
	
	void Update () {
		if(allow) {
			if(IDType == 1 && lord) {
				if(lord.gameState != Timelord.GameState.Rewinding) {
					Destroy(gameObject);
				}
			}
			else if(!GetComponent<AudioSource>().isPlaying) {
				Destroy(gameObject);
			}
		}
	}
}
