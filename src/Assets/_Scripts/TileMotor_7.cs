/*
 * Drives a tile that breaks once the player leaves it. When the controller's previous position is
 * this tile, the tile builds a block that grows and then shrinks away, taking the breaker mesh
 * with it the first time. The controller calls RefreshTile as the entry point. CreateBlock builds
 * the block and starts BlockAnim directly, and BlockAnim chains its grow phase into a remove
 * phase. SetData should run first so the speed and curves are set.
 */
using UnityEngine;
using System.Collections;

public class TileMotor_7 : MonoBehaviour {
	private enum Mode{CreateBlock, RemoveBlock}
	
	private bool loaded;
	
	/// <summary>
	/// Becomes true after the first remove phase; from then on breakerPos is left alone.
	/// </summary>
	private bool used = false;
	
	public float createBlockSpeed;
	
	public AnimationCurve createBlockAnim;
	public AnimationCurve returnBlockAnim;
	
	private Mode mode;
	
	public GameObject blockObj;
	
	public Transform platformPos;
	public int type;
	public Timelord lord;
	
	public Vector2 coords;
	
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
	
	/// <summary>
	/// Closed when a break starts and reopened only when the remove phase ends, so no second break
	/// begins in the middle of the animation.
	/// </summary>
	private bool allow = true;
	
	private Color killCurrentCol;
	
	private float newIncreaseScale;
	
	public Transform breakerPos;
	
	
	private bool playerGhostState = false;

	public void SetData()
	{
		createBlockSpeed = lord.controls.anim_CreateBlockSpeed;
		createBlockAnim = lord.controls.anim_CreateBlock;
		returnBlockAnim = lord.controls.anim_ReturnBlock;
	}
	
	public void RefreshTile()
	{
		if(killObjRenderer)
		{
			killObjRenderer.material.color = killCurrentCol;
		}
		
		if(allow)
		{
		// Triggers only when the controller's previous position is this tile and the next move is
		// not one of the two disabled states.
		if(lord.prevPos == coords && lord.nextMove != Timelord.NextControl.Disabled && lord.nextMove != Timelord.NextControl.Disabled_QBlock)
		{
			
			// Outside a rewind the tile always breaks; after a rewind it breaks only while
			// rewindLeft is above 0.
			if(lord.prevGameState != Timelord.GameState.Rewinding || (lord.prevGameState == Timelord.GameState.Rewinding && lord.rewindLeft > 0))
			{
				Debug.Log("do break anim : " + lord.rewindLeft);
				
			allow = false;
			
				CreateBlock();
			}
		}
		}
	}
	
	
	private IEnumerator BlockAnim()
	{
		// Grows the three parts with createBlockAnim toward ten times size 7 and snaps them to 7.
		// It then switches Mode and starts a new BlockAnim for the remove phase.
		if(mode == Mode.CreateBlock)
		{
			float elapsedTime = 0f;
			
			Vector3 currentScale = transform.localScale;
			Vector3 newScale = new Vector3(7, 7, 7);
			while(elapsedTime < createBlockSpeed)
			{
				Vector3 changeScale = Vector3.Lerp(currentScale, newScale * 10, createBlockAnim.Evaluate(elapsedTime/createBlockSpeed));
				killObj.transform.localScale = changeScale;
				ghostObj.transform.localScale = changeScale;
				detailObj.transform.localScale = changeScale;
				
				elapsedTime += Time.deltaTime;
				yield return null;
				
				if(elapsedTime >= createBlockSpeed)
				{
					killObj.transform.localScale = newScale;
					ghostObj.transform.localScale = newScale;
					detailObj.transform.localScale = newScale;
					
					// Mode changes before this coroutine leaves its loop, so this same coroutine
					// then also enters the RemoveBlock branch below, alongside the one started
					// here. Both drive the same scales.
					mode = Mode.RemoveBlock;
					StartCoroutine(BlockAnim());
				}
			}
		}
		
		// Shrinks the parts linearly from 7 to 0 over createBlockSpeed; on first use the breaker
		// shrinks with them.
		if(mode == Mode.RemoveBlock)
		{
			float elapsedTime = 0f;
			
			Vector3 currentScale = new Vector3(7, 7, 7);
			Vector3 newScale = new Vector3(0, 0, 0);
			while(elapsedTime < createBlockSpeed)
			{
				Vector3 changeScale = Vector3.Lerp(currentScale, newScale, elapsedTime/createBlockSpeed);
				killObj.transform.localScale = changeScale;
				ghostObj.transform.localScale = changeScale;
				detailObj.transform.localScale = changeScale;
				
				if(!used)
				{
					breakerPos.localScale = changeScale;
				}
				
				elapsedTime += Time.deltaTime;
				yield return null;
				
				if(elapsedTime >= createBlockSpeed)
				{
					killObj.transform.localScale = newScale;
					ghostObj.transform.localScale = newScale;
					detailObj.transform.localScale = newScale;
					
				if(!used)
				{
					breakerPos.localScale = newScale;
				}
					
					// Reopens the gate and marks the breaker as gone.
					allow = true;
					used = true;
				}
			}
		}
	}

