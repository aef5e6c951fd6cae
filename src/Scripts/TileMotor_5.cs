/*
 * Drives a grill tile: a block with a ghost layer, a kill block whose scale follows a life value,
 * an arrow marker and a grill whose colour switches between two states. RefreshTile is the main
 * entry point. It reads lord.NewTiles, lord.TileLife and lord.gameState to pick transitions
 * between Nothing, Block and Ghost, and each transition sets mode and bumps currAnimInc. Update
 * turns every bump into one BlockAnim coroutine that animates according to mode. RefreshGrill
 * separately starts a delayed colour fade. SetData must run first, because the speeds, curves and
 * colours it copies are read by every animation.
 */
using UnityEngine;
using System.Collections;

public class TileMotor_5 : MonoBehaviour {
	public enum State { Nothing, Block, Ghost }
	enum Mode { CreateBlock, SetGhost, SetKill, IncreaseKill }
	
	private bool loaded = false;
	/// <summary>
	/// Update compares these each frame and starts one BlockAnim when they differ, so adding one to
	/// currAnimInc requests a single animation.
	/// </summary>
	private int prevAnimInc;
	private int currAnimInc;
	
	public float createBlockSpeed;
	public float changeGrillSpeed;
	public float changeGrillCoverSpeed;
	public AnimationCurve createBlockAnim;
	public AnimationCurve returnBlockAnim;
	public AnimationCurve changeGrillAnim;
	public AnimationCurve changeGrillCoverAnim;
	
	Mode mode;
	
	/// <summary>
	/// Blocks RefreshTile's transitions while it is false. BlockAnim branches, ReviseKill and the
	/// end of RefreshTile's non-redDeath path set it back to true.
	/// </summary>
	private bool allow = true;

	//the physical block objects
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

    private float newIncreaseScale;
	private Color blockCol;
    private Color killCurrentCol;
    private bool playerGhostState;

    // Colours Grill
    Color colourGrill = new Color(1, 0.5176471f, 0.0f);
    /// <summary>
    /// The grey colour is used when reverseState is 0 and the orange colourGrill when it is 1.
    /// </summary>
    Color colourGrill_Pass = new Color(0.50980395f, 0.50980395f, 0.50980395f);

    public int grillState = 0;
    public int newGrillState = 0;
    public int updateGrillState = 2;
    // ID for listing grills in lord
    private int grillID = 0;
    private int newGrillID = 0;

    /// <summary>
    /// The colours are kept as Vector3 so that Vector3.Lerp can fade them. They become a Color with
    /// alpha 1 when applied.
    /// </summary>
    private Vector3 stateCol;
    private Vector3 currentCol;
    public MeshRenderer grillRender;
    public int reverseState;

    private Vector3 newCoverScale;
    private Vector3 currentCoverScale;
	
   //get variables from timelord
	public void SetData()
    {
       createBlockSpeed = lord.controls.anim_CreateBlockSpeed;
       createBlockAnim = lord.controls.anim_CreateBlock;
       returnBlockAnim = lord.controls.anim_ReturnBlock;
       blockCol = lord.controls.grillCol;
       newGrillState = grillState;

       changeGrillSpeed = lord.controls.anim_ChangeGrillSpeed;
       changeGrillAnim = lord.controls.anim_ChangeGrill;

       changeGrillCoverSpeed = lord.controls.anim_ChangeGrillCoverSpeed;
       changeGrillCoverAnim = lord.controls.anim_ChangeGrillCover;

       if (reverseState == 0)
       {
           stateCol = new Vector3(colourGrill_Pass.r, colourGrill_Pass.g, colourGrill_Pass.b);
       }
       if (reverseState == 1)
       {
           stateCol = new Vector3(colourGrill.r, colourGrill.g, colourGrill.b);
       }
    }

