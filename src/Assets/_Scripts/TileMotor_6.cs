/*
 * Drives one grid tile that can grow a block, turn it into a ghost platform, regrow a kill block
 * over it and show a changing number on its top. The controller (lord) calls RefreshTile and
 * RefreshQBlock. These read the controller's tile list, life table and game state, switch State
 * and Mode, and bump currAnimInc. Update sees the counter change on the next frame and starts
 * BlockAnim, which picks its branch by Mode. SetData must copy the speeds and curves first, and
 * CreateBlock must run before the ghost, kill or player-ghost steps, because it fills the object
 * references they use.
 */
using UnityEngine;
using System.Collections;

public class TileMotor_6 : MonoBehaviour {
/// <summary>
/// Nothing until CreateBlock runs; after that Block and Ghost alternate as the life value in
/// lord.TileLife crosses zero.
/// </summary>
public enum State{Nothing, Block, Ghost}
	
	/// <summary>
	/// Chooses which branch BlockAnim runs. SetGhost uses IncreaseKill, and ReviseKill sets the
	/// scale directly with no animation.
	/// </summary>
	private enum Mode{CreateBlock, SetGhost, SetKill, IncreaseKill}
	
	private bool loaded;
	
	/// <summary>
	/// Update compares these two; each change of currAnimInc starts one BlockAnim, so several
	/// increments within one frame still start only one.
	/// </summary>
	private int prevAnimInc;
	private int currAnimInc;
	
	public float createBlockSpeed;
	
	public float changeQBlockSpeed;
	
	public AnimationCurve createBlockAnim;
	public AnimationCurve returnBlockAnim;
	public AnimationCurve changeQNumAnim;
	
	private Mode mode;
	
	public GameObject blockObj;
	
	public Transform platformPos;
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
	
	/// <summary>
	/// Gate for RefreshTile. It is cleared while a transition is chosen, then set back by
	/// RefreshTile at the end of its pass and by BlockAnim or ReviseKill when they finish.
	/// </summary>
	private bool allow = true;
	
	/// <summary>
	/// Kill-block colour captured in CreateBlock; RefreshTile reapplies it on each call.
	/// </summary>
	private Color killCurrentCol;
	
	/// <summary>
	/// Target kill-block scale worked out by IncreaseKill or ReviseKill; the IncreaseKill branch of
	/// BlockAnim reads it.
	/// </summary>
	private float newIncreaseScale;
	
	public MeshRenderer topRender;
	public MeshRenderer textRender;
	public TextMesh textLayer;
	
	public int qNum;
	public int qNum_origin;
	
	/// <summary>
	/// Text and font size that NumAnim swaps in at the midpoint of its slide, while the text is
	/// invisible.
	/// </summary>
	private string newQNum;
	private int newQNumSize;
	
	/// <summary>
	/// Last Q value seen by RefreshQBlock, so an unchanged value starts no animation.
	/// </summary>
	private float updateNumState;
	/// <summary>
	/// Sign of the last Q value: 1, 0 or -1. It starts at 0, so a first value of 0 leaves the top
	/// colour unchanged.
	/// </summary>
	private float updateNumSign;
	private Color colBefore = new Color(0, 0.30588235294117647058823529411765f, 1, 255/255);
	private Color colPass = new Color(0, 0.21176470588235294117647058823529f, 0.035294117647058823529411764705882f, 255/255);
	private Color colAfter = new Color(1, 0, 0, 255/255);
	
	private Color colNext = new Color(0, 0, 0, 255/255);
	
	/// <summary>
	/// Set once the shown text is longer than three characters. Nothing in this class clears it, so
	/// every later UpdateQNum shows X.
	/// </summary>
	private bool limitReach = false;
	
	/// <summary>
	/// True while the player ghost is shown, so RefreshTile hides it only once after the life value
	/// leaves 1.
	/// </summary>
	private bool playerGhostState = false;

	/// <summary>
	/// Copies timing and curves from lord.controls. Call it before the tile animates, since the
	/// coroutines use these values as durations and easing curves.
	/// </summary>
	public void SetData()
	{
		createBlockSpeed = lord.controls.anim_CreateBlockSpeed;
		createBlockAnim = lord.controls.anim_CreateBlock;
		returnBlockAnim = lord.controls.anim_ReturnBlock;
		
		changeQBlockSpeed = lord.controls.anim_ChangeQBlockSpeed;
		changeQNumAnim = lord.controls.anim_ChangeQNum;
	}
	
