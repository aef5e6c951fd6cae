/*
 * After waiting delay seconds, shows each icon in array order for speed seconds and hides it again
 * before showing the next, running once.
 */
using UnityEngine;
using System.Collections;

public class IconShuffler : MonoBehaviour {

	public GameObject[] icons;
	public float speed;
	public float delay;

	// Use this for initialization
	void Start () {
		StartCoroutine(Shuffle());
	}

	IEnumerator Shuffle() {
		yield return new WaitForSeconds (delay);
		foreach (GameObject icon in icons) {
				icon.active = true;
				yield return new WaitForSeconds (speed);
				icon.active = false;
		}
	}
}
