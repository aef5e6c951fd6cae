/*
 * Drives one grid tile through a block lifecycle read from the shared Timelord. Once the tile's
 * coordinates come first in lord.NewTiles it spawns a block, then moves between Block and Ghost as
 * lord.TileLife for those coordinates rises above zero or drops to it. RefreshTile picks a
 * transition and clears allow, and the transition bumps currAnimInc. Update sees that change and
 * starts BlockAnim, which sets allow back once its animation ends, so refreshes during an
 * animation are ignored. SetData must run first to fill in the timings and curves.
 */
using UnityEngine;
using System.Collections;

public class TileMotor_8 : MonoBehaviour
{
	private bool loaded;
	/// <summary>
	/// Update compares these two counters. Several increments within one frame still start only one
	/// BlockAnim, because prevAnimInc jumps straight to the latest value.
	/// </summary>
	private int prevAnimInc;
	private int currAnimInc;
	public float createBlockSpeed;
	public float scaleRedSpeed;
	public AnimationCurve createBlockAnim;
	public AnimationCurve returnBlockAnim;
	
	
	
	
	/// <summary>
	/// Selects which branch of BlockAnim runs; only the mode set last before the coroutine starts
	/// is used.
	/// </summary>
	private Mode mode;
	public enum State{
		Nothing,
		Block,
		Ghost
	};
	public GameObject blockObj;
	public Transform platformPos;
	public int type;
	public Timelord lord;
	public Vector2 coords;
	private State state;
	private GameObject ghostObj;
	private GameObject killObj;
	private GameObject detailObj;
	private GameObject playerGhost;
	
	private MeshFilter ghostObjFilter;
	private MeshFilter killObjFilter;
	private MeshFilter detailObjFilter;
	
	private MeshRenderer detailRenderer;
	private MeshRenderer killObjRenderer;
	private MeshRenderer playerGhostRenderer;
	private enum Mode{
		CreateBlock,
		SetGhost,
		SetKill,
		IncreaseKill
	};
	/// <summary>
	/// Kill block colour chosen in CreateBlock and re-applied on every RefreshTile.
	/// </summary>
	private Color killCurrentCol;
	private float newIncreaseScale;
	public int redState;
	public Transform redTop;
	
	private bool playerGhostState;
	
	/// <summary>
	/// Gate for RefreshTile: cleared when a transition starts, and set again when its animation or
	/// ReviseKill finishes.
	/// </summary>
	private bool allow = true;

	/// <summary>
	/// Copies animation timings and curves from lord.controls; the coroutines divide elapsed time
	/// by createBlockSpeed and scaleRedSpeed.
	/// </summary>
	public void SetData(){
		createBlockSpeed                       = lord.controls.anim_CreateBlockSpeed;
		createBlockAnim                        = lord.controls.anim_CreateBlock;
		returnBlockAnim                        = lord.controls.anim_ReturnBlock;
		scaleRedSpeed                          = lord.controls.anim_ScaleRedSpeed;
	}
	/// <summary>
	/// After a 0.1 second wait, scales redTop linearly from its current scale to 7 on each axis
	/// over scaleRedSpeed seconds, snapping to exactly 7 once the time runs out so frame steps
	/// cannot leave it short.
	/// </summary>
	public IEnumerator PressRed(){
		yield return(new WaitForSeconds(0.1f));
	
		float elapsedTime = 0;
		Vector3 currentScale = redTop.localScale;
		Vector3 newScale = new Vector3(7f,7f,7f);
		while (elapsedTime < scaleRedSpeed){
			Vector3 changeScale = Vector3.Lerp(currentScale,newScale,(elapsedTime/scaleRedSpeed));
			redTop.localScale = changeScale;
			elapsedTime += Time.deltaTime;
			yield return null;
			if (elapsedTime >= scaleRedSpeed){
				redTop.localScale = newScale;
			}
		}
	}
	public void RefreshTile(){ 
	   // Sits outside the allow gate, so the kill colour is restored even while an animation runs.
	   if (killObjRenderer){
	   		killObjRenderer.material.color = killCurrentCol;
	   }
		if (allow){
		 	// These checks are not chained with else, and state is re-read after each one, so one
		 	// call can pass through several transitions, such as Nothing to Block and straight on
		 	// to Ghost when the tile already has life.
		 	if (state == State.Nothing){
		 		if (lord.NewTiles[0] == coords){
					allow = false;
		 			CreateBlock();
				}
			}
			if (!lord.redDeath){
				if (state == State.Block){
					if (lord.TileLife[coords][0] > 0){
						allow = false;
						SetGhost();
					}
				}
				if (state == State.Ghost){
					if (lord.TileLife[coords][0] <= 0){
						allow = false;
						SetKill();
					}
				}
				if (state == State.Ghost){
					if (lord.TileLife[coords][0] > 0 && lord.gameState == Timelord.GameState.Play){
						allow = false;
						IncreaseKill();
					}
				}
				// During a rewind the kill block is resized at once rather than animated, so
				// ReviseKill reopens the gate itself.
				if (state == State.Ghost && lord.gameState == Timelord.GameState.Rewinding){
					allow = false;
					ReviseKill();
				}
			}
		}
	}
	void Update(){
		// loaded stays false until the first CreateBlock, which keeps BlockAnim away from child
		// objects that do not exist yet.
		if (loaded && currAnimInc != prevAnimInc){
			prevAnimInc = currAnimInc;
			StartCoroutine(BlockAnim());
		}
	}
	