	/// <summary>
	/// Only the y component is read, and the number is redrawn only when it differs from the last
	/// value seen.
	/// </summary>
	public void RefreshQBlock(Vector2 qBlockStates)
	{
		if(updateNumState != qBlockStates.y)
		{
			updateNumState = qBlockStates.y;
			UpdateQNum(qBlockStates.y);
		}
	}
	
	public void RefreshTile()
	{
		// Reapplies the stored kill colour on each refresh, once CreateBlock has supplied the
		// renderer.
		if(killObjRenderer)
		{
			killObjRenderer.material.color = killCurrentCol;
		}
		
		if(allow)
		{
			if(lord.NewTiles.Count != 0)
			{
			// Only the head of lord.NewTiles is matched, and only an empty tile (Nothing) builds a
			// block.
			if(state == State.Nothing && lord.NewTiles[0] == coords)
			{
				allow = false;
				CreateBlock();
			}
			}
			
			if(!lord.redDeath)
			{
			// The player-ghost marker is skipped for the Funky and 3DWorld theme packs and for
			// tiles missing from TileLife.
			if(lord.TileLife.ContainsKey(coords) && PlayerPrefs.GetString("Mod_ThemePack") != "Funky" && PlayerPrefs.GetString("Mod_ThemePack") != "3DWorld")
			{
				// A life value of exactly 1 outside Win and Rewinding shows the marker, and any
				// other value hides it if it is showing. Because this runs on every refresh while
				// the value stays 1, PlayerGhost(1) is restarted each time.
				if(lord.TileLife[coords][0] == 1 && lord.gameState != Timelord.GameState.Win && lord.gameState != Timelord.GameState.Rewinding)
				{
					playerGhostState = true;
					StartCoroutine(PlayerGhost(1));
				}
				else if(playerGhostState)
				{
					playerGhostState = false;
					StartCoroutine(PlayerGhost(0));
				}
			}
			
			
			// These checks run one after another in the same pass. A tile that just became Ghost
			// here also reaches the Ghost checks below, and with life above 0 during Play it goes
			// on to IncreaseKill in the same call.
			if(state == State.Block)
			{
				if(lord.TileLife[coords][0] > 0)
				{
					allow = false;
					SetGhost();
				}
			}
			
			if(state == State.Ghost)
			{
				// Life at or below zero returns the tile to Block, and the next animation grows
				// the kill block back to full size.
				if(lord.TileLife[coords][0] <= 0)
				{
					allow = false;
					SetKill(); 
				}
			}
		
			if(state == State.Ghost)
			{
				if(lord.TileLife[coords][0] > 0 && lord.gameState == Timelord.GameState.Play)
				{
					allow = false;
					IncreaseKill();
				}
			}
			
			// During a rewind the kill block jumps straight to its scale instead of being
			// animated.
			if(state == State.Ghost && lord.gameState == Timelord.GameState.Rewinding)
			{
				allow = false;
				ReviseKill();
			}
			
			// Reopened at the end of every pass, so the gate only guards the checks within one
			// call.
			allow = true;
			}
		}
	}
	
	private void Update()
	{
if(loaded)
{
	// Because the values are compared rather than counted, all increments since the last frame
	// start a single BlockAnim, using whatever Mode is current.
	if(currAnimInc != prevAnimInc)
	{
		prevAnimInc = currAnimInc;
		StartCoroutine(BlockAnim());
	}
}
	}
	