	/// <summary>
	/// Builds a new Blocker child on each call: it caches the parts, rotates the decor, applies
	/// theme-based vertex offsets and sets colours. It then starts BlockAnim at once instead of
	/// waiting for an Update. Earlier Blocker children stay in place at zero scale.
	/// </summary>
	private void CreateBlock()
	{
		GameObject obj = Instantiate(blockObj.gameObject, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		obj.name = "Blocker";
		obj.transform.parent = transform;
		
		playerGhost = obj.GetComponent<BlockerProperties>().playerGhost.gameObject;
		playerGhostRenderer = obj.GetComponent<BlockerProperties>().playerGhostRenderer;
		
		ghostObj = obj.GetComponent<BlockerProperties>().ghostBlockPos.gameObject;
		ghostObjFilter = obj.GetComponent<BlockerProperties>().ghostBlockFilter;
		
		killObj = obj.GetComponent<BlockerProperties>().killBlockPos.gameObject;
		killObjFilter = obj.GetComponent<BlockerProperties>().killBlockFilter;
		killObjRenderer = obj.GetComponent<BlockerProperties>().killBlockRenderer;
		
		detailObj = obj.GetComponent<BlockerProperties>().detailPos.gameObject;
		detailObjFilter = obj.GetComponent<BlockerProperties>().detailFilter;
		detailRenderer = obj.GetComponent<BlockerProperties>().detailRenderer;
		
		if(Mathf.Round(platformPos.transform.rotation.eulerAngles.y) == 90f)
		{
			obj.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
			detailRenderer.material.mainTexture = lord.texAssign.Block_Decor_90;
		}
		
		else
		{
			detailRenderer.material.mainTexture = lord.texAssign.Block_Decor;	
		}
	
		obj.transform.localPosition = new Vector3(0, 0, 0);
		
		int levelID = lord.levelID;
		
		// Offset size per theme: Robotic 0, Funky 0.1 and others 0.09. The angle for each vertex
		// comes from coords, vertex index and levelID.
		if(PlayerPrefs.GetString("Mod_ThemePack") == "Robotic")
		{
			float offsetMoveValue = 0f;
			
			Vector3[] tempVertices = obj.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;
			for(int i = 0; i < 4; i++)
			{
				float temp = ((coords[0]*3+coords[1]*5+(i*3)+7+levelID*2)/100 % (0.4f))*5-1;
				float angle = temp * 360f;
				tempVertices[i] += new Vector3(offsetMoveValue * Mathf.Sin(angle * Mathf.Deg2Rad), offsetMoveValue * Mathf.Cos(angle * Mathf.Deg2Rad), 0);
			}
			
			ghostObjFilter.mesh.vertices = tempVertices;
			killObjFilter.mesh.vertices = tempVertices;
			detailObjFilter.mesh.vertices = tempVertices;
		}
		
		else if(PlayerPrefs.GetString("Mod_ThemePack") == "Funky")
		{
			float offsetMoveValue = 0.1f;
			
			Vector3[] tempVertices = obj.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;
			for(int i = 0; i < 4; i++)
			{
				float temp = ((coords[0]*3+coords[1]*5+(i*3)+7+levelID*2)/100 % (0.4f))*5-1;
				float angle = temp * 360f;
				tempVertices[i] += new Vector3(offsetMoveValue * Mathf.Sin(angle * Mathf.Deg2Rad), offsetMoveValue * Mathf.Cos(angle * Mathf.Deg2Rad), 0);
			}
			
			ghostObjFilter.mesh.vertices = tempVertices;
			killObjFilter.mesh.vertices = tempVertices;
			detailObjFilter.mesh.vertices = tempVertices;
		}
		
		else
		{
			float offsetMoveValue = 0.09f;
			
			Vector3[] tempVertices = obj.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;
			for(int i = 0; i < 4; i++)
			{
				float temp = ((coords[0]*3+coords[1]*5+(i*3)+7+levelID*2)/100 % (0.4f))*5-1;
				float angle = temp * 360f;
				tempVertices[i] += new Vector3(offsetMoveValue * Mathf.Sin(angle * Mathf.Deg2Rad), offsetMoveValue * Mathf.Cos(angle * Mathf.Deg2Rad), 0);
			}
			
			ghostObjFilter.mesh.vertices = tempVertices;
			killObjFilter.mesh.vertices = tempVertices;
			detailObjFilter.mesh.vertices = tempVertices;
		}

		
		killObj.transform.localScale = Vector3.zero;
		ghostObj.transform.localScale = Vector3.zero;
		detailObj.transform.localScale = Vector3.zero;
		
		killObj.active = true;
		ghostObj.active = true;
		detailObj.active = true;
		
		ghostObj.GetComponent<MeshRenderer>().material.mainTexture = lord.texAssign.FlatPlatform;
		
		if(lord.redMode)
		{
			killObjRenderer.material.color = Color.red;
		}
		else
		{
			killObjRenderer.material.color = lord.levelCol;
		}
		
		ghostObj.GetComponent<MeshRenderer>().material.color = lord.controls.ghostCol;
		
		// Kept so RefreshTile can reapply the kill colour on each refresh.
		killCurrentCol = killObjRenderer.material.color;

		mode = Mode.CreateBlock;
		
		loaded = true;
		
		StartCoroutine(BlockAnim());
	}
}
