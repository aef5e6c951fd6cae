/*
 * Turns an object each frame in response to the game state once the player is known, taking it
 * from lord.player. While the player awaits feedback, or after a win or death (delayed by 0.5 s),
 * it either turns away from the player or spins around Y by ranRotate. While rewinding, after 0.2
 * s, it spins the other way or faces the player.
 */
using UnityEngine;
using System.Collections;

public class LookatPlayer : MonoBehaviour {
	public Timelord lord;
	public PlayerMotor player;
	public bool contrainTop;
	public float ranRotate;
	public float worldSpeed = 1f;
	// Use this for initialization
	void Start () {
		// Per-object spin in degrees per step. With a worldSpeed of 1 and a ranRotate of 0.1, each
		// run step adds 0.1° and each rewind step removes 0.36°.
		ranRotate = Random.Range(-0.18f,0.18f);
	}
	
	// Update is called once per frame
	void Update () {
		if (player) {
			if (lord.gameState != Timelord.GameState.Paused) { 
				if (lord.player.awaitingFeedback || lord.gameState == Timelord.GameState.Win || lord.gameState == Timelord.GameState.Death) {
					if (lord.gameState == Timelord.GameState.Win || lord.gameState == Timelord.GameState.Death) {
						// A new coroutine starts on every frame these states hold, and each one
						// applies a single delayed step.
						StartCoroutine(RunWorldDelay());
					} else {
						RunWorld();
					}
				}
			}
			if (lord.gameState == Timelord.GameState.Rewinding) {
				StartCoroutine(RewindDelay());
			}
			if (lord.gameState == Timelord.GameState.Death) {
				// At a speed of 20, a 0.1 ranRotate turns 2° per step.
				worldSpeed = 5f*4;
			}
		} else {
			if (lord.player) {
				player = lord.player;
			}
		}
	}

	IEnumerator RewindDelay () {
		yield return new WaitForSeconds(0.2f*1);
		if (lord.gameState == Timelord.GameState.Rewinding) {
			if (contrainTop) {
				float rotVal = transform.eulerAngles.y-ranRotate*worldSpeed*3.6f;
				transform.eulerAngles = new Vector3(transform.eulerAngles.x,rotVal,transform.eulerAngles.z);
			} else {
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(-(transform.position-player.transform.position)), Time.deltaTime * 200f * worldSpeed);
			}
		}
	}

	IEnumerator RunWorldDelay () {
		yield return new WaitForSeconds(0.5f);
		RunWorld();
	}

	void RunWorld () {
		if (!contrainTop) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(transform.position-player.transform.position), Time.deltaTime * 20f*worldSpeed);
		} else {
			float rotVal = transform.eulerAngles.y+ranRotate*worldSpeed;
			transform.eulerAngles = new Vector3(transform.eulerAngles.x,rotVal,transform.eulerAngles.z);
		}
	}
}