	/// <summary>
	/// changeState 1 shows the marker above this tile and grows it from 0 to 7. changeState 0 grows
	/// it from 7 to 27, lowers it to height 0.8 after half the time, and sets its scale to 0 at the
	/// end. Both run linearly over createBlockSpeed.
	/// </summary>
	private IEnumerator PlayerGhost(int changeState)
	{
		if(changeState == 1)
		{
			playerGhost.active = true;
			playerGhost.transform.localScale = new Vector3(0, 0, 0);
			playerGhost.transform.localPosition = new Vector3(0, 2.43f, 0);
			playerGhost.transform.parent = transform;
			
			// The second TileLife value picks the facing: 1, 2, 3 and 4 give Z rotations of 0,
			// 180, -90 and 90 degrees. Any other value keeps the previous rotation.
			switch((int)lord.TileLife[coords][1])
			{
				case 1:
					playerGhost.transform.localRotation = Quaternion.Euler(90, 0, 0);
					break;
				case 2:
					playerGhost.transform.localRotation = Quaternion.Euler(90, 0, 180);
					break;
				case 3:
					playerGhost.transform.localRotation = Quaternion.Euler(90, 0, -90);
					break;
				case 4:
					playerGhost.transform.localRotation = Quaternion.Euler(90, 0, 90);
					break;
			}
		}
		
		if(changeState == 0)
		{
			playerGhost.transform.localScale = new Vector3(7, 7, 7);
		}
		
		float elapsedTime = 0f;
		Vector3 currentScale = new Vector3(0, 0, 0);
		Vector3 newScale = new Vector3(7, 7, 7);
		
		if(changeState == 0)
		{
			newScale = new Vector3(27, 27, 27);
			currentScale = new Vector3(7, 7, 7);
		}
		
		while(elapsedTime < createBlockSpeed)
		{
			Vector3 changeScale = Vector3.Lerp(currentScale, newScale, elapsedTime/createBlockSpeed);
			playerGhost.transform.localScale = changeScale;
			
			elapsedTime += Time.deltaTime;
			yield return null;
						
			if(elapsedTime >= (createBlockSpeed/2) && changeState == 0)
			{
				playerGhost.transform.localPosition = new Vector3(0, 0.8f, 0);
			}
			
			if(elapsedTime >= createBlockSpeed)
			{
				playerGhost.transform.localScale = newScale;
				
				// When hiding, the growth to 27 ends with the scale dropped to zero.
				if(changeState == 0)
				{
					playerGhost.transform.localScale = new Vector3(0, 0, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the font size from the length of the text shown now, not of the new text: 1 character
	/// gives 50, 2 give 36 and 3 give 26. The sign of num sets the slide direction and, when the
	/// sign changes, the top colour.
	/// </summary>
	private void UpdateQNum(float num)
	{
		newQNum = Mathf.Abs(num).ToString();
		// Random slide distance. It is negated for a positive or zero number and made positive
		// during a rewind, so the text leaves along -Z or +Z. For example, 6 becomes -6 for num 3,
		// and back to 6 in a rewind.
		float tempTweenSpeed = Random.Range(5f, 7.5f);
		
		string currString = textLayer.text;
		
		if(currString.Length == 1)
		{
			newQNumSize = 50;
		}
		else if(currString.Length == 2)
		{
			newQNumSize = 36;
		}
		else if(currString.Length == 3)
		{
			newQNumSize = 26;
		}
		else
		{
			limitReach = true;
		}
		
		if(limitReach == false)
		{
			float currSign = updateNumSign;
			if(num > 0)
			{
				updateNumSign = 1;
				tempTweenSpeed *= -1;
			}
			else if(num == 0)
			{
				updateNumSign = 0;
				tempTweenSpeed *= -1;
			}
			else
			{
				updateNumSign = -1;
			}
			// The colour fade starts only when the sign differs from the previous one.
			if(updateNumSign != currSign)
			{
				StartCoroutine(UpdateQCol(updateNumSign));
			}
		}
		else
		{
			textLayer.text = "X";
			newQNumSize = 50;
			
			qNum = -99999;
		}
		
		if(lord.gameState == Timelord.GameState.Rewinding)
		{
			tempTweenSpeed = Mathf.Abs(tempTweenSpeed);
		}
		
		// Only phase 0 is started here; it starts phase 1 itself when it finishes.
		StartCoroutine(NumAnim(0, 0, tempTweenSpeed));
	}
	
	/// <summary>
	/// Type 0 slides the text from the centre to (valueX, valueZ) while fading it out. Type 1
	/// slides it from the mirrored point (-valueX, -valueZ) back to the centre while fading it in.
	/// Each half takes changeQBlockSpeed/2, plus its own distance delay.
	/// </summary>
	private IEnumerator NumAnim(int type, float valueX, float valueZ) //(int) 0 = befAnim, 1 = aftAnim
	{
		// The start is delayed by the tile's distance to lord.pos divided by 40, so farther tiles
		// start later. A tile 8 units away waits 0.2 seconds.
		yield return new WaitForSeconds(Vector2.Distance(coords, lord.pos)/40f);
		
		float elapsedTime = 0f;
		float currentPosX = 0f;
		float currentPosZ = 0f;
		float newPosX = valueX;
		float newPosZ = valueZ;
		if(type == 1)
		{
			currentPosX = -valueX;
			currentPosZ = -valueZ;
			newPosX = 0f;
			newPosZ = 0f;
		}
		
		Vector4 currentCol = new Vector4(1, 1, 1, 1);
		Vector4 newCol = new Vector4(0, 1, 1, 0);
		
		if(type == 1)
		{	
			currentCol = new Vector4(1, 1, 1, 0);
			newCol = new Vector4(1, 1, 1, 1);
		}
		
		while(elapsedTime < (changeQBlockSpeed/2))
		{
			float changePosX = Mathf.Lerp(currentPosX, newPosX, changeQNumAnim.Evaluate(elapsedTime/(changeQBlockSpeed/2)));
			float changePosZ = Mathf.Lerp(currentPosZ, newPosZ, changeQNumAnim.Evaluate(elapsedTime/(changeQBlockSpeed/2)));
			Vector4 changeCol = Vector4.Lerp(currentCol, newCol, changeQNumAnim.Evaluate(elapsedTime/(changeQBlockSpeed/2)));
			
			textLayer.gameObject.transform.localPosition = new Vector3(changePosX, 2f, changePosZ);
			textRender.material.color = new Color(changeCol.x, changeCol.y, changeCol.z, changeCol.w);
			
			elapsedTime += Time.deltaTime;
			yield return null;
			
			if(elapsedTime >= (changeQBlockSpeed/2))
			{
				textLayer.gameObject.transform.localPosition = new Vector3(newPosX, 2f, newPosZ);
				
				textRender.material.color = new Color(newCol.x, newCol.y, newCol.z, newCol.w);
				
				// At the midpoint the new text and size are applied while the text is invisible,
				// then phase 1 brings it back.
				if(type == 0)
				{
					textLayer.fontSize = newQNumSize;
					textLayer.text = newQNum;
					StartCoroutine(NumAnim(1, valueX, valueZ));	
				}
			}
		}
	}
	
	private IEnumerator UpdateQCol(float sign)
	{
		// 1 maps to colBefore, 0 to colPass and any other value to colAfter.
		if(sign == 1)
		{
			colNext = colBefore;
		}
		else if(sign == 0)
		{
			colNext = colPass;
		}
		else
		{
			colNext = colAfter;
		}
		yield return new WaitForSeconds(Vector2.Distance(coords, lord.pos)/40f);
		
		float elapsedTime = 0f;
		
		// The colours pass through Vector3, so only RGB is blended; a Color built from three
		// values has alpha 1.
		Vector4 currentCol = new Vector3(topRender.material.color.r, topRender.material.color.g, topRender.material.color.b); 
		Vector4 newCol = new Vector3(colNext.r, colNext.g, colNext.b); 
		
		while(elapsedTime < changeQBlockSpeed)
		{
			Vector4 changeCol = Vector3.Lerp(currentCol, newCol, changeQNumAnim.Evaluate(elapsedTime/changeQBlockSpeed));
			
			topRender.material.color = new Color(changeCol.x, changeCol.y, changeCol.z); 
			
			elapsedTime += Time.deltaTime;
			yield return null;
			
			if(elapsedTime >= changeQBlockSpeed)
			{
				topRender.material.color = new Color(newCol.x, newCol.y, newCol.z);
				
			}
		}

	}
	
	private IEnumerator BlockAnim()
	{
		// The growth curve is applied toward ten times the final size, and the scale snaps to 7
		// when time is up. The start value is the tile's own scale, not that of the children.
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
					
					allow = true;
				}
			}
		}
		
		// Grows the kill block linearly toward newIncreaseScale, and only while the game is in
		// Play.
		if(mode == Mode.IncreaseKill && lord.gameState == Timelord.GameState.Play)
		{
			float elapsedTime = 0f;
			
			Vector3 currentScale = killObj.transform.localScale;
			Vector3 newScale = new Vector3(newIncreaseScale, newIncreaseScale, newIncreaseScale);
			while(elapsedTime < createBlockSpeed)
			{
				Vector3 changeScale = Vector3.Lerp(currentScale, newScale, elapsedTime/createBlockSpeed);
				killObj.transform.localScale = changeScale;
				elapsedTime += Time.deltaTime;
				yield return null;
				
				if(elapsedTime >= createBlockSpeed)
				{
					killObj.transform.localScale = newScale;
					
					allow = true;
				}
			}
		}
		
		// Eases the kill block toward 35 with returnBlockAnim and snaps it to 7 at the end.
		if(mode == Mode.SetKill)
		{
			float elapsedTime = 0f;
			
			Vector3 currentScale = killObj.transform.localScale;
			Vector3 newScale = new Vector3(7, 7, 7);
			while(elapsedTime < createBlockSpeed)
			{
				Vector3 changeScale = Vector3.Lerp(currentScale, newScale * 5, returnBlockAnim.Evaluate(elapsedTime/createBlockSpeed));
				killObj.transform.localScale = changeScale;
				elapsedTime += Time.deltaTime;
				yield return null;
				
				if(elapsedTime >= createBlockSpeed)
				{
					killObj.transform.localScale = newScale;
					
					allow = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Instantiates the block prefab as a child, caches its parts from BlockerProperties, textures
	/// and colours them, and queues the grow animation through Update. Every part starts at zero
	/// scale so that the animation makes it appear.
	/// </summary>
	private void CreateBlock()
	{
		state = State.Block;
		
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
		
		// A platform turned 90 degrees about Y gets a rotated block and the matching decor
		// texture.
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
		
		// The three theme branches differ only in offset size: Robotic uses 0, which leaves the
		// vertices unmoved, Funky uses 0.1 and the rest use 0.09.
		if(PlayerPrefs.GetString("Mod_ThemePack") == "Robotic")
		{
			float offsetMoveValue = 0f;
			
			Vector3[] tempVertices = obj.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;
			for(int i = 0; i < 4; i++)
			{
				// Shifts each of the first four vertices by offsetMoveValue in a direction fixed
				// by tile coordinates, vertex index and level, so a tile gets the same shape every
				// time. For coords (0,0), vertex 0 and level 0: 7/100 = 0.07, 0.07 % 0.4 = 0.07,
				// times 5 minus 1 gives -0.65, an angle of -234 degrees.
				float temp = ((coords[0]*3+coords[1]*5+(i*3)+7+levelID*2)/100 % (0.4f))*5-1;
				float angle = temp * 360f;
				tempVertices[i] += new Vector3(offsetMoveValue * Mathf.Sin(angle * Mathf.Deg2Rad), offsetMoveValue * Mathf.Cos(angle * Mathf.Deg2Rad), 0);
			}
			
			// The same vertex array goes to all three meshes, so the kill and detail parts take
			// the ghost mesh's shape.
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

		Debug.Log("set it to red!");
		
		if(lord.redMode)
		{
			killObjRenderer.material.color = Color.red;
		}
		else
		{
			killObjRenderer.material.color = lord.levelCol;
		}
		
		killObj.transform.localScale = Vector3.zero;
		ghostObj.transform.localScale = Vector3.zero;
		detailObj.transform.localScale = Vector3.zero;
		
		killObj.active = true;
		ghostObj.active = true;
		detailObj.active = true;
		
		ghostObj.GetComponent<MeshRenderer>().material.mainTexture = lord.texAssign.FlatPlatform;
		ghostObj.GetComponent<MeshRenderer>().material.color = lord.controls.ghostCol;
		
		// Stored so RefreshTile can keep reapplying this colour.
		killCurrentCol = killObjRenderer.material.color;

		// loaded lets Update act, and the counter bump makes it start the CreateBlock animation on
		// the next frame.
		mode = Mode.CreateBlock;
loaded = true;
currAnimInc ++;
	}
	
	/// <summary>
	/// Turns the block into a ghost: the kill block is hidden at scale 0 so that the next animation
	/// can regrow it.
	/// </summary>
	private void SetGhost()
	{
		state = State.Ghost;
		
		killObj.transform.localScale = Vector3.zero;
		
		mode = Mode.IncreaseKill;
currAnimInc ++;
	}
	
	private void ReviseKill()
	{
		// The scale rises by 7/ghostStep for each step of life used up and is clamped at 0. With
		// ghostStep 7 and life 3 it is 4; with life 0 it is 7.
		newIncreaseScale = (lord.controls.ghostStep-lord.TileLife[coords][0])*(7/lord.controls.ghostStep);
		
		if(newIncreaseScale < 0)
		{
			newIncreaseScale = 0;
		}
		
		killObj.transform.localScale = new Vector3(newIncreaseScale, newIncreaseScale, newIncreaseScale);
		
		allow = true;
	}
	
	/// <summary>
	/// Back to Block; the next BlockAnim grows the kill block to full size.
	/// </summary>
	private void SetKill()
	{
		state = State.Block;
		
		mode = Mode.SetKill;
currAnimInc ++;
	}
	
	private void IncreaseKill()
	{
		// Same formula as ReviseKill, but here BlockAnim animates the scale instead of setting it.
		newIncreaseScale = (lord.controls.ghostStep-lord.TileLife[coords][0])*(7/lord.controls.ghostStep);
		
		if(newIncreaseScale < 0)
		{
			newIncreaseScale = 0;
		}
		currAnimInc ++;
	}
}
