/*
 * Forwards refresh and red-press calls from a tile to the motor component that matches its type
 * number.
 */
using UnityEngine;

public class TileRun : MonoBehaviour
{
	public int type;
	public Vector2 coords;
	public bool redState;
	public bool redBlock;
	public void UpdateTile(){
		// Types 1 and 2 share one motor; unlisted type values do nothing.
		if (type == 1 || type == 2){
			gameObject.GetComponent<TileMotor_12>().RefreshTile();
		}
		if (type == 3){
			gameObject.GetComponent<TileMotor_3>().RefreshTile();
		}
		if (type == 4){
			gameObject.GetComponent<TileMotor_4>().RefreshTile();
		}
		if (type == 7){
			gameObject.GetComponent<TileMotor_7>().RefreshTile();
		}
		if (type == 8){
			gameObject.GetComponent<TileMotor_8>().RefreshTile();
		}
	}
	public void PressRed(){
		if (type == 8){
			// Runs the coroutine on this component.
			StartCoroutine(gameObject.GetComponent<TileMotor_8>().PressRed());
		}
	}
}