	IEnumerator BlockAnim(){
		if (mode == Mode.CreateBlock){
			float elapsedTime = 0;
			Vector3 currentScale = this.transform.localScale;
			Vector3 newScale = new Vector3(7f,7f,7f);
			while (elapsedTime < createBlockSpeed){
				// The lerp aims at 70, ten times the resting size, and starts from the tile's own
				// scale rather than the children's. The curve value sets how far along that path
				// each frame lands, and the last frame snaps all three parts to 7.
				Vector3 changeScale = Vector3.Lerp(currentScale,newScale*10,createBlockAnim.Evaluate(elapsedTime/createBlockSpeed));
				killObj.transform.localScale = changeScale;
				ghostObj.transform.localScale = changeScale;
				detailObj.transform.localScale = changeScale;
				elapsedTime += Time.deltaTime;
				yield return null;
				if (elapsedTime >= createBlockSpeed){
					killObj.transform.localScale = newScale;
					ghostObj.transform.localScale = newScale;
					detailObj.transform.localScale = newScale;
					allow = true;
				}
			}
		}
		if (mode == Mode.IncreaseKill){
			// Outside Play this branch does nothing and leaves allow unchanged.
			if (lord.gameState == Timelord.GameState.Play){
				float elapsedTime = 0;
				Vector3 currentScale = killObj.transform.localScale;
				Vector3 newScale = new Vector3(newIncreaseScale,newIncreaseScale,newIncreaseScale);
				while (elapsedTime < createBlockSpeed){
					Vector3 changeScale = Vector3.Lerp(currentScale,newScale, elapsedTime/createBlockSpeed);
					killObj.transform.localScale = changeScale;
					elapsedTime += Time.deltaTime;
					yield return null;
					if (elapsedTime >= createBlockSpeed){
						killObj.transform.localScale = newScale;
						allow = true;
					}
				}
			}
		}
		if (mode == Mode.SetKill){
			float elapsedTime = 0;
			Vector3 currentScale = killObj.transform.localScale;
			Vector3 newScale = new Vector3(7f,7f,7f);
			while (elapsedTime < createBlockSpeed){
				// Same pattern as the create animation, but aimed at 35 using returnBlockAnim, and
				// ending at 7 on the kill block only.
				Vector3 changeScale = Vector3.Lerp(currentScale,newScale*5,returnBlockAnim.Evaluate(elapsedTime/createBlockSpeed));
				killObj.transform.localScale = changeScale;
				elapsedTime += Time.deltaTime;
				yield return null;
				if (elapsedTime >= createBlockSpeed){
					killObj.transform.localScale = newScale;
					allow = true;
				}
			}
		} 
	}
	void CreateBlock(){
		state = State.Block;
		GameObject thisBlock = (GameObject)Instantiate(blockObj.gameObject, new Vector3(0f,0f,0f), Quaternion.identity);
		thisBlock.name = "Blocker";
		thisBlock.transform.parent = transform;
		
		playerGhost = thisBlock.GetComponent<BlockerProperties>().playerGhost.gameObject;
		playerGhostRenderer = thisBlock.GetComponent<BlockerProperties>().playerGhostRenderer;
		
		ghostObj = thisBlock.GetComponent<BlockerProperties>().ghostBlockPos.gameObject;
		ghostObjFilter = thisBlock.GetComponent<BlockerProperties>().ghostBlockFilter;
		killObj = thisBlock.GetComponent<BlockerProperties>().killBlockPos.gameObject;
		killObjFilter = thisBlock.GetComponent<BlockerProperties>().killBlockFilter;
		killObjRenderer = thisBlock.GetComponent<BlockerProperties>().killBlockRenderer;
		detailObj = thisBlock.GetComponent<BlockerProperties>().detailPos.gameObject;
		detailObjFilter = thisBlock.GetComponent<BlockerProperties>().detailFilter;
		detailRenderer = thisBlock.GetComponent<BlockerProperties>().detailRenderer;
		// Platforms turned 90 degrees about y get the block rotated to match and the rotated decor
		// texture.
		if (Mathf.Round(platformPos.transform.rotation.eulerAngles.y) == 90f){
			thisBlock.transform.localRotation = Quaternion.Euler(0f,90f,0f);
			detailRenderer.material.mainTexture = lord.texAssign.Block_Decor_90;
		} else {
			detailRenderer.material.mainTexture = lord.texAssign.Block_Decor;
		}
		thisBlock.transform.localPosition = new Vector3(0,0,0);
		
		int lvlID = lord.levelID;
		float coordPos;
		float wiggle = .09f;
		// The theme preference sets how far the corners shift: none for Robotic, 0.1 for Funky and
		// 0.09 otherwise.
		if (PlayerPrefs.GetString("Mod_ThemePack")=="Robotic"){
			wiggle = 0.0f;
		}
		if (PlayerPrefs.GetString("Mod_ThemePack")=="Funky"){
			wiggle = .1f;
		}
		Vector3[] verticies = thisBlock.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;
		for (int v = 0; v < 4; v++){
			// Gives each of the first four vertices a value in [-1, 1) for non-negative inputs, so
			// a tile gets the same jitter every time. Example: coords (0,0), level 0, v 0 gives
			// 0.07, which mod 0.4 stays 0.07, then times 5 minus 1 gives -0.65. That is -234
			// degrees, an offset of about (0.073, -0.053) with wiggle 0.09.
			coordPos = ((coords[0]*3)+(coords[1]*5)+(3*v)+7+lvlID+lvlID)/100f%.4f*5-1;
			float degree = coordPos * 360;
	    	verticies[v] = (verticies[v] + new Vector3((Mathf.Sin(degree * Mathf.Deg2Rad) * wiggle),
	    		(Mathf.Cos(degree * Mathf.Deg2Rad) * wiggle),
	    		0));
		}
		// The jittered vertices are read from the ghost mesh and written to all three meshes, so
		// their outlines match.
		ghostObjFilter.mesh.vertices = verticies;
		killObjFilter.mesh.vertices = verticies;
		detailObjFilter.mesh.vertices = verticies;
		
		// The parts start at zero scale and are grown by the CreateBlock animation.
		killObj.transform.localScale = Vector3.zero;
		ghostObj.transform.localScale = Vector3.zero;
		detailObj.transform.localScale = Vector3.zero;
		killObj.active = true;
		ghostObj.active = true;
		detailObj.active = true;
		ghostObj.GetComponent<MeshRenderer>().material.mainTexture = lord.texAssign.FlatPlatform;
		Debug.Log("set it to red!");
		if (lord.redMode){
			killObjRenderer.material.color = Color.red;
		} else {
			killObjRenderer.material.color = lord.levelCol;
			// Type 2 tiles get each level colour channel divided by 2.5.
			if (type == 2){
				killObjRenderer.material.color = new Color(lord.levelCol.r/2.5f,lord.levelCol.g/2.5f,lord.levelCol.b/2.5f);
			}
		}
		ghostObj.GetComponent<MeshRenderer>().material.color = lord.controls.ghostCol;
		killCurrentCol = killObjRenderer.material.color;
		mode = Mode.CreateBlock;
		loaded = true;
		currAnimInc++;
	}
	void SetGhost(){
		state = State.Ghost;
		// Hides the kill block so the IncreaseKill animation grows it from nothing.
		killObj.transform.localScale = Vector3.zero;
		mode = Mode.IncreaseKill;
		currAnimInc++;
	}
	void ReviseKill(){
		// The kill block grows as tile life drops: (ghostStep - life) * (7 / ghostStep), clamped
		// at 0. With ghostStep 7, life 2 gives 5, and life 0 gives the full 7.
		newIncreaseScale =
		 (lord.controls.ghostStep-lord.TileLife[coords][0])*(7/lord.controls.ghostStep);
		if (newIncreaseScale < 0f){
			newIncreaseScale = 0f;
		}
		killObj.transform.localScale = new Vector3 (newIncreaseScale,
													newIncreaseScale,
													newIncreaseScale);
		allow = true;
	}
	void SetKill(){
		// Life has run out, so the tile returns to Block and the kill block is animated back to
		// full size.
		state = State.Block;
		mode = Mode.SetKill;
		currAnimInc++;
	}
	void IncreaseKill(){
		// Same size formula as ReviseKill, but the size is reached through the IncreaseKill
		// animation.
		newIncreaseScale =
		 (lord.controls.ghostStep-lord.TileLife[coords][0])*(7/lord.controls.ghostStep);
		if (newIncreaseScale < 0f){
			newIncreaseScale = 0f;
		}
		currAnimInc++;
	}
}
