/*
 * Animates a gold blocker tile from the Timelord's tile data. The public RefreshTile compares
 * NewTiles, TileLife and the game state with the tile's state and calls CreateBlock, SetGhost,
 * IncreaseKill, SetKill or ReviseKill. All of these except ReviseKill set a mode and bump
 * currAnimInc. Update then starts BlockAnim once per frame in which the counter has moved, and
 * BlockAnim runs whichever mode is current. The player-ghost marker runs separately in
 * PlayerGhost. SetData must run before CreateBlock, because it fills the timing, the curves and
 * blockCol.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TileMotor_3 : MonoBehaviour {

	/// <summary>
	/// blockCol comes from goldCol and is the only colour the kill part receives; redMode and the
	/// level colour are not read.
	/// </summary>
	public void SetData() {
		createBlockSpeed = lord.controls.anim_CreateBlockSpeed;
		createBlockAnim = lord.controls.anim_CreateBlock;
		returnBlockAnim = lord.controls.anim_ReturnBlock;
		blockCol = lord.controls.goldCol;
	}

	/// <summary>
	/// False until CreateBlock has wired the parts, which keeps Update from animating objects that
	/// are not yet assigned.
	/// </summary>
	bool loaded;
	/// <summary>
	/// Guard for RefreshTile: false while a step or a grow animation is pending.
	/// </summary>
	bool allow = true;
	int prevAnimInc;
	/// <summary>
	/// Request counter. prevAnimInc trails it, and each mismatch Update sees starts one BlockAnim.
	/// </summary>
	int currAnimInc;

	public float createBlockSpeed;

	public AnimationCurve createBlockAnim;
	public AnimationCurve returnBlockAnim;

	public enum State {
		Nothing,
		Block,
		Ghost
	};

	enum Mode {
		CreateBlock,
		SetGhost,
		SetKill,
		IncreaseKill
	};

	Mode mode;

	public GameObject blockObj;
	public Transform platformPos;

	public Timelord lord;
	public Vector2 coords;
	State state = State.Nothing;

	GameObject ghostObj;
	GameObject killObj;
	GameObject detailObj;
	GameObject playerGhost;

	MeshFilter ghostObjFilter;
	MeshFilter killObjFilter;
	MeshFilter detailObjFilter;

	MeshRenderer detailRenderer;
	MeshRenderer killObjRenderer;
	MeshRenderer playerGhostRenderer;

	/// <summary>
	/// Target kill-part scale, shared by IncreaseKill, ReviseKill and BlockAnim's IncreaseKill
	/// branch.
	/// </summary>
	float newIncreaseScale;
	Color blockCol;
	Color killCurrentCol;
	
	/// <summary>
	/// Order matters here: creation first, then the ghost marker, then the state checks. Because
	/// those are separate ifs, SetKill's switch to Block stops the later Ghost checks in the same
	/// call, while SetGhost's switch to Ghost lets them run.
	/// </summary>
	public void RefreshTile() {
		if (killObjRenderer) {
			killObjRenderer.material.color = killCurrentCol;
		}
		if (allow) {
			// Only the first entry of NewTiles creates a block; a tile past Nothing ignores it.
			if (state == State.Nothing && lord.NewTiles[0] == coords) {
				allow = false;
				CreateBlock();
			}
			if (!lord.redDeath) {
				// The player ghost is skipped entirely for the Funky and 3DWorld themes.
				if (lord.TileLife.ContainsKey(coords) && PlayerPrefs.GetString("Mod_ThemePack") != "Funky" && PlayerPrefs.GetString("Mod_ThemePack") != "3DWorld") {
					if (lord.TileLife[coords][0] == 1f && lord.gameState != Timelord.GameState.Win && lord.gameState != Timelord.GameState.Rewinding) {
						playerGhostState = true;
						StartCoroutine(PlayerGhost(1));
					}
					else if (playerGhostState) {
						playerGhostState = false;
						StartCoroutine(PlayerGhost(0));
					}
				}

				// These checks index TileLife without the ContainsKey test used above, so coords
				// must be present once a block exists.
				if (state == State.Block) {
					if (lord.TileLife[coords][0] > 0) {
						allow = false;
						SetGhost();
					}
				}

				if (state == State.Ghost) {
					if (lord.TileLife[coords][0] <= 0) {
						allow = false;
						SetKill();
					}
				}
				
				if (state == State.Ghost) {
					if (lord.TileLife[coords][0] > 0 && lord.gameState == Timelord.GameState.Play) {
						allow = false;
						IncreaseKill();
					}
				}

				// Rewinding takes an instant resize in place of the Play-only IncreaseKill.
				if (state == State.Ghost && lord.gameState == Timelord.GameState.Rewinding) {
					allow = false;
					ReviseKill();
				}

				// Not reached while redDeath is set, which leaves allow false after CreateBlock
				// until its animation finishes.
				allow = true;
			}
		}
	}

	/// <summary>
	/// Remembers that the marker is shown, so the hide animation starts once.
	/// </summary>
	bool playerGhostState = false;

	void Update() {

		if (loaded) {
			if (currAnimInc != prevAnimInc) {
				prevAnimInc = currAnimInc;
				StartCoroutine(BlockAnim());
			}
		}
	}

	/// <summary>
	/// Example with createBlockSpeed 0.5: showing takes half a second, and at 0.25 seconds the
	/// scale is 3.5 on its way from 0 to 7. Hiding runs from 7 to 27 and ends at zero. If the speed
	/// is not positive, the loop is skipped and the scale stays at its start value.
	/// </summary>
	IEnumerator PlayerGhost(int changeState) {

		if (changeState == 1) {
			playerGhost.active = true;
			playerGhost.transform.localScale = new Vector3(0, 0, 0);
			playerGhost.transform.localPosition = new Vector3(0, 2.43f, 0);
			playerGhost.transform.parent = transform;
			
			// TileLife[coords][1] values 1 to 4 set a facing; other values leave the rotation
			// unchanged.
			switch((int)(lord.TileLife[coords][1])) {
				case 1: playerGhost.transform.localRotation = Quaternion.Euler(90f, 0, 0);
					break;
				case 2: playerGhost.transform.localRotation = Quaternion.Euler(90f, 0, 180);
					break;
				case 3: playerGhost.transform.localRotation = Quaternion.Euler(90, 0, -90);
					break;
				case 4: playerGhost.transform.localRotation = Quaternion.Euler(90, 0, 90);
					break;
			}
		}
		if (changeState == 0) {
			playerGhost.transform.localScale = new Vector3(7, 7, 7);
		}
		
		float elapsedTime = 0f;
		
		Vector3 currentScale = new Vector3(0, 0, 0);
		Vector3 newScale = new Vector3(7, 7, 7);
		if (changeState == 0) {
			newScale = new Vector3(27, 27, 27);
			currentScale = new Vector3(7, 7, 7);
		}
		
		while (elapsedTime < createBlockSpeed) {
			Vector3 changeScale = Vector3.Lerp(currentScale, newScale, (elapsedTime / createBlockSpeed));
			playerGhost.transform.localScale = changeScale;
			
			elapsedTime += Time.deltaTime;
			yield return null;
			
			if (elapsedTime >= (createBlockSpeed / 2) && changeState == 0) {
				playerGhost.transform.localPosition = new Vector3(0, 0.8f, 0);
			}
			if (elapsedTime >= createBlockSpeed) {
				playerGhost.transform.localScale = newScale;
				
				if (changeState == 0) {
					playerGhost.transform.localScale = new Vector3(0, 0, 0);
				}
			}
		}
	}
	
	IEnumerator BlockAnim() {
		// Each branch tests mode when it is reached, so after one branch's frames a newer mode can
		// run in the same coroutine.
		if (mode == Mode.CreateBlock) {
			
			float elapsedTime = 0f;
			
			Vector3 currentScale = transform.localScale;
			Vector3 newScale = new Vector3(7, 7, 7);
			
			while (elapsedTime < createBlockSpeed) {
				// Lerp clamps the curve value to 0..1, and the target is 70, ten times the resting
				// size. The final frame snaps all three parts to 7 and reopens allow.
				Vector3 changeScale = Vector3.Lerp(currentScale, newScale * 10, createBlockAnim.Evaluate(elapsedTime / createBlockSpeed));
				killObj.transform.localScale = changeScale;
				ghostObj.transform.localScale = changeScale;
				detailObj.transform.localScale = changeScale;
				
				elapsedTime += Time.deltaTime;
				yield return null;
				
				if (elapsedTime >= createBlockSpeed) {
					killObj.transform.localScale = newScale;
					ghostObj.transform.localScale = newScale;
					detailObj.transform.localScale = newScale;
					allow = true;
				}
			}
		}
		
		// Linear move from the kill part's current scale to newIncreaseScale. It is skipped if
		// play has stopped when this branch is reached.
		if (mode == Mode.IncreaseKill && lord.gameState == Timelord.GameState.Play) {
			
			float elapsedTime = 0f;
			
			Vector3 currentScale = killObj.transform.localScale;
			Vector3 newScale = new Vector3(newIncreaseScale, newIncreaseScale, newIncreaseScale);
			
			while (elapsedTime < createBlockSpeed) {
				Vector3 changeScale = Vector3.Lerp(currentScale, newScale, (elapsedTime / createBlockSpeed));
				killObj.transform.localScale = changeScale;
				
				elapsedTime += Time.deltaTime;
				yield return null;
				
				if (elapsedTime >= createBlockSpeed) {
					killObj.transform.localScale = newScale;
					allow = true;
				}
			}
		}
		
		if (mode == Mode.SetKill) {
			
			float elapsedTime = 0f;
			
			Vector3 currentScale = killObj.transform.localScale;
			Vector3 newScale = new Vector3(7, 7, 7);
			
			while (elapsedTime < createBlockSpeed) {
				// Follows the return curve toward 35, then forces the resting size of 7 when time
				// runs out.
				Vector3 changeScale = Vector3.Lerp(currentScale, newScale * 5, returnBlockAnim.Evaluate(elapsedTime / createBlockSpeed));
				killObj.transform.localScale = changeScale;
				
				elapsedTime += Time.deltaTime;
				yield return null;
				
				if (elapsedTime >= createBlockSpeed) {
					killObj.transform.localScale = newScale;
					allow = true;
				}
			}
		}
	}

	/// <summary>
	/// Instantiates the prefab, reads its parts from BlockerProperties, offsets four vertices and
	/// leaves every part at zero scale for the grow animation.
	/// </summary>
	void CreateBlock() {
		state = State.Block;
		
		GameObject currentBlockObj = Instantiate(blockObj.gameObject, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		currentBlockObj.name = "Blocker";
		
		currentBlockObj.transform.parent = transform;
		
		playerGhost = currentBlockObj.GetComponent<BlockerProperties>().playerGhost.gameObject;
		playerGhostRenderer = currentBlockObj.GetComponent<BlockerProperties>().playerGhostRenderer;
		
		ghostObj = currentBlockObj.GetComponent<BlockerProperties>().ghostBlockPos.gameObject;
		ghostObjFilter = currentBlockObj.GetComponent<BlockerProperties>().ghostBlockFilter;
		
		killObj = currentBlockObj.GetComponent<BlockerProperties>().killBlockPos.gameObject;
		killObjFilter = currentBlockObj.GetComponent<BlockerProperties>().killBlockFilter;
		killObjRenderer = currentBlockObj.GetComponent<BlockerProperties>().killBlockRenderer;
		
		detailObj = currentBlockObj.GetComponent<BlockerProperties>().detailPos.gameObject;
		detailObjFilter = currentBlockObj.GetComponent<BlockerProperties>().detailFilter;
		detailRenderer = currentBlockObj.GetComponent<BlockerProperties>().detailRenderer;
		
		// A platform turned to about 90 degrees gets a rotated blocker and the 90-degree decor
		// texture.
		if (Mathf.Round(platformPos.transform.rotation.eulerAngles.y) == 90) {
			currentBlockObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
			detailRenderer.material.mainTexture = lord.texAssign.Block_Decor_90;
		}
		else {
			detailRenderer.material.mainTexture = lord.texAssign.Block_Decor;
		}
		
		currentBlockObj.transform.localPosition = new Vector3(0,0,0);
		
		int lordLevel = lord.levelID;
		
		
		Vector3[] vert;
		vert = currentBlockObj.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;
		
		
		float currentHeight;
		
		// Offset length per vertex: 0.09 normally, 0 for Robotic (no offset), 0.1 for Funky.
		float scale = 0.09f;
		if (PlayerPrefs.GetString("Mod_ThemePack") == "Robotic") {
			scale = 0f;
		}
		
		if (PlayerPrefs.GetString("Mod_ThemePack") == "Funky") {
			scale = 0.1f;
		}
		
		float angle;
		
		for (int i = 0; i < 4; i++) {
			// Example with coords (0,0), level 0, i 0: the sum is 7, so 0.07 * 5 - 1 = -0.65 and
			// the angle is -234 degrees. The offset is about (0.073, -0.053).
			currentHeight = ((coords[0] * 3 + coords[1] * 5 + i * 3 + 7 + (lordLevel * 2)) / 100) % 0.4f * 5 - 1;
			angle = currentHeight*360;
			
			float newScaleX = scale * Mathf.Sin(angle * Mathf.Deg2Rad);
			float newScaleZ = scale * Mathf.Cos(angle * Mathf.Deg2Rad);
			vert[i] = vert[i] + new Vector3(newScaleX, newScaleZ, 0);
		}
		
		// All three meshes receive the adjusted ghost vertices, so they share its shape.
		ghostObjFilter.mesh.vertices = vert;
		killObjFilter.mesh.vertices = vert;
		detailObjFilter.mesh.vertices = vert;
		
		killObj.transform.localScale = Vector3.zero;
		ghostObj.transform.localScale = Vector3.zero;
		detailObj.transform.localScale = Vector3.zero;
		
		killObj.active = true;
		ghostObj.active = true;
		detailObj.active = true;
		
		ghostObj.GetComponent<MeshRenderer>().material.mainTexture = lord.texAssign.FlatPlatform;
		// Hides the tile's direct children whose names contain Underlay_Gold. The new child, named
		// Blocker, does not match.
		foreach (Transform child in this.transform) {
			if (child.name.Contains("Underlay_Gold")) {
				child.gameObject.active = false;
			}
		}
		killObj.GetComponent<MeshRenderer>().material.color = blockCol;
		ghostObj.GetComponent<MeshRenderer>().material.color = lord.controls.ghostCol;
		// Captured after the gold colour is set, so every RefreshTile can reapply it.
		killCurrentCol = killObjRenderer.material.color;

		mode = Mode.CreateBlock;
		loaded = true;
		currAnimInc++;
	}
	
	void SetGhost() {
		// The kill part restarts from zero, and the IncreaseKill mode grows it as life falls.
		state = State.Ghost;
		
		killObj.transform.localScale = Vector3.zero;
		
		mode = Mode.IncreaseKill;
		currAnimInc++;
	}
	/// <summary>
	/// Sets the size at once and writes the inputs and result to the log. With ghostStep 7 and life
	/// 5, (7 - 5) * 1 = 2. Life above ghostStep gives a negative value, clamped to 0.
	/// </summary>
	void ReviseKill() {
		newIncreaseScale = (lord.controls.ghostStep - lord.TileLife[coords][0]) * (7 / lord.controls.ghostStep);
		Debug.Log("rewinding");
		Debug.Log("lord.TileLife[coords]: "+lord.TileLife[coords]+"     "+(lord.controls.ghostStep - lord.TileLife[coords][0]) + " * " + (7 / lord.controls.ghostStep));
		if (newIncreaseScale < 0) {
			newIncreaseScale = 0;
		}
		Debug.Log (newIncreaseScale);
		killObj.transform.localScale = new Vector3(newIncreaseScale,newIncreaseScale,newIncreaseScale);
		allow = true;
	}
	
	void SetKill() {
		// Back to Block, so the next positive life goes through SetGhost again.
		state = State.Block;
		
		mode = Mode.SetKill;
		currAnimInc++;
	}
	
	/// <summary>
	/// The target grows as life falls: with ghostStep 7, life 6 gives 1 and life 1 gives 6. Bumping
	/// the counter lets BlockAnim animate toward it.
	/// </summary>
	void IncreaseKill() {
		
		newIncreaseScale = (lord.controls.ghostStep - lord.TileLife[coords][0]) * (7 / lord.controls.ghostStep);
		if (newIncreaseScale < 0) {
			newIncreaseScale = 0;
		}
		
		currAnimInc++;
	}
}