    /// <summary>
    /// Toggles between 0 and 1. Any other value is left unchanged. The colour only changes when
    /// RefreshGrill runs afterwards.
    /// </summary>
    public void ReverseGrill()
    {
        if (reverseState == 1)
        {
            reverseState = 0;
        }
        else if (reverseState == 0)
        {
            reverseState = 1;
        }
    }

    public void RefreshGrill(Vector2 grillStates)
    {
        if (reverseState == 0)
        {
            stateCol = new Vector3(colourGrill_Pass.r, colourGrill_Pass.g, colourGrill_Pass.b);
        }
        if (reverseState == 1)
        {
            stateCol = new Vector3(colourGrill.r, colourGrill.g, colourGrill.b);
        }

        // The fade is a coroutine, so several calls in a row can leave several fades running on
        // the same material.
        StartCoroutine(GrillChange(reverseState));
    }

    IEnumerator GrillChange(int nextState)
    {
       
        // The delay grows with distance from lord.pos. A tile 10 units away waits 0.5 s, so
        // farther grills change later.
        yield return new WaitForSeconds(Vector2.Distance(coords, lord.pos)/20);

        // currentCol is taken when the wait ends, not when the call is made.
        currentCol = stateCol;

        if (nextState == 0)
        {
            stateCol = new Vector3(colourGrill_Pass.r, colourGrill_Pass.g, colourGrill_Pass.b);
        }
        if (nextState == 1)
        {
            stateCol = new Vector3(colourGrill.r, colourGrill.g, colourGrill.b);
        }

        float elapsedTime = 0;

        // Fades along changeGrillAnim over changeGrillSpeed seconds. When the time runs out, the
        // exact stateCol colour is applied.
        while (elapsedTime < changeGrillSpeed)
        {
            Vector3 changeCol = Vector3.Lerp(currentCol, (stateCol * 10), (changeGrillAnim.Evaluate(elapsedTime / changeGrillSpeed)));
            
            grillRender.material.color = new Color(changeCol.x, changeCol.y, changeCol.z);

            elapsedTime += Time.deltaTime;
            yield return null;

            if (elapsedTime >= changeGrillSpeed)
            {
                grillRender.material.color = new Color(stateCol.x, stateCol.y, stateCol.z);
            }

        }

    }

   
    public void RefreshTile()
    {
        // killObjRenderer is null until CreateBlock runs. After that, each refresh puts the stored
        // kill colour back.
        if (killObjRenderer)
        {
            killObjRenderer.material.color = killCurrentCol;
        }

        if (allow)
        {
            if (lord.NewTiles.Count != 0)
            {
                // Only the tile whose coords match the first entry of NewTiles, and that has no
                // block yet, builds one.
                if (state == State.Nothing && lord.NewTiles[0] == coords)
                {
                    allow = false;
                    CreateBlock();
                }
            }

            if (!lord.redDeath)
            { 
                // The arrow marker is skipped when the Funky or 3DWorld theme pack is chosen. It
                // is also skipped for tiles with no TileLife entry.
                if (lord.TileLife.ContainsKey(coords) && PlayerPrefs.GetString("Mod_ThemePack") != "Funky" && PlayerPrefs.GetString("Mod_ThemePack") != "3DWorld")
                {
                    
                    // Colour Tiles
                    if (lord.TileLife[coords][0] == 1 && (lord.gameState != Timelord.GameState.Win && lord.gameState != Timelord.GameState.Rewinding))
                    {
                        playerGhostState = true;
                        StartCoroutine(PlayerGhost(1));
                    }
                    else if (playerGhostState == true)
                    {
                        playerGhostState = false;
                        StartCoroutine(PlayerGhost(0));
                    }
                }

                // The checks below run in order within one call. A Block tile whose life rises
                // above 0 becomes Ghost here, and during Play the IncreaseKill check further down
                // then runs in the same call.
                if (state == State.Block)
                {
                    if (lord.TileLife[coords][0] > 0)
                    {
                        allow = false;
                        SetGhost();
                    }
                }

                if (state == State.Ghost)
                {
                    // A Ghost tile whose life is 0 or below returns to Block. Because the state is
                    // now Block, the later Ghost checks skip it in this call.
                    if (lord.TileLife[coords][0] <= 0)
                    {
                        allow = false;
                        SetKill();
                    }
                }

                if (state == State.Ghost)
                {
                    if (lord.TileLife[coords][0] > 0 && lord.gameState == Timelord.GameState.Play)
                    {
                        allow = false;
                        IncreaseKill();
                    }
                }
                // While rewinding, the kill scale is set at once rather than animated, so it
                // matches the rewound life value.
                if  (state == State.Ghost && lord.gameState == Timelord.GameState.Rewinding)
                {
                    allow = false;
                    ReviseKill();
                }

                // This runs after every transition on the non-redDeath path, so the false values
                // set above do not last past the call. Only a CreateBlock during redDeath leaves
                // allow false until BlockAnim finishes.
                allow = true;
            }
        }
	}
	
