/*
 * Grows a tile to scale 4 over speed seconds on Start. Once Delete is called, it shrinks the tile
 * to zero and then destroys its GameObject, each step run as a coroutine.
 */
using UnityEngine;
using System.Collections;

///<summary>
///Spawn in and out animation for map tiles.
///</summary>
public class Editor_TileAnim : MonoBehaviour {
	
	private float speed = 0.2f;
	
	void Start() {
		StartCoroutine(Create());
	}
	
	IEnumerator Create () {
		float elapsedTime = 0.0f;
		Vector3 currentScale = transform.localScale;
		Vector3 newScale = new Vector3(4,4,4);
		
		while (elapsedTime < speed) {
			transform.localScale = Vector3.Lerp(currentScale, newScale, (elapsedTime / speed));
			elapsedTime += Time.deltaTime;
			
			yield return null;
			// The last lerp step stops short of 1, so once elapsed time passes speed the exact end
			// state is applied; with speed 0.2, a frame at 0.15 lerps 75% and the next one snaps.
			if (elapsedTime >= speed) {
				transform.localScale = newScale;
			}
		}
	}
	
	/// <summary>
	/// Initiate the deletion process.
	/// </summary>
	public void Delete() {
		StartCoroutine(Destroy());
	}
	
	IEnumerator Destroy () {
		float elapsedTime = 0.0f;
		Vector3 currentScale = transform.localScale;
		Vector3 newScale = new Vector3(0,0,0);
		
		while (elapsedTime < speed) {
			transform.localScale = Vector3.Lerp(currentScale, newScale, (elapsedTime / speed));
			elapsedTime += Time.deltaTime;
			
			yield return null;
			if (elapsedTime >= speed) {
				Destroy(gameObject);
			}
		}
	}
}