	void Update()
	{
		if (loaded == true && currAnimInc != prevAnimInc)
		{
			prevAnimInc = currAnimInc;
			StartCoroutine(BlockAnim());
		}	
	}

    // Player Ghost
    IEnumerator PlayerGhost(int changeState)
    {
        // When showing, the arrow is reset to zero scale, raised to y 2.43 and parented to this
        // tile before it grows.
        if (changeState == 1)
        {
            playerGhost.active = true;
            playerGhost.transform.localScale = new Vector3(0, 0, 0);
            playerGhost.transform.localPosition = new Vector3(0, 2.43f, 0);
            playerGhost.transform.parent = transform;

            // correct direction arrow is facing
            switch ((int)lord.TileLife[coords][1])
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

        if (changeState == 0)
        {
            playerGhost.transform.localScale = new Vector3(7, 7, 7);
        }

        float elapsedTime = 0;

        Vector3 currentScale = new Vector3(0, 0, 0);
        Vector3 newScale = new Vector3(7, 7, 7);

        // If removing arrow, reverse animation
        if (changeState == 0)
        {
            newScale = new Vector3(27, 27, 27);
            currentScale = new Vector3(7, 7, 7);       
        }

        while (elapsedTime < createBlockSpeed)
        {
            var timeRatio = elapsedTime / createBlockSpeed;

            Vector3 changeScale = Vector3.Lerp(currentScale, newScale, timeRatio);

            playerGhost.transform.localScale = changeScale;

            elapsedTime += Time.deltaTime;
            yield return null;

            // If removing arrow, set back down
            if (elapsedTime >= createBlockSpeed / 2 && changeState == 0)
            {
                playerGhost.transform.localPosition = new Vector3(0, 0.8f, 0);
            }

            if (elapsedTime >= createBlockSpeed)
            {
                playerGhost.transform.localScale = newScale;

                if (changeState == 0)
                {
                    // sets arrow to original shape
                    playerGhost.transform.localScale = new Vector3(0, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Each branch reads mode as the coroutine reaches it. The branch scales the parts over
    /// createBlockSpeed seconds, sets the exact final scale, and then sets allow back to true.
    /// </summary>
    IEnumerator BlockAnim()
	{
		if (mode == Mode.CreateBlock)
		{
            float elapsedTime = 0;
            Vector3 currentScale = transform.localScale;
            var newScale = new Vector3(7, 7, 7);

            while (elapsedTime < createBlockSpeed)
            {	
                // Follows createBlockAnim from the tile's own scale. The kill, ghost and detail
                // parts share each frame's scale and are set to exactly 7 at the end.
                Vector3 changeScale = Vector3.Lerp(currentScale, (newScale*10), (createBlockAnim.Evaluate(elapsedTime / createBlockSpeed)));
                killObj.transform.localScale = changeScale;
                ghostObj.transform.localScale = changeScale; 
                detailObj.transform.localScale = changeScale;

                elapsedTime += Time.deltaTime;
                yield return null;

                if (elapsedTime >= createBlockSpeed)
                {
                    killObj.transform.localScale = newScale;
                    ghostObj.transform.localScale = newScale;
					detailObj.transform.localScale = newScale;
					
                    allow = true;
                }
              
            }
		}

        // When increasing ghost, this animates the scaling up of the kill block
        if (mode == Mode.IncreaseKill && lord.gameState == Timelord.GameState.Play)
        {
            float elapsedTime = 0;
            Vector3 currentScale = killObj.transform.localScale;            
            var newScale = new Vector3(newIncreaseScale, newIncreaseScale, newIncreaseScale);

            while (elapsedTime < createBlockSpeed)
            {
               Vector3 changeScale = Vector3.Lerp(currentScale, newScale, (elapsedTime/createBlockSpeed));
               killObj.transform.localScale = changeScale;
            
                elapsedTime += Time.deltaTime;
                yield return null;

                if (elapsedTime >= createBlockSpeed)
                {
                    killObj.transform.localScale = newScale;
					allow = true;
                }


            }
		}

        // When tile changes from ghost to kill, scales kill block down
        if (mode == Mode.SetKill)
        {
            float elapsedTime = 0;
            Vector3 currentScale = killObj.transform.localScale;
            var newScale = new Vector3(7, 7, 7);

            while (elapsedTime < createBlockSpeed)
            {
                // Follows returnBlockAnim from the kill block's current scale and sets it to
                // exactly 7 when the duration ends.
                Vector3 changeScale = Vector3.Lerp(currentScale, (newScale * 5), (returnBlockAnim.Evaluate(elapsedTime / createBlockSpeed)));
                killObj.transform.localScale = changeScale;

                elapsedTime += Time.deltaTime;
                yield return null;

                if (elapsedTime >= createBlockSpeed)
                {
                    killObj.transform.localScale = newScale;
					allow = true;
                }

            }
        }
	}
	
	void CreateBlock()
	{
        state = State.Block;

        var myNewTimer = (GameObject)Instantiate(blockObj.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        myNewTimer.name = "Blocker";

        myNewTimer.transform.parent = transform;

        // Every part reference comes from the new copy's BlockerProperties. Later methods use
        // these fields, so they must not run before CreateBlock.
        playerGhost = myNewTimer.GetComponent<BlockerProperties>().playerGhost.gameObject;
        playerGhostRenderer = myNewTimer.GetComponent<BlockerProperties>().playerGhostRenderer;
        ghostObj = myNewTimer.GetComponent<BlockerProperties>().ghostBlockPos.gameObject;
        ghostObjFilter = myNewTimer.GetComponent<BlockerProperties>().ghostBlockFilter;
        killObj = myNewTimer.GetComponent<BlockerProperties>().killBlockPos.gameObject;
        killObjFilter = myNewTimer.GetComponent<BlockerProperties>().killBlockFilter;
        killObjRenderer = myNewTimer.GetComponent<BlockerProperties>().killBlockRenderer;
        detailObj = myNewTimer.GetComponent<BlockerProperties>().detailPos.gameObject;
        detailObjFilter = myNewTimer.GetComponent<BlockerProperties>().detailFilter;
        detailRenderer = myNewTimer.GetComponent<BlockerProperties>().detailRenderer;

        // The rounded platform y rotation must equal 90 to get the rotated block and
        // Block_Decor_90. Every other angle uses Block_Decor.
        if (Mathf.Round(platformPos.transform.rotation.eulerAngles.y) == 90)
        {
            myNewTimer.transform.localRotation = Quaternion.Euler(0, 90, 0);
            detailRenderer.material.mainTexture = lord.texAssign.Block_Decor_90;
        }
        else
        {
            detailRenderer.material.mainTexture = lord.texAssign.Block_Decor;
        }

        myNewTimer.transform.localPosition = new Vector3(0, 0, 0);

        //Adds fun wobble
        var seed = lord.levelID;
        // Mesh.vertices returns a copy, so the edited array is assigned back to the ghost, kill
        // and detail filters below.
        var vert = myNewTimer.GetComponent<BlockerProperties>().ghostBlockFilter.mesh.vertices;

        var step = 0.09f;

        if (PlayerPrefs.GetString("Mod_ThemePack") == "Robotic")
        {
            step = 0;
        }
        if (PlayerPrefs.GetString("Mod_ThemePack") == "Funky")
        {
            step = 0.1f;
        }

        // Only the first four vertices move. Example: coords (2,3), i 0, seed 1 gives 30, then 0.3
        // after dividing by 100 and taking mod 0.4, then 0.5 after scaling. That is an angle of
        // 180, so the vertex moves (0, -0.09, 0).
        for (int i = 0; i < 4; i++)
        {
            var n = (coords[0] * 3 + coords[1] * 5 + (i * 3) + 7 + (seed * 2)) / 100f % 0.4f * 5f - 1f;
            var angle = n * 360;

            vert[i] = vert[i] + new Vector3(step * Mathf.Sin(angle * Mathf.PI / 180), step * Mathf.Cos(angle * Mathf.PI / 180), 0);
        }

        ghostObjFilter.mesh.vertices = vert;
        killObjFilter.mesh.vertices = vert;
        detailObjFilter.mesh.vertices = vert;

        killObj.transform.localScale = new Vector3(0, 0, 0);
		ghostObj.transform.localScale = new Vector3(0, 0, 0);
		detailObj.transform.localScale = new Vector3(0, 0, 0);
		
		killObj.active = true;
		ghostObj.active = true;
		detailObj.active = true;

        // The ghost layer gets the FlatPlatform texture and ghostCol, and the kill block gets
        // blockCol. That kill colour is stored for RefreshTile to restore.
        ghostObj.GetComponent<MeshRenderer>().material.mainTexture = lord.texAssign.FlatPlatform;
        killObj.GetComponent<MeshRenderer>().material.color = blockCol;
        ghostObj.GetComponent<MeshRenderer>().material.color = lord.controls.ghostCol;
        killCurrentCol = killObjRenderer.material.color;
        mode = Mode.CreateBlock;
		loaded = true;
		currAnimInc += 1;
	}

    //Tells the kill chance when to update, start incremental growth
	void SetGhost()
	{
		state = State.Ghost;
        // The kill block disappears at once. The IncreaseKill mode then grows it back as the life
        // value falls.
        killObj.transform.localScale = new Vector3(0, 0, 0);
        mode = Mode.IncreaseKill;
		currAnimInc += 1;
	}

    // Changes kill block scale when tiles are reset
    // This avoids animations bugging out when they are rewound/restarted
    void ReviseKill()
    {
        // The scale grows as the life value drops below ghostStep and is clamped to 0 when the
        // life value exceeds ghostStep.
        newIncreaseScale = (lord.controls.ghostStep - lord.TileLife[coords][0]) * (7 / lord.controls.ghostStep);

        if (newIncreaseScale < 0)
        {
            newIncreaseScale = 0;
        }

        killObj.transform.localScale = new Vector3(newIncreaseScale, newIncreaseScale, newIncreaseScale);
        allow = true;
    }

    //Tells the kill block to come out
	void SetKill()
	{
		// The state goes back to Block, so a later rise in life sends the tile through SetGhost
		// again.
		state = State.Block;
		mode = Mode.SetKill;
		currAnimInc += 1;
	}

    // As kill block is growing, it changes scale and already in that direction. This allows animation to keep going.
    void IncreaseKill()
    {
        // Uses the same formula as ReviseKill, but the change is animated. The bump below lets
        // BlockAnim's IncreaseKill branch move to this target.
        newIncreaseScale = (lord.controls.ghostStep - lord.TileLife[coords][0]) * (7 / lord.controls.ghostStep);

        if (newIncreaseScale < 0)
        {
            newIncreaseScale = 0;
        }

        currAnimInc += 1;
    }

   

}
